namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Unloading site of a plant.
    /// </summary>
    public class SitioData
    {
        public string PLANTACOD { get; set; }
        public int CODIGO { get; set; }
        public string NOMBRE { get; set; }
    }
}
