/*
 * Response whose payload is a single string in the lowercase data property.
 */
namespace Ralsaren.Data.Model
{
    public class StringResponse : BaseResponse
    { 
        public string data { get; set; }
    }
}
