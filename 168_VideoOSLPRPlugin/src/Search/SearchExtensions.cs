/*
 * Turns the search data contracts into SQL-style text: a nested SearchGroup becomes a
 * parenthesised WHERE fragment and SearchOrders becomes an ORDER BY clause. Each SearchElement is
 * written as a column, an operator and a formatted value. The column comes from GetTableTarget,
 * the operator from GetOperatorString and the value pattern from GetFormatString, with
 * GetSafeValue preparing the value first. Groups recurse, and a nested group that writes nothing
 * aborts the whole conversion with SearchFilterException.
 */
using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Search
{
    public static class SearchExtensions
    {
        /// <summary>
        /// Returns true when nothing was appended, which happens only for a null group or one with
        /// neither elements nor subgroups; callers use this to detect empty nested groups. Example:
        /// an Or group holding Number Equals "AB12" and Source Contains "Gate" writes ( ObjectValue
        /// = N'AB12'  OR SourceName LIKE N'%Gate%'  ).
        /// </summary>
        public static bool SearchString(this SearchGroup searchGroup, StringBuilder builder)
        {
            var allEmpty = true;
            if (searchGroup != null &&
               ((searchGroup.SearchElements != null && searchGroup.SearchElements.Length > 0) ||
                (searchGroup.SearchGroups != null && searchGroup.SearchGroups.Length > 0)))
            {
                builder.Append("( ");
                
                if (searchGroup.SearchElements != null)
                {
                    for (var i = 0; i < searchGroup.SearchElements.Length; i++)
                    {
                        searchGroup.SearchElements[i].SearchString(builder);
                        allEmpty = false;

                        // A joiner follows an element unless it is the last element and no
                        // subgroups follow, so elements and subgroups share one chain of the
                        // group's operator.
                        if (i != searchGroup.SearchElements.Length - 1 || (
                            searchGroup.SearchGroups != null && searchGroup.SearchGroups.Length > 0))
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

                if (searchGroup.SearchGroups != null)
                {
                    for (var i = 0; i < searchGroup.SearchGroups.Length; i++)
                    {
                        // A null or empty subgroup returns true here, so only nested groups are
                        // rejected; an empty top-level group just yields an empty string.
                        var allGroupsEmpty = SearchString(searchGroup.SearchGroups[i], builder);
                        if (allGroupsEmpty)
                        {
                            // Can't really have a group with no search elements within it.
                            throw new SearchFilterException("Invalid search filter. Empty search group");
                        }
                        allEmpty = false;

                        // After the last subgroup no joiner is written; the closing parenthesis
                        // follows directly.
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

            return allEmpty;
        }

        /// <summary>
        /// The operator is resolved before the format, so an unsupported operator throws before an
        /// unsupported value type is noticed.
        /// </summary>
        public static void SearchString(this SearchElement searchElement, StringBuilder builder)
        {
            var operatorString = searchElement.GetOperatorString();
            var formatString = searchElement.GetFormatString();
            var safeValue = searchElement.GetSafeValue();

            builder.Append(GetTableTarget(searchElement.SearchTarget));
            builder.Append(' ');
            // Invariant culture keeps numbers and the date pattern free of locale-specific
            // separators whatever the machine's culture.
            builder.Append(string.Format(CultureInfo.InvariantCulture, formatString, operatorString, safeValue));
            builder.Append(' ');
        }

        /// <summary>
        /// With no orders given, it falls back to newest first, writing  ORDER BY  Timestamp  DESC
        /// . Several orders are separated by commas, for example Time Descending then Source
        /// Ascending.
        /// </summary>
        public static void OrderString(this SearchOrders searchOrders, StringBuilder builder)
        {
            if (searchOrders != null && searchOrders.Orders != null && searchOrders.Orders.Length > 0)
            {
                builder.Append(" ORDER BY ");
                for (var i = 0; i < searchOrders.Orders.Length; i++)
                {
                    builder.Append(' ');
                    builder.Append(GetTableTarget(searchOrders.Orders[i].Target));
                    builder.Append(' ');
                    builder.Append(searchOrders.Orders[i].Direction.GetOrderByString());
                    if (i != searchOrders.Orders.Length - 1)
                    {
                        builder.Append(" , ");
                    }
                }
            }
            else
            {
                builder.Append(" ORDER BY ");
                builder.Append(' ');
                builder.Append(GetTableTarget("Time"));
                builder.Append(' ');
                builder.Append(Direction.Descending.GetOrderByString());
            }
        }

        /// <summary>
        /// Maps search target names to column names; Global and Number both land on ObjectValue,
        /// and an unknown target returns an empty string, so the fragment begins with the operator
        /// alone.
        /// </summary>
        private static string GetTableTarget(string target)
        {
            switch(target)
            {
                case "Global":
                    return "ObjectValue";
                case "Source":
                    return "SourceName";
                case "Time":
                    return "Timestamp";
                case "Type":
                    return "Type";
                case "Country":
                    return "CustomTag";
                case "List":
                    return "Message";
                case "Number":
                    return "ObjectValue";
                default:
                    return "";
            }
        }

        private static string GetOrderByString(this Direction direction)
        {
            switch (direction)
            {
                case Direction.Ascending:
                    return " ASC ";
                case Direction.Descending:
                    return " DESC ";
                default:
                    return " ASC ";
            }
        }
        
        /// <summary>
        /// Prepares the value that is substituted into the format pattern; values of types other
        /// than DateTime and string pass through unchanged.
        /// </summary>
        private static object GetSafeValue(this SearchElement searchElement)
        {
            var retObj = searchElement.SearchValue;

            if (retObj is DateTime)
            {
                // ToUniversalTime treats a value of unspecified kind as local time, so callers
                // should pass local or UTC kinds deliberately.
                retObj = ((DateTime) retObj).ToUniversalTime();

                // Clamping keeps the value inside the range SqlDateTime can represent, rather than
                // letting an out-of-range bound reach the query.
                if ((DateTime) retObj < (DateTime) SqlDateTime.MinValue)
                {
                    retObj = (DateTime) SqlDateTime.MinValue;
                }
                if ((DateTime) retObj > (DateTime) SqlDateTime.MaxValue)
                {
                    retObj = (DateTime) SqlDateTime.MaxValue;
                }
            }
            else if (retObj is string)
            {
                // Doubling single quotes keeps a quote inside the value from ending the N'...'
                // literal early, for example O'Neil becomes O''Neil.
                retObj = (retObj as string).Replace("'", "''");
            }

            return retObj;
        }

        /// <summary>
        /// Chooses the value pattern by runtime type: int is written bare, string as a Unicode
        /// literal and DateTime as a quoted millisecond timestamp. Contains wraps the text in % on
        /// both sides and BeginsWith only after it. Any other type throws.
        /// </summary>
        private static string GetFormatString(this SearchElement searchElement)
        {
            if (searchElement.SearchValue is int)
            {
                return "{0} {1}";
            }
            else if (searchElement.SearchValue is string)
            {
                if (searchElement.SearchOperator == SearchOperator.Contains)
                {
                    return "{0} N'%{1}%'";
                }
                else if (searchElement.SearchOperator == SearchOperator.BeginsWith)
                {
                    return "{0} N'{1}%'";
                }

                return "{0} N'{1}'";
            }
            else if (searchElement.SearchValue is DateTime)
            {
                return "{0} '{1:yyyy-MM-dd HH:mm:ss.fff}'";
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Contains and BeginsWith both become LIKE; the wildcards that distinguish them come from
        /// GetFormatString.
        /// </summary>
        private static string GetOperatorString(this SearchElement searchElement)
        {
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
            }
            throw new InvalidOperationException();
        }
    }
}
