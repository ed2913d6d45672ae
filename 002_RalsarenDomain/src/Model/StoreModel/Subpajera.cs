/*
 * Models a sub-pajera with its pajera code, third-party NIF, crop group, CodTipoPaca and creation
 * year, the same five values Firma keeps in its DIFI_SUBP fields. It also holds string status
 * flags, estimated weight, bale and height counts, audit time and its signatures. IsNew stands
 * apart from the SUPJ_ columns.
 */
using System.Collections.Generic;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Subpajera
    {
        public string SUPJ_CodPajera { get; set; }
        public string SUPJ_NifTercero { get; set; }
        public string SUPJ_CodGrupoCultivo { get; set; }
        public string SUPJ_CodTipoPaca { get; set; }
        public int? SUPJ_anioCreacion { get; set; }
        public string SUPJ_Finalizada { get; set; }
        public string SUPJ_Facturada { get; set; }
        public string SUPJ_Repartida { get; set; }
        public int? SUPJ_HumedadRev { get; set; }
        public double? SUPJ_PesoEstimado { get; set; }
        public int? SUPJ_CodExterno { get; set; }
        public string SUPJ_FacturadaParcial { get; set; }
        public int? SUPJ_NumPacasMov { get; set; }
        public int? SUPJ_NumPacasMan { get; set; }
        public string SUPJ_Cultivo { get; set; }
        public string SUPJ_TraspasadaJde { get; set; }
        public string SUPJ_Planta { get; set; }
        public int? SUPJ_NumAlturas700 { get; set; }
        public int? SUPJ_NumAlturas900 { get; set; }
        public string AuditFhutc { get; set; }
        public IEnumerable<Firma> TDIGIFIRMAS { get; set; }

        public bool IsNew { get; set; }
    }
}
