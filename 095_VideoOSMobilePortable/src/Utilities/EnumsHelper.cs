/*
 * Reflection helpers for enums: they read Description or custom value attributes from an enum
 * member's field, parse a string back to a member by description or name, and test or list flag
 * bits. Each lookup finds the member's field by the name that ToString returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.Utilities
{
    public static class EnumsHelper
    {
        public static string GetDescription(this Enum value)
        {
            var fieInfo = value.GetType().GetRuntimeField(value.ToString());
            var attributes =
                (DescriptionAttribute[]) fieInfo.GetCustomAttributes(typeof (DescriptionAttribute), false);
            if (attributes.Length == 0)
            {
                return value.ToString();
            }

            return attributes[0].Description;
        }

        public static T EnumConverter<T>(this string szInput)
        {
            foreach (var fieldInfo in typeof (T).GetRuntimeFields().Where(f => f.IsStatic && f.IsPublic).ToList())
            {
                var attrs = fieldInfo.GetCustomAttributes(typeof (DescriptionAttribute), false);
                foreach (DescriptionAttribute attr in attrs)
                {
                    // Matching ignores case. A field with description attributes is matched only
                    // by them, and one with none only by its name: a member Foo described as bar
                    // matches "BAR" but not "foo".
                    if (string.Compare(szInput, attr.Description, StringComparison.OrdinalIgnoreCase) == 0)
                        return (T) fieldInfo.GetValue(null);
                }
                if (!attrs.Any() && string.Compare(szInput, fieldInfo.Name,
                        StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return (T) fieldInfo.GetValue(null);
                }
            }

            // No match gives default(T), which for an enum is the zero value whether or not a
            // member has it.
            return default (T);
        }

        public interface IAttributeValue<TResult>
        {
            TResult GetValue();
        }

        public static TResult GetAttributeValue<TAttribute, TResult>(Enum value)
            where TAttribute : Attribute, IAttributeValue<TResult>
        {
            var fieInfo = value.GetType().GetRuntimeField(value.ToString());
            var attributes =
                (TAttribute[]) fieInfo.GetCustomAttributes(typeof (TAttribute), false);
            if (attributes.Length == 0)
            {
                // A member without the TAttribute gives default(TResult), for example 0 for
                // IntAttribute and null for StringAttribute.
                return default (TResult);
            }

            return attributes[0].GetValue();
        }

        public static IEnumerable<Enum> GetFlags(Enum input)
        {
            // Yields each declared value whose bits are all set in input; HasFlag is true for a
            // zero value, so a None = 0 member is always yielded.
            foreach (Enum value in Enum.GetValues(input.GetType()))
                if (input.HasFlag(value))
                    yield return value;
        }

        public static bool IsSetIn(this Enum mask, int flags)
        {
            // Enum may be contain Int64
            var intMask = Convert.ToInt32(mask);
            // True when every mask bit is set in flags: mask 6 with flags 7 gives true, and with
            // flags 5 gives false; a zero mask is always true.
            return ((flags & intMask) == intMask);
        }

        public static IEnumerable<T> GetEnumValues<T>()
        {
            return Enum.GetValues(typeof (T)).Cast<T>();
        }
    }

    public class IntAttribute : Attribute, EnumsHelper.IAttributeValue<int>
    {
        private readonly int _value;

        public IntAttribute(int value)
        {
            _value = value;
        }

        public int GetValue()
        {
            return _value;
        }
    }

    public class StringAttribute : Attribute, EnumsHelper.IAttributeValue<string>
    {
        private readonly string _value;

        public StringAttribute(string value)
        {
            _value = value;
        }

        public string GetValue()
        {
            return _value;
        }
    }
}
