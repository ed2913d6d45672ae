/*
 * Carries one sub-store of a yard with its own plant code, crop group, bale type, bale counts and
 * estimated weight, plus its list of signatures. Its flags and its audit time are all text.
 */
using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Sub-store of a pajera with its signatures.
    /// </summary>
    public class SubpajeraData
    {
        public string SUPJ_CODPAJERA { get; set; }
        public string SUPJ_NIFTERCERO { get; set; }
        public string SUPJ_CODGRUPOCULTIVO { get; set; }
        public string SUPJ_CODTIPOPACA { get; set; }
        public int? SUPJ_ANIOCREACION { get; set; }
        public string SUPJ_FINALIZADA { get; set; }
        public string SUPJ_FACTURADA { get; set; }
        public string SUPJ_REPARTIDA { get; set; }
        /// <summary>
        /// SUPJ_HUMEDADREV is a whole number, while PAJE_HUMEDAD in PajeraData is a double.
        /// </summary>
        public int? SUPJ_HUMEDADREV { get; set; }
        public double? SUPJ_PESOESTIMADO { get; set; }
        public int? SUPJ_CODEXTERNO { get; set; }
        public string SUPJ_FACTURADAPARCIAL { get; set; }
        public int? SUPJ_NUMPACASMOV { get; set; }
        public int? SUPJ_NUMPACASMAN { get; set; }
        public string SUPJ_CULTIVO { get; set; }
        public string SUPJ_TRASPASADAJDE { get; set; }
        public string SUPJ_PLANTA { get; set; }
        public int? SUPJ_NUMALTURAS700 { get; set; }
        public int? SUPJ_NUMALTURAS900 { get; set; }
        public string AuditFhutc { get; set; }
        /// <summary>
        /// Stays null when the JSON holds no signatures, so test it before iterating.
        /// </summary>
        public IEnumerable<FirmaData> TDIGIFIRMAS { get; set; }
    }
}
