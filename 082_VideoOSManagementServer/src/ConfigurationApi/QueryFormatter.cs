/*
 * Builds a SQL condition string for an item query from an ItemFilter, and returns an empty string
 * when the filter is for another item type or has no property filters. Each PropertyFilter becomes
 * one condition, and the conditions are joined with AND. Recorder and hardware ids are matched
 * against the hw alias after a Guid check. Other keys are looked up in the supplied properties and
 * mapped through keysToTranslate, then given an operator from GetSqlOperator and a literal from
 * GetSqlValue. The property's ValueType decides how the value is written: text-like types become
 * N'...' literals, Tick becomes 1 or 0, and numbers and other types are passed through after a
 * character check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    public static class QueryFormatter
    {
        /// <summary>
        /// These are the ValueTypes whose filter values are written as quoted N'...' literals and
        /// that allow LIKE and NOT LIKE; all other types are emitted unquoted.
        /// </summary>
        private static Collection<string> textOriented = new Collection<string> { "AES256PKCS7String", "DateTime", "Date", "Enum", "Label", "String", "Time" };

        internal static string ConstructSqlSelect(List<Property> properties, string itemType, ItemFilter itemFilter, Dictionary<string, string> keysToTranslate)
        {
            string sql = string.Empty;
            bool firstProperty = true;

            // Both early returns give an empty string, so an EnableFilter set on a filter whose
            // PropertyFilters is null is not applied.
            if (itemType != itemFilter.ItemType)
            {
                return sql;
            }

            if (itemFilter.PropertyFilters == null)
            {
                return sql;
            }

            if (itemFilter.EnableFilter != EnableFilter.None)
            {
                // The Enabled condition, when present, always comes first and clears
                // firstProperty, so the next condition is prefixed with AND.
                sql += string.Format(CultureInfo.InvariantCulture, "d.[Enabled]  =  {0}", itemFilter.EnableFilter == EnableFilter.Enabled ? "1" : "0");
                firstProperty = false;
            }

            foreach (PropertyFilter propertyFilter in itemFilter.PropertyFilters)
            {
                string sqlFilter = "";
                if (propertyFilter.Key == "IDRecorder")
                {
                    Guid id;
                    // The raw filter value, not the parsed Guid, is what goes into the condition;
                    // TryParse only decides whether the value is accepted.
                    if (!Guid.TryParse(propertyFilter.Value, out id))
                    {
                        throw new ArgumentException("Invalid formatted id");
                    }

                    sqlFilter = " hw.[IDRecorder] = '" + propertyFilter.Value + "' ";
                }
                else if (propertyFilter.Key == "IDHardware")
                {
                    Guid id;
                    if (!Guid.TryParse(propertyFilter.Value, out id))
                    {
                        throw new ArgumentException("Invalid formatted id");
                    }

                    sqlFilter = " hw.[IDHardware] = '" + propertyFilter.Value + "' ";
                }
                else
                {
                    // Keys are matched exactly and case-sensitively here; a filter whose key is
                    // not among the properties is skipped before the AND joining, so no empty
                    // condition is added.
                    var property = properties.FirstOrDefault(p => p.Key == propertyFilter.Key);
                    if (property == null)
                        continue;

                    // Translated keys are used without ValidateKey; only keys that are not in
                    // keysToTranslate must consist of letters, digits and dots.
                    string key = GetSqlKey(keysToTranslate, propertyFilter.Key);
                    string sqlOperator = GetSqlOperator(property, propertyFilter.Operator);
                    string sqlValue = GetSqlValue(property, propertyFilter);

                    // A translated key that already names the d or rs alias is used verbatim; any
                    // other key is wrapped as a column of d, so Name with Equals and the text cam
                    // gives d.[Name]  =  N'cam'.
                    if (key.StartsWith("d.", StringComparison.Ordinal) || key.StartsWith("rs.", StringComparison.Ordinal))
                    {
                        sqlFilter = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", key, sqlOperator, sqlValue);
                    }
                    else
                    {
                        sqlFilter = string.Format(CultureInfo.InvariantCulture, "d.[{0}] {1} {2}", key, sqlOperator, sqlValue);
                    }
                }

                if (firstProperty)
                {
                    firstProperty = false;
                }
                else
                {
                    sql += " AND ";
                }

                sql += sqlFilter;
            }

            return sql;
        }

        private static string GetSqlKey(Dictionary<string, string> keysToTranslate, string key)
        {
            if (keysToTranslate.ContainsKey(key))
            {
                return keysToTranslate[key];
            }

            ValidateKey(key);
            return key;
        }

        private static string GetSqlValue(Property property, PropertyFilter propertyFilter)
        {
            if (IsTextOriented(property.ValueType))
            {
                // Doubling single quotes keeps the value inside the N'...' literal, so it's
                // becomes it''s.
                string value = propertyFilter.Value.Replace("'", "''");
                // This is format strings, make sure to not use single { or } characters directly in string.Format values (must duplicate)
                value = value.Replace("{", "{{");
                value = value.Replace("}", "}}");
                if (property.ValueType == "DateTime")
                {
                    value = FixMillisecondsToMatchSql(value);
                }

                // For LIKE, the bracket is escaped first so that the brackets added for % and _
                // are not escaped again; 50%_a becomes N'%50[%][_]a%', which is a contains match
                // on the literal text.
                if (propertyFilter.Operator == Operator.Like || propertyFilter.Operator == Operator.NotLike)
                {
                    //value need to be sanitized to prevent input to be interpreted as wildcards
                    value = value.Replace("[", "[[]")
                        .Replace("%", "[%]")
                        .Replace("_", "[_]");

                    return string.Format(CultureInfo.InvariantCulture, "N'%{0}%'", value);
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "N'{0}'", value);
                }
            }
            else if (property.ValueType == "Tick")
            {
                bool result;
                // bool.TryParse accepts true or false in any letter case, and the result is
                // emitted as the bit literal 1 or 0.
                if (bool.TryParse(propertyFilter.Value, out result))
                {
                    if (result == false)
                    {
                        return "0";
                    }

                    return "1";
                }

                throw new ArgumentException("Invalid value for boolean operation");
            }
            else if (property.ValueType == "Int" || property.ValueType == "Double" || property.ValueType == "Slider" || property.ValueType == "Progress")
            {
                // Numeric values are returned unquoted after a check that rejects anything but
                // digits, signs and dots, and rejects a double dash.
                ValidateIntDouble(propertyFilter.Value);
            }
            else
            {
                // Values of other unquoted types are limited to letters, digits and : + - .
                // characters without two dashes in a row, and the empty string passes.
                ValidateValue(propertyFilter.Value);
            }

            return propertyFilter.Value;
        }

        /// <summary>
        /// Cuts fractional seconds to three digits, leaving any offset or Z suffix in place. For example,
        /// 12:00:00.1234567+01:00 becomes 12:00:00.123+01:00.
        /// </summary>
        private static string FixMillisecondsToMatchSql(string datetimeValue)
        {
            // LastIndexOf picks the final dot, which in a time value is the one that starts the
            // fraction.
            int indexOfMilisecondsSeparator = datetimeValue.LastIndexOf('.');
            if (indexOfMilisecondsSeparator == -1)
            {
                return datetimeValue; // No milliseconds found, return as it is
            }

            // The search for an offset starts at the dot, so hyphens earlier in the value are not
            // mistaken for a negative offset.
            int indexOfTimezone = datetimeValue.IndexOfAny(new[] { '+', '-', 'Z', 'z' }, indexOfMilisecondsSeparator);
            if (indexOfTimezone == -1)
            {
                // Without an offset, everything after the third fractional digit up to the end of the
                // string is removed.
                indexOfTimezone = datetimeValue.Length;
            }

            indexOfMilisecondsSeparator = indexOfMilisecondsSeparator + 4; // we need to remove .fff due to sql compare
            // Nothing is removed when the fraction has three digits or fewer; for 12:00:00.12345
            // the dot is at 8, the cut starts at 12, and two characters are removed, giving
            // 12:00:00.123.
            if (indexOfTimezone > indexOfMilisecondsSeparator)
            {
                datetimeValue = datetimeValue.Remove(indexOfMilisecondsSeparator, indexOfTimezone - indexOfMilisecondsSeparator);
            }

            return datetimeValue;
        }

        private static string GetSqlOperator(Property property, Operator opr)
        {
            switch (opr)
            {
                case Operator.Like:
                case Operator.NotLike:
                    // LIKE and NOT LIKE are refused for non-text types, which matches GetSqlValue
                    // adding wildcards only to text values.
                    if (!IsTextOriented(property.ValueType))
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Operator {0} cannot be used on field of ValueType:{1}", opr, property.ValueType));
                    }

                    // Each operator is padded with spaces, so the composed condition has two
                    // spaces on each side of it.
                    return opr == Operator.NotLike ? " NOT LIKE " : " LIKE ";
                case Operator.Equals:
                    return " = ";
                case Operator.GreaterThan:
                    return " > ";
                case Operator.LessThan:
                    return " < ";
                case Operator.NotEquals:
                    return " != ";
                default:
                    throw new ArgumentException("Unknown operator");
            }
        }

        private static bool IsTextOriented(string valueType)
        {
            return textOriented.Contains(valueType);
        }

        private static void ValidateValue(string value)
        {
            Regex regex = new Regex(@"^(?!.*--)[:+\-.a-zA-Z0-9]*$"); // only valid text
            if (!regex.IsMatch(value))
            {
                throw new ArgumentException("Invalid text value");
            }
        }

        private static void ValidateIntDouble(string value)
        {
            // Only characters are checked here: digits, plus, minus and dot, with the same
            // double-dash lookahead as ValidateValue; the empty string also matches.
            Regex regex = new Regex(@"^(?!.*--)[+\-.0-9]*$");
            if (!regex.IsMatch(value))
            {
                throw new ArgumentException("Invalid number value");
            }
        }

        private static void ValidateKey(string value)
        {
            // Brackets and spaces are not allowed, so an untranslated key cannot close the d.[...]
            // wrapper it is placed in.
            Regex regex = new Regex(@"^[.a-zA-Z0-9]*$"); // only valid keys
            if (!regex.IsMatch(value))
            {
                throw new ArgumentException("Invalid Key");
            }
        }
    }
}
