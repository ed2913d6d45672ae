using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de los empacadores
    /// </summary>
    public class EmpacadorResponse : BaseResponse
    {
        /// <summary>
        /// Array de empacadores
        /// </summary>
        public IEnumerable<EmpacadorData> Data { get; set; }
    }
}
