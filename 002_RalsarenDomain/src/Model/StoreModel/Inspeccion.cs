/*
 * Holds one inspection of a pajera: its date, transit, flooding and accessibility answers,
 * stability score, comments, recommended action and attachments; the four enums name the options
 * for path alignment, flooding, pedestrian use and accessibility.
 */
using System.Collections.Generic;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Inspeccion
    {

        /// <summary>
        /// Each of these enums puts NULL at 0, so the default value is that member rather than a
        /// real option.
        /// </summary>
        public enum CAMINO
        {
            NULL = 0,
            PARALELA = 1,
            PERPENDICULAR = 2
        }

        public enum INUNDABLE
        {
            NULL = 0,
            SI = 1,
            NO = 2
        }

        public enum PEATONAL
        {
            NULL = 0,
            SI = 1,
            NO = 2
        }

        public enum ACCESIBILIDAD
        {
            NULL = 0,
            BUENO = 1,
            REGULAR = 2,
            MALO = 3
        }

        public int? INSP_Cod { get; set; }
        public string INSP_Pajera { get; set; }
        /// <summary>
        /// Pajera.CalculePrevention only considers inspections whose date string is not null.
        /// </summary>
        public string INSP_FechaInspeccion { get; set; }
        /// <summary>
        /// CalculePrevention treats only exactly "S" as on, and reads null as "N".
        /// </summary>
        public string INSP_ZonaTransitosOn { get; set; }
        public int? INSP_AlineacionCamino { get; set; }
        public string INSP_ZonsInundablesOn { get; set; }
        public string INSP_Accesibilidad { get; set; }
        /// <summary>
        /// CalculePrevention counts values below 6, and null, as low stability.
        /// </summary>
        public int? INSP_Estabilidad { get; set; }
        public string INSP_Comentarios { get; set; }
        public int? INSP_ACCIONRECOMENDADA { get; set; }
        public IEnumerable<Adjunto> TDIGIADJUNTOS { get; set; }
    }
}
