using System.Collections.Generic;

namespace Ralsaren.Data.Model.Trasiegos
{
    /// <summary>
    /// Modelo de objeto de respuesta de los trasiegos
    /// </summary>
    public class TrasiegosResponse : BaseResponse
    {
        /// <summary>
        /// Array de trasiegos
        /// </summary>
        public IEnumerable<TrasiegoData> Data { get; set; }
    }
}
