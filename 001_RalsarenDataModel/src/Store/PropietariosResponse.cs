using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of PropietarioData.
    /// </summary>
    public class PropietariosResponse : BaseResponse
    {
        public IEnumerable<PropietarioData> Data { get; set; }
    }
}
