/*
 * Carries one storage yard record between JSON and the app, with child lists of sub-stores,
 * inspections and attachments. Newtonsoft fills the properties by name, so any field missing from
 * the body keeps its default value.
 */
using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Storage yard (pajera) as the API sends and receives it; the PAJE_* review fields are read only.
    /// </summary>
    public class PajeraData
    {
        public string PAJE_PLANTA { get; set; }
        public string PAJE_CODPAJERA { get; set; }
        public string PAJE_CODPAJERAPLANTA { get; set; }
        /// <summary>
        /// Nullable numbers keep an absent value apart from zero. An absent value is written as
        /// JSON null when the object is serialised.
        /// </summary>
        public int? PAJE_ANIOCREACION { get; set; }
        public string PAJE_NOMBRE { get; set; }
        public string PAJE_CODPAIS { get; set; }
        public string PAJE_CODCCAA { get; set; }
        public string PAJE_CODPROVINCIA { get; set; }
        /// <summary>
        /// The municipality code is a number here, while TerceroData holds it as text.
        /// </summary>
        public int? PAJE_CODMUNICIPIO { get; set; }
        public int? PAJE_UTMX { get; set; }
        public int? PAJE_UTMY { get; set; }
        public int? PAJE_NUMPOLIGONO { get; set; }
        public int? PAJE_NUMPARCELA { get; set; }
        public string PAJE_NIFTERCERO { get; set; }
        public int? PAJE_NUMALTURAS700 { get; set; }
        public int? PAJE_NUMALTURAS900 { get; set; }
        public double? PAJE_KMZONAURBANA { get; set; }
        public double? PAJE_KMCARRETERA { get; set; }
        public double? PAJE_KMVIARAPIDA { get; set; }
        public double? PAJE_KMCAMINO { get; set; }
        public double? PAJE_KMPISTA { get; set; }
        public double? PAJE_KMPISTAASFALTADA { get; set; }
        public double? PAJE_KMSENDA { get; set; }
        public double? PAJE_KMFERROCARRIL { get; set; }
        public int? PAJE_METROSAPARCELA { get; set; }
        public double? PAJE_SUPERFICIEUTILIZADA { get; set; }
        public double? PAJE_SUPERFICIEINICIAL { get; set; }
        public double? PAJE_HUMEDAD { get; set; }
        public double? PAJE_CENIZA { get; set; }
        public double? PAJE_CARBONO { get; set; }
        public double? PAJE_HIDROGENO { get; set; }
        public double? PAJE_NITROGENO { get; set; }
        public double? PAJE_AZUFRE { get; set; }
        public double? PAJE_CLORO { get; set; }
        public double? PAJE_OXIGENO { get; set; }
        public double? PAJE_PCS { get; set; }
        public double? PAJE_PCSX { get; set; }
        public double? PAJE_PCI { get; set; }
        public double? PAJE_PCIX { get; set; }
        /// <summary>
        /// Flags such as PAJE_FINALIZADA are text, not bool, and their values are not checked in
        /// this class.
        /// </summary>
        public string PAJE_FINALIZADA { get; set; }
        public string PAJE_TRASPASADOBILLINGSON { get; set; }
        /// <summary>
        /// Child lists stay null, not empty, when the JSON omits them, so readers must test for
        /// null before iterating.
        /// </summary>
        public IEnumerable<SubpajeraData> TSUBPAJERAS { get; set; }
        public IEnumerable<InspeccionData> TDIGIINSPECCIONES { get; set; }
        public IEnumerable<AdjuntoData> TDIGIADJUNTOS { get; set; }
        /// <summary>
        /// The date is kept as text because ApiBaseService reads with DateParseHandling.None, so
        /// whoever uses it must parse it.
        /// </summary>
        public string PAJE_FECHAULTREVISION { get; set; }
        public string PAJE_ZONATRANSITOSON { get; set; }
        public int? PAJE_ALINEACIONACAMINO { get; set; }
        public string PAJE_ZONAINUNDABLESON { get; set; }
        public string PAJE_ACCESIBILIDAD { get; set; }
        /// <summary>
        /// PAJE_ESTABILIDAD is a number, while the neighbouring PAJE_ACCESIBILIDAD is text.
        /// </summary>
        public int? PAJE_ESTABILIDAD { get; set; }
        public string PAJE_OBSPREVRIESGOS { get; set; }
    }
}
