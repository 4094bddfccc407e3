/*
 * Parses and writes sort specifications such as asc:'name',desc:'time'. OrderOperatorParser maps
 * the words asc and desc to Order and back. OrdersBy holds the parsed items in order and prints
 * them in the same syntax. StringToOrdersByConverter builds an OrdersBy from the query text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    public static class OrderOperatorParser {
        const string Ascending = "asc";
        const string Descending = "desc";

        static bool IsValid(string value) {
            return stringToEnumDictionary.ContainsKey(value);
        }

        /// <summary>
        /// The lookup is exact, so ASC or Desc yields null.
        /// </summary>
        public static Order? Parse(string value) {
            return IsValid(value) ? stringToEnumDictionary[value] : null as Order?;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an Order value that has no entry.
        /// </summary>
        public static string Unparse(Order @operator) {
            return enumToStringDictionary[@operator];
        }

        static Dictionary<string, Order> stringToEnumDictionary = new Dictionary<string, Order> {
            {Ascending, Order.Ascending },
            {Descending, Order.Descending },
        };
        /// <summary>
        /// Static fields initialise in textual order, so the forward map must stay above this
        /// reverse map built from it.
        /// </summary>
        static Dictionary<Order, string> enumToStringDictionary = stringToEnumDictionary.ToDictionary(x => x.Value, x => x.Key);
    }

    public class OrdersByItem {
        public Order Order { get; set; }
        public string Field { get; set; }
    }

    [TypeConverter(typeof(StringToOrdersByConverter))]
    public class OrdersBy : List<OrdersByItem> {
        public const string Field = "orderBy";
        public const string Format = "orderBy";

        public override string ToString() {
            return string.Join(",",
                                this.Select(orderBy => OrderOperatorParser.Unparse(orderBy.Order) + ":'" + orderBy.Field + "'"));
        }
    }

    public class StringToOrdersByConverter : TypeConverter {
        /// <summary>
        /// The operator, its colon and the quotes are all optional in the pattern; the field is
        /// every non-quote character.
        /// </summary>
        private static readonly Regex FilterRegex = new Regex("^(?<operator>\\w+)?:?'?(?<field>[^']*)'?$");

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            var strVal = value as string;
            if (strVal == null)
                return base.ConvertFrom(context, culture, value);

            var orders = new OrdersBy();
            // The whole text is URL-unescaped first and then split on every comma, so a field
            // cannot contain a comma.
            var parts = Uri.UnescapeDataString(strVal).Split(',');

            foreach (var part in parts) {
                var match = FilterRegex.Match(part);
                if (match.Success) {
                    var fieldMatch = match.Groups["field"];
                    if (fieldMatch.Success) {
                        var field = fieldMatch.Value;
                        var operatorMatch = match.Groups["operator"];

                        // Parts without an operator, or with one other than asc or desc, are
                        // skipped without error: "desc:'time'" adds (Descending, time), while
                        // "'time'" adds nothing.
                        if (operatorMatch.Success) {
                           var @operator = OrderOperatorParser.Parse(operatorMatch.Value);

                            if (@operator != null) {
                                orders.Add(new OrdersByItem { Field = field, Order = (Order) @operator });
                            }
                        }
                    }
                }
            }

            return orders;
        }
    }
}
