// Stands in for the MvvmCross messenger plug-in (IMvxMessenger, MvxMessengerHub, MvxMessage, MvxSubscriptionToken).
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }

    /// <summary>
    /// Disposing it ends the subscription.
    /// </summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private Action unsubscribe;

        public MvxSubscriptionToken(Action unsubscribe)
        {
            this.unsubscribe = unsubscribe;
        }

        public void Dispose()
        {
            unsubscribe?.Invoke();
            unsubscribe = null;
        }
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;

        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    /// <summary>
    /// Holds subscribers strongly until their token is disposed; Publish delivers on the
    /// publishing thread to every subscriber of the message's class or a base class.
    /// </summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly object gate = new object();
        private readonly List<(Type type, Action<MvxMessage> action)> subscriptions = new List<(Type, Action<MvxMessage>)>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            var entry = (typeof(TMessage), (Action<MvxMessage>)(m => deliveryAction((TMessage)m)));
            lock (gate)
            {
                subscriptions.Add(entry);
            }

            return new MvxSubscriptionToken(() =>
            {
                lock (gate)
                {
                    subscriptions.Remove(entry);
                }
            });
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            List<Action<MvxMessage>> targets;
            lock (gate)
            {
                targets = subscriptions.Where(s => s.type.IsInstanceOfType(message)).Select(s => s.action).ToList();
            }

            targets.ForEach(action => action(message));
        }
    }
}
