/*
 * Mirrors a stored attachment record: id, path, creation date, user, name, type code, MIME type,
 * text and calculator data, plus pajera, sub-pajera and inspection keys. Base64 and MarkAsDelete
 * hold content and a deletion flag next to those fields.
 */
namespace Ralsaren.Domain.Model.StoreModel
{
    public class Adjunto
    {
        public int? DgadId { get; set; }
        public string DgadRuta { get; set; }
        /// <summary>
        /// The creation date is a string, so parsing and format are left to the caller.
        /// </summary>
        public string DgadFechaCreacion { get; set; }
        public string DgadUsuario { get; set; }
        public string DgadNombre { get; set; }
        public int? DgadTipo { get; set; }
        public string DgadMimetype { get; set; }
        public string DgadTexto { get; set; }
        public string DgadCalculadora { get; set; }
        public string DgadCodPajera { get; set; }
        public string DgadSubpcod { get; set; }
        public string DgadSubPNif { get; set; }
        public string DgadSubPGrupCult { get; set; }
        public string DgadSubPCodTipoPaca { get; set; }
        public int? DgadInsPCod { get; set; }
        public int? DGAD_INSPCOD { get; set; }

        public string Base64 { get; set; }

        public bool MarkAsDelete { get; set; }
    }
}
