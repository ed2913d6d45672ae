namespace Ralsaren.Data.Model.Trasiegos
{
    /// <summary>
    /// Modelo de objeto de peticion para crear un trasiego
    /// </summary>
    public class CreateTrasiegoRequest
    {
        /// <summary>
        /// Código de la planta
        /// </summary>
        public string PLANTACOD { get; set; }

        /// <summary>
        /// Tipo de trasiego
        /// </summary>
        public int TIPOTRASIEGO { get; set; }

        /// <summary>
        /// Código de albarán
        /// </summary>
        public int NUMALBARAN { get; set; }

        /// <summary>
        /// Información de los datos del proveedor
        /// </summary>
        public ProveedorData PROVEEDOR { get; set; }

        /// <summary>
        /// Información de los datos de la mercancia
        /// </summary>
        public MercanciaData MERCANCIA { get; set; }
    }
}
