/*
 * Turns a field name, an Operator and a value into the text of a SQL condition. The static
 * constructor builds a table that maps each supported Operator to one of three generators, and
 * GetSqlString looks up the operator and calls its generator. The general generator picks a
 * composite format string from the value's type, with a special form for the TypeId field. It
 * fills {0} with the field, {1} with the operator symbol and {2} with the quote-escaped value. For
 * lists, the elements are written into the format string itself, which is why their braces are
 * doubled.
 */
#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Common.Infrastructure.Repository
{
    public sealed class SqlQueryExpressionGenerator
    {
        #region Static Variables

        private static Func<string, object, Operator, string>? _generalSqlExpressionGenerator;

        private static Func<string, object, Operator, string>? _generateContainsOneOfSqlExpressionGenerator;

        private static Func<string, object, Operator, string>? _generateOneOfSqlExpressionGenerator;

        private static Dictionary<Operator, Func<string, object, Operator, string>>? _expressionGenerators;

        private static Func<Operator, string>? _generateGuidTypeId;

        private static Func<Operator, string>? _generateGuidGeneral;

        private static Func<IEnumerable, Operator, string>? _generateArrayTypeId;

        private static Func<IEnumerable, Operator, string>? _generateArrayGeneral;

        #endregion

        #region Constructor for dictionaries

        static SqlQueryExpressionGenerator()
        {
            // ContainsOneOf ORs one substring LIKE test per element. Example: field Name with
            // ["ab","c"] gives "Name LIKE N'%ab%' OR Name LIKE N'%c%'". An empty list gives an
            // empty string. A single string, or a list of value types such as Guid, is not
            // IEnumerable<object> and throws.
            _generateContainsOneOfSqlExpressionGenerator ??= (dbField, value, @operator) =>
            {
                var values = GetSafeValue(value) as IEnumerable<object>;
                if (values == null)
                {
                    throw new ArgumentException($"Invalid value {GetSafeValue(value)}");
                }

                var parts = values.Select(item => $"{dbField} LIKE N'%{GetSafeValue(item)}%'").ToArray();

                return string.Join(" OR ", parts);
            };

            // Shared by most operators. The operator symbol is looked up first, so an operator
            // without a symbol throws before the value is inspected.
            _generalSqlExpressionGenerator ??= (dbField, value, @operator) =>
            {
                var opString = GetOperatorString(@operator);
                var formatString = GetFormatString(value, @operator, dbField);
                var safeValue = GetSafeValue(value);

                return string.Format(CultureInfo.InvariantCulture, formatString, dbField, opString, safeValue);
            };

            // With OneOf, an empty string in the list also matches NULL. Example: field F with
            // ["","x"] gives "(F IS NULL OR F IN ('','x'))", while ["x"] gives just "F IN ('x')".
            _generateOneOfSqlExpressionGenerator ??= (dbField, value, @operator) =>
            {
                var values = (value as IEnumerable)?.OfType<string>();
                if (values?.Contains("") == true)
                {
                    var formatString = "({0} IS NULL OR {1})";
                    var part = _generalSqlExpressionGenerator.Invoke(dbField, value, @operator);
                    return string.Format(CultureInfo.InvariantCulture, formatString, dbField, part);
                }
                else
                {
                    return _generalSqlExpressionGenerator.Invoke(dbField, value, @operator);
                }
            };

            // The dictionary copies the delegates held in the fields at this moment, so the three
            // generators above must be assigned first. Otherwise their entries would be null and
            // GetSqlString would reject those operators.
            _expressionGenerators ??= new Dictionary<Operator, Func<string, object, Operator, string>>()
            {
                { Operator.Equal, _generalSqlExpressionGenerator },
                { Operator.NotEqual, _generalSqlExpressionGenerator },
                { Operator.LessThan, _generalSqlExpressionGenerator },
                { Operator.GreaterThan, _generalSqlExpressionGenerator },
                { Operator.Like, _generalSqlExpressionGenerator },
                { Operator.ContainedIn, _generalSqlExpressionGenerator },
                { Operator.OneOf, _generateOneOfSqlExpressionGenerator },
                { Operator.NotContains, _generalSqlExpressionGenerator },
                { Operator.ContainsOneOf, _generateContainsOneOfSqlExpressionGenerator }
            };

            // Formats for a single string or Guid. ContainedIn wraps the value in % for a
            // substring match, Like adds a trailing % for a prefix match, and NotContains also
            // lets NULL rows pass. Example: Like on Name with "ab" gives "Name LIKE N'ab%'".
            _generateGuidGeneral ??= @operator => @operator switch
            {
                Operator.ContainedIn => "{0} {1} N'%{2}%'",
                Operator.Like => "{0} {1} N'{2}%'",
                Operator.NotContains => "({0} IS NULL OR {0} {1} N'{2}')",
                _ => "{0} {1} N'{2}'",
            };

            // For TypeId the value is matched against both ObjectId and MessageId, and the {0}
            // field placeholder is not used; only Equal and NotEqual are accepted.
            _generateGuidTypeId ??= @operator => @operator switch
            {
                Operator.Equal => "(ObjectId {1} N'{2}' OR MessageId {1} N'{2}')",
                Operator.NotEqual => "(ObjectId {1} N'{2}' AND MessageId {1} N'{2}')",
                _ => throw new ArgumentException($"Invalid value {@operator}")
            };

            // Builds "{0} {1} (a,b,...)" with the list written inline. Strings and Guids are
            // quoted, values whose escaped form is a DateTime are written as ISO text with
            // milliseconds, and anything else uses ToString.
            _generateArrayGeneral ??= (values, @operator) =>
            {
                var builder = new StringBuilder();
                builder.Append('(');

                foreach (var value in values)
                {
                    // A length above 1 means an element already follows the opening parenthesis,
                    // so a comma goes before every element but the first.
                    if (builder.Length > 1)
                    {
                        builder.Append(',');
                    }

                    switch (GetSafeValue(value))
                    {
                        case DateTime dateTime:
                            builder.Append("'" + dateTime.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'");
                            break;

                        case string text:
                            // The list text becomes part of a format string, so braces are doubled
                            // to come out single after string.Format.
                            builder.Append("'" + text.Replace("{", "{{").Replace("}", "}}") + "'");
                            break;

                        case Guid guid:
                            builder.Append($"'{guid}'");
                            break;

                        default:
                            builder.Append(GetSafeValue(value).ToString());
                            break;
                    }
                }

                builder.Append(')');

                // The doubled braces leave literal {0} and {1} for the later string.Format to fill
                // with the field and the operator symbol.
                return $"{{0}} {{1}} {builder}";
            };

            // TypeId lists accept only Guids and test both ObjectId and MessageId. The result has
            // no placeholders, so the field and operator symbol drop out in the final format.
            _generateArrayTypeId ??= (values, @operator) =>
            {
                var builder = new StringBuilder();
                builder.Append('(');

                foreach (var value in values)
                {
                    if (builder.Length > 1)
                    {
                        builder.Append(',');
                    }

                    if (GetSafeValue(value) is Guid guid)
                    {
                        builder.Append($"'{guid}'");
                    }
                    else
                    {
                        throw new ArgumentException($"Invalid value {GetSafeValue(value)}");
                    }
                }

                builder.Append(')');

                // NotContains and NotEqual give NOT IN joined by AND; every other operator gives
                // IN joined by OR. Example: NotEqual with one Guid g gives "ObjectId NOT IN ('g')
                // AND MessageId NOT IN ('g')".
                switch (@operator)
                {
                    case Operator.ContainedIn:
                    case Operator.Like:
                    case Operator.OneOf:
                    case Operator.LessThan:
                    case Operator.GreaterThan:
                    case Operator.Equal:
                    case Operator.ContainsOneOf:
                        return $"ObjectId IN {builder} OR MessageId IN {builder}";
                    case Operator.NotContains:
                    case Operator.NotEqual:
                        return $"ObjectId NOT IN {builder} AND MessageId NOT IN {builder}";
                    default:
                        return $"ObjectId IN {builder} OR MessageId IN {builder}";
                }
            };
        }

        #endregion

        #region Public Methods

        public static string GetSqlString(string dbField, Operator @operator, object value)
        {
            // An operator missing from the table yields a default pair with a null Value, which is
            // reported as an ArgumentException naming the value.
            var func = _expressionGenerators!.SingleOrDefault(x => x.Key == @operator);
            if (func.Value == null)
            {
                throw new ArgumentException($"Invalid value {GetSafeValue(value)}");
            }

            return func.Value(dbField, value, @operator);
        }
        #endregion

        /// <summary>
        /// Doubles single quotes in strings (O'Brien becomes O''Brien) and passes DateTimes through
        /// DateTimeToSQLRepresentableUTCValueConverter; other values are returned unchanged.
        /// </summary>
        private static object GetSafeValue(object value)
        {
            return value switch
            {
                DateTime dateTime => DateTimeToSQLRepresentableUTCValueConverter.Convert(dateTime),
                string text => text.Replace("'", "''"),
                _ => value,
            };
        }

        #region Private Methods

        private static string GetFormatString(object value, Operator @operator, string dbField)
        {
            // Order matters: string is matched before IEnumerable, so a string is treated as one
            // value and not as a list of characters.
            switch (value)
            {
                case int i:
                {
                    return "{0} {1} {2}";
                }
                case string:
                case Guid:
                {
                    if (dbField == "TypeId")
                    {
                        return _generateGuidTypeId!.Invoke(@operator);
                    }

                    return _generateGuidGeneral!.Invoke(@operator);
                }
                case DateTime date:
                {
                    // {2} receives the value after GetSafeValue and is written with millisecond
                    // precision.
                    return "{0} {1} '{2:yyyy-MM-ddTHH:mm:ss.fff}'";
                }
                // Only non-empty enumerables qualify. An empty list, null, or any other type such
                // as long or bool falls to the default case and throws.
                case IEnumerable enumerable when enumerable.Cast<object>().Any():
                {
                    if (dbField == "TypeId")
                    {
                        return _generateArrayTypeId!.Invoke(enumerable, @operator);
                    }

                    return _generateArrayGeneral!.Invoke(enumerable, @operator);
                }
                default:
				{
                     throw new InvalidOperationException();
				}

            }
        }

        /// <summary>
        /// ContainedIn and Like share LIKE, and their difference comes from the format string;
        /// NotContains uses != while its format string adds the NULL test. ContainsOneOf has no
        /// symbol but never reaches here, because it has its own generator.
        /// </summary>
        private static string GetOperatorString(Operator @operator) =>
            @operator switch
            {
                Operator.Equal => "=",
                Operator.NotEqual => "!=",
                Operator.LessThan => "<",
                Operator.GreaterThan => ">",
                Operator.ContainedIn or Operator.Like => "LIKE",
                Operator.OneOf => "IN",
                Operator.NotContains => "!=",
                _ => throw new InvalidOperationException(),
            };

        #endregion
    }
}
