using System.Collections.Generic;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetStoresUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetStoresUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        /// <summary>
        /// Returns the stores (pajeras) stored locally, with no network call.
        /// </summary>
        public IEnumerable<Pajera> Execute()
        {
            return sqliteRepository.GetPajeras();
        }
    }
}
