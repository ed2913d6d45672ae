namespace Ralsaren.Data.Model.Trasiegos
{
    /// <summary>
    /// Modelo de objeto de traslado
    /// </summary>
    public class TrasladoData 
    {
        /// <summary>
        /// Id de trasiego
        /// </summary>
        public long NUMID { get; set; }
        /// <summary>
        /// Código de la planta
        /// </summary>
        public string PLANTA { get; set; }
        /// <summary>
        /// Código del transportista
        /// </summary>
        public string TRANSPORTISTA { get; set; }
        /// <summary>
        /// Código del conductor
        /// </summary>
        public int CONDUCTOR { get; set; }
        /// <summary>
        /// Número de matrícula
        /// </summary>
        public string MATRICULA { get; set; }
        /// <summary>
        /// Tipo de biomasa (Vacio - CTC - PU)
        /// </summary>
        public int TIPOBIOMASA { get; set; }
        /// <summary>
        /// Código del tipo de paca
        /// </summary>
        public string TIPOPACA { get; set; }
        /// <summary>
        /// Código del maquinista
        /// </summary>
        public int MAQUINISTA { get; set; }
        /// <summary>
        /// Código de la pajera Origen
        /// </summary>
        public string PAJERAORIGEN { get; set; }
        /// <summary>
        /// Código de la pajera Destino
        /// </summary>
        public string PAJERADESTINO { get; set; }
        /// <summary>
        /// Fecha del traslado en UTC
        /// </summary>
        public string FHUTC { get; set; }
        /// <summary>
        /// Número de pacas a cambiar
        /// </summary>
        public int? PACASCAMBIAR { get; set; }
        /// <summary>
        /// Número de pacas a descargar
        /// </summary>
        public int? PACASDESCARGAR { get; set; }
        /// <summary>
        /// Número de pacas a cargar
        /// </summary>
        public int? PACASCARGAR { get; set; }
        /// <summary>
        /// Número de albarán
        /// </summary>
        public int? ALBARAN { get; set; }
        /// <summary>
        /// Porcentaje de humedad
        /// </summary>
        public double? HUMEDAD { get; set; }
        /// <summary>
        /// Peso en kg descargado
        /// </summary>
        public double? PESOKGDESCARGADO { get; set; }
        /// <summary>
        /// Peso en Tm a Descargar
        /// </summary>
        public double? PESOTMDESCARGAR { get; set; }
    }
}
