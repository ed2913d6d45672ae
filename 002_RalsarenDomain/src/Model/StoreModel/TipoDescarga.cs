/*
 * Unload type listed by its Nombre, with a nullable IsNave flag that stays null until set.
 */
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class TipoDescarga : Base.ListableObject
    {
        public string Nombre { get; set; }
        public bool? IsNave { get; set; }

        public override string GetListText()
        {
            return Nombre;
        }
    }
}
