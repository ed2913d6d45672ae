/*
 * Response that carries one PajeraData record along with the BaseResponse status fields.
 */
using Ralsaren.Data.Model.Store;

namespace Ralsaren.Data.Model
{
    public class SendPajerasResponse : BaseResponse
    {
        public PajeraData Data { get; set; }
    }
}
