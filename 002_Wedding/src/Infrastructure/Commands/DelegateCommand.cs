using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Wedding.Infrastructure.Commands
{
    /// <summary>
    /// A command over an action and an optional can-execute check. The check is asked again
    /// whenever one of the observed properties of its owner changes.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecuteMethod();

        public void Execute(object parameter) => _executeMethod();

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Watches the property named by the expression, e.g. () => Phone, on the object that owns
        /// it, and raises CanExecuteChanged each time that object notifies a change of it.
        /// </summary>
        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            var member = (MemberExpression)propertyExpression.Body;
            var owner = Expression.Lambda(member.Expression).Compile().DynamicInvoke() as INotifyPropertyChanged;
            if (owner != null)
            {
                owner.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == member.Member.Name)
                        RaiseCanExecuteChanged();
                };
            }

            return this;
        }
    }

    /// <summary>
    /// A command whose action takes the command parameter, cast to T.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _executeMethod((T)parameter);
    }
}
