/*
 * A crop group with code and name; GetListText returns GrupoCultivoNom.
 */
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class GrupoCultivo : ListableObject
    {
        public string GrupoCultivoCod { get; set; }
        public string GrupoCultivoNom { get; set; }

        public override string GetListText()
        {
            return GrupoCultivoNom;
        }
    }
}
