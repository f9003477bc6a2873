using System;

namespace Wedding.Infrastructure.Events
{
    /// <summary>
    /// Runs a payload-less handler on the publisher's thread.
    /// </summary>
    public class EventSubscription : IEventSubscription
    {
        private readonly IDelegateReference _actionReference;

        public EventSubscription(IDelegateReference actionReference)
        {
            _actionReference = actionReference ?? throw new ArgumentNullException(nameof(actionReference));
        }

        public Action Action => (Action)_actionReference.Target;

        public virtual Action<object[]> GetExecutionStrategy()
        {
            var action = Action;
            if (action == null)
                return null;

            return arguments => InvokeAction(action);
        }

        public virtual void InvokeAction(Action action)
        {
            action();
        }
    }

    /// <summary>
    /// Runs a handler with the published payload on the publisher's thread, when the filter
    /// accepts the payload.
    /// </summary>
    public class EventSubscription<TPayload> : IEventSubscription
    {
        private readonly IDelegateReference _actionReference;
        private readonly IDelegateReference _filterReference;

        public EventSubscription(IDelegateReference actionReference, IDelegateReference filterReference)
        {
            _actionReference = actionReference ?? throw new ArgumentNullException(nameof(actionReference));
            _filterReference = filterReference ?? throw new ArgumentNullException(nameof(filterReference));
        }

        public Action<TPayload> Action => (Action<TPayload>)_actionReference.Target;

        public Predicate<TPayload> Filter => (Predicate<TPayload>)_filterReference.Target;

        public virtual Action<object[]> GetExecutionStrategy()
        {
            var action = Action;
            var filter = Filter;
            if (action == null || filter == null)
                return null;

            return arguments =>
            {
                var payload = arguments != null && arguments.Length > 0 ? (TPayload)arguments[0] : default(TPayload);
                if (filter(payload))
                    InvokeAction(action, payload);
            };
        }

        public virtual void InvokeAction(Action<TPayload> action, TPayload argument)
        {
            action(argument);
        }
    }
}
