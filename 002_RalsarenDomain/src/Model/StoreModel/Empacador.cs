/*
 * Models an empacador tied to a plant, with a third-party NIF and name, and lists it by
 * NombreTercero.
 */
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Empacador : ListableObject
    {
        public string PlantaTercero { get; set; }
        public string NifTercero { get; set; }
        public string NombreTercero { get; set; }

        public override string GetListText()
        {
            return NombreTercero; 
        }

    }
}
