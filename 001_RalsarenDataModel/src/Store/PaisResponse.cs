using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de los países
    /// </summary>
    public class PaisResponse : BaseResponse
    {
        /// <summary>
        /// Array de países
        /// </summary>
        public IEnumerable<PaisData> Data { get; set; }
    }
}
