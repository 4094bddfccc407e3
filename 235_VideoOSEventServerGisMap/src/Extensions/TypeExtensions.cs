/*
 * Gives the default value of a runtime Type. Value types other than Nullable<T> yield a boxed
 * default, so typeof(int) gives 0, while reference and nullable types give null.
 */
using System;

namespace VideoOS.EventServer.GisMap.Extensions
{
    public static class TypeExtensions
    {
        public static object GetDefaultValue(this Type type)
        {
            if(type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
            {
                return Activator.CreateInstance(type);
            }

            return null;
        }
    }
}
