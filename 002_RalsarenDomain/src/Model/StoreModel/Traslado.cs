/*
 * Traslado record keyed by a long NumID that names both an origin and a destination Pajera by
 * code. Unlike Trasiego, Conductor and Maquinista are non-nullable ints that default to 0, while
 * the albaran and bale counts stay nullable.
 */
namespace Ralsaren.Domain.Model.StoreModel
{
    public class Traslado
    {
        public long NumID { get; set; }
        public string Planta { get; set; }
        public string Transportista { get; set; }
        public int Conductor { get; set; }
        public string Matricula { get; set; }
        public int TipoBiomasa { get; set; }
        public string TipoPaca { get; set; }
        public int Maquinista { get; set; }
        public string PajeraOrigen { get; set; }
        public string PajeraDestino { get; set; }
        public string FechaUTC { get; set; }

        public int? PacasCambiar { get; set; }
        public int? PacasDescargar { get; set; }
        public int? PacasCargar { get; set; }

        public int? Albaran { get; set; }
    }
}
