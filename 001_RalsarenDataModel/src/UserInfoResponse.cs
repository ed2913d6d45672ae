/*
 * Response that carries one ProfileData along with the BaseResponse status fields.
 */
namespace Ralsaren.Data.Model
{
    public class UserInfoResponse : BaseResponse
    {
        public ProfileData Data { get; set; }
    }
}
