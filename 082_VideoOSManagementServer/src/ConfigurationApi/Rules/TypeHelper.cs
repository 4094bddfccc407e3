/*
 * Converts strings to typed values through the type's TypeDescriptor converter with the invariant
 * culture, reporting failures as ArgumentException. It also turns values back into text, giving
 * "null" for null.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace VideoOS.Management.Server.ConfigurationApi.Rules
{
    public static class TypeHelper
    {
        public static T FromString<T>(string value, string errorMessageFormat, params string[] args)
        {
            try
            {
                // A null or empty string gives default(T), for example 0 for int, without calling
                // the converter.
                return string.IsNullOrEmpty(value)
                    ? default(T)
                    : (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, value);
            }
            catch (NotSupportedException)
            {
                // Raised when the type's converter cannot convert from a string; this catch must
                // stay before the general catch, which would otherwise handle it.
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture,
                        "Conversion to {0} not supported", typeof(T).Name));
            }
            catch
            {
                // Any other failure, such as "abc" read as int, uses the caller's format and
                // arguments.
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, errorMessageFormat, args));
            }
        }

        public static string ToString<T>(T value)
        {
            if (object.Equals(value, null))
                return "null";

            return value.ToString();
        }
    }
}
