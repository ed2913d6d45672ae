using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of TipoPacaData.
    /// </summary>
    public class TiposPacaResponse : BaseResponse
    {
        public IEnumerable<TipoPacaData> Data { get; set; }
    }
}
