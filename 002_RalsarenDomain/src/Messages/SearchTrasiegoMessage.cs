/*
 * Messenger message carrying search text plus an optional date range; a null StartDate or EndDate
 * means that bound was never set.
 */
using Messenger;
using System;

namespace Ralsaren.Domain.Messages
{
    public class SearchTrasiegoMessage : MessengerMessage
    {
        public SearchTrasiegoMessage(object sender) : base(sender)
        {
        }
        public string SearchedText { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
