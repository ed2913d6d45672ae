using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of PajeraData.
    /// </summary>
    public class PajeraResponse : BaseResponse
    {
        public IEnumerable<PajeraData> Data { get; set; }
    }
}
