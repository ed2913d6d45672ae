/*
 * Pairs raw file bytes with their content type string as one result.
 */
namespace Ralsaren.Domain.Model.Base
{
    public class FileResponse
    {
        public byte[] Data { get; set; }
        public string ContentType { get; set; }
    }
}
