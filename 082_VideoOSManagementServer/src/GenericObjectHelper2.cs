using System;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Reads the properties of a generic object: names compared without regard to case (as ObjectProperty2's
    /// TryGetProperty), values converted with the invariant culture, enumerations parsed from their name or number;
    /// a nested collection stands under "$(name)" (112's NestedPropertyHelper) as properties or, as the client sends
    /// it, as keys and values.
    /// </summary>
    internal static class GenericObjectHelper2
    {
        internal static bool Contains(this ObjectProperty2[] properties, string propertyName)
        {
            return Find(properties, propertyName) != null;
        }

        /// <summary>
        /// The value of the property as T; the default of T when the object has no such property.
        /// </summary>
        internal static T GetProperty<T>(this ObjectProperty2[] properties, string propertyName)
        {
            var property = Find(properties, propertyName);
            if (property?.Value == null)
                return default(T);
            if (typeof(T).IsEnum)
                return (T)Enum.Parse(typeof(T), property.Value.ToString());
            return (T)Convert.ChangeType(property.Value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The properties of a nested collection; empty when the object has none.
        /// </summary>
        internal static ObjectProperty2[] GetNestedProperties(this ObjectProperty2[] properties, string collectionName)
        {
            return ToProperties(Find(properties, NestedPropertyHelper.FormatNestedPropertyName(collectionName))?.Value) ?? new ObjectProperty2[0];
        }

        /// <summary>
        /// The value of a property of a nested collection as T; the default of T when either is missing.
        /// </summary>
        internal static T GetNestedPropertyOrDefault<T>(this ObjectProperty2[] properties, string collectionName, string propertyName)
        {
            return properties.GetNestedProperties(collectionName).GetProperty<T>(propertyName);
        }

        /// <summary>
        /// A copy of the object whose nested collections, sent as keys and values, are properties again.
        /// </summary>
        internal static GenericObject2 DeserializeNestedProperties(GenericObject2 genericObject)
        {
            return new GenericObject2(genericObject.Id, genericObject.EntityName, Deserialize(genericObject.Properties), genericObject.Relations);
        }

        private static ObjectProperty2[] Deserialize(ObjectProperty2[] properties)
        {
            return properties?.Select(p => NestedPropertyHelper.TryGetNestedPropertyName(p.Name, out string name) && ToProperties(p.Value) is ObjectProperty2[] nested
                ? new ObjectProperty2(name, Deserialize(nested))
                : p).ToArray();
        }

        private static ObjectProperty2[] ToProperties(object value)
        {
            return value as ObjectProperty2[] ?? (value as KeyAndValue[])?.Select(ObjectProperty2.FromKeyAndValue).ToArray();
        }

        private static ObjectProperty2 Find(ObjectProperty2[] properties, string propertyName)
        {
            return properties?.FirstOrDefault(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
