/*
 * Biomass type with an integer code and a name; GetListText returns the name for lists.
 */
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class TipoBiomasa : Base.ListableObject
    {
        public int TipoBiomasaCod { get; set; }
        public string TipoBiomasaNombre { get; set; }

        public override string GetListText()
        {
            return TipoBiomasaNombre;
        }
    }
}
