using System.Collections.Generic;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetPendingSincroUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetPendingSincroUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        /// <summary>
        /// Returns the changes still waiting to be sent, with no network call.
        /// </summary>
        public IEnumerable<Sincro> Execute()
        {
            return sqliteRepository.GetPendingSincro();
        }
    }
}
