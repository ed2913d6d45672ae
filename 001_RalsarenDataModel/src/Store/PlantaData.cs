/*
 * Holds a plant's code and name together with the codes and names of its country, region and
 * province, all as text exactly as the API sends them.
 */
namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Plant with its country, region and province.
    /// </summary>
    public class PlantaData
    {
        public string PLANTACOD { get; set; }
        public string PLANTANOM { get; set; }
        public string PAISCOD { get; set; }
        public string PAISNOM { get; set; }
        public string CCAACOD { get; set; }
        public string CCAANOM { get; set; }
        public string PROVINCIACOD { get; set; }
        public string PROVINCIANOM { get; set; }
    }
}
