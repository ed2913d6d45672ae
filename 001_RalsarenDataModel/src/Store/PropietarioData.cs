/*
 * Links a plant code to a third party's tax id and name, plus two text flags whose values this
 * class does not check.
 */
namespace Ralsaren.Data.Model.Store
{
    /// <summary>
    /// Owner of a plant.
    /// </summary>
    public class PropietarioData
    {
        public string PLANTACOD { get; set; }
        public string NIFTERCERO { get; set; }
        public string NOMBRETERCERO { get; set; }
        public string ESPROPIETARIO { get; set; }
        public string ESEMPACADOR { get; set; }
    }
}
