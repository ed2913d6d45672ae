using System.Collections.Generic;

namespace Ralsaren.Data.Model.Trasiegos
{
    /// <summary>
    /// Modelo de objeto de respuesta de los traslados
    /// </summary>
    public class TrasladosResponse : BaseResponse
    {
        /// <summary>
        /// Array de traslados
        /// </summary>
        public IEnumerable<TrasladoData> Data { get; set; }
    }
}
