/*
 * Holds one paged alarm or event search: its ID, a tree of filter conditions, sort orders and
 * paging values. ConvertFilter and ConvertOrder hand a StringBuilder to the group's and orders'
 * own SearchString and OrderString methods to build the query text. The DebuggerDisplay property
 * builds its own readable SQL-like rendering of the same tree. That rendering maps every target
 * through SearchTargetMap, so an unknown target raises ArgumentException there.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace VideoOS.EventServer.Common.Domain.Communication
{
    public class SearchFilter
    {
        public SearchFilter(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, int page, int pageSize, bool truePaging)
        {
            SearchId = searchId;
            SearchGroup = searchGroup;
            SearchOrders = searchOrders;
            Page = page;
            PageSize = pageSize;
            // Row count needed to reach the end of the zero-based page; for example, page 2 with a
            // page size of 50 gives 50 * 3 = 150.
            ReceiveCount = pageSize * (Page + 1);
            TruePaging = truePaging;
        }

        /// <summary>
        /// Same as the other constructor with TruePaging fixed to false.
        /// </summary>
        public SearchFilter(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, int page, int pageSize)
        {
            SearchId = searchId;
            SearchGroup = searchGroup;
            SearchOrders = searchOrders;
            Page = page;
            PageSize = pageSize;
            ReceiveCount = pageSize * (Page + 1);
            TruePaging = false;
        }

        public Guid SearchId { get; set; }

        /// <summary>
        /// Throws NullReferenceException if SearchGroup is null, since no null check is made before
        /// calling SearchString.
        /// </summary>
        public string ConvertFilter()
        {
            var filter = new StringBuilder();
            this.SearchGroup.SearchString(filter);
            return filter.ToString();
        }

        public string ConvertOrder()
        {
            var order = new StringBuilder();
            this.SearchOrders.OrderString(order);
            return order.ToString();
        }
        
        public int Page { get; }

        public int PageSize { get; }

        public int ReceiveCount { get; }

        public SearchGroup SearchGroup { get; }

        public SearchOrders SearchOrders { get; }

        public bool TruePaging { get; }

        /// <summary>
        /// The text is built again on every read and is shown raw because of nq; values appear
        /// unquoted, so it is for reading only, not for running as SQL.
        /// </summary>
        [DebuggerDisplay("{DebuggerDisplay,nq}")]
        public string DebuggerDisplay
        {
            get
            {
                // Any direction other than Descending, including values outside the enum, is shown
                // as ASC.
                string GetOrderByString(Direction direction)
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

                // Contains and BeginsWith both show as LIKE, with no wildcards added; unknown
                // operators show as an empty string.
                string GetOperatorString(SearchOperator op)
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
                        case SearchOperator.Contains:
                        case SearchOperator.BeginsWith:
                            return " LIKE ";
                    }

                    return "";
                }

                string GetLogicalOperatorString(LogicalOperator op)
                {
                    switch (op)
                    {
                        case LogicalOperator.And:
                            return " AND ";
                        case LogicalOperator.Or:
                            return " OR ";
                    }

                    return "";
                }

                StringBuilder builder = new StringBuilder();
                // Recursive: each group is wrapped in parentheses, its elements come first and its
                // subgroups after, all joined by the group's own operator. For example, an And
                // group with Type = 1, Name = x and one subgroup gives "( Type = 1 AND Name = x
                // AND ( ... ) )".
                void SetSearchGroupString(SearchGroup group)
                {
                    builder.Append("( ");
                    bool isFirst = true;
                    if (group.SearchElements != null)
                    {
                        foreach (var searchElement in group.SearchElements)
                        {
                            if (!isFirst)
                            {
                                builder.Append(GetLogicalOperatorString(group.GroupOperator));
                            }

                            isFirst = false;
                            // Throws ArgumentException for a target SearchTargetMap does not know,
                            // so a bad target breaks the whole display string.
                            builder.Append(SearchTargetMap.ConvertToDBTarget(searchElement.SearchTarget));
                            builder.Append(GetOperatorString(searchElement.SearchOperator));
                            builder.Append(searchElement.SearchValue);
                        }
                    }

                    isFirst = true;
                    if (group.SearchGroups != null)
                    {
                        foreach (var searchGroup in group.SearchGroups)
                        {
                            // isFirst was reset above, so this extra test adds the joining
                            // operator before the first subgroup when elements were already
                            // written.
                            if (!isFirst || (group.SearchElements != null && group.SearchElements.Length > 0))
                            {
                                builder.Append(GetLogicalOperatorString(group.GroupOperator));
                            }

                            isFirst = false;
                            SetSearchGroupString(searchGroup);
                        }
                    }

                    builder.Append(" )");
                }

                // Writes nothing at all when SearchOrders or its Orders array is null; otherwise
                // each order becomes its mapped column and direction, separated by commas.
                void SetSearchOrderString()
                {
                    if (this.SearchOrders != null && this.SearchOrders.Orders != null)
                    {
                        builder.Append(" ORDER BY ");
                        for (int i = 0; i < this.SearchOrders.Orders.Length; i++)
                        {
                            builder.Append(' ');
                            builder.Append(SearchTargetMap.ConvertToDBTarget(this.SearchOrders.Orders[i].Target));
                            builder.Append(' ');
                            builder.Append(GetOrderByString(this.SearchOrders.Orders[i].Direction));
                            if (i != this.SearchOrders.Orders.Length - 1)
                            {
                                builder.Append(" , ");
                            }
                        }
                    }
                }

                // The filter group comes first and the ORDER BY part second.
                SetSearchGroupString(this.SearchGroup);
                builder.Append(' ');
                SetSearchOrderString();

                return builder.ToString();
            }
        }
    }
}
