/*
 * Holds the paging and filter settings of an event search. It turns them into the event server's
 * request object, or into readable text for audit logs. GenerateAuditLogString writes the filter
 * group recursively as parenthesized terms joined by AND or OR, then an ORDER BY clause. Private
 * helpers map each target, operator and direction to a label. SearchGroup must be set before the
 * text is built, since its members are read without a null check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform;

namespace VideoOS.LPR.Common.Communication.Info
{
    public class SearchInfo
    {
        public SearchGroup SearchGroup;
        public SearchOrders SearchOrders;
        public Guid SearchId;
        public int Page;
        public int PageSize;

        /// <summary>
        /// The event server's search for this page of events.
        /// </summary>
        public GetEventLines2Params GetSearchEventLines()
        {
            // Builds a fresh request on each call from the current field values, so reassigning a
            // field later does not change a request already built.
            return new GetEventLines2Params
            {
                SearchGroup = SearchGroup,
                SearchOrders = SearchOrders,
                SearchId = SearchId,
                Page = Page,
                PageSize = PageSize
            };
        }

        /// <summary>
        /// Example: an And group with ObjectValue Equals AB12 and Timestamp GreaterThan T, ordered
        /// by Timestamp Descending, gives "( Number = AB12 AND Time &gt; T )  ORDER BY  Time  DESC
        /// ". With no orders the text ends in " ) " plus a trailing space.
        /// </summary>
        public String GenerateAuditLogString()
        {
            var sb = new StringBuilder();
            SetSearchGroupString(sb, SearchGroup);
            sb.Append(' ');
            SetSearchOrderString(sb, SearchOrders);

            Trace.WriteLine("¤¤¤¤¤¤¤¤¤¤¤¤ : " + sb);

            return sb.ToString();
        }

        /// <summary>
        /// Elements are written first, then nested groups, each group in its own parentheses and
        /// joined by its own operator; an empty group yields "(  )".
        /// </summary>
        private static void SetSearchGroupString(StringBuilder builder, SearchGroup searchGroup)
        {
            builder.Append("( ");
            var isFirst = true;
            if (searchGroup.SearchElements != null)
            {
                foreach (var c in searchGroup.SearchElements)
                {
                    if (!isFirst)
                    {
                        builder.Append(GetLogicalOperatorString(searchGroup.GroupOperator));
                    }
                    isFirst = false;
                    builder.Append(GetTargetString(c.SearchTarget));
                    builder.Append(GetOperatorString(c.SearchOperator));
                    // The value is appended as it is, with no quotes or escaping.
                    builder.Append(c.SearchValue);
                }
            }
            isFirst = true;
            if (searchGroup.SearchGroups != null)
            {
                foreach (var g in searchGroup.SearchGroups)
                {
                    // A nested group needs a leading operator when it is not the first group, or
                    // when at least one element was already written; a null or empty element array
                    // counts as none.
                    if (!isFirst || searchGroup.SearchElements != null && searchGroup.SearchElements.Length != 0)
                    {
                        builder.Append(GetLogicalOperatorString(searchGroup.GroupOperator));
                    }
                    isFirst = false;
                    SetSearchGroupString(builder, g);
                }
            }
            builder.Append(" )");
        }

        private static void SetSearchOrderString(StringBuilder builder, SearchOrders searchOrders)
        {
            // With null orders nothing is added, not even the ORDER BY keyword.
            if (searchOrders != null && searchOrders.Orders != null)
            {
                builder.Append(" ORDER BY ");
                for (var i = 0; i < searchOrders.Orders.Length; i++)
                {
                    builder.Append(' ');
                    builder.Append(GetTargetString(searchOrders.Orders[i].Target));
                    builder.Append(' ');
                    builder.Append(GetOrderByString(searchOrders.Orders[i].Direction));
                    // The separator goes only between entries, never after the last.
                    if (i != searchOrders.Orders.Length - 1)
                    {
                        builder.Append(" , ");
                    }
                }
            }
        }

        private static string GetOrderByString(Direction direction)
        {
            // Any direction other than Descending, including undefined enum values, renders as
            // ASC.
            var res = " ASC ";
            if (direction == Direction.Ascending)
            {
            }
            else if (direction == Direction.Descending)
            {
                res = " DESC ";
            }
            return res;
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
                // BeginsWith and Contains both render as LIKE, so the audit text does not tell
                // them apart.
                case SearchOperator.BeginsWith:
                    return " LIKE ";
                case SearchOperator.Contains:
                    return " LIKE ";
                // An unmapped operator renders as empty, so target and value run together:
                // "Number" and "AB12" become "NumberAB12".
                default:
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
                // An unmapped logical operator renders as empty, leaving adjacent terms unjoined.
                default:
                    return "";
            }
        }

        private static string GetTargetString(string target)
        {
            // Matching is exact and case-sensitive; any other target name, including null, becomes
            // "<unknown>".
            switch (target)
            {
                //LP
                case "ObjectValue": return "Number";
                //Country
                case "CustomTag": return "Country";
                //Camera
                case "SourceName": return "Source";
                //Camera Id
                case "ObjectId": return "SourceId";
                //Time
                case "Timestamp": return "Time";
                //Alert
                case "Message": return "List";
                case "Type": return "Type";
                default: return "<unknown>";
            }
        }
    }
}
