/*
 * Flat third-party record whose properties all share the TERC_ prefix except Id. It shows up in
 * lists through ListableObject by returning its name.
 */
namespace Ralsaren.Domain.Model.StoreModel
{
    public class Tercero : Base.ListableObject
    {
        public string TERC_NIFTERCERO { get; set; }

        public string TERC_CODEXTERNO { get; set; }

        /// <summary>
        /// The ES role fields from here through TERC_ESOTRO are strings, not bools, so callers
        /// compare their text, and null means the value was never set.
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

        public string TERC_CODMUNICIPIO { get; set; }

        public string TERC_NUMCUENTA { get; set; }

        /// <summary>
        /// Besides Id, this is the only integer, so it defaults to 0 rather than null when no value
        /// is given.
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

        /// <summary>
        /// Returns TERC_NOMBRE as the list text, so a null name gives a null list entry.
        /// </summary>
        public override string GetListText()
        {
            return TERC_NOMBRE;
        }
    }
}
