namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Origin or destination stack of a transfer.
    /// </summary>
    public class ProcedenciaOrigenData
    {
        public string PLANTACOD { get; set; }
        public int CAMPANIA { get; set; }
        public string CODIGO { get; set; }
        public string CODPAJERAPLANTA { get; set; }
        public string NOMBREPAJERA { get; set; }
    }
}
