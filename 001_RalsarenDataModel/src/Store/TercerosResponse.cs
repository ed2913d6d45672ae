using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of TerceroData.
    /// </summary>
    public class TercerosResponse : BaseResponse
    {
        public IEnumerable<TerceroData> Data { get; set; }
    }
}
