/*
 * Bale type with a string code, an integer name value and an integer Orden.
 */
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class TipoPaca : Base.ListableObject
    {
        public string TipoPacaCod { get; set; }
        public int TipoPacaNombre { get; set; }
        public int Orden { get; set; }

        public override string GetListText()
        {
            // -1 lists as an empty string, and any other value lists as its digits, so 80 lists as
            // "80".
            if (TipoPacaNombre == -1)
                return "";
            else
                return TipoPacaNombre.ToString();
        }
    }
}
