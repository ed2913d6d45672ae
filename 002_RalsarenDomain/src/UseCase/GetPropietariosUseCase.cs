/*
 * Reads owners from the local database, either all of them or only those of one plant, through the
 * repository that the Splat locator supplies.
 */
using System.Collections.Generic;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetPropietariosUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetPropietariosUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        /// <summary>
        /// Every stored owner, with no plant filter.
        /// </summary>
        public IEnumerable<Propietario> Execute()
        {
            return sqliteRepository.GetPropietarios();
        }

        /// <summary>
        /// The owners of one plant.
        /// </summary>
        public IEnumerable<Propietario> Execute(string planta)
        {
            return sqliteRepository.GetPropietarios(planta);
        }
    }
}
