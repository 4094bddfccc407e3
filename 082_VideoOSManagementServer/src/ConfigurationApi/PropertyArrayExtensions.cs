/*
 * Extension methods over a sequence of Property objects that find an entry by key, ignoring case,
 * and then either read its Value or ValueArray or write a new Value. Readers return false when the
 * key is missing or the value is null, but throw ArgumentException when the text cannot be
 * converted, so a true result means the text parsed. Writers go through ValidateValue, which finds
 * the property and enforces IsSettable. The generic writer also checks the CLR type against the
 * property's ValueType through ValidateValueType and ValueTypeMap before it stores the text from
 * PropertyTypesHelper.GetValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    public static class PropertyArrayExtensions
    {
        /// <summary>
        /// Lists, for each ValueType name, the CLR types that SetValue&lt;T&gt; accepts; for
        /// example an Int property takes int or long, so passing a short throws. ValueType names
        /// that are not listed here, apart from Enum, accept any T, because ValidateValueType only
        /// checks the names it finds in this map.
        /// </summary>
        private static Dictionary<string, Type[]> ValueTypeMap = new Dictionary<string, Type[]>()
        {
            ["DateTime"] = new[]
            {
                typeof(DateTime)
            },
            ["Button"] = new[]
            {
                typeof(string)
            },
            ["Double"] = new[]
            {
                typeof(double)
            },
            ["Int"] = new[]
            {
                typeof(int),
                typeof(long)
            },
            ["Label"] = new[]
            {
                typeof(string)
            },
            ["Path"] = new[]
            {
                typeof(string)
            },
            ["Progress"] = new[]
            {
                typeof(int)
            },
            ["Separator"] = new[]
            {
                typeof(string)
            },
            ["Slider"] = new[]
            {
                typeof(int)
            },
            ["String"] = new[]
            {
                typeof(string)
            },
            ["Tick"] = new[]
            {
                typeof(bool)
            }
        };

        public static bool TryGetPropertyValue(this IEnumerable<Property> properties, string propertyName, out string value)
        {
            value = null;
            // The first property whose key matches wins; an empty string Value still counts as
            // found and returns true.
            var item = properties.FirstOrDefault(prop => prop.Key.Equals(propertyName, StringComparison.OrdinalIgnoreCase));

            if (item == null)
            {
                return false;
            }

            if (item.Value == null)
            {
                return false;
            }

            value = item.Value;
            return true;
        }

        public static bool TryGetPropertyValue(this IEnumerable<Property> properties, string propertyName, out string[] values)
        {
            values = null;
            var item = properties.FirstOrDefault(prop => prop.Key.Equals(propertyName, StringComparison.OrdinalIgnoreCase));

            if (item?.ValueArray == null)
            {
                return false;
            }

            // ToArray hands back a new array, so the caller can change it without touching the
            // property's ValueArray.
            values = item.ValueArray.ToArray();
            return true;
        }

        public static bool TryGetPropertyValue(this IEnumerable<Property> properties, string propertyName, out int[] values)
        {
            values = null;
            var item = properties.FirstOrDefault(prop => prop.Key.Equals(propertyName, StringComparison.OrdinalIgnoreCase));

            if (item?.ValueArray == null)
            {
                return false;
            }

            // Each element is parsed as an Int, so the conversion never yields null and .Value
            // always receives a number; an element such as abc throws ArgumentException instead of
            // making the method return false.
            values = item.ValueArray.Select(v => ConvertPropertyValue<int>(v, "Int", propertyName).Value).ToArray();
            return true;
        }

        public static Property GetProperty(this IEnumerable<Property> properties, string propertyName)
        {
            // Returns null when no key matches, so callers must check the result before using it.
            return properties.FirstOrDefault(prop => prop.Key.Equals(propertyName, StringComparison.OrdinalIgnoreCase));
        }

        public static bool TryGetPropertyValue<T>(this IEnumerable<Property> properties, string propertyName, out T? value) where T : struct
        {
            value = null;
            var item = properties.FirstOrDefault(prop => prop.Key.Equals(propertyName, StringComparison.OrdinalIgnoreCase));

            if (item == null)
            {
                return false;
            }

            if (item.Value == null)
            {
                return false;
            }

            // The result can be null while the method still returns true, which happens for an
            // empty DateTime value; a failed conversion throws rather than returning false.
            value = ConvertPropertyValue<T>(item.Value, item.ValueType, item.Key);
            return true;
        }

        private static T? ConvertPropertyValue<T>(string propertyValue, string propertyValueType, string propertyName) where T : struct
        {
            T? tvalue;

            // If value is null, empty string cannot be converted to all data types
            // Return null to indicate empty.
            if (string.IsNullOrEmpty(propertyValue) && propertyValueType == "DateTime")
            {
                tvalue = null;
            }
            else
            {
                // Enum types are parsed with Enum.Parse, which also accepts numeric text such as
                // 2; any other type goes through Convert.ChangeType with the invariant culture, so
                // 1.5 reads as one and a half whatever the server culture is.
                if (typeof(T).IsEnum)
                {
                    try
                    {
                        tvalue = (T)Enum.Parse(typeof(T), propertyValue);
                    }
                    catch (ArgumentException exc)
                    {
                        // Each parse or conversion failure is rethrown as ArgumentException that
                        // carries the property name as the parameter name and keeps the original
                        // exception inside.
                        throw new ArgumentException("Unable to cast property value to the desired type.", propertyName, exc);
                    }
                    catch (OverflowException exc)
                    {
                        throw new ArgumentException("Unable to cast property value to the desired type.", propertyName, exc);
                    }
                }
                else
                {
                    try
                    {
                        // Empty text for types other than DateTime reaches this call and fails;
                        // for example an empty Int raises FormatException, which becomes
                        // ArgumentException below.
                        tvalue = (T)Convert.ChangeType(propertyValue, typeof(T), CultureInfo.InvariantCulture);
                    }
                    catch (InvalidCastException exc)
                    {
                        throw new ArgumentException("Unable to cast property value to the desired type.", propertyName, exc);
                    }
                    catch (FormatException exc)
                    {
                        throw new ArgumentException("Unable to cast property value to the desired type.", propertyName, exc);
                    }
                    catch (OverflowException exc)
                    {
                        throw new ArgumentException("Unable to cast property value to the desired type.", propertyName, exc);
                    }
                }
            }

            return tvalue;
        }

        /// <summary>
        /// Sets the value to a property.
        /// </summary>
        public static void SetValue(this IEnumerable<Property> properties, string key, string value, bool ignoreSettable)
        {
            // No type check happens on this path: any string is stored as it is, provided the key
            // exists and the property is settable or ignoreSettable is true.
            var prop = ValidateValue(properties, key, ignoreSettable);

            prop.Value = value;
        }

        /// <summary>
        /// Sets the value to a property.
        /// </summary>
        public static void SetValue(this IEnumerable<Property> properties, string key, string value)
        {
            SetValue(properties, key, value, false);
        }

        /// <summary>
        /// Sets the value to a property.
        /// If ValueType is DateTime the value will be normalized to Zulu timezone (UTC).
        /// </summary>
        public static void SetValue<T>(this IEnumerable<Property> properties, string key, T value, bool ignoreSettable)
        {
            var prop = ValidateValue(properties, key, ignoreSettable);
            // The type check runs before the value is converted, so a rejected T leaves the
            // property unchanged.
            ValidateValueType<T>(prop);
            prop.Value = PropertyTypesHelper.GetValue(value);
        }

        /// <summary>
        /// Sets the value to a property.
        /// If ValueType is DateTime the value will be normalized to Zulu timezone (UTC).
        /// </summary>
        public static void SetValue<T>(this IEnumerable<Property> properties, string key, T value) where T : struct
        {
            // The struct constraint keeps this overload from competing with the string overload
            // above when a string value is passed.
            SetValue(properties, key, value, false);
        }

        private static Property ValidateValue(IEnumerable<Property> properties, string key, bool ignoreSettable)
        {
            // Key matching ignores case, as the readers do; the first match is the one that is
            // validated and returned.
            var prop = properties.FirstOrDefault(property => property.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
            if (prop == null)
                throw new KeyNotFoundException("key");
            // With ignoreSettable true, read-only properties can be written; without it they throw
            // ArgumentException.
            if (!prop.IsSettable && !ignoreSettable)
                throw new ArgumentException("value is not settable");

            return prop;
        }

        private static void ValidateValueType<T>(Property property)
        {
            // Enum properties accept any enum type T; the particular enum type is not compared
            // with the property.
            if (property.ValueType == "Enum")
            {
                if (!typeof(T).IsEnum)
                    throw new ArgumentException("value is not a valid type");
            }
            else
            {
                Type[] map;
                if (ValueTypeMap.TryGetValue(property.ValueType, out map))
                {
                    if (!map.Contains(typeof(T)))
                        throw new ArgumentException("value is not a valid type");
                }
            }
        }
    }
}
