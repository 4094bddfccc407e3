/*
 * Holds one alarm search: a nested condition group, sort orders, a search ID and paging values.
 * GenerateAuditLogString renders only the group and the orders as SQL-like text for the audit log.
 * SetSearchGroupString walks groups recursively, and small mapping helpers turn enums and target
 * field names into display words. SearchId, Page and PageSize never appear in the text.
 */
using System;
using VideoOS.EventServer.Communication.AlarmClient;
using System.Text;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    /// <summary>
    /// Search info
    /// </summary>
    public class SearchInfo
    {
        /// <summary>searchGroup </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        public SearchGroup SearchGroup;
        /// <summary>searchOrders </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        public SearchOrders SearchOrders;
        /// <summary>searchId </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        public Guid SearchId;
        /// <summary>page </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        public int Page;

        /// <summary>pageSize </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        public int PageSize;

        /// <summary>
        /// Return log version of search
        /// </summary>
        public string GenerateAuditLogString()
        {
            StringBuilder builder = new StringBuilder();
            // SearchGroup is read without a null check, so it must be set before this is called. A
            // null SearchOrders just adds no ORDER BY part.
            SetSearchGroupString(builder, SearchGroup);
            builder.Append(" ");
            SetSearchOrderString(builder, SearchOrders);
            // The same text is written to trace output before being returned.
            Trace.WriteLine("¤¤¤¤¤¤¤¤¤¤¤¤ : " + builder.ToString());
            return builder.ToString();
        }

        private static void SetSearchGroupString(StringBuilder builder, SearchGroup searchGroup)
        {
            builder.Append("( ");

            // The logical operator goes only between terms, never before the first one.
            bool first = true;
            if (searchGroup.SearchElements != null)
            {
                foreach (SearchElement searchElement in searchGroup.SearchElements)
                {
                    if (!first)
                    {
                        builder.Append(GetLogicalOperatorString(searchGroup.GroupOperator));
                    }
                    first = false;

                    builder.Append(GetTargetString(searchElement.SearchTarget));

                    builder.Append(GetOperatorString(searchElement.SearchOperator));

                    // Values are appended as they are, with no quoting.
                    builder.Append(searchElement.SearchValue);
                }
            }

            first = true;
            if (searchGroup.SearchGroups != null)
            {
                foreach (SearchGroup searchGroup2 in searchGroup.SearchGroups)
                {
                    // A subgroup is prefixed by the operator if it follows another subgroup, or
                    // any element of this group. A SearchElements array that is present but empty
                    // adds no operator before the first subgroup.
                    if (!first || (searchGroup.SearchElements != null && searchGroup.SearchElements.Length > 0))
                    {
                        builder.Append(GetLogicalOperatorString(searchGroup.GroupOperator));
                    }
                    first = false;
                    // Each subgroup writes its own parentheses, so nesting in the text matches
                    // nesting in the data.
                    SetSearchGroupString(builder, searchGroup2);
                }
            }

            // Example: an And group whose elements are ObjectValue Equals AB123 and SourceName
            // Contains Cam gives "( Number = AB123 AND Source LIKE Cam )".
            builder.Append(" )");
        }

        private static void SetSearchOrderString(StringBuilder builder, SearchOrders searchOrders)
        {
            if (searchOrders != null)
            {
                if (searchOrders.Orders != null)
                {
                    // Example: orders Timestamp Descending and ObjectValue Ascending give " ORDER
                    // BY" followed by "Time", " DESC ", " , ", "Number" and " ASC ", each with the
                    // padding spaces shown here.
                    builder.Append(" ORDER BY ");
                    for (int i = 0; i < searchOrders.Orders.Length; i++)
                    {
                        builder.Append(" ");
                        builder.Append(GetTargetString(searchOrders.Orders[i].Target));
                        builder.Append(" ");
                        builder.Append(GetOrderByString(searchOrders.Orders[i].Direction));
                        if (i != searchOrders.Orders.Length - 1)
                        {
                            builder.Append(" , ");
                        }
                    }
                }
            }
        }

        private static string GetOrderByString(Direction direction)
        {
            switch (direction)
            {
                case Direction.Descending:
                    return " DESC ";
                // Any direction other than Descending is shown as ascending.
                default:
                case Direction.Ascending:
                    return " ASC ";
            }
        }

        private static string GetOperatorString(SearchOperator op)
        {
            switch (op)
            {

                case SearchOperator.Equals:
                    return " = ";
                case SearchOperator.NotEquals:
                    return " != ";
                case SearchOperator.LessThan:
                    return " < ";
                case SearchOperator.GreaterThan:
                    return " > ";
                // BeginsWith and Contains are both shown as LIKE, so the log text cannot tell them
                // apart.
                case SearchOperator.BeginsWith:
                case SearchOperator.Contains:
                    return " LIKE ";
                default:
                    // Unknown operators add nothing, so the target and value run together in the
                    // text.
                    return "";
            }
        }

        private static string GetLogicalOperatorString(LogicalOperator op)
        {
            switch (op)
            {
                case LogicalOperator.And:
                    return " AND ";
                case LogicalOperator.Or:
                    return " OR ";
                // Unknown operators give an empty string, so the terms they join run together in
                // the text.
                default:
                    return "";
            }
        }

        private static string GetTargetString(string target)
        {
            switch (target)
            {
                case "ObjectValue":
                    return "Number";
                case "CustomTag":
                    return "Country";
                case "SourceName":
                    return "Source";
                case "Timestamp":
                    return "Time";
                case "Message":
                    return "List";
                case "Type":
                    return "Type";
                default:
                    // Any field name not listed shows as "<unknown>" instead of the raw name.
                    return "<unknown>";
            }
        }
    }
}
