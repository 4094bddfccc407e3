using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Describes how search result should be sorted
    /// </summary>
    public enum SearchSortOrder
    {
        /// <summary>
        /// Unspecified sort order, i.e. no explicit sorting
        /// </summary>
        Unspecified = 0,
        /// <summary>
        /// Sorted by search result start time, newest first
        /// </summary>
        NewestStartTime,
        /// <summary>
        /// Sorted by search result start time, oldest first
        /// </summary>
        OldestStartTime,
        /// <summary>
        /// Sorted by search result event time, newest first
        /// </summary>
        NewestEventTime,
        /// <summary>
        /// Sorted by search result event time, oldest first
        /// </summary>
        OldestEventTime,
        /// <summary>
        /// Sorted by the time the result arrived, oldest first
        /// </summary>
        ArrivalTimeAscending,
        /// <summary>
        /// Sorted by the start time of the result's content, oldest first
        /// </summary>
        ContentStartTimeAscending,
        /// <summary>
        /// Sorted by location, ascending
        /// </summary>
        LocationAscending
    }

    /// <summary>
    /// Types of events that cause a SearchCriteriaChanged event
    /// </summary>
    public enum SearchCriteriaChangeType
    {
        /// <summary>
        /// Search criteria changed because the value of a filter was updated by the user
        /// </summary>
        FilterValueUpdated,
        /// <summary>
        /// Search criteria changed because a filter was "reset" by the user 
        /// (i.e. removed and (typically) replaced with a fresh one)
        /// </summary>
        FilterValueRemoved,
        /// <summary>
        /// Search criteria changed because a filter was added by the user
        /// </summary>
        FilterValueAdded,
        /// <summary>
        /// Search criteria changed because the standard search scope filter was updated because the user changed the scope
        /// </summary>
        SearchScopeUpdated,

        // Change types of another version that the centralized search (269) checks; this version's criteria raise none of them.
        ResultItemLoaded,
        MultipleCriteriaChanged
    }

    /// <summary>
    /// ISearchManager allows for cross platform search
    /// </summary>
    public interface ISearchManager : IDisposable
    {
        /// <summary>
        /// Triggered when a partial set of search results has arrived 
        /// </summary>
        event EventHandler<SearchResultReadyEventArgs> SearchResultReady;
        /// <summary>
        /// Triggered when a non-fatal error was encountered when processing a request (and the processing of the
        /// request continues, although it's results may be incomplete)
        /// </summary>
        event EventHandler<SearchErrorEventArgs> ErrorOccurred;
        /// <summary>
        /// Triggered when a search request has finished normally
        /// </summary>
        event EventHandler<SearchDoneEventArgs> SearchDone;

        /// <summary>
        /// Returns read-only collection of available search filter categories
        /// </summary>
        ReadOnlyCollection<SearchFilterCategory> SearchFilterCategories { get; }

        /// <summary>
        /// Creates a search definition to use in a search filter category, for the specified scope.
        /// </summary>
        /// <param name="searchFilterCategory">search filter category to use for the search definition</param>
        /// <param name="searchScope">search scope to use for the search definition</param>
        /// <returns>started search definition, if there are no errors</returns>
        SearchDefinition CreateSearchDefinition(SearchFilterCategory searchFilterCategory, SearchScope searchScope);

        /// <summary>
        /// Stops and removes a search definition. This object can no longer be used for searches, after this method
        /// is called.
        /// </summary>
        /// <param name="searchDefinition">search definition to stop and destroy</param>
        void DestroySearchDefinition(SearchDefinition searchDefinition);

        /// <summary>
        /// Kicks off a self-contained sequence of events to run a search request, i.e. detect events which
        /// match if the search request were to have been set up and started using the individual methods.
        ///
        /// If an error occurs, the ErrorOccurred event will be raised. If a search result occurs, the SearchResultReady
        /// will be raised. Every search request will eventually end with either a SearchDoneEvent (if the search ended
        /// normally) or a with an exception thrown (if search ended abnormally).
        /// </summary>
        /// <remarks>This method will throw an exception if the searchItems collection is empty</remarks>
        /// <param name="definition">search definition, i.e. which category of results to search for</param>
        /// <param name="from">timestamp at which search should start</param>
        /// <param name="to">timestamp at which search should end</param>
        /// <param name="items">collection of Items to search among, i.e. what cameras/devices/hosts should be searched</param>
        void StartSearch(SearchDefinition definition, DateTime from, DateTime to, IEnumerable<Item> items);

        /// <summary>
        /// Kicks off a self-contained sequence of events to run a search request, i.e. detect events which
        /// match if the search request were to have been set up and started using the individual methods.
        ///
        /// If an error occurs, the ErrorOccurred event will be raised. If a search result occurs, the SearchResultReady
        /// will be raised. Every search request will eventually end with either a SearchDoneEvent (if the search ended
        /// normally) or a with an exception thrown (if search ended abnormally).
        /// </summary>
        /// <remarks>This method will throw an exception if the searchItems collection is empty</remarks>
        /// <param name="definition">search definition, i.e. which category of results to search for</param>
        /// <param name="from">timestamp at which search should start</param>
        /// <param name="to">timestamp at which search should end</param>
        /// <param name="items">collection of Items to search among, i.e. what cameras/devices/hosts should be searched</param>
        /// <param name="sortOrder">Sort order specified by the caller. Used when merging search results from difference servers that uses different sorting orders.</param>
        void StartSearch(SearchDefinition definition, DateTime from, DateTime to, IEnumerable<Item> items, SearchSortOrder sortOrder);

        /// <summary>
        /// Starts a search as above, under the caller's session id: the results and errors of the search carry that id.
        /// </summary>
        void StartSearch(SearchDefinition definition, DateTime from, DateTime to, IEnumerable<Item> items, SearchSortOrder sortOrder, Guid sessionId);

        /// <summary>
        /// Cancels one or more search instances.
        /// </summary>
        /// <remarks>This method will throw an exception if the searchInstances collection is empty</remarks>
        /// <param name="definitions">The search definitions of the search processes to cancel</param>
        /// <returns>true if successful, else false.</returns>
        bool CancelSearch(IEnumerable<SearchDefinition> definitions);
    }
}
