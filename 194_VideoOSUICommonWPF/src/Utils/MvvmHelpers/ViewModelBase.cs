/*
 * Base class for view models that raise INotifyPropertyChanged. Each SetProperty overload compares
 * the new value with the current one through object.Equals, and leaves everything untouched and
 * returns false when they match. Otherwise it stores the value, raises PropertyChanged and returns
 * true. The property name defaults to the caller's member name, or it can be taken from a lambda
 * such as () => Count.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace VideoOS.UI.Common.WPF.Utils.MvvmHelpers
{
    public class ViewModelBase : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        protected bool SetProperty<TProperty>(ref TProperty storageField, TProperty value, Expression<Func<TProperty>> property, [CallerMemberName] string propertyName = "")
        {
            if (Equals(storageField, value))
                return false;

            storageField = value;
            OnPropertyChanged(propertyName);

            return true;
        }
        /// <summary>
        /// Equals(object, object) treats two nulls as equal, so setting null over null raises
        /// nothing.
        /// </summary>
        protected bool SetProperty<TProperty>(ref TProperty storageField, TProperty value, [CallerMemberName] string propertyName = "")
        {
            if (Equals(storageField, value))
                return false;

            storageField = value;
            OnPropertyChanged(propertyName);

            return true;
        }

        /// <summary>
        /// For values stored outside this object: the getter is read once for the comparison and
        /// the setter runs only when the value differs.
        /// </summary>
        protected bool SetProperty<TProperty>(Func<TProperty> getPropertyValue, Action<TProperty> setPropertyValue, TProperty value, [CallerMemberName] string propertyName = "")
        {
            if (Equals(getPropertyValue(), value))
                return false;

            setPropertyValue(value);
            OnPropertyChanged(propertyName);

            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            // Copying the handler to a local keeps an unsubscription between the check and the
            // call from making it null.
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises PropertyChanged for the property that the expression reads (() => Property).
        /// </summary>
        protected void OnPropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            OnPropertyChanged(GetMemberInfo(property).Name);
        }


        /// <summary>
        /// A body wrapped in a conversion, such as () =&gt; (object)Count, is unwrapped to reach
        /// the member. Any other body that is not a member access throws InvalidCastException.
        /// </summary>
        private static MemberInfo GetMemberInfo(Expression expression)
        {
            var lambda = (LambdaExpression)expression;

            MemberExpression memberExpression;


            if (lambda.Body is UnaryExpression)
            {
                var unaryExpression = (UnaryExpression)lambda.Body;
                memberExpression = (MemberExpression)unaryExpression.Operand;
            }
            else
                memberExpression = (MemberExpression)lambda.Body;

            return memberExpression.Member;
        }

        /// <summary>
        /// For x =&gt; x.Name this returns "Name"; a body that is not a member access makes the
        /// cast null and throws NullReferenceException.
        /// </summary>
        public static string GetPropertyName<T, TProperty>(Expression<Func<T, TProperty>> propertyExpression)
        {
            return (propertyExpression.Body as MemberExpression).Member.Name;
        }



    }
}
