using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de las empresas
    /// </summary>
    public class EmpresaResponse : BaseResponse
    {
        /// <summary>
        /// Array de empresas
        /// </summary>
        public IEnumerable<EmpresaData> Data { get; set; }
    }
}
