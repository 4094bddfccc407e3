using System;
using System.Linq.Expressions;

namespace VideoOS.Mobile.UI.Extensions
{
    public static class ExpressionExtentions
    {
        /// <summary>
        /// The name of the property that the expression reads, as in GetPropertyName(() => LocationPath).
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            return ((MemberExpression)propertyExpression.Body).Member.Name;
        }
    }
}
