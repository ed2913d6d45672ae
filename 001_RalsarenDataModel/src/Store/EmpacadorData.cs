namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Baler entry returned in the Data list of EmpacadorResponse.
    /// </summary>
    public class EmpacadorData
    {
        public string PLANTATERCERO { get; set; } //Código de la Planta
        public string NIFTERCERO { get; set; } //NIF del Empacador
        public string NOMBRETERCERO { get; set; } //Nombre del Tercero
    }
}
