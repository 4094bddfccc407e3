using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Class that encapsulate all search information from the search plugin and user: SearchScope + all filter values that has been specified.
    /// </summary>
    public sealed class SearchCriteria
    {
        /// <summary>
        /// Values are grouped by filter in insertion order. A filter stays a key only while it has
        /// at least one value, except that a value list emptied without removal cannot occur,
        /// because removal prunes the key.
        /// </summary>
        private readonly Dictionary<SearchFilter, List<FilterValueBase>> _filterToFilterValues = new Dictionary<SearchFilter, List<FilterValueBase>>();

        /// <summary>
        /// Creates a new instance of the <see cref="SearchCriteria"/> class.
        /// </summary>
        /// <param name="searchScope">The <see cref="SearchScope"/> which should be part of this criteria.</param>
        public SearchCriteria(SearchScope searchScope)
        {
            if (searchScope == null)
            {
                throw new ArgumentNullException(nameof(searchScope));
            }

            SearchScope = searchScope;
            // The criteria subscribes to the scope here and stays subscribed until Close is
            // called, so the scope keeps this instance reachable.
            SearchScope.Changed += SearchScopeOnChanged;
        }

        /// <summary>
        /// Event that will be fired when the search criteria changed.
        /// </summary>
        public event EventHandler<SearchCriteriaChangedEventArgs> Changed;

        /// <summary>
        /// Called if Changed event.
        /// </summary>
        /// <param name="changeType">The type of change.</param>
        /// <param name="filter">The filter that has changed.</param>
        /// <param name="value">The value that has been changed.</param>
        private void FireChangedEvent(SearchCriteriaChangeType changeType, SearchFilter filter = null, FilterValueBase value = null)
        {
            Changed?.Invoke(this, new SearchCriteriaChangedEventArgs(changeType, filter, value));
        }

        /// <summary>
        /// Gets the search scope.
        /// </summary>
        internal SearchScope SearchScope { get; }

        /// <summary>
        /// INTERNAL, only indended to be used by the Search Extension framework and web API.
        /// </summary>
        internal IEnumerable<KeyValuePair<SearchFilter, IEnumerable<FilterValueBase>>> AllFilterValues => _filterToFilterValues.Keys.Select(filter => new KeyValuePair<SearchFilter, IEnumerable<FilterValueBase>>(filter, GetFilterValues(filter, false)));

        /// <summary>
        /// Get all filter values for a given search filter. Regardless whether the values are "empty" or not.
        /// </summary>
        /// <typeparam name="T">The actual type of the list.</typeparam>
        /// <param name="searchFilter">The search filter.</param>
        /// <returns>A <see cref="ReadOnlyCollection{T}"/> of filter values for the type.</returns>
        public ReadOnlyCollection<T> GetFilterValues<T>(SearchFilter searchFilter)
        {
            // Empty values are kept, and values that are not of type T are dropped
            // silently.
            return GetFilterValues(searchFilter, false).OfType<T>().ToList().AsReadOnly();
        }

        /// <summary>
        /// Fires the Changed event when the SearchScope has changed.
        /// </summary>
        private void SearchScopeOnChanged(object sender, EventArgs e)
        {
            FireChangedEvent(SearchCriteriaChangeType.SearchScopeUpdated);
        }

        /// <summary>
        /// Fires the Changed event when one of the search filter values has changed.
        /// </summary>
        private void SearchFilterValueOnChanged(object sender, EventArgs e)
        {
            // Only values added through AddFilterValue are subscribed, so the sender is always a
            // FilterValueBase that already has its SearchFilter set.
            FilterValueBase filterValue = (FilterValueBase)sender;
            FireChangedEvent(SearchCriteriaChangeType.FilterValueUpdated, filterValue.SearchFilter, filterValue);
        }

        /// <summary>
        /// Add a filter value without a value for a specific search filter.
        /// </summary>
        /// <param name="searchFilter">The search filter.</param>
        public void AddFilterValue(SearchFilter searchFilter)
        {
            if (searchFilter == null)
            {
                throw new ArgumentNullException(nameof(searchFilter));
            }

            // The filter makes its own blank value. With the default read, GetFilterValues hides
            // it until it is filled in.
            FilterValueBase filterValue = searchFilter.CreateValue();
            AddFilterValue(searchFilter, filterValue);
        }

        /// <summary>
        /// Add a filter value for a specific search filter.
        /// </summary>
        /// <param name="searchFilter">The search filter.</param>
        /// <param name="filterValue">The filter value.</param>
        public void AddFilterValue(SearchFilter searchFilter, FilterValueBase filterValue)
        {
            if (searchFilter == null)
            {
                throw new ArgumentNullException(nameof(searchFilter));
            }

            if (filterValue == null)
            {
                throw new ArgumentNullException(nameof(filterValue));
            }

            // The list is created on first use, so one filter can hold several values.
            if (!_filterToFilterValues.ContainsKey(searchFilter))
            {
                _filterToFilterValues[searchFilter] = new List<FilterValueBase>();
            }
            // The value is tied to this filter before subscribing, so its later Changed events
            // report the right filter. The same instance added twice is stored twice and
            // subscribed twice.
            filterValue.SearchFilter = searchFilter;
            filterValue.Changed += SearchFilterValueOnChanged;
            _filterToFilterValues[searchFilter].Add(filterValue);
            FireChangedEvent(SearchCriteriaChangeType.FilterValueAdded, searchFilter, filterValue);
        }

        /// <summary>
        /// Remove a filter from the criteria.
        /// </summary>
        /// <param name="searchFilter">The search filter.</param>
        /// <param name="filterValue">The filter value.</param>
        public void RemoveFilterValue(SearchFilter searchFilter, FilterValueBase filterValue)
        {
            if (searchFilter == null)
            {
                throw new ArgumentNullException(nameof(searchFilter));
            }

            if (filterValue == null)
            {
                throw new ArgumentNullException(nameof(filterValue));
            }

            if (_filterToFilterValues.ContainsKey(searchFilter))
            {
                // Removing a value that is not present is a no-op and raises no event.
                if (_filterToFilterValues[searchFilter].Contains(filterValue))
                {
                    _filterToFilterValues[searchFilter].Remove(filterValue);
                    // The handler is detached so a removed value no longer raises criteria
                    // changes.
                    filterValue.Changed -= SearchFilterValueOnChanged;
                    FireChangedEvent(SearchCriteriaChangeType.FilterValueRemoved, searchFilter, filterValue);
                }
                // A filter key with no values left is dropped, which keeps AllFilterValues free of
                // empty entries.
                if (!_filterToFilterValues[searchFilter].Any())
                {
                    _filterToFilterValues.Remove(searchFilter);
                }
            }
        }

        /// <summary>
        /// Clears all filter values of a given search filter from the search criteria.
        /// </summary>
        /// <param name="searchFilter">The search filter.</param>
        public void ClearFilterValues(SearchFilter searchFilter)
        {
            if (searchFilter == null)
            {
                throw new ArgumentNullException(nameof(searchFilter));
            }

            if (_filterToFilterValues.ContainsKey(searchFilter))
            {
                // Values are removed one at a time, so each one raises its own FilterValueRemoved
                // event and handlers see the list shrink step by step.
                while (_filterToFilterValues[searchFilter].Any())
                {
                    FilterValueBase filterValue = _filterToFilterValues[searchFilter].First();
                    _filterToFilterValues[searchFilter].Remove(filterValue);
                    filterValue.Changed -= SearchFilterValueOnChanged;
                    FireChangedEvent(SearchCriteriaChangeType.FilterValueRemoved, searchFilter, filterValue);
                }

                // The filter key goes last, after every value has been detached.
                _filterToFilterValues.Remove(searchFilter);
            }
        }

        /// <summary>
        /// Gets a read only list of all filter values for a given search filter.
        /// </summary>
        /// <param name="searchFilter">The search filter.</param>
        /// <returns>All filter values for this search filter.</returns>
        public ReadOnlyCollection<FilterValueBase> GetFilterValues(SearchFilter searchFilter)
        {
            return GetFilterValues(searchFilter, true);
        }

        /// <summary>
        /// Gets a read only list of all filter values for a given search filter.
        /// </summary>
        /// <param name="searchFilter">The search filter.</param>
        /// <param name="removeEmptyValues">A bool specifying if empty values should be removed or not.</param>
        /// <returns>All filter values for this search filter.</returns>
        public ReadOnlyCollection<FilterValueBase> GetFilterValues(SearchFilter searchFilter, bool removeEmptyValues)
        {
            if (searchFilter == null)
            {
                throw new ArgumentNullException(nameof(searchFilter));
            }

            if (_filterToFilterValues.ContainsKey(searchFilter))
            {
                List<FilterValueBase> values = _filterToFilterValues[searchFilter];
                if (removeEmptyValues)
                {
                    // IsEmptyValue filters a copy, so the stored list is never changed by this
                    // read.
                    values = values.Where(v => !searchFilter.IsEmptyValue(v)).ToList();
                }
                return values.AsReadOnly();
            }

            // An unknown filter gives an empty list, not null, and does not throw.
            return new List<FilterValueBase>().AsReadOnly();
        }

        /// <summary>
        /// Unsubscribe from events.
        /// </summary>
        internal void Close()
        {
            // Only the scope subscription is released here. The handlers on the filter values stay
            // attached.
            if (SearchScope != null)
            {
                SearchScope.Changed -= SearchScopeOnChanged;
            }
        }
    }
}
