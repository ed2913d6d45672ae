namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// App user (technician).
    /// </summary>
    public class UsuarioData
    {
        public string USUARIOALIAS { get; set; }
        public string USUARIONOM { get; set; }
    }
}
