using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of UsuarioData.
    /// </summary>
    public class UsuarioResponse : BaseResponse
    {
        public IEnumerable<UsuarioData> Data { get; set; }
    }
}
