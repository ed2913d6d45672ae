using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of ProviderData.
    /// </summary>
    public class ProviderResponse : BaseResponse
    {
        public IEnumerable<ProviderData> Data { get; set; }
    }
}
