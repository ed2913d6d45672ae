using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de los grupos de cultivo
    /// </summary>
    public class GrupoCultivoResponse : BaseResponse
    {
        /// <summary>
        /// Array de grupos de cultivo
        /// </summary>
        public IEnumerable<GrupoCultivoData> Data { get; set; }
    }
}
