/*
 * Models a plant with its code and name, the country, community and province it sits in, each as
 * code and name, and a RutaDocumentacion path string; like the other list types it derives from
 * ListableObject and lists by PlantaNom.
 */
namespace Ralsaren.Domain.Model.StoreModel
{
    public class Planta : Base.ListableObject
    {
        public string PlantaCod { get; set; }
        public string PlantaNom { get; set; }
        public string PaisCod { get; set; }
        public string PaisNom { get; set; }
        public string CCAACod { get; set; }
        public string CCAANom { get; set; }
        public string ProvinciaCod { get; set; }
        public string ProvinciaNom { get; set; }
        public string RutaDocumentacion { get; set; }

        public override string GetListText()
        {
            return PlantaNom;
        }
    }
}
