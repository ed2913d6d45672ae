/*
 * Messenger message carrying one search string, set after construction and null until assigned.
 */
using Messenger;

namespace Ralsaren.Domain.Messages
{
    public class SearchTextMessage : MessengerMessage
    {
        public SearchTextMessage(object sender) : base(sender)
        {
        }
        public string SearchedText { get; set; }
    }
}
