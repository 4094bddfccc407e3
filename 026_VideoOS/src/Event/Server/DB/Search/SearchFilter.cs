/*
 * Holds one client search: its id, filter tree, sort orders and paging values. ConvertFilter and
 * ConvertOrder pass the tree and orders to SearchExtensions to build SQL fragments. ToString
 * builds a separate text rendering with its own helpers: it writes raw target names and values,
 * never throws on unknown operators, and adds no default ordering. Only SearchId can change after
 * construction; the other values are fixed by the constructor.
 */
using System;
using System.Text;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.Search
{
    public class SearchFilter
    {
        private Guid _searchId;
        private int _page;
        private int _pageSize;
        private int _receiveCount;
        private bool _truePaging;
        private SearchGroup _searchGroup;
        private SearchOrders _searchOrders;

        /// <param name="searchId">Identification of the search. This should be unique, since client may have multile searches ongoin at the same time</param>
        /// <param name="searchGroup">Logical search filter.</param>
        /// <param name="searchOrders">Result sorting filters.</param>
        /// <param name="page">Page number. Used for paging.</param>
        public SearchFilter(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, int page, int pageSize, bool truePaging)
        {
            _searchId = searchId;
            _searchGroup = searchGroup;
            _searchOrders = searchOrders;
            _page = page;
            _pageSize = pageSize;
            // This is the number of rows through the end of the requested page, counting pages
            // from zero. Example: page 2 with pageSize 50 gives 50 × 3 = 150.
            _receiveCount = pageSize * (_page + 1);
            _truePaging = truePaging;
        }

        /// <summary>
        /// Same as the other constructor, with truePaging fixed to false.
        /// </summary>
        public SearchFilter(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, int page, int pageSize)
        {
            _searchId = searchId;
            _searchGroup = searchGroup;
            _searchOrders = searchOrders;
            _page = page;
            _pageSize = pageSize;
            _receiveCount = pageSize * (_page + 1);
            _truePaging = false;
        }

        public Guid SearchId
        {
            get { return _searchId; }
            set { _searchId = value; }
        }

        public string ConvertFilter()
        {
            StringBuilder filterString = new StringBuilder();
            // A null search group yields an empty string, because the extension method accepts
            // null. A nested empty group throws SearchFilterException, and an unsupported operator
            // or value type throws InvalidOperationException.
            _searchGroup.SearchString(filterString);
            return filterString.ToString();
        }

        public string ConvertOrder()
        {
            StringBuilder orderString = new StringBuilder();
            // Never empty: null or empty orders still produce the default timestamp-descending
            // clause.
            _searchOrders.OrderString(orderString);
            return orderString.ToString();
        }

        public int Page
        {
            get { return _page; }
        }

        public int PageSize
        {
            get { return _pageSize; }
        }

        public int ReceiveCount
        {
            get { return _receiveCount; }
        }

        public SearchGroup SearchGroup
        {
            get { return _searchGroup; }
        }

        public SearchOrders SearchOrders
        {
            get { return _searchOrders; }
        }

        public bool TruePaging
        {
            get { return _truePaging; }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Unlike ConvertFilter, this path reads the group's members directly, so it expects a
            // non-null search group.
            SetSearchGroupString(builder, _searchGroup);
            builder.Append(" ");
            SetSearchOrderString(builder);

            return builder.ToString();
        }

        /// <summary>
        /// Targets and values are written as given, with no SearchTargetMap lookup and no quoting.
        /// An empty group renders as "(  )" instead of throwing, so this text can differ from
        /// ConvertFilter's output.
        /// </summary>
        private void SetSearchGroupString(StringBuilder builder, SearchGroup group)
        {
            builder.Append("( ");

            bool first = true;
            if (group.SearchElements != null)
            {
                foreach (var element in group.SearchElements)
                {
                    if (!first)
                    {
                        builder.Append(GetLogicalOperatorString(group.GroupOperator));
                    }
                    first = false;

                    builder.Append(element.SearchTarget);
                    builder.Append(GetOperatorString(element.SearchOperator));
                    builder.Append(element.SearchValue);
                }
            }
            first = true;
            if (group.SearchGroups != null)
            {
                foreach (var childGroup in group.SearchGroups)
                {
                    // A joiner comes before a child group when elements were written earlier or
                    // when it is not the first child. This gives the same joining as
                    // SearchExtensions.
                    if (!first || (group.SearchElements != null && group.SearchElements.Length > 0))
                    {
                        builder.Append(GetLogicalOperatorString(group.GroupOperator));
                    }
                    first = false;
                    SetSearchGroupString(builder, childGroup);
                }
            }

            builder.Append(" )");
        }

        private void SetSearchOrderString(StringBuilder builder)
        {
            // Null orders write nothing here, with no default. An empty Orders array still writes
            // the bare " ORDER BY ".
            if (_searchOrders != null && _searchOrders.Orders != null)
            {
                builder.Append(" ORDER BY ");
                for (int i = 0; i < _searchOrders.Orders.Length; i++)
                {
                    builder.Append(" ");
                    builder.Append(_searchOrders.Orders[i].Target);
                    builder.Append(" ");
                    builder.Append(GetOrderByString(_searchOrders.Orders[i].Direction));
                    if (i != _searchOrders.Orders.Length - 1)
                    {
                        builder.Append(" , ");
                    }
                }
            }
        }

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

        /// <summary>
        /// Unknown operators become an empty string here, whereas SearchExtensions throws for them.
        /// </summary>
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
                case SearchOperator.Contains:
                case SearchOperator.BeginsWith:
                    return " LIKE ";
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
                default:
                    return "";
            }
        }
    }
}
