/*
 * Runs a subscriber's parameterless action by posting it to the SynchronizationContext supplied at
 * construction.
 */
using System.Threading;

namespace Wedding.Infrastructure.Events
{
    public class DispatcherEventSubscription : EventSubscription
    {
        private readonly SynchronizationContext syncContext;

        public DispatcherEventSubscription(IDelegateReference actionReference, SynchronizationContext context)
            : base(actionReference)
        {
            this.syncContext = context;
        }

        public override void InvokeAction(System.Action action)
        {
            // The action takes no argument, so null is posted as the state.
            this.syncContext.Post((o) => action(), null);
        }
    }
}
