using System;
using System.Linq.Expressions;
using System.Reflection;
using Xamarin.Forms;

namespace Wedding.ViewModels
{
    /// <summary>
    ///     Raises property changed notifications from a property expression.
    /// </summary>
    public abstract class ExtendedBindableObject : BindableBase
    {
        #region Methods

        /// <summary>
        ///     Raises the property changed event for given property name.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="property">The property expression e.g. () => PropertyName.</param>
        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            // Only the member name is used, so () => Phone raises a change for "Phone".
            var name = GetMemberInfo(property).Name;
            OnPropertyChanged(name);
        }

        /// <summary>
        /// The lambda body must be a member access, possibly wrapped in a conversion. Any other
        /// body, such as a method call, throws InvalidCastException.
        /// </summary>
        private MemberInfo GetMemberInfo(Expression expression)
        {
            var lambda = (LambdaExpression) expression;

            MemberExpression memberExpression;

            // A conversion wrapped around the member, as when a value type is boxed, is unwrapped
            // to reach the member access.
            if (lambda.Body is UnaryExpression unaryExpression)
                memberExpression = (MemberExpression) unaryExpression.Operand;
            else
                memberExpression = (MemberExpression) lambda.Body;

            return memberExpression.Member;
        }

        #endregion Methods
    }
}
