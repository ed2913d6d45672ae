using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of TipoBiomasaData.
    /// </summary>
    public class TipoBiomasaResponse : BaseResponse
    {
        public IEnumerable<TipoBiomasaData> Data { get; set; }
    }
}
