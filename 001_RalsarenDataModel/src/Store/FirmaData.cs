/*
 * Flat data holder whose fields all share the DIFI_ prefix and carry no behaviour.
 */
namespace Ralsaren.Data.Model.Store
{
    public class FirmaData
    {
        /// <summary>
        /// Nullable, so a record can be built before it has a DIFI_ID.
        /// </summary>
        public int? DIFI_ID { get; set; }
        public string DIFI_SUBPCODPAJ { get; set; }
        public string DIFI_SUBPNIFTERCERO { get; set; }
        public string DIFI_SUBPGRUPOCULT { get; set; }
        public string DIFI_SUBPTIPOPACA { get; set; }
        /// <summary>
        /// Nullable, unlike the other fields, which are strings.
        /// </summary>
        public int? DIFI_SUBPANIO { get; set; }
        public string DIFI_TECNICO { get; set; }
        public string DIFI_VENDEDOR { get; set; }
        public string DIFI_FIRMA { get; set; }
    }
}
