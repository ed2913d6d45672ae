namespace Ralsaren.Data.Model.Trasiegos
{
    /// <summary>
    /// Modelo de objeto de Trasiego
    /// </summary>
    public class TrasiegoData
    {
        /// <summary>
        /// Id de trasiego
        /// </summary>
        public long NUMID { get; set; }
        /// <summary>
        /// Código del transportista
        /// </summary>
        public string TRANSPORTISTA { get; set; }
        /// <summary>
        /// Tipo de biomasa
        /// </summary>
        public int TIPOBIOMASA { get; set; }
        /// <summary>
        /// Código del tipo de paca
        /// </summary>
        public string TIPOPACA { get; set; }
        /// <summary>
        /// Código del conductor
        /// </summary>
        public int? CONDUCTOR { get; set; }
        /// <summary>
        /// Código de la pajera Destino
        /// </summary>
        public string PAJERADESTINO { get; set; }
        /// <summary>
        /// Fecha del trasiego en UTC
        /// </summary>
        public string FHUTC { get; set; }
        /// <summary>
        /// Código de la planta
        /// </summary>
        public string PLANTA { get; set; }
        /// <summary>
        /// Número de albarán
        /// </summary>
        public int? ALBARAN { get; set; }
        /// <summary>
        /// Número de pacas a cambiar
        /// </summary>
        public int? PACASCAMBIAR { get; set; }
        /// <summary>
        /// Número de pacas a recolocar
        /// </summary>
        public int? PACASRECOLOCAR { get; set; }
        /// <summary>
        /// Número de pacas reparadas
        /// </summary>
        public int? PACASAPTAS { get; set; }
        /// <summary>
        /// Porcentaje de humedad
        /// </summary>
        public double? HUMEDAD { get; set; }
        /// <summary>
        /// Procedencia
        /// </summary>
        public int? PROCEDENCIA { get; set; }
        /// <summary>
        /// Peso en Tm
        /// </summary>
        public double? PESOTM { get; set; }
        /// <summary>
        /// Tipo de descarga
        /// </summary>
        public string TIPODESCARGA { get; set; }
        /// <summary>
        /// Número de matrícula
        /// </summary>
        public string MATRICULA { get; set; }
    }
}
