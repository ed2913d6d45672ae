/*
 * Single-document response whose Data holds one FicheroData, with LastWriteTime kept as a string
 * rather than a date type.
 */
namespace Ralsaren.Data.Model.Documentos
{
    public class DocumentResponse : BaseResponse
    {
        public FicheroData Data { get; set; }
    }

    public class FicheroData
    {
        public string Archivo { get; set; }
        public string Nombre { get; set; }
        public string LastWriteTime { get; set; }
    }
}
