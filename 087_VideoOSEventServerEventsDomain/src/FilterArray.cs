/*
 * Compares an event's values against filter values, and reports whether a filter value is an array
 * whose elements all parse as a required type. The array checks use IsArray, which runs each
 * element through IsValueOfType. After that they apply the operator only when every element
 * parsed. The single-value checks switch on the operator and throw ArgumentException for any
 * operator their type does not support. String checks ignore case, except ContainsAny in
 * StringArrayCompare, which does not.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Events.Domain
{
    public class FilterArray
    {
        /// <summary>
        /// Returns false for anything that is not object[]. Arrays of reference types such as
        /// string[] pass through array covariance, while int[] or Guid[] do not. Example:
        /// {"1","x","3"} as int gives result {1,3} and returns false. An empty array returns true
        /// with an empty result.
        /// </summary>
        public static bool IsArray(object argValue, Type type, out object[] result)
        {
            result = Array.Empty<object>();
            var asArray = argValue as object[];

            if (asArray == null)
            {
                return false;
            }

            var resultList = new List<object>();
            foreach (var item in asArray)
            {
                if(IsValueOfType(item,type,out var value))
                {
                    resultList.Add(value);
                }
            }

            result = resultList.ToArray();
            // The count check is what turns a partial parse into false. The elements that did
            // parse are still returned in result.
            return result.Length.Equals(asArray.Length);
        }

        public static bool StringArrayCompare(Operator op, object a, string b)
        {
            // When the value is not a fully parsed array, this returns false before the operator
            // is checked, so an unsupported operator only throws for valid arrays.
            if (!IsArray(a, typeof(string), out var arrayResult))
            {
                return false;
            }

            // The cast holds because IsValueOfType stores ToString() results for the string type,
            // so non-string elements such as 5 become "5".
            var arrayParsed= arrayResult.Cast<string>().ToArray();
            switch (op)
            {
                case Operator.EqualsAny:
                    return arrayParsed.Contains(b);
                case Operator.ContainsAny:
                    // Ordinal and case-sensitive, unlike StringCompare. EqualsAny above is an
                    // exact ordinal match too.
                    return arrayParsed.Any(x => x.Contains(b));
                default:
                    throw new ArgumentException("Invalid string filter operator");
            }
        }

        /// <summary>
        /// Here val1 is the filter value and val2 the current value, so each case asks how val2
        /// relates to val1.
        /// </summary>
        public static bool StringCompare(Operator op, string val1, string val2)
        {
            switch (op)
            {
                case Operator.StartsWith:
                    // Both sides are upper-cased with the invariant culture before the ordinal
                    // test, which makes the prefix check ignore case.
                    return val2.ToUpperInvariant().StartsWith(val1.ToUpperInvariant(), StringComparison.Ordinal);
                case Operator.Contains:
                    return val2.IndexOf(val1, StringComparison.OrdinalIgnoreCase) >= 0;
                case Operator.Equals:
                    return val2.Equals(val1, StringComparison.OrdinalIgnoreCase);
                case Operator.GreaterThan:
                    // Example: val1 "abc" and val2 "ABD" become "ABC" and "ABD". "ABD" sorts after
                    // "ABC", so GreaterThan returns true.
                    return String.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) > 0;
                case Operator.LessThan:
                    return String.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) < 0;
                case Operator.NotEquals:
                    return !val2.Equals(val1, StringComparison.OrdinalIgnoreCase);
                case Operator.EqualRef:
                    // Gives the same result as Equals for strings.
                    return val2.Equals(val1, StringComparison.OrdinalIgnoreCase);
                default:
                    throw new ArgumentException("Invalid string filter operator");
            }
        }

        /// <summary>
        /// The unboxing (int)x is valid because IsValueOfType stores boxed ints for typeof(int).
        /// Select is lazy, so the cast runs inside Contains.
        /// </summary>
        public static bool IntArrayCompare(Operator op, object a, int b)
        {
            if (!IsArray(a, typeof(int), out var result))
            {
                return false;
            }

            var resultList = result.Select(x => (int)x);
            switch (op)
            {
                case Operator.EqualsAny:
                    return resultList.Contains(b);
                default:
                    throw new ArgumentException("Invalid string filter operator");
            }
        }

        /// <summary>
        /// GreaterThan and LessThan test val2 against val1. For example, GreaterThan(5, 7) is true
        /// because 7 &gt; 5.
        /// </summary>
        public static bool IntCompare(Operator op, int val1, int val2)
        {
            switch (op)
            {
                case Operator.StartsWith:
                    // The prefix test here runs the other way from StringCompare: val1 must start
                    // with val2. For example, (123, 12) gives "123".StartsWith("12"), which is
                    // true.
                    return val1.ToString(CultureInfo.InvariantCulture) // In filter value
                        .StartsWith(val2.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase); // current value
                case Operator.Contains:
                    return val1.ToString(CultureInfo.InvariantCulture) // In filter value
                        .Contains(val2.ToString(CultureInfo.InvariantCulture)); // current value
                case Operator.Equals:
                    return val1 == val2;
                case Operator.GreaterThan:
                    return val1 < val2;
                case Operator.LessThan:
                    return val1 > val2;
                case Operator.NotEquals:
                    return val1 != val2;
                default:
                    throw new ArgumentException("Operator not supported");
            }
        }

        public static bool DateTimeArrayCompare(Operator op, object a, DateTime b)
        {
            if (!IsArray(a, typeof(DateTime), out var result))
            {
                return false;
            }

            // Parsing has already produced boxed DateTime values, so EqualsAny uses DateTime
            // equality. Equality compares ticks only, without Kind.
            var resultList = result.Select(x => (DateTime)x);
            switch (op)
            {
                case Operator.EqualsAny:
                    return resultList.Contains(b);
                default:
                    throw new ArgumentException("Invalid string filter operator");
            }
        }

        /// <summary>
        /// Same order as IntCompare: GreaterThan is true when val2 is later than val1.
        /// </summary>
        public static bool DateTimeCompare(Operator op, DateTime val1, DateTime val2)
        {
            switch (op)
            {
                case Operator.Equals:
                    return val1.Equals(val2);
                case Operator.GreaterThan:
                    return val1 < val2;
                case Operator.LessThan:
                    return val1 > val2;
                case Operator.NotEquals:
                    return !val1.Equals(val2);
                default:
                    throw new ArgumentException("Operator not supported");
            }
        }

        public static bool GuidArrayCompare(Operator op, object a, Guid b)
        {
            if (!IsArray(a, typeof(Guid), out var result))
            {
                return false;
            }

            var resultList = result.Select(x => (Guid)x);
            if (op == Operator.EqualsAny)
            {
                return resultList.Contains(b);
            }

            throw new ArgumentException("Invalid string filter operator");
        }

        /// <summary>
        /// Guids support only Equals, and the array form supports only EqualsAny.
        /// </summary>
        public static bool GuidCompare(Operator op, Guid val1, Guid val2)
        {
            if (op == Operator.Equals)
            {
                return val1.Equals(val2);
            }

            throw new ArgumentException("Operator not supported");
        }

        /// <summary>
        /// int, Guid and DateTime are parsed from the input's ToString() text. When parsing fails,
        /// value still holds that type's default, such as 0 or Guid.Empty.
        /// </summary>
        public static bool IsValueOfType(object inputValue, Type type, out object value)
        {
            if (type == typeof(int))
            {
                bool result = int.TryParse(inputValue.ToString(), out int intValue);
                value = intValue;

                return result;
            }
            
            if (type == typeof(Guid))
            {
                bool result = Guid.TryParse(inputValue.ToString(), out Guid guidValue);
                value = guidValue;

                return result;
            }

            if (type == typeof(DateTime))
            {
                // DateTime.TryParse without a format or culture uses the current culture, so the
                // same text can parse differently on different machines.
                bool result = DateTime.TryParse(inputValue.ToString(), out DateTime dateTimeValue);
                value = dateTimeValue;

                return result;
            }

            // Any other type, string included, takes the ToString() text and always succeeds.
            value = inputValue.ToString();
            return true;
        }
    }
}
