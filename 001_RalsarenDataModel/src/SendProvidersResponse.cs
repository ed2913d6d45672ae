/*
 * Response that carries one ProviderData record along with the BaseResponse status fields.
 */
using Ralsaren.Data.Model.Store;

namespace Ralsaren.Data.Model
{
    public class SendProvidersResponse : BaseResponse
    {
        public ProviderData Data { get; set; }
    }
}
