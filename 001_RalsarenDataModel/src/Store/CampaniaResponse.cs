using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de las campañas
    /// </summary>
    public class CampaniaResponse : BaseResponse
    {
        /// <summary>
        /// Campaign list; left null when the payload has no Data field.
        /// </summary>
        public IEnumerable<CampaniaData> Data { get; set; }

    }
}
