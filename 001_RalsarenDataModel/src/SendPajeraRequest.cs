/*
 * Request body that wraps a single PajeraData record in the Pajera property.
 */
using Ralsaren.Data.Model.Store;

namespace Ralsaren.Data.Model
{
    public class SendPajeraRequest
    {
        public PajeraData Pajera { get; set; }
    }
}
