/*
 * Models a driver with a plant code, the company's NIF and name, and the driver's code and name.
 */
using Ralsaren.Domain.Model.Base;
using System;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Chofer : ListableObject
    {
        public string PlantaCod { get; set; }
        public string NifEmpresa { get; set; }
        public string NomEmpresa { get; set; }
        public int ChoferCod { get; set; }
        public string ChoferNom { get; set; }

        /// <summary>
        /// Lists the driver by name alone; a null ChoferNom gives null list text.
        /// </summary>
        public override String GetListText()
        {
            return ChoferNom;
        }
    }
}
