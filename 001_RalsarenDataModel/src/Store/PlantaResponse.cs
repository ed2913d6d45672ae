using System.Collections.Generic;

namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// List answer of PlantaData.
    /// </summary>
    public class PlantaResponse : BaseResponse
    {
        public IEnumerable<PlantaData> Data { get; set; }
    }
}
