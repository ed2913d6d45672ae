namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Company entry with its own SAP code and a separate customer SAP code.
    /// </summary>
    public class EmpresaData
    {
        public string PLANTACOD { get; set; } //Código de la Planta por País
        public string EMPRESACOD { get; set; } //Código de la Empresa
        public string EMPRESANOMBRE { get; set; } //Nombre de la Empresa
        public string CODSAP { get; set; } //Código SAP de la Empresa
        public string CODSAPCLIENTE { get; set; } //Código SAP del Cliente
    }
}
