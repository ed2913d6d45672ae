/*
 * Carries one third-party record with role flags, contact details, address codes, bank, tax and
 * external codes. Every field is text except two integers.
 */
namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Third party (provider data) record.
    /// </summary>
    public class TerceroData
    {
        public string TERC_NIFTERCERO { get; set; }
        public string TERC_CODEXTERNO { get; set; }
        /// <summary>
        /// The role flags are text, not bool, and this class does not check their values.
        /// </summary>
        public string TERC_ESCEREALISTA { get; set; }
        public string TERC_ESPROPIETARIO { get; set; }
        public string TERC_ESEMPACADOR { get; set; }
        public string TERC_ESTRANSPORTISTA { get; set; }
        public string TERC_ESOTRO { get; set; }
        public string TERC_NOMBRE { get; set; }
        public string TERC_DOMICILIO { get; set; }
        public string TERC_TELEFONO { get; set; }
        public string TERC_CODPAIS { get; set; }
        public string TERC_CODCCAA { get; set; }
        public string TERC_CODPROVINCIA { get; set; }
        /// <summary>
        /// TERC_CODMUNICIPIO is text here, while PajeraData and ProviderData hold the municipality
        /// code as int?. Comparing them needs a conversion.
        /// </summary>
        public string TERC_CODMUNICIPIO { get; set; }
        public string TERC_NUMCUENTA { get; set; }
        /// <summary>
        /// TERC_ULTNUMFACT and Id are not nullable, so a value missing from the JSON reads as 0 and
        /// is written back as 0.
        /// </summary>
        public int TERC_ULTNUMFACT { get; set; }
        public string TERC_TELEFONO2 { get; set; }
        public string TERC_ENTIDAD { get; set; }
        public string TERC_OBSERVACIONES { get; set; }
        public string TERC_REGIMENFISCAL { get; set; }
        public string TERC_FORMAPAGO { get; set; }
        public string TERC_LOCALIDAD { get; set; }
        public string TERC_CODIGOPOSTAL { get; set; }
        public string TERC_AUTORIZACIONPAC { get; set; }
        public string TERC_FACTSUPERFICIEOPESO { get; set; }
        public string TERC_OBSOLETOSON { get; set; }
        public string TERC_NUMPEDIDOJDE { get; set; }
        public string TERC_APLICARETENCION { get; set; }
        public string TERC_EMAIL { get; set; }
        public string TERC_CODSAP { get; set; }
        public string TERC_CODSAPCLIENTE { get; set; }
        public int Id { get; set; }
    }
}
