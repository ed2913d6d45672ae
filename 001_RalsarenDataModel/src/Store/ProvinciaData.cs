namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Province with its region and country.
    /// </summary>
    public class ProvinciaData
    {
        public string PROVINCIACOD { get; set; }
        public string PROVINCIANOM { get; set; }
        public string CCAACOD { get; set; }
        public string PAISCOD { get; set; }
    }
}
