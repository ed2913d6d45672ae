namespace Ralsaren.Data.Model
{
    /// <summary>
    /// Modelo de objeto de respuesta cuando descargamos un fichero
    /// </summary>
    public class FileResponseData : BaseResponse
    {
        /// <summary>
        /// Byte array del fichero descargado
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Tipo del contenido descargado
        /// </summary>
        public string ContentType { get; set; }
    }
}
