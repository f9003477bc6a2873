using System;
using System.Linq;

namespace Wedding.Infrastructure.Events
{
    /// <summary>
    /// An event carrying a payload of type TPayload. Subscribers are held weakly, so a subscriber
    /// that is no longer used stops receiving publications.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            var actionReference = new DelegateReference(action, false);
            var filterReference = new DelegateReference(new Predicate<TPayload>(payload => true), true);

            EventSubscription<TPayload> subscription;
            switch (threadOption)
            {
                case ThreadOption.BackgroundThread:
                    subscription = new BackgroundEventSubscription<TPayload>(actionReference, filterReference);
                    break;
                case ThreadOption.UIThread:
                    subscription = new DispatcherEventSubscription<TPayload>(actionReference, filterReference, SynchronizationContext);
                    break;
                default:
                    subscription = new EventSubscription<TPayload>(actionReference, filterReference);
                    break;
            }

            InternalSubscribe(subscription);
        }

        public void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (Subscriptions)
            {
                var subscription = Subscriptions.OfType<EventSubscription<TPayload>>().FirstOrDefault(v => v.Action == subscriber);
                if (subscription != null)
                    Subscriptions.Remove(subscription);
            }
        }
    }
}
