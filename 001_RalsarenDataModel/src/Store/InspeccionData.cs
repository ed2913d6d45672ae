/*
 * Flat data holder for one record, and its AdjuntoData entries are nested in TDIGIADJUNTOS.
 */
using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    public class InspeccionData
    {
        public int? INSP_COD { get; set; }
        public string INSP_PAJERA { get; set; }
        /// <summary>
        /// Date is kept as a string, so no parsing or format is enforced here.
        /// </summary>
        public string INSP_FECHAINSPECCION { get; set; }
        public string INSP_ZONATRANSITOSON { get; set; }
        public int? INSP_ALINEACIONCAMINO { get; set; }
        public string INSP_ZONAINUNDABLESON { get; set; }
        public string INSP_ACCESIBILIDAD { get; set; }
        public int? INSP_ESTABILIDAD { get; set; }
        public string INSP_COMENTARIOS { get; set; }
        /// <summary>
        /// Nothing here initializes this property, so it may be null and callers should check
        /// before enumerating.
        /// </summary>
        public IEnumerable<AdjuntoData> TDIGIADJUNTOS { get; set; }
        public int? INSP_ACCIONRECOMENDADA { get; set; }
    }
}
