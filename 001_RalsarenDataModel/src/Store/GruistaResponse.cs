using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de los gruistas
    /// </summary>
    public class GruistaResponse : BaseResponse
    {
        /// <summary>
        /// Array de gruistas
        /// </summary>
        public IEnumerable<GruistaData> Data { get; set; }
    }
}
