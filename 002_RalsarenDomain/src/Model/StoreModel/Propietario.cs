/*
 * A third party per plant with NIF and name, plus EsPropietario and EsEmpacador string flags; the
 * list shows the name only.
 */
using System;
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Propietario : ListableObject
    {
        public string PlantaCod { get; set; }
        public string NIFTercero { get; set; }
        public string NombreTercero { get; set; }
        public string EsPropietario { get; set; }
        public string EsEmpacador { get; set; }

        #region Methods

        public override String GetListText()
        {
            return NombreTercero;
        }

        #endregion
    }
}
