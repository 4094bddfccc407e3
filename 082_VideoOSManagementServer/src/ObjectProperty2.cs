/*
 * Stores named property values as serializable name/value pairs and reads them back as typed
 * values. The constructors accept only a fixed set of value types. An array of nested
 * ObjectProperty2 items has its name passed through NestedPropertyHelper.FormatNestedPropertyName
 * first. The extension methods find a property in a sequence by name and convert its boxed Value
 * to the requested type, with one pair of methods for reference types and one for value types
 * returned as nullables. The Try methods return false for a missing name, and the Get methods turn
 * that into null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Alternate object properties
    /// </summary>
    [DebuggerDisplay("{Name}")]
    [DataContract(Name = "ObjectPropertyInfo2", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class ObjectProperty2
    {
        /// <summary>
        /// Lookups compare this name ordinally and case-insensitively, so "Width" and "WIDTH" find
        /// the same entry.
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Intentionally using a basic data type because it may be derived from a different type
        /// </summary>
        [DataMember]
        public Object Value { get; set; }


        private void Initialize(String propertyName, object propertyValue)
        {
            Name = propertyName;
            Value = propertyValue;
        }

        private ObjectProperty2()
        {
            // Note Serialization does not call the constructor
        }

        internal ObjectProperty2(String propertyName, String propertyValue)
        {
            Initialize(propertyName, propertyValue);
        }

        internal ObjectProperty2(String propertyName, int propertyValue)
        {
            Initialize(propertyName, propertyValue);
        }

        internal ObjectProperty2(String propertyName, double propertyValue)
        {
            Initialize(propertyName, propertyValue);
        }

        internal ObjectProperty2(String propertyName, DateTime propertyValue)
        {
            Initialize(propertyName, propertyValue);
        }

        internal ObjectProperty2(String propertyName, bool propertyValue)
        {
            Initialize(propertyName, propertyValue);
        }

        /// <summary>
        /// The stored name is the formatted one, so lookups must pass that formatted form rather
        /// than propertyName.
        /// </summary>
        internal ObjectProperty2(String propertyName, ObjectProperty2[] propertyValue)
        {
            String formattedName = NestedPropertyHelper.FormatNestedPropertyName(propertyName);
            Initialize(formattedName, propertyValue);
        }

        /// <summary>
        /// Goes through the private constructor so the key and value are kept as given, without the
        /// typed overloads or any name formatting.
        /// </summary>
        internal static ObjectProperty2 FromKeyAndValue(KeyAndValue kv)
        {
            ObjectProperty2 op = new ObjectProperty2();
            op.Initialize(kv.Key, kv.Value);
            return op;
        }
    }

    /// <summary>
    /// Extension methods for working with a list of alternate object properties.
    /// </summary>
    internal static class ObjectProperty2ArrayExtensions
    {
        public static T GetPropertyOrDefault<T>(this IEnumerable<ObjectProperty2> properties, String propertyName)
            where T : class
        {
            T value;
            if (!properties.TryGetProperty(propertyName, out value))
            {
                return null;    // or default(T) which is null in this case
            }

            return value;
        }

        /// <summary>
        /// When several entries share a name, only the first one in sequence order is used.
        /// </summary>
        public static bool TryGetProperty<T>(this IEnumerable<ObjectProperty2> properties, String propertyName, out T value)
            where T : class
        {
            value = default(T);

            ObjectProperty2 op = properties.FirstOrDefault(p => p.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase));
            if (op == null)
            {
                return false;
            }

            if (typeof(T).IsEnum)
            {
                // NOTE this approach breaks down when trying to parse a non-valid value
                value = (T)Enum.Parse(typeof(T), op.Value.ToString());
            }
            else
            {
                // Invariant culture keeps parsing and formatting independent of the machine
                // culture. For example, a Value of 5 requested as String gives "5", and a null
                // Value gives null.
                value = (T)Convert.ChangeType(op.Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }

            return true;
        }

        public static T? GetPropertyOrNullable<T>(this IEnumerable<ObjectProperty2> properties, String propertyName) where T : struct
        {
            T? value;
            if (!properties.TryGetProperty(propertyName, out value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// The conversion targets T itself and the result is then wrapped into T?. For example, a
        /// Value of "42" requested as int gives 42.
        /// </summary>
        public static bool TryGetProperty<T>(this IEnumerable<ObjectProperty2> properties, String propertyName, out T? value) where T : struct
        {
            value = default(T?);

            ObjectProperty2 op = properties.FirstOrDefault(p => p.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase));
            if (op == null)
            {
                return false;
            }

            if (typeof(T).IsEnum)
            {
                // Enum.Parse takes a case-sensitive member name or numeric text, so a stored int 1
                // becomes the member whose value is 1. Text that matches neither throws instead of
                // returning false.
                value = (T)Enum.Parse(typeof(T), op.Value.ToString());
            }
            else
            {
                // A null Value cannot be converted to a value type, so it throws here instead of
                // returning false.
                value = (T)Convert.ChangeType(op.Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }

            return true;
        }
    }
}
