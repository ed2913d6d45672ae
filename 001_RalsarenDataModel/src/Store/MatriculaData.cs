namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Vehicle plate entry with the code and name of its company.
    /// </summary>
    public class MatriculaData
    {
        public string EMPRESACOD { get; set; } //Código de la Empresa por País
        public string EMPRESANOM { get; set; } //Nombre de la Empresa
        public string MATRICULA { get; set; } //Matrícula
    }
}
