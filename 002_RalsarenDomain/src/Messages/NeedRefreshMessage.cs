/*
 * Messenger message with no payload; receivers get only the sender passed to the base constructor.
 */
namespace Ralsaren.Domain.Messages
{
    public class NeedRefreshMessage : Messenger.MessengerMessage
    {
        public NeedRefreshMessage(object sender) : base(sender)
        {
        }
    }
}
