/*
 * Converts between filter operator words and Operator values using one fixed table of six entries,
 * plus a reverse table derived from it.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Common.RestApi.Helpers
{
    public static class FilterOperatorParser
    {
        private static Dictionary<string, Operator> stringToEnumDictionary = new Dictionary<string, Operator>
        {
            { GtValue, Operator.Gt },
            { LtValue, Operator.Lt },
            { EqualsValue, Operator.Equals },
            { NotEqualsValue, Operator.NotEquals },
            { ContainsValue, Operator.Contains },
            { StartsWithValue, Operator.StartsWith }
        };

        /// <summary>
        /// Built by inverting the forward table, so it must stay declared after it, because static
        /// field initializers run in text order.
        /// </summary>
        private static Dictionary<Operator, string> enumToStringDictionary = stringToEnumDictionary.ToDictionary(x => x.Value, x => x.Key);

        private const string GtValue = "gt";
        private const string LtValue = "lt";
        private const string EqualsValue = "equals";
        private const string NotEqualsValue = "notEquals";
        private const string ContainsValue = "contains";
        private const string StartsWithValue = "startsWith";

        private static bool IsValid(string value) => stringToEnumDictionary.ContainsKey(value);

        /// <summary>
        /// Matching is exact and case-sensitive: "gt" yields Operator.Gt, while "GT" or an unknown
        /// word yields null.
        /// </summary>
        public static Operator? Parse(string value) => IsValid(value) ? (Operator?)stringToEnumDictionary[value] : null;

        /// <summary>
        /// Throws KeyNotFoundException for an operator absent from the table.
        /// </summary>
        public static string Unparse(Operator @operator) => enumToStringDictionary[@operator];
    }
}
