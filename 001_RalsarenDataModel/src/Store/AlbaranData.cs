namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Delivery note entry with plant code and number, listed in AlbaranResponse.
    /// </summary>
    public class AlbaranData
    {
        public string PLANTACOD { get; set; } //Código de la Planta por País
        public int NUMALBARAN { get; set; } //Número del Albarán
    }
}
