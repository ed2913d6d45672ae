using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of ProvinciaData.
    /// </summary>
    public class ProvinciasResponse : BaseResponse
    {
        public IEnumerable<ProvinciaData> Data { get; set; }
    }
}
