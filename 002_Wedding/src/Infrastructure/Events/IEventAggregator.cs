namespace Wedding.Infrastructure.Events
{
    /// <summary>
    /// Hands out one shared event object per event type.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Where a subscriber's handler runs.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>On the publisher's thread, before Publish returns.</summary>
        PublisherThread,
        /// <summary>Posted to the aggregator's SynchronizationContext (the UI thread).</summary>
        UIThread,
        /// <summary>On a thread pool thread.</summary>
        BackgroundThread
    }
}
