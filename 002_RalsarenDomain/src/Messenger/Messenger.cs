/*
 * Implements in-process publish and subscribe. Subscribe stores a typed action under a new token,
 * Publish calls every action whose subscribed type accepts the message's runtime type, and
 * Unsubscribe removes entries by token. The subscription list is shared across threads and guarded
 * by one lock. Publish copies the matching actions while holding the lock and calls them after
 * releasing it. A handler may therefore subscribe or unsubscribe without deadlock, and an action
 * removed during a publish still receives that message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Messenger
{
    /// <summary>
    /// Base of every message; Sender is the object that published it.
    /// </summary>
    public abstract class MessengerMessage
    {
        protected MessengerMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; private set; }
    }

    /// <summary>
    /// Identifies one subscription, to be handed back to Unsubscribe.
    /// </summary>
    public sealed class MessengerSubscriptionToken
    {
        /// <summary>
        /// The constructor is internal, so code outside this assembly cannot create tokens.
        /// </summary>
        internal MessengerSubscriptionToken(Type messageType)
        {
            MessageType = messageType;
        }

        internal Type MessageType { get; private set; }
    }

    public interface IMessenger
    {
        void Publish<T>(T message) where T : MessengerMessage;
        MessengerSubscriptionToken Subscribe<T>(Action<T> action) where T : MessengerMessage;
        void Unsubscribe<T>(MessengerSubscriptionToken token) where T : MessengerMessage;
        void Unsubscribe(MessengerSubscriptionToken token);
    }

    /// <summary>
    /// Delivers each published message, on the publisher's thread, to every subscriber of its type.
    /// </summary>
    public class MessengerHub : IMessenger
    {
        readonly object padlock = new object();
        /// <summary>
        /// Entries are kept in the order they were added, so handlers run in subscription order.
        /// </summary>
        readonly List<KeyValuePair<MessengerSubscriptionToken, Action<MessengerMessage>>> subscriptions = new List<KeyValuePair<MessengerSubscriptionToken, Action<MessengerMessage>>>();

        public void Publish<T>(T message) where T : MessengerMessage
        {
            List<Action<MessengerMessage>> receivers;
            // Matching includes base types: a subscriber to MessengerMessage receives every
            // message. A null message throws at GetType.
            lock (padlock)
                receivers = subscriptions.Where(s => s.Key.MessageType.IsAssignableFrom(message.GetType())).Select(s => s.Value).ToList();
            foreach (var receiver in receivers)
                receiver(message);
        }

        public MessengerSubscriptionToken Subscribe<T>(Action<T> action) where T : MessengerMessage
        {
            var token = new MessengerSubscriptionToken(typeof(T));
            lock (padlock)
                subscriptions.Add(new KeyValuePair<MessengerSubscriptionToken, Action<MessengerMessage>>(token, m => action((T)m)));
            return token;
        }

        /// <summary>
        /// T is not used; removal goes by token alone.
        /// </summary>
        public void Unsubscribe<T>(MessengerSubscriptionToken token) where T : MessengerMessage
        {
            Unsubscribe(token);
        }

        public void Unsubscribe(MessengerSubscriptionToken token)
        {
            // Tokens are compared by reference, so only the exact object returned by Subscribe
            // removes the entry. An unknown token, or one already removed, changes nothing.
            lock (padlock)
                subscriptions.RemoveAll(s => s.Key == token);
        }
    }
}
