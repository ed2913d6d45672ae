/*
 * Code and name pair, used as the element type of GrupoCultivoResponse.Data.
 */
namespace Ralsaren.Data.Model.Store
{
	public class GrupoCultivoData
    {
        public string GRUPOCULTIVOCOD { get; set; }
        public string GRUPOCULTIVONOM { get; set; }
    }
}
