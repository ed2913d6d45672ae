/*
 * Carries one provider stack record: location codes, parcel numbers, coordinates, analysis values,
 * free text and audit fields, plus its attachments. The nullable numbers stay null when the JSON
 * omits them and are written as null when the record is sent.
 */
using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Provider stack (pajera de proveedor) as the API sends and receives it.
    /// </summary>
    public class ProviderData
    {
        public string PAPP_CODPAJERA { get; set; }
        public string PAPP_NIFPROVEEDOR { get; set; }
        public string PAPP_NOMBREPAJERA { get; set; }
        public int? PAPP_CAMPANIA { get; set; }
        public string PAPP_CODPAIS { get; set; }
        public string PAPP_CODCCAA { get; set; }
        public string PAPP_CODPROVINCIA { get; set; }
        /// <summary>
        /// The municipality code is an int? here, as in PajeraData, whereas TerceroData keeps it as
        /// text.
        /// </summary>
        public int? PAPP_CODMUNICIPIO { get; set; }
        public int? PAPP_NUMPOLIGONO { get; set; }
        public int? PAPP_NUMPARCELA { get; set; }
        public int? PAPP_UTMX { get; set; }
        public int? PAPP_UTMY { get; set; }
        public double? PAPP_KMPLANTA { get; set; }
        public int? PAPP_NUMPACAS { get; set; }
        public double? PAPP_TMALMACENADO { get; set; }
        public double? PAPP_PCI { get; set; }
        public double? PAPP_PCIX { get; set; }
        public double? PAPP_PCS { get; set; }
        public double? PAPP_PCSX { get; set; }
        public double? PAPP_HIDROGENO { get; set; }
        public double? PAPP_OXIGENO { get; set; }
        public double? PAPP_CENIZAS { get; set; }
        public double? PAPP_HUMEDAD { get; set; }
        public double? PAPP_CARBONO { get; set; }
        public double? PAPP_AZUFRE { get; set; }
        public double? PAPP_CLORO { get; set; }
        public double? PAPP_NITROGENO { get; set; }
        public double? PAPP_VOLATILES { get; set; }
        /// <summary>
        /// Flags such as PAPP_CERTIFSOSTENIBLE and PAPP_OBSOLETO are text rather than bool, and
        /// this class does not check their values.
        /// </summary>
        public string PAPP_CERTIFSOSTENIBLE { get; set; }
        public string PAPP_COMENTARIOS { get; set; }
        public string PAPP_ORIGEN { get; set; }
        public string PAPP_OBSOLETO { get; set; }
        public string AuditUsuario { get; set; }
        public string AuditMaquina { get; set; }
        /// <summary>
        /// The audit time is kept as text, because ApiBaseService does not parse dates when
        /// reading.
        /// </summary>
        public string AuditFhutc { get; set; }
        public string AuditPrograma { get; set; }
        /// <summary>
        /// Stays null when the JSON carries no attachments.
        /// </summary>
        public IEnumerable<AdjuntoData> TDIGIADJUNTOS { get; set; }
    }
}
