/*
 * Flat data holder for one row, used as the element type of GruistaResponse.Data.
 */
namespace Ralsaren.Data.Model.Store
{
	public class GruistaData
    {
        public int GRUISTACOD { get; set; }
        public string GRUISTANOMBRE { get; set; }
        public int ORDEN { get; set; }
    }
}
