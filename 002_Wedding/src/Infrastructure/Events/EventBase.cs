using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Wedding.Infrastructure.Events
{
    /// <summary>
    /// A subscription that can tell how to run its handler for a publication, or that it is dead.
    /// </summary>
    public interface IEventSubscription
    {
        /// <summary>
        /// The action that runs the handler with the published arguments, or null when the
        /// subscriber is gone.
        /// </summary>
        Action<object[]> GetExecutionStrategy();
    }

    /// <summary>
    /// Keeps the subscriptions of one event type and runs them on publication.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<IEventSubscription> _subscriptions = new List<IEventSubscription>();

        /// <summary>
        /// The context UI-thread subscriptions post to; the aggregator sets it.
        /// </summary>
        public SynchronizationContext SynchronizationContext { get; set; }

        protected ICollection<IEventSubscription> Subscriptions => _subscriptions;

        protected void InternalSubscribe(IEventSubscription eventSubscription)
        {
            lock (_subscriptions)
            {
                _subscriptions.Add(eventSubscription);
            }
        }

        /// <summary>
        /// Collects the live handlers under the lock, drops the dead ones, then runs the live ones
        /// outside it, so a handler may subscribe or unsubscribe.
        /// </summary>
        protected void InternalPublish(params object[] arguments)
        {
            List<Action<object[]>> strategies;
            lock (_subscriptions)
            {
                strategies = new List<Action<object[]>>();
                foreach (var subscription in _subscriptions.ToList())
                {
                    var strategy = subscription.GetExecutionStrategy();
                    if (strategy == null)
                        _subscriptions.Remove(subscription);
                    else
                        strategies.Add(strategy);
                }
            }

            foreach (var strategy in strategies)
            {
                strategy(arguments);
            }
        }
    }
}
