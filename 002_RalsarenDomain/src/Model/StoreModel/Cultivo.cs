/*
 * A crop with code, name and an Orden value; its list text is the name alone, and Orden plays no
 * part in it.
 */
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Cultivo : ListableObject
    {
        public string CultivoCod { get; set; }
        public string CultivoNom { get; set; }
        public int Orden { get; set; }

        public override string GetListText()
        {
            return CultivoNom;
        }
    }
}
