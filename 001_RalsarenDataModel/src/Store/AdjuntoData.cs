/*
 * Flat data holder for one attachment record, and InspeccionData keeps a sequence of these in
 * TDIGIADJUNTOS.
 */
namespace Ralsaren.Data.Model.Store
{
	public class AdjuntoData
    {
        /// <summary>
        /// Nullable, so a record can exist with no DGAD_ID value.
        /// </summary>
        public int? DGAD_ID { get; set; }
        public string DGAD_RUTA { get; set; }
        /// <summary>
        /// Creation date is kept as a string, so no parsing or format check happens here.
        /// </summary>
        public string DGAD_FECHACREACION { get; set; }
        public string DGAD_USUARIO { get; set; }
        public string DGAD_NOMBRE { get; set; }
        public int? DGAD_TIPO { get; set; }
        public string DGAD_MIMETYPE { get; set; }
        public string DGAD_TEXTO { get; set; }
        public string DGAD_CALCULADORA { get; set; }
        public string DGAD_CODPAJERA { get; set; }
        public string DGAD_SUBPCOD { get; set; }
        public string DGAD_SUBPNIF { get; set; }
        public string DGAD_SUBPGRUPCULT { get; set; }
        public string DGAD_SUBPCODTIPOPACA { get; set; }
        public int? DGAD_SUBPANIO { get; set; }
        public int? DGAD_INSPCOD { get; set; }
    }
}
