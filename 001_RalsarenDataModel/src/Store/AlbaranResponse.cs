using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de los albarán
    /// </summary>
    public class AlbaranResponse : BaseResponse
    {
        /// <summary>
        /// Array de albaranes
        /// </summary>
        public IEnumerable<AlbaranData> Data { get; set; }
    }
}
