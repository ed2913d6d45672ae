namespace Ralsaren.Data.Model.Trasiegos
{
    /// <summary>
    /// Información de los datos del proveedor
    /// </summary>
    public class ProveedorData
    {
        /// <summary>
        /// Código de transportista
        /// </summary>
        public string BITR_TRANSPORTISTA { get; set; }

        /// <summary>
        /// Tipo de biomasa
        /// </summary>
        public int BITR_TIPOBIOMASA { get; set; }

        /// <summary>
        /// Número de pacas
        /// </summary>
        public int BITR_NUMPACAS { get; set; }

        /// <summary>
        /// Tipo de pacas
        /// </summary>
        public string BITR_TIPOPACA { get; set; }

        /// <summary>
        /// Id del conductor
        /// </summary>
        public int? BITR_CONDUCTOR { get; set; }

        /// <summary>
        /// Código de la pajera destino
        /// </summary>
        public string BITR_PAJERADESTINO { get; set; }

        /// <summary>
        /// Fecha del trasiego en UTC
        /// </summary>
        public string BITR_FHUTC { get; set; }

        /// <summary>
        /// Peso en Tm
        /// </summary>
        public double? BITR_PESOTM { get; set; }

        /// <summary>
        /// Porcentaje de humedad de las pacas
        /// </summary>
        public double? BITR_HUMEDAD { get; set; }

        /// <summary>
        /// Código de matrícula
        /// </summary>
        public string BITR_MATRICULA { get; set; }

        /// <summary>
        /// Procedencia
        /// </summary>
        public int? BITR_PROCEDENCIA { get; set; }

        /// <summary>
        /// Tipo de descarga
        /// </summary>
        public string BITR_TIPODESCARGA { get; set; }

        /// <summary>
        /// Peso en Kg a descargado
        /// </summary>
        public double? BITR_PESOKGDESCARGADO { get; set; }
    }
}
