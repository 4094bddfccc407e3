/*
 * Extension methods that read named string properties from a ConfigurationItem in layers.
 * TryGetProperty finds the first property whose key matches exactly. TryGetPropertyValue also
 * requires a non-empty value, and the IfValid variants further require the value to be in an
 * allowed set. The Get variants throw ArgumentException where the Try variants return false. Typed
 * overloads convert the string through TypeHelper.FromString<T> with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules
{
    public static class ConfigurationItemExtensions
    {
        /// <summary>
        /// True when the key exists, even if its value is empty; false when Properties is null.
        /// </summary>
        public static bool IsPropertyPresent(this ConfigurationItem item, string propertyName)
        {
            item.NullCheck();

            var properties = item.Properties;

            if (properties == null)
                return false;

            return properties.Any(x => x.Key == propertyName);
        }

        public static bool IsPropertyValuePresent(this ConfigurationItem item, string propertyName)
        {
            item.NullCheck();

            // A missing key, a null value and an empty value all give false.
            var value = item.Properties?.FirstOrDefault(x => x.Key == propertyName)?.Value;

            return !string.IsNullOrEmpty(value);
        }

        public static bool IsPropertySelected(this ConfigurationItem item, string propertyName)
        {
            item.NullCheck();

            // Reads the value as a bool without throwing. A missing, empty or unparsable value
            // such as "yes" gives false, because TryGetPropertyValue<T> turns conversion errors
            // into false; "True" gives true.
            return item.TryGetPropertyValue<bool>(propertyName, out var value) && value;
        }

        public static bool TryGetProperty(this ConfigurationItem item, string propertyName, out string result)
        {
            item.NullCheck();

            var property = item.Properties?.FirstOrDefault(x => x.Key == propertyName);
            // result is null when the key is missing. The method returns true for a present key
            // even if its value is empty.
            result = property?.Value;

            return property != null;
        }

        public static bool TryGetProperty<T>(this ConfigurationItem item, string propertyName, out T result)
        {
            item.NullCheck();

            result = default;

            var property = item.Properties?.FirstOrDefault(x => x.Key == propertyName);

            if (property == null)
                return false;

            // An empty value leaves result at default and still returns true. A non-empty value
            // that fails to convert throws ArgumentException here, because nothing catches it,
            // unlike TryGetPropertyValue<T>.
            if (!String.IsNullOrEmpty(property.Value))
                result = VideoOS.Management.Server.ConfigurationApi.Rules.TypeHelper.FromString<T>(
                    property.Value, "Invalid {0}: '{1}'", propertyName, property.Value);
            return true;
        }

        public static bool TryGetPropertyValue(this ConfigurationItem item, string propertyName, out string result)
        {
            item.NullCheck();

            return item.TryGetProperty(propertyName, out result) && !string.IsNullOrEmpty(result);
        }

        public static bool TryGetPropertyValue<T>(this ConfigurationItem item, string propertyName, out T result)
        {
            item.NullCheck();

            result = default;

            if (item.TryGetProperty(propertyName, out var stringValue) && !string.IsNullOrEmpty(stringValue))
            {
                // Only the ArgumentException that FromString raises on a failed conversion is
                // caught, so for example "abc" read as int returns false instead of throwing.
                try
                {
                    result = VideoOS.Management.Server.ConfigurationApi.Rules.TypeHelper.FromString<T>(stringValue, "Invalid {0}: '{1}'",
                        propertyName, stringValue);
                    return true;
                }
                catch (ArgumentException)
                {
                    // NOP Will return false
                }
            }

            return false;
        }

        public static bool TryGetPropertyValueIfValid(this ConfigurationItem item, string propertyName,
            ICollection<string> allowedValues, out string result)
        {
            item.NullCheck();
            allowedValues.NullCheck();

            // Membership is decided by the collection's own Contains, so its comparer sets case
            // sensitivity.
            return item.TryGetPropertyValue(propertyName, out result) && allowedValues.Contains(result);
        }

        public static bool TryGetPropertyValueIfValid<T>(this ConfigurationItem item, string propertyName,
            ICollection<string> allowedValues, out T result)
        {
            item.NullCheck();
            allowedValues.NullCheck();

            if (item.TryGetPropertyValueIfValid(propertyName, allowedValues, out var stringValue))
            {
                // Conversion is not guarded: a value in the allowed set that fails to convert to T
                // throws ArgumentException.
                result = VideoOS.Management.Server.ConfigurationApi.Rules.TypeHelper.FromString<T>(stringValue, "Invalid {0}: '{1}'",
                    propertyName, stringValue);
                return true;
            }

            result = default;
            return false;
        }

        public static string GetPropertyValue(this ConfigurationItem item, string propertyName)
        {
            item.NullCheck();

            // MissingValueError always throws, so the return below is reached only with a
            // non-empty value.
            if (!item.TryGetPropertyValue(propertyName, out var result))
                MissingValueError(propertyName);

            return result;
        }

        public static T GetPropertyValue<T>(this ConfigurationItem item, string propertyName)
        {
            item.NullCheck();


            if (!item.TryGetPropertyValue(propertyName, out var result))
                MissingValueError(propertyName);

            // A failed conversion throws ArgumentException with a message such as "Invalid Port:
            // 'abc'".
            return VideoOS.Management.Server.ConfigurationApi.Rules.TypeHelper.FromString<T>(result, "Invalid {0}: '{1}'", propertyName, result);
        }

        public static string GetPropertyValue(this ConfigurationItem item, string propertyName,
            ICollection<string> allowedValues)
        {
            item.NullCheck();
            allowedValues.NullCheck();

            if (!item.TryGetPropertyValue(propertyName, out var result))
                MissingValueError(propertyName);

            // The missing-value check runs first, so an empty value reports "is empty" rather than
            // an invalid value.
            if (!allowedValues.Contains(result))
                InvalidValueError(propertyName, result);

            return result;
        }

        public static T GetPropertyValue<T>(this ConfigurationItem item, string propertyName,
            ICollection<string> allowedValues)
        {
            item.NullCheck();
            allowedValues.NullCheck();

            // The allowed-set check runs on the raw string before conversion to T.
            var result = item.GetPropertyValue(propertyName, allowedValues);

            return VideoOS.Management.Server.ConfigurationApi.Rules.TypeHelper.FromString<T>(result, "Invalid {0}: '{1}'",
                propertyName, result);
        }

        /// <summary>
        /// Always throws, using Constants.MissingValueFormat, e.g. "Name is empty" for the name
        /// "Name".
        /// </summary>
        private static void MissingValueError(string name)
        {
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, Constants.MissingValueFormat, name));
        }

        private static void InvalidValueError(string name, string value)
        {
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, Constants.InvalidValueFormat, name, value));
        }
    }
}
