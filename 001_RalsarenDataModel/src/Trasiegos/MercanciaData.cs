namespace Ralsaren.Data.Model.Trasiegos
{
    /// <summary>
    /// Información de los datos de mercancia
    /// </summary>
    public class MercanciaData
    {
        /// <summary>
        /// Código del transportista
        /// </summary>
        public string TRAS_TRANSPORTISTA { get; set; }

        /// <summary>
        /// Código del conductor
        /// </summary>
        public int TRAS_CONDUCTOR { get; set; }

        /// <summary>
        /// Número de la matrícula
        /// </summary>
        public string TRAS_MATRICULA { get; set; }

        /// <summary>
        /// Tipo de biomasa
        /// </summary>
        public int TRAS_TIPOBIOMASA { get; set; }

        /// <summary>
        /// Código del tipo de paca
        /// </summary>
        public string TRAS_TIPOPACA { get; set; }

        /// <summary>
        /// Número de pacas
        /// </summary>
        public int TRAS_NUMPACAS { get; set; }

        /// <summary>
        /// Código del maquinista
        /// </summary>
        public int TRAS_MAQUINISTA { get; set; }

        /// <summary>
        /// Código de la pajera origen
        /// </summary>
        public string TRAS_PAJERAORIGEN { get; set; }

        /// <summary>
        /// Código de la pajera destino
        /// </summary>
        public string TRAS_PAJERADESTINO { get; set; }

        /// <summary>
        /// Fecha del trasiego en UTC
        /// </summary>
        public string TRAS_FHUTC { get; set; }

        /// <summary>
        /// Peso en TM a descargar
        /// </summary>
        public double? TRAS_PESOTMDESCARGAR { get; set; }

        /// <summary>
        /// Peso en Kg a descargado
        /// </summary>
        public double? TRAS_PESOKGDESCARGADO { get; set; }

        /// <summary>
        /// Porcentaje de humedad
        /// </summary>
        public double? TRAS_HUMEDAD { get; set; }
        
    }
}
