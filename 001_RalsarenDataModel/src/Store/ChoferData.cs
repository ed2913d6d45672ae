/*
 * Flat data holder for one row, used as the element type of ChoferResponse.Data.
 */
namespace Ralsaren.Data.Model.Store
{
	public class ChoferData
    {
        public string PLANTACOD { get; set; }
        public string NIFEMPRESA { get; set; }
        public string NOMEMPRESA { get; set; }
        public int CHOFERCOD { get; set; }
        public string CHOFERNOM { get; set; }
    }
}
