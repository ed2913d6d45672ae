using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of ProcedenciaOrigenData.
    /// </summary>
    public class ProcedenciaOrigenResponse : BaseResponse
    {
        public IEnumerable<ProcedenciaOrigenData> Data { get; set; }
    }
}
