/*
 * Request shape that identifies the document to delete by its integer id alone.
 */
namespace Ralsaren.Data.Model.Documentos
{
    public class DeleteDocumentRequest
    {
        public int IdDocumento { get; set; }
    }
}
