using System;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Event arguments for changed event of the search criteria.
    /// </summary>
    public class SearchCriteriaChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The type of change.
        /// </summary>
        public SearchCriteriaChangeType ChangeType { get; }

        /// <summary>
        /// The search filter that has changed. 
        /// If ChangeType is Added, this is the search filter the value has changed on.
        /// If ChangeType is removed, this is the name of the search filter the value has been removed from.
        /// Otherwise this value will be null.
        /// </summary>
        public SearchFilter SearchFilter { get; }

        /// <summary>
        /// Value that has been changed, added or removed.
        /// Can be Null if the ChangeType is not FilterValueAdded, FilterValueRemoved or FilterValueUpdated.
        /// </summary>
        public FilterValueBase SearchFilterValue { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchCriteriaChangedEventArgs"/> class.
        /// </summary>
        /// <param name="changeType">The type of change to the search criteria.</param>
        /// <param name="searchFilter">The search filter.</param>
        /// <param name="searchFilterValue">The search filter value.</param>
        internal SearchCriteriaChangedEventArgs(SearchCriteriaChangeType changeType, SearchFilter searchFilter, FilterValueBase searchFilterValue)
        {
            ChangeType = changeType;
            SearchFilter = searchFilter;
            SearchFilterValue = searchFilterValue;
        }
    }
}
