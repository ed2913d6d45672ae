/*
 * Messenger message carrying one text value, assigned after construction through Text.
 */
using Messenger;

namespace Ralsaren.Domain.Messages
{
    public class UpdateTextMessage : MessengerMessage
    {
        public UpdateTextMessage(object sender) : base(sender)
        {
        }

        public string Text { get; set; }
    }
}
