using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of VendedorData.
    /// </summary>
    public class VendedoresResponse : BaseResponse
    {
        public IEnumerable<VendedorData> Data { get; set; }
    }
}
