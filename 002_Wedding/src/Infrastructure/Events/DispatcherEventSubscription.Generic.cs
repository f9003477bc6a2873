/*
 * Delivers a payload to a subscriber's action by posting it to the SynchronizationContext given at
 * construction, so the handler runs asynchronously on that context, such as a UI thread.
 */
using System;
using System.Threading;

namespace Wedding.Infrastructure.Events
{
    public class DispatcherEventSubscription<TPayload> : EventSubscription<TPayload>
    {
        private readonly SynchronizationContext syncContext;

        public DispatcherEventSubscription(IDelegateReference actionReference, IDelegateReference filterReference, SynchronizationContext context)
            : base(actionReference, filterReference)
        {
            this.syncContext = context;
        }

        public override void InvokeAction(Action<TPayload> action, TPayload argument)
        {
            // The payload travels as the Post state object and is cast back to TPayload inside the
            // callback.
            this.syncContext.Post((o) => action((TPayload)o), argument);
        }
    }
}
