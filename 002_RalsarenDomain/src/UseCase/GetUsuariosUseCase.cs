/*
 * Reads the users from the local database through the repository that the Splat locator supplies.
 */
using System.Collections.Generic;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetUsuariosUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetUsuariosUseCase()
        {
            // Resolved once at construction, so ISQLiteRepository must be registered in the
            // locator before this use case is built.
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        /// <summary>
        /// Returns the users stored locally, with no network call.
        /// </summary>
        public IEnumerable<Usuario> Execute()
        {
            return sqliteRepository.GetUsuarios();
        }
    }
}
