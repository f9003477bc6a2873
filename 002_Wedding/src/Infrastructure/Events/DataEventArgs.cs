using System;

namespace Wedding.Infrastructure.Events
{
    /// <summary>
    /// Class that provides data for the presentation (MVP) event
    /// </summary>
    /// <typeparam name="TData">The type of the payload being send trough the event</typeparam>
    public class DataEventArgs<TData> : EventArgs
    {
        /// <summary>
        /// A constructor for populating the <see cref="Value"/> property.
        /// </summary>
        /// <param name="value">The data to be passed on this event.</param>
        public DataEventArgs(TData value)
        {
            // Value is get-only, so this payload reference cannot be swapped later, although a
            // mutable TData can still change.
            Value = value;
        }

        /// <summary>
        /// The object that is being send/received as event argument
        /// </summary>
        public TData Value { get; }
    }
}
