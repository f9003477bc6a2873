using System;
using System.Threading.Tasks;

namespace Wedding.Infrastructure.Events
{
    /// <summary>
    /// Implementation of <see cref="EventSubscription{TPayload}"/> that schedule the execution of the delegate on a background thread pool thread.
    /// </summary>
    public class BackgroundEventSubscription<TPayload> : EventSubscription<TPayload>
    {

        public BackgroundEventSubscription(IDelegateReference actionReference, IDelegateReference filterReference)
            : base(actionReference, filterReference)
        {
        }

        /// <summary>
        /// Returns before the handler runs. Any exception stays in the discarded Task, and the
        /// order between subscribers is not fixed.
        /// </summary>
        public override void InvokeAction(Action<TPayload> action, TPayload argument)
        {
            Task.Run(() => action(argument));
        }

    }
}
