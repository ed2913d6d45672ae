/*
 * One signature for a sub-pajera: the DIFI_SUBP fields carry its pajera code, third-party NIF,
 * crop group, CodTipoPaca and year, with technician, seller and the signature itself as strings.
 */
namespace Ralsaren.Domain.Model.StoreModel
{
    public class Firma
    {
        public int? DIFI_ID { get; set; }
        public string DIFI_SUBPCODPAJ { get; set; }
        public string DIFI_SUBPNIFTERCERO { get; set; }
        public string DIFI_SUBPGRUPOCULT { get; set; }
        public string DIFI_SUBPTIPOPACA { get; set; }
        public int? DIFI_SUBPANIO { get; set; }
        public string DIFI_TECNICO { get; set; }
        public string DIFI_VENDEDOR { get; set; }
        public string DIFI_FIRMA { get; set; }
    }
}
