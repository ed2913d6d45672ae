using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de los municipios
    /// </summary>
    public class MunicipioResponse : BaseResponse
    {
        /// <summary>
        /// Array de municipios
        /// </summary>
        public IEnumerable<MunicipioData> Data { get; set; }
    }
}
