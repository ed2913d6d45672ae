using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de los cultivo
    /// </summary>
    public class CultivoResponse : BaseResponse
    {
        /// <summary>
        /// Array de cultivos
        /// </summary>
        public IEnumerable<CultivoData> Data { get; set; }
    }
}
