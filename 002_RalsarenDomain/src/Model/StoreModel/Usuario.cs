/*
 * User with an alias and a full name; GetListText returns the name, not the alias.
 */
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Usuario : Base.ListableObject
    {
        public string UsuarioAlias { get; set; }
        public string UsuarioNom { get; set; }

        public override string GetListText()
        {
            return UsuarioNom;
        }
    }
}
