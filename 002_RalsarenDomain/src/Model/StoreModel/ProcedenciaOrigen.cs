/*
 * An origin entry for a plant and campaign, identified by Codigo and carrying a pajera code and
 * name.
 */
using Ralsaren.Domain.Model.Base;
using System;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class ProcedenciaOrigen : ListableObject
    {
        public String PlantaCod { get; set; }
        public int Campania { get; set; }
        public String Codigo { get; set; }
        public String CodPajeraPlanta { get; set; }
        public String NombrePajera { get; set; }

        #region Methods

        /// <summary>
        /// Joins code and name with a space: "P01" and "Norte" give "P01 Norte"; a null part
        /// becomes empty and the space stays.
        /// </summary>
        public override String GetListText()
        {
            return CodPajeraPlanta + " " + NombrePajera;
        }

        #endregion
    }
}
