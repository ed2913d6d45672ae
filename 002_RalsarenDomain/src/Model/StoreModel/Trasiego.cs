/*
 * Trasiego record keyed by a long NumID. Related entities appear as plain codes, not objects, and
 * the driver, albaran and bale counts are nullable, so a missing value stays distinct from zero.
 */
namespace Ralsaren.Domain.Model.StoreModel
{
    public class Trasiego
    {
        public long NumID { get; set; }
        public string Transportista { get; set; }
        public int TipoBiomasa { get; set; }
        public string TipoPaca { get; set; }
        public int? Conductor { get; set; }
        public string PajeraDestino { get; set; }
        public string FechaUTC { get; set; }
        public string Planta { get; set; }

        public int? Albaran { get; set; }

        public int? PacasCambiar { get; set; }
        public int? PacasRecolocar { get; set; }
        public int? PacasAptas { get; set; }
    }
}
