/*
 * Returns the Empacador records stored locally for one plant code; the SQLite repository is
 * resolved once from the locator at construction.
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
    public class GetEmpacadoresUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetEmpacadoresUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        public IEnumerable<Empacador> Execute(string plantaCod)
        {
            return sqliteRepository.GetEmpacadores(plantaCod);
        }
    }
}
