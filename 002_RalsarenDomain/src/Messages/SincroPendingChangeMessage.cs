/*
 * Messenger message with no payload; receivers learn only the sender given to the base
 * constructor.
 */
namespace Ralsaren.Domain.Messages
{
    public class SincroPendingChangeMessage : Messenger.MessengerMessage
    {
        public SincroPendingChangeMessage(object sender) : base(sender)
        {
        }
    }
}
