namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// DATOS DE CAMPAÑA PARA ACTUALIZAR LA BASE DE DATOS MÓVIL
    /// </summary>
    public class CampaniaData
    {
        public int CAMPANIA { get; set; }
        public string ACTIVASON { get; set; }
        /// <summary>
        /// Dates are plain strings here; this type neither parses nor checks them.
        /// </summary>
        public string FECHADESDE { get; set; }
        public string FECHAHASTA { get; set; }
    }
}
