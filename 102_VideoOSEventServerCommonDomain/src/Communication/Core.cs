/*
 * Defines the data contracts for alarm filtering and search, and turns a search tree into SQL
 * text. SearchString on a SearchGroup writes the group's elements first and then its child groups,
 * recursing into each child. It joins every term with the group's And/Or operator and wraps the
 * group in parentheses. Each SearchElement renders as its mapped target, an operator and a
 * formatted literal. OrderString appends an ORDER BY clause, defaulting to timestamp descending.
 * All of these append into a StringBuilder the caller owns, so the caller decides where the
 * fragment lands in the final query.
 */
using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Domain.Communication
{
    /// <summary>
    /// Condition used for filtering entries
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm", Name = "Condition")]
    public class Condition : IExtensibleDataObject
    {
        /// <summary>
        /// Holds members the serializer received but does not recognize, so a round trip through
        /// this type does not drop them; the other contracts here keep theirs the same way.
        /// </summary>
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// How to compare the target with the value
        /// </summary>
        [DataMember]
        public Operator Operator { get; set; }

        /// <summary>
        /// Target that the condition uses
        /// </summary>
        [DataMember]
        public Target Target { get; set; }

        /// <summary>
        /// Value to compare the target with
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Serialization support
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get => _extensionData;
            set => _extensionData = value;
        }
    }

    /// <summary>
    /// How to order entries
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm", Name = "OrderBy")]
    public class OrderBy : IExtensibleDataObject
    {
        private Target _target;
        private Order _order;
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// Target used for ordering
        /// </summary>
        [DataMember]
        public Target Target
        {
            get => _target;
            set => _target = value;
        }

        /// <summary>
        /// Order: Ascending, Descending
        /// </summary>
        [DataMember]
        public Order Order
        {
            get => _order;
            set => _order = value;
        }

        /// <summary>
        /// Serialization support
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get => _extensionData;
            set => _extensionData = value;
        }
    }

    /// <summary>
    /// Search element
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm", Name = "SearchElement")]
    public class SearchElement : IExtensibleDataObject
    {
        /// <summary>
        /// Target
        /// </summary>
        [DataMember]
        public string SearchTarget { get; set; }

        /// <summary>
        /// Operator
        /// </summary>
        [DataMember]
        public SearchOperator SearchOperator { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        [DataMember]
        public object SearchValue { get; set; }

        /// <summary>
        /// Serialization support
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Search group contains search elements and search groups with an operator between
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm", Name = "SearchGroup")]
    public class SearchGroup : IExtensibleDataObject
    {
        /// <summary>
        /// Search elements in group
        /// </summary>
        [DataMember]
        public SearchElement[] SearchElements { get; set; }

        /// <summary>
        /// Search groups in group 
        /// </summary>
        [DataMember]
        public SearchGroup[] SearchGroups { get; set; }

        /// <summary>
        /// Operator between search elements and search groups
        /// </summary>
        [DataMember]
        public LogicalOperator GroupOperator { get; set; }

        /// <summary>
        /// Serialization support
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Search orders
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm", Name = "SearchOrders")]
    public class SearchOrders : IExtensibleDataObject
    {
        /// <summary>
        /// Search orders
        /// </summary>
        [DataMember]
        public SearchOrder[] Orders { get; set; }

        /// <summary>
        /// Serialization support
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Search order
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm", Name = "SearchOrder")]
    public class SearchOrder : IExtensibleDataObject
    {
        /// <summary>
        /// Target
        /// </summary>
        [DataMember]
        public string Target { get; set; }

        /// <summary>
        /// Direction
        /// </summary>
        [DataMember]
        public Direction Direction { get; set; }

        /// <summary>
        /// Serialization support
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Extension functions for SearchGroup
    /// </summary>
    public static class SearchExtensions
    {
        /// <summary>
        /// Build SQL sub query
        /// </summary>
        /// <param name="searchGroup"></param>
        /// <param name="builder"></param>
        /// <returns></returns>
        public static bool SearchString(this SearchGroup searchGroup, StringBuilder builder)
        {
            // An empty group returns true
            // An empty search group is only valid if it is the only one
            //  I.E if the search is The Entire Filter, then an empty group is valid otherwise not
            bool emptySearch = true;
            // Null and empty groups return true without writing anything. At top level that can
            // stand for no filter at all, while a nested call treats it as an error (see the check
            // on child groups below).
            if (searchGroup == null)
            {
                return true;
            }
            if ((
                    searchGroup.SearchElements == null
                    ||
                    searchGroup.SearchElements.Length == 0
                )
                &&
                (
                    searchGroup.SearchGroups == null
                    ||
                    searchGroup.SearchGroups.Length == 0
                )
               )
            {
                return true;
            }
            // From here on the group is non-empty, so the method returns false. Example with And,
            // elements A and B and one child group holding C: roughly "( A AND B AND ( C ) )".
            builder.Append("( ");
            emptySearch = false;
            if (searchGroup.SearchElements != null)
            {
                for (int i = 0; i < searchGroup.SearchElements.Length; i++)
                {
                    searchGroup.SearchElements[i].SearchString(builder);
                    // A separator follows an element unless it is the last element and no child
                    // groups follow, so elements and child groups form one flat chain joined by
                    // the same operator.
                    if (i != searchGroup.SearchElements.Length - 1 || (
                       (searchGroup.SearchGroups != null && searchGroup.SearchGroups.Length > 0)))
                    {
                        // Any operator value other than And or Or appends nothing, so the terms
                        // end up side by side.
                        switch (searchGroup.GroupOperator)
                        {
                            case LogicalOperator.And:
                                builder.Append(" AND ");
                                break;
                            case LogicalOperator.Or:
                                builder.Append(" OR ");
                                break;
                        }
                    }
                }
            }
            if (searchGroup.SearchGroups != null)
            {
                for (int i = 0; i < searchGroup.SearchGroups.Length; i++)
                {
                    // A child group that reports itself empty aborts the whole build. The builder
                    // keeps the partial text written before the throw, including this group's
                    // opening parenthesis.
                    if (searchGroup.SearchGroups[i].SearchString(builder))
                    {
                        throw new SearchFilterException("Invalid search filter. Empty search group");
                    }
                    // Separators go only between child groups, never after the last one.
                    if (i != searchGroup.SearchGroups.Length - 1)
                    {
                        switch (searchGroup.GroupOperator)
                        {
                            case LogicalOperator.And:
                                builder.Append(" AND ");
                                break;
                            case LogicalOperator.Or:
                                builder.Append(" OR ");
                                break;
                        }
                    }
                }
            }
            builder.Append(" )");
            return emptySearch;
        }

        /// <summary>
        /// Build SQL sub query
        /// </summary>
        /// <param name="searchElement"></param>
        /// <param name="builder"></param>
        public static void SearchString(this SearchElement searchElement, StringBuilder builder)
        {
            // The operator is resolved first, so an unsupported operator throws before the value
            // type is checked. Example: target mapped to X, Contains and the string ab'c produce
            // "X LIKE N'%ab''c%' ".
            var operatorStr = GetOperatorString(searchElement);
            var format = GetFormatString(searchElement);
            var value = GetSafeValue(searchElement);
            // The target is written as whatever SearchTargetMap.ConvertToDBTarget returns for it,
            // not as the raw SearchTarget string.
            builder.Append(SearchTargetMap.ConvertToDBTarget(searchElement.SearchTarget));
            builder.Append(' ');
            // Invariant culture keeps the number formatting and the DateTime pattern independent
            // of the server's regional settings.
            builder.Append(
               string.Format(CultureInfo.InvariantCulture, format, operatorStr, value));
            builder.Append(' ');
        }

        /// <summary>
        /// Build SQL sub query
        /// </summary>
        /// <param name="searchOrders"></param>
        /// <param name="builder"></param>
        public static void OrderString(this SearchOrders searchOrders, StringBuilder builder)
        {
            // With no orders given, the results still get a fixed order: the mapped Timestamp
            // target, descending.
            if (searchOrders == null || searchOrders.Orders == null || searchOrders.Orders.Length == 0)
            {
                builder.Append(" ORDER BY ");
                builder.Append(SearchTargetMap.ConvertToDBTarget("Timestamp"));
                builder.Append(GetOrderByString(Direction.Descending));
                return;
            }
            builder.Append(" ORDER BY ");
            // Orders are written in array order, so the first entry is the primary sort key, and
            // entries are separated by commas.
            for (int i = 0; i < searchOrders.Orders.Length; i++)
            {
                builder.Append(SearchTargetMap.ConvertToDBTarget(searchOrders.Orders[i].Target));
                builder.Append(GetOrderByString(searchOrders.Orders[i].Direction));
                if (i != searchOrders.Orders.Length - 1)
                {
                    builder.Append(" , ");
                }
            }
        }

        private static string GetOrderByString(Direction direction)
        {
            switch (direction)
            {
                case Direction.Ascending:
                    return " ASC ";
                case Direction.Descending:
                    return " DESC ";
            }

            // Any direction outside the two handled values falls back to ascending.
            return " ASC ";
        }

        private static object GetSafeValue(SearchElement searchElement)
        {
            var value = searchElement.SearchValue;
            // DateTime values are converted to UTC and then clamped to the SqlDateTime range, so
            // the literal stays within what that SQL type can hold.
            if (value is DateTime dtLocal)
            {
                value = dtLocal.ToUniversalTime();
                // The range checks test the original value, not the converted UTC one. When the
                // value is out of range, the bound replaces the converted value.
                if (dtLocal < (DateTime)SqlDateTime.MinValue)
                {
                    value = (DateTime)SqlDateTime.MinValue;
                }
                if (dtLocal > (DateTime)SqlDateTime.MaxValue)
                {
                    value = (DateTime)SqlDateTime.MaxValue;
                }
            }
            else if (value is string)
            {
                // Each single quote is doubled so the text stays inside the quoted literal that
                // GetFormatString wraps around it, e.g. it's becomes it''s.
                value = ((string)value).Replace("'", "''"); // SQL sanitize
            }
            return value;
        }

        private static string GetFormatString(SearchElement searchElement)
        {
            // {0} is the operator and {1} the value. Ints are written bare, e.g. GreaterThan with
            // 5 gives "> 5".
            if (searchElement.SearchValue is int)
            {
                return "{0} {1}";
            }
            if (searchElement.SearchValue is string)
            {
                // Contains puts % on both sides of the value and BeginsWith only after it, and
                // both pair with LIKE. The N prefix marks a Unicode string literal.
                if (searchElement.SearchOperator == SearchOperator.Contains)
                {
                    return "{0} N'%{1}%'";
                }
                if (searchElement.SearchOperator == SearchOperator.BeginsWith)
                {
                    return "{0} N'{1}%'";
                }
                return "{0} N'{1}'";
            }
            if (searchElement.SearchValue is DateTime)
            {
                // Writes the value with millisecond precision in a fixed year-month-day pattern.
                // By this point GetSafeValue has already converted it to UTC.
                return "{0} '{1:yyyy-MM-ddTHH:mm:ss.fff}'";
            }
            // Only int, string and DateTime values are supported; any other type, including null,
            // throws.
            throw new InvalidOperationException();
        }

        private static string GetOperatorString(SearchElement searchElement)
        {
            switch (searchElement.SearchOperator)
            {
                // Contains and BeginsWith both map to LIKE; the wildcard placement comes from the
                // format string.
                case SearchOperator.Contains:
                case SearchOperator.BeginsWith:
                    return "LIKE";
                case SearchOperator.Equals:
                    return "=";
                case SearchOperator.NotEquals:
                    return "!=";
                case SearchOperator.LessThan:
                    return "<";
                case SearchOperator.GreaterThan:
                    return ">";
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
