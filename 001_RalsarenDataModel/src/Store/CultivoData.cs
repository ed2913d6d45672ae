namespace Ralsaren.Data.Model.Store
{
	/// <summary>
	/// Crop entry; sort by ORDEN, not by code or name, when listing crops.
	/// </summary>
	public class CultivoData
    {
        /// <summary>
        /// Código del cultivo
        /// </summary>
        public string CULTIVOCOD { get; set; }
        /// <summary>
        /// Nombre del cultivo
        /// </summary>
        public string CULTIVONOM { get; set; }
        /// <summary>
        /// Orden en que se muestran los diferentes cultivos
        /// </summary>
        public int ORDEN { get; set; }
    }
}
