namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Autonomous community, linked to its country through PAISCOD.
    /// </summary>
    public class ComunidadAutonomaData
    {
        public string CCAACOD { get; set; } //Código de comunidad autonoma
        public string CCAANOM { get; set; } //Nombre de comunidad autonoma
        public string PAISCOD { get; set; } //Código de pais
    }
}
