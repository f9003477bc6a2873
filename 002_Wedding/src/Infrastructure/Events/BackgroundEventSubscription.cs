/*
 * Runs a subscriber's parameterless action on a thread-pool task, so the caller returns without
 * waiting for the handler to finish.
 */
using System.Threading.Tasks;

namespace Wedding.Infrastructure.Events
{
    public class BackgroundEventSubscription : EventSubscription
    {

        public BackgroundEventSubscription(IDelegateReference actionReference)
            : base(actionReference)
        {
        }

        public override void InvokeAction(System.Action action)
        {
            Task.Factory.StartNew(action);
        }

    }
}
