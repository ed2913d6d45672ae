/*
 * Seller tied to a plant and a NIF, both held as strings; GetListText returns NombreTercero.
 */
using Ralsaren.Domain.Model.Base;
using SQLite;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Vendedor : Base.ListableObject
    {
        public string PlantaTercero { get; set; }

        public string NIFTercero { get; set; }

        public string NombreTercero { get; set; }

        public override string GetListText()
        {
            return NombreTercero;
        }
    }
}
