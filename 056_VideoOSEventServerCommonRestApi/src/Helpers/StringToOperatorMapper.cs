using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Common.RestApi.Helpers
{
    /// <summary>
    /// Maps the query-string operator names to the domain Operator values and back. Lookups are
    /// case-sensitive, so "GT" or "Equals" are rejected.
    /// </summary>
    internal static class StringToOperatorMapper
    {
        private const string GtValue = "gt";
        private const string LtValue = "lt";
        private const string EqualsValue = "equals";
        private const string NotEqualsValue = "notEquals";
        private const string ContainsValue = "contains";
        private const string StartsWithValue = "startsWith";
        private const string OneOfValue = "oneOf";
        private const string ContainsOneOfValue = "containsOneOf";
        // The names of the operators that the alarms (255) and events (071) REST APIs' fields allow
        // besides the ones above, so that a refusal can name them.
        private const string OtherThanValue = "otherThan";
        private const string BetweenValue = "between";
        private const string NotBetweenValue = "nbetween";
        private const string NotLikeValue = "nlike";

        /// <summary>
        /// Each domain value must appear only once here. EnumToStr inverts this table, and a
        /// repeated value would make ToDictionary throw when the type initializes.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Operator> StringToEnumDictionary =
            new Dictionary<string, Operator>
            {
                { GtValue, Operator.GreaterThan },
                { LtValue, Operator.LowerThan },
                { EqualsValue, Operator.Equals },
                { NotEqualsValue, Operator.NotEquals },
                { ContainsValue, Operator.Contains },
                { StartsWithValue, Operator.StartsWith },
                { OneOfValue, Operator.OneOf },
                { ContainsOneOfValue, Operator.ContainsOneOf },
                { OtherThanValue, Operator.OtherThan },
                { BetweenValue, Operator.Between },
                { NotBetweenValue, Operator.NBetween },
                { NotLikeValue, Operator.NLike }
            };

        /// <summary>
        /// Derived from the table above, so adding an entry there is enough to support both
        /// directions.
        /// </summary>
        private static IReadOnlyDictionary<Operator, string> EnumToStr { get; } =
            StringToEnumDictionary.ToDictionary(x => x.Value, x => x.Key);

        /// <summary>
        /// Convert string to enum <see cref="Operator"/>.
        /// </summary>
        /// <param name="key">The key to use as segment for Dictionary</param>
        internal  static Operator ConvertStringToEnum(string key) =>
            StringToEnumDictionary.TryGetValue(key, out var enumValue)
                ? enumValue
                : throw new ArgumentException("Invalid argument " + key);

        /// <summary>
        /// Convert enum <see cref="Operator"/> to string.
        /// </summary>
        /// <param name="operator">The value to convert.</param>
        internal static string ConvertEnumToStringToEnum(Operator @operator) =>
            EnumToStr.TryGetValue(@operator, out var equivalentString)
                ? equivalentString
                : throw new ArgumentException($"Invalid argument {@operator}");
    }
}
