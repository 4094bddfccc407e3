/*
 * Base for view models implementing INotifyPropertyChanged. Its SetProperty overloads store a new
 * value and raise PropertyChanged only when it differs from the current one, returning whether a
 * change happened so callers can react.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace VideoOS.Platform.SDK.UI.DirectX
{
    internal class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<TProperty>(ref TProperty storageField, TProperty value, Expression<Func<TProperty>> property, string propertyName)
        {
            // object.Equals handles nulls and compares value types by value, so assigning an equal
            // value raises nothing.
            if (Equals(storageField, value))
                return false;

            storageField = value;
            OnPropertyChanged(propertyName);

            return true;
        }

        protected bool SetProperty<TProperty>(ref TProperty storageField, TProperty value, [CallerMemberName] string propertyName = "")
        {
            if (Equals(storageField, value))
                return false;

            storageField = value;
            OnPropertyChanged(propertyName);

            return true;
        }

        /// <summary>
        /// For values kept elsewhere, which are read and written through the given delegates
        /// instead of a backing field.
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
            // Copying the delegate first means an unsubscription between the null check and the
            // call cannot leave a null to invoke.
            PropertyChangedEventHandler h = PropertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(propertyName));
        }

        private static MemberInfo GetMemberInfo(Expression expression)
        {
            var lambda = (LambdaExpression)expression;

            MemberExpression memberExpression;
            // A value-type member read as object is wrapped in a conversion node, which is
            // unwrapped here to reach the member.
            if (lambda.Body is UnaryExpression)
            {
                memberExpression = (MemberExpression)((UnaryExpression)lambda.Body).Operand;
            }
            else
            {
                memberExpression = (MemberExpression)lambda.Body;
            }

            return memberExpression.Member;
        }

        /// <summary>
        /// For example, x =&gt; x.CameraName yields "CameraName".
        /// </summary>
        public static string GetPropertyName<T, TProperty>(Expression<Func<T, TProperty>> propertyExpression)
        {
            var memberExpression = propertyExpression.Body as MemberExpression;
            return memberExpression.Member.Name;
        }
    }
}
