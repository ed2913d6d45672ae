using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Modelo de objeto de respuesta de las matriculas
    /// </summary>
    public class MatriculaResponse : BaseResponse
    {
        /// <summary>
        /// Array con las matriculas
        /// </summary>
        public IEnumerable<MatriculaData> Data { get; set; }
    }
}
