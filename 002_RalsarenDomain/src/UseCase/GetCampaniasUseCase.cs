/*
 * Reads the Campania records from the local SQLite repository, which is resolved once from the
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
    public class GetCampaniasUseCase
    {  
        ISQLiteRepository sqliteRepository;

        public GetCampaniasUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        public IEnumerable<Campania> Execute()
        {
            return sqliteRepository.GetCampanias();
        }
    }
}
