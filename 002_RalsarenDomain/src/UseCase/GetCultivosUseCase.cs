/*
 * Reads the Cultivo records from the local SQLite repository, which is resolved once from the
 * locator when the use case is built.
 */
using System;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Repository;
using Splat;
using Ralsaren.Domain.Model.StoreModel;
using System.Collections.Generic;

namespace Ralsaren.Domain.UseCase
{
    public class GetCultivosUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetCultivosUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        public IEnumerable<Cultivo> Execute()
        {
            return sqliteRepository.GetCultivos();
        }
    }
}
