/*
 * Flat data holder, used as the element type of MunicipioResponse.Data.
 */
namespace Ralsaren.Data.Model.Store
{
    public class MunicipioData 
    {
        /// <summary>
        /// Nullable, unlike the string codes beside it.
        /// </summary>
        public int? MUNICIPIOCOD { get; set; }
        public string MUNICIPIONOM { get; set; }
        public string PROVINCIACOD { get; set; }
        public string PAISCOD { get; set; }
        public string CCAACOD { get; set; }
    }
}
