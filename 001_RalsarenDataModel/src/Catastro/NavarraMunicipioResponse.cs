namespace Ralsaren.Data.Model.Catastro
{
    /// <summary>
    /// Answer of the Navarra cadastre municipality lookup: the name of the municipality.
    /// </summary>
    public class NavarraMunicipioResponse : BaseResponse
    {
        public int MUNICIPIOCOD { get; set; }
        public string MUNICIPIONOM { get; set; }
    }
}
