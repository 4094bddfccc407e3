using System;
using System.Reflection;

namespace VideoOS.Platform.UI.Extensions
{
    /// <summary>
    /// Reads a property of an object by name, for items whose property names are given as strings
    /// (ItemTextPropertyName and the like).
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Returns the value of the property <paramref name="propertyName"/> of <paramref name="source"/>.
        /// When the source is null, the name is blank, the property does not exist or cannot be read,
        /// or its value is not a T, <paramref name="defaultValue"/> is returned, or with
        /// <paramref name="throwIfNotResolved"/> set an exception is thrown.
        /// </summary>
        public static T ResolvePropertyValue<T>(this object source, string propertyName, bool throwIfNotResolved = false,
            T defaultValue = default(T), BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Instance)
        {
            if (source == null || string.IsNullOrWhiteSpace(propertyName))
            {
                if (throwIfNotResolved)
                {
                    throw new ArgumentException("No source or no property name to resolve.", nameof(propertyName));
                }

                return defaultValue;
            }

            var propertyInfo = source.GetType().GetProperty(propertyName, bindingFlags);
            if (propertyInfo == null || !propertyInfo.CanRead || propertyInfo.GetIndexParameters().Length > 0)
            {
                if (throwIfNotResolved)
                {
                    throw new MissingMemberException(source.GetType().FullName, propertyName);
                }

                return defaultValue;
            }

            var value = propertyInfo.GetValue(source, null);
            if (value is T typedValue)
            {
                return typedValue;
            }

            if (value == null && !typeof(T).IsValueType)
            {
                return default(T);
            }

            if (throwIfNotResolved)
            {
                throw new InvalidCastException($"Property '{propertyName}' of {source.GetType().FullName} is not a {typeof(T).Name}.");
            }

            return defaultValue;
        }
    }
}
