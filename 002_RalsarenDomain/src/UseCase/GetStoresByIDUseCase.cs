using System.Linq;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Repository;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GetStoresByIDUseCase
    {
        ISQLiteRepository sqliteRepository;

        public GetStoresByIDUseCase()
        {
            sqliteRepository = Locator.Current.GetService<ISQLiteRepository>();
        }

        /// <summary>
        /// The stored stack with this plant code in this plant, or null.
        /// </summary>
        public Pajera Execute(string codPajeraPlanta, Pajera.Plants plant)
        {
            return sqliteRepository.GetPajeras().FirstOrDefault(x => x.Plant == plant && x.PAJE_CODPAJERAPLANTA == codPajeraPlanta);
        }
    }
}
