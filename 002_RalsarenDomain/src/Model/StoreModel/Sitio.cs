/*
 * A site per plant with an integer code and a name, listed by Nombre; TrasiegoInfo.OrigenDescarga
 * holds one.
 */
using System;
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Sitio : ListableObject
    {
        public string PlantaCod { get; set; }
        public int Codigo { get; set; }
        public string Nombre { get; set; }

        #region Methods

        public override String GetListText()
        {
            return this.Nombre;
        }

        #endregion
    }
}
