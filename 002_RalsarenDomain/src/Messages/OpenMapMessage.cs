/*
 * Messenger message carrying an optional selected Pajera and Provider; both are set after
 * construction and stay null unless assigned.
 */
using Messenger;

namespace Ralsaren.Domain.Messages
{
    public class OpenMapMessage : MessengerMessage
    {
        public OpenMapMessage(object sender) : base(sender)
        {
        }
        public Model.Pajera SelectedStore { get; set; }
        public Model.Provider SelectedProvider { get; set; }
    }
}
