/*
 * Reads the sellers of one plant from the local database through the repository that the Splat
 * locator supplies.
 */
using System.Collections.Generic;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetVendedoresUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetVendedoresUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        /// <summary>
        /// The sellers of one plant.
        /// </summary>
        public IEnumerable<Vendedor> Execute(string planta)
        {
            // The plant code is passed to the repository unchanged; filtering happens there.
            return sqliteRepository.GetVendedores(planta);
        }
    }
}
