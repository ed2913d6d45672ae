/*
 * Reads the origins from the local database through the repository that the Splat locator
 * supplies.
 */
using System.Collections.Generic;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetProcedenciasOrigenUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetProcedenciasOrigenUseCase()
        {
            // Resolved once at construction, so ISQLiteRepository must be registered in the
            // locator before this use case is built.
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        /// <summary>
        /// Returns the origins stored locally, with no network call.
        /// </summary>
        public IEnumerable<ProcedenciaOrigen> Execute()
        {
            return sqliteRepository.GetProcedenciasOrigen();
        }
    }
}
