namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Seller of a plant.
    /// </summary>
    public class VendedorData
    {
        public string PLANTATERCERO { get; set; }
        public string NIFTERCERO { get; set; }
        public string NOMBRETERCERO { get; set; }
    }
}
