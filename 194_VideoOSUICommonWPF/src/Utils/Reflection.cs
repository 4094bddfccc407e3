using System;
using System.Linq.Expressions;
using System.Reflection;

namespace VideoOS.UI.Common.WPF.Utils
{
    /// <summary>
    /// Names members of T from expressions, so that a renamed property keeps its callers working.
    /// </summary>
    public static class Reflection<T>
    {
        public static PropertyInfo GetPropertyInfo<TProperty>(Expression<Func<T, TProperty>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            return (PropertyInfo)((MemberExpression)body).Member;
        }
    }
}
