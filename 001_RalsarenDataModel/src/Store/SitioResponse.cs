using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of SitioData.
    /// </summary>
    public class SitioResponse : BaseResponse
    {
        public IEnumerable<SitioData> Data { get; set; }
    }
}
