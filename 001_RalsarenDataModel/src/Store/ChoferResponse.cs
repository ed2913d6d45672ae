using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de los chóferes
    /// </summary>
    public class ChoferResponse : BaseResponse
    {
        /// <summary>
        /// Array de chóferes
        /// </summary>
        public IEnumerable<ChoferData> Data { get; set; }
    }
}
