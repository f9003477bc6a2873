/*
 * Keeps one event instance per event type, created on first request and returned to every later
 * caller, so publishers and subscribers meet through the same object. Each new event receives the
 * SynchronizationContext captured when the aggregator was built.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Wedding.Infrastructure.Events
{
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();
        /// <summary>
        /// Captured once at construction; this is null when the aggregator is created on a thread
        /// with no context.
        /// </summary>
        private readonly SynchronizationContext syncContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            // The lock makes lookup and insertion one step, so two threads cannot create two
            // instances of the same event type.
            lock (events)
            {
                EventBase existingEvent;

                //Using TryGetValue instead of ContainsKey for speed.
                //If key exist, implicit cast to TEventType, otherwise create a new one.
                if (!events.TryGetValue(typeof(TEventType), out existingEvent))
                {
                    TEventType newEvent = new TEventType { SynchronizationContext = syncContext };
                    events[typeof(TEventType)] = newEvent;

                    return newEvent;
                }

                return (TEventType)existingEvent;
            }
        }
    }
}
