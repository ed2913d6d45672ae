namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Bale type; the name is a number (bale size).
    /// </summary>
    public class TipoPacaData
    {
        public string TIPOPACACOD { get; set; }
        public int TIPOPACANOMBRE { get; set; }
        public int ORDEN { get; set; }
    }
}
