using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de las comunidades autonomas
    /// </summary>
    public class ComunidadAutonomaResponse : BaseResponse
    {
        /// <summary>
        /// Array de comunidades autonoma
        /// </summary>
        public IEnumerable<ComunidadAutonomaData> Data { get; set; }
    }
}
