/*
 * Request shape for creating a document; with no JSON attributes, the properties use the
 * serializer's default naming.
 */
namespace Ralsaren.Data.Model.Documentos
{
    public class CreateDocumentRequest
    {
        public int IdDocumento { get; set; }
        public string NombreFichero { get; set; }
        public string Archivo { get; set; }
        public string CodPlanta { get; set; }
    }
}
