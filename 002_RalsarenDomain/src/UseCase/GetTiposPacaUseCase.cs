using System.Collections.Generic;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetTiposPacaUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetTiposPacaUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        /// <summary>
        /// Returns the bale types stored locally, with no network call.
        /// </summary>
        public IEnumerable<TipoPaca> Execute()
        {
            return sqliteRepository.GetTiposPaca();
        }
    }
}
