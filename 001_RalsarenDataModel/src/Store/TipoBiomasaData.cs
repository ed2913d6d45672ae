/*
 * Pairs a numeric biomass type code with its name; a code missing from the JSON reads as 0.
 */
namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Biomass type.
    /// </summary>
    public class TipoBiomasaData
    {
        public int TIPOBIOMASACOD { get; set; }
        public string TIPOBIOMASANOMBRE { get; set; }
    }
}
