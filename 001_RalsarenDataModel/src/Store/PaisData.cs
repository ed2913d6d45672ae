/*
 * Code and name pair, used as the element type of PaisResponse.Data.
 */
namespace Ralsaren.Data.Model.Store
{    
    public class PaisData   
    {
        public string PAISCOD { get; set; }
        public string PAISNOM { get; set; }
    }
}
