using System;
using System.Reflection;

namespace Wedding.Infrastructure.Events
{
    public interface IDelegateReference
    {
        /// <summary>
        /// The referenced delegate, or null once its target has been collected.
        /// </summary>
        Delegate Target { get; }
    }

    /// <summary>
    /// Holds a delegate either strongly or through a weak reference to its target, so that a
    /// subscription does not keep its subscriber alive.
    /// </summary>
    public class DelegateReference : IDelegateReference
    {
        private readonly Delegate _delegate;
        private readonly WeakReference _weakTarget;
        private readonly MethodInfo _method;
        private readonly Type _delegateType;

        public DelegateReference(Delegate @delegate, bool keepReferenceAlive)
        {
            if (@delegate == null)
                throw new ArgumentNullException(nameof(@delegate));

            if (keepReferenceAlive || @delegate.Target == null)
            {
                _delegate = @delegate;
            }
            else
            {
                _weakTarget = new WeakReference(@delegate.Target);
                _method = @delegate.GetMethodInfo();
                _delegateType = @delegate.GetType();
            }
        }

        public Delegate Target
        {
            get
            {
                if (_delegate != null)
                    return _delegate;

                var target = _weakTarget.Target;
                return target == null ? null : _method.CreateDelegate(_delegateType, target);
            }
        }
    }
}
