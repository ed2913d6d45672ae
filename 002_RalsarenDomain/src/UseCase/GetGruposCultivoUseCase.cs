/*
 * Reads the crop groups from the local database through the repository that the Splat locator
 * supplies.
 */
using System.Collections.Generic;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetGruposCultivoUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetGruposCultivoUseCase()
        {
            // Resolved once at construction, so ISQLiteRepository must be registered in the
            // locator before this use case is built.
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        /// <summary>
        /// Returns the crop groups stored locally, with no network call.
        /// </summary>
        public IEnumerable<GrupoCultivo> Execute()
        {
            return sqliteRepository.GetGruposCultivo();
        }
    }
}
