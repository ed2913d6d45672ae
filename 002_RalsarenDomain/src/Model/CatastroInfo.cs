/*
 * Groups a cadastral reference as three strings: municipality, parcel and polygon.
 */
namespace Ralsaren.Domain.Model
{
    public class CatastroInfo
    {
        public string Municipio { get; set; }
        public string Parcela { get; set; }
        public string Poligono { get; set; }
    }
}
