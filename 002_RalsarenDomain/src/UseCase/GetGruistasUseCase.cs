using System.Collections.Generic;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetGruistasUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetGruistasUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        /// <summary>
        /// Returns the crane operators stored locally, with no network call.
        /// </summary>
        public IEnumerable<Gruista> Execute()
        {
            return sqliteRepository.GetGruistas();
        }
    }
}
