/*
 * Holds one user's profile fields, and UserInfoResponse carries it as its Data.
 */
namespace Ralsaren.Data.Model
{
    public class ProfileData
    {
		public string USUARIOALIAS { get; set; }
		public string USUARIONOM { get; set; }
		public string USERPRINCIPALNAME { get; set; }
		public int ROL { get; set; }
    }
}
