/*
 * Request body that wraps one ProviderData record in the PajeraProveedor property.
 */
using Ralsaren.Data.Model.Store;

namespace Ralsaren.Data.Model
{
    public class SendProviderRequest
    {
        public ProviderData PajeraProveedor { get; set; }
    }
}
