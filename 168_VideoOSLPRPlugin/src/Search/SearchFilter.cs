/*
 * Bundles one paged search request: its id, the root SearchGroup, its SearchOrders and the page
 * position. It converts the group and orders to query text through the SearchExtensions methods. A
 * separate ToString path renders the same criteria with localized column labels and raw values for
 * logs.
 */
using System;
using System.Text;
using VideoOS.LPR.Common.WCF.DataContracts;

using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Resources;


namespace VideoOS.LPR.Plugin.Search
{
    public class SearchFilter
    {
        private SearchGroup _searchGroup;
        private SearchOrders _searchOrders;

        private Guid _searchId;
        private int _page;
        private int _pageSize;
        /// <summary>
        /// Fixed at construction from page and page size; later changes to SearchId leave it alone.
        /// </summary>
        private int _receiveCount;

        public SearchFilter(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, int page, int pageSize)
        {
            _searchId = searchId;
            _searchGroup = searchGroup;
            _searchOrders = searchOrders;
            _page = page;
            _pageSize = pageSize;
            // Counts every row up to the end of the requested page, treating page as zero-based:
            // page 2 with 50 rows per page gives 50 * 3 = 150.
            _receiveCount = pageSize * (_page + 1);
        }

        public Guid SearchId
        {
            get { return _searchId; }
            set { _searchId = value; }
        }

        /// <summary>
        /// The empty flag returned by SearchString is dropped, so a null or empty root group gives
        /// an empty string, while an empty nested group throws SearchFilterException.
        /// </summary>
        public string ConvertFilter()
        {
            var sb = new StringBuilder();
            _searchGroup.SearchString(sb);
            return sb.ToString();
        }

        /// <summary>
        /// A null or empty orders object still produces the default newest-first clause.
        /// </summary>
        public string ConvertOrder()
        {
            var sb = new StringBuilder();
            _searchOrders.OrderString(sb);
            return sb.ToString();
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

        #region Search->String Translation for debug/logging
        public override string ToString()
        {
            var resultBuilder = new StringBuilder();
            SetSearchGroupString(resultBuilder, _searchGroup);
            resultBuilder.Append(' ');
            SetSearchOrderString(resultBuilder);
            
            return resultBuilder.ToString();
        }

        /// <summary>
        /// Values are appended as they are, with no quoting or escaping, and labels come from
        /// resources rather than column names, so this output describes the search but is not query
        /// text.
        /// </summary>
        private static void SetSearchGroupString(StringBuilder builder, SearchGroup group)
        {
            builder.Append("( ");
            var isFirst = true;
            if (group.SearchElements != null)
            {
                foreach (var element in group.SearchElements)
                {
                    if (!isFirst)
                    {
                        builder.Append(GetLogicalOperatorString(group.GroupOperator));
                    }
                    isFirst = false;
                    
                    builder.Append(GetTargetString(element.SearchTarget));
                    builder.Append(GetOperatorString(element.SearchOperator));
                    builder.Append(element.SearchValue);
                }
            }

            isFirst = true;
            if (group.SearchGroups != null)
            {
                foreach (var subGroup in group.SearchGroups)
                {
                    // A subgroup gets a leading joiner if anything precedes it in this group,
                    // whether an element or an earlier subgroup.
                    if (!isFirst || (group.SearchElements != null && group.SearchElements.Length > 0))
                    {
                        builder.Append(GetLogicalOperatorString(group.GroupOperator));
                    }
                    isFirst = false;
                    
                    SetSearchGroupString(builder, subGroup);
                }
            }

            builder.Append(" )");
        }

        private void SetSearchOrderString(StringBuilder builder)
        {
            // Unlike OrderString, nothing is written when no orders exist; the default ordering is
            // not shown.
            if (_searchOrders != null && _searchOrders.Orders != null)
            {
                builder.Append(" ORDER BY ");
                for (var i = 0; i < _searchOrders.Orders.Length; i++)
                {
                    builder.Append(' ');
                    builder.Append(GetTargetString(_searchOrders.Orders[i].Target));
                    builder.Append(' ');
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

        /// <summary>
        /// Number has no case here and shows no label, while Global shows the number column label;
        /// Type uses the plugin's own resource strings rather than ClientStrings.
        /// </summary>
        private static string GetTargetString(string target)
        {
            switch (target)
            {
                case "Global":
                    return ClientStrings.SearchColumnNumber;
                case "Country":
                    return ClientStrings.SearchColumnCountry;
                case "Source":
                    return ClientStrings.SearchColumnSource;
                case "Time":
                    return ClientStrings.SearchColumnTime;
                case "List":
                    return ClientStrings.SearchListMatch;
                case "Type":
                    return Strings.AuditLogSearchType;
                default:
                    return "";

            }
        }
        #endregion
    }
}
