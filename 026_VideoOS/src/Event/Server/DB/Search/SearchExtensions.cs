/*
 * Turns an alarm search filter tree into SQL text: a boolean expression from a SearchGroup and an
 * ORDER BY clause from SearchOrders. A group is written recursively as its elements first, then
 * its child groups. Every term is joined by the group's single operator, and the whole group is
 * wrapped in parentheses. Each element maps its target to a column through SearchTargetMap and
 * picks an operator and a format by value type. Its value is embedded as a literal: dates are
 * converted to UTC and clamped, and quotes in strings are doubled. Everything is appended to a
 * StringBuilder owned by the caller, so fragments can be chained into one statement.
 */
using System;
using System.Globalization;
using System.Text;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.Search
{
    public static class SearchExtensions
    {
        /// <summary>
        /// Writes sql string using search filter polish notation to get search string.
        /// </summary>
        /// <returns>True if group was empty</returns>
        public static bool SearchString(this SearchGroup searchGroup, StringBuilder builder)
        {
            // Starts true, so a null group, or one with no elements and no child groups, appends
            // nothing and reports itself as empty.
            bool groupWasEmpty = true;
            if (searchGroup != null)
            {
                if ((searchGroup.SearchElements != null && searchGroup.SearchElements.Length > 0) ||
                    (searchGroup.SearchGroups != null && searchGroup.SearchGroups.Length > 0))
                {
                    builder.Append("( ");
                    groupWasEmpty = false;
                    if (searchGroup.SearchElements != null)
                    {
                        for (int i = 0; i < searchGroup.SearchElements.Length; i++)
                        {
                            SearchString(searchGroup.SearchElements[i], builder);
                            // A joiner follows every element except the last one, and the last one
                            // too when child groups follow. Example: elements a and b plus one
                            // child group g under And give "( a AND b AND ( g ) )".
                            if (i != searchGroup.SearchElements.Length - 1 || (searchGroup.SearchGroups != null && searchGroup.SearchGroups.Length > 0))
                            {
                                // Only And and Or write a joiner; any other operator value writes
                                // nothing between terms.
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
                            // An empty nested group would render as nothing and leave a dangling
                            // joiner, so it is rejected. Only the top-level group may be empty;
                            // the caller then gets true and no text.
                            if (SearchString(searchGroup.SearchGroups[i], builder) == true)
                            {
                                throw new SearchFilterException("Invalid search filter. Empty search group");
                            }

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
                }
            }

            return groupWasEmpty;
        }

        /// <summary>
        /// Appends sql string for single search element.
        /// </summary>
        public static void SearchString(this SearchElement searchElement, StringBuilder builder)
        {
            // Both helpers throw InvalidOperationException for an unsupported operator or value
            // type, and they run before anything for this element is appended.
            string oper = SearchExtensions.GetOperatorString(searchElement);
            string format = SearchExtensions.GetFormatString(searchElement);
            object value = SearchExtensions.GetSafeValue(searchElement);
            builder.Append(SearchTargetMap.ConvertToDBTarget(searchElement.SearchTarget));
            builder.Append(" ");
            // Example: target "Message", operator Contains and value "O'Neil" append "Message LIKE
            // N'%O''Neil%' ".
            builder.Append(string.Format(CultureInfo.InvariantCulture, format, oper, value));
            builder.Append(" ");
        }

        /// <summary>
        /// Appends sql string for ORDER BY -part.
        /// </summary>
        public static void OrderString(this SearchOrders searchOrders, StringBuilder builder)
        {
            // Null or empty orders do not leave the clause out: they fall back to newest first by
            // timestamp.
            if (searchOrders != null && searchOrders.Orders != null && searchOrders.Orders.Length > 0)
            {
                builder.Append(" ORDER BY ");
                for (int i = 0; i < searchOrders.Orders.Length; i++)
                {
                    builder.Append(" ");
                    builder.Append(SearchTargetMap.ConvertToDBTarget(searchOrders.Orders[i].Target));
                    builder.Append(" ");
                    builder.Append(GetOrderByString(searchOrders.Orders[i].Direction));
                    if (i != searchOrders.Orders.Length - 1)
                    {
                        builder.Append(" , ");
                    }
                }
            }
            else
            {
                // The fallback writes the literal name Timestamp without passing it through
                // SearchTargetMap, unlike the explicit orders above.
                builder.Append(" ORDER BY ");
                builder.Append(" ");
                builder.Append("Timestamp");
                builder.Append(" ");
                builder.Append(GetOrderByString(Direction.Descending));
            }
        }

        /// <summary>
        /// Any direction other than Descending gives ASC.
        /// </summary>
        private static string GetOrderByString(Direction direction)
        {
            string orderBy;
            if (direction == Direction.Descending)
            {
                orderBy = " DESC ";
            }
            else
            {
                orderBy = " ASC ";
            }
            return orderBy;
        }

        private static object GetSafeValue(SearchElement searchElement)
        {
            object o = searchElement.SearchValue;
            // Dates are converted to UTC to match the ISO format used in GetFormatString. They are
            // then clamped to the SqlDateTime range, so out-of-range input still produces a
            // literal SQL Server accepts.
            if (o is DateTime)
            {
                o = ((DateTime)o).ToUniversalTime();
                if ((DateTime)o < (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue)
                {
                    o = (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue;
                }
                if ((DateTime)o > (DateTime)System.Data.SqlTypes.SqlDateTime.MaxValue)
                {
                    o = (DateTime)System.Data.SqlTypes.SqlDateTime.MaxValue;
                }
            }
            else if (o is string)
            {
                string s = o as string;
                // Doubling single quotes keeps the value inside the N'...' literal. For example,
                // "it's" becomes "it''s".
                o = s.Replace("'", "''");
            }
            return o;
        }

        private static string GetFormatString(SearchElement searchElement)
        {
            // Only int, string and DateTime are supported. A null value or any other type, such as
            // long or bool, reaches the throw below.
            if (searchElement.SearchValue is int)
                return "{0} {1}";

            if (searchElement.SearchValue is string)
            {
                if (searchElement.SearchOperator == SearchOperator.Contains)
                    return "{0} N'%{1}%'";
                if (searchElement.SearchOperator == SearchOperator.BeginsWith)
                    return "{0} N'{1}%'";
                return "{0} N'{1}'";
            }

            if (searchElement.SearchValue is DateTime)
                return "{0} '{1:yyyy-MM-ddTHH:mm:ss.fff}'"; // Format is now ISO. We use the universal date time.

            throw new InvalidOperationException();
        }

        private static string GetOperatorString(SearchElement searchElement)
        {
            // Contains and BeginsWith both become LIKE. The % wildcards that tell them apart come
            // from GetFormatString, so the two methods must stay in step.
            switch (searchElement.SearchOperator)
            {
                case SearchOperator.Equals:
                    return "=";
                case SearchOperator.NotEquals:
                    return "!=";
                case SearchOperator.LessThan:
                    return "<";
                case SearchOperator.GreaterThan:
                    return ">";
                case SearchOperator.Contains:
                case SearchOperator.BeginsWith:
                    return "LIKE";
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
