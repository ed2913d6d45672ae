/*
 * Holds a user's alias, name, principal name and an integer role; AppSession.UserInfo keeps one.
 */
using Ralsaren.Domain.Model.StoreModel;

namespace Ralsaren.Domain.Model
{
    public class Profile
    {
        public string USUARIOALIAS { get; set; }
        public string USUARIONOM { get; set; }
        public string USERPRINCIPALNAME { get; set; }

        public int ROL { get; set; }
    }
}
