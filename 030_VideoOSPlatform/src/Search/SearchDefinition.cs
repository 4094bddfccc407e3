#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform.Search.Errors;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Base class for search definitions
    /// </summary>
    /// <remarks>
    /// Synchronization: Notice this class is used from a single thread (the thread that executes the search) - thus no need for concern about multiple threads calling the same methods at the same time.
    /// </remarks>
    public abstract class SearchDefinition
    {

        /// <summary>
        /// Gets/sets the search agent plugin id
        /// </summary>
        /// <remarks>Available in exchange plugins only</remarks>
        public Guid SearchAgentPluginId { get; internal set; }

        /// <summary>
        /// Internal event that will be fired when search results are ready.
        /// This is routed to SearchRunner which fires the public SearchManager
        /// event SearchResultReady.
        /// </summary>
        internal event EventHandler<SearchAgentResultReadyEventArgs> SearchResultReady;

        /// <summary>
        /// Internal event that will be fired when error occurred in the search definition.
        /// This is routed to SearchRunner which fires the public SearchManager
        /// event ErrorOccurred.
        /// </summary>
        internal event EventHandler<SearchAgentErrorEventArgs> ErrorOccurred;

        /// <summary>
        /// Gets the search scope for this search.
        /// </summary>
        public SearchScope SearchScope => SearchCriteria.SearchScope;

        /// <summary>
        /// Gets the search criteria for this search.
        /// </summary>
        /// <remarks>
        /// If the SearchCriteria from base.SearchCriteria is not used,
        /// the SearchFilter can not be used as filter values
        /// won't be transfered to plugins.
        /// If this is the case, please use another SearchCriteria
        /// created with the base constructor and isnstance added in here.
        /// </remarks>
        public SearchCriteria SearchCriteria { get; }


        /// <summary>
        /// Intializes a new instance of the <see cref="SearchDefinition"/> class.
        /// </summary>
        /// <param name="searchScope">The <see cref="SearchScope"/> of the search.</param>
        protected SearchDefinition(SearchScope searchScope)
        {
            if (searchScope == null)
            {
                throw new ArgumentNullException(nameof(searchScope));
            }

            // Each definition owns its own criteria, built on the given scope, so SearchScope is
            // always that criteria's scope.
            SearchCriteria = new SearchCriteria(searchScope);
        }

        /// <summary>
        /// Handles firing a search results ready event in the search plugin extension.
        /// </summary>
        /// <param name="sessionId">The session id of the search</param>
        /// <param name="searchResults">A <see cref="IEnumerable{T}"/> of <see cref="SearchResultData"/>. The search results to fire a ready event for.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Naming FireXXXEvent is used to rise events in derived types.")]
        protected virtual void FireSearchResultsReadyEvent(Guid sessionId, IEnumerable<SearchResultData> searchResults)
        {
            // A null result set is ignored and raises no event.
            if (searchResults == null)
            {
                return;
            }

            // Set this SearchDefinition on results that do not already have one
            List<SearchResultData> searchResultsWithSearchDefinition = searchResults.Select(r =>
            {
                r.SearchDefinition = r.SearchDefinition ?? this;
                return r;
            }).ToList();

            // An empty batch raises no event, so handlers never receive an empty result set.
            if (!searchResultsWithSearchDefinition.Any())
            {
                return;
            }

            SearchResultReady?.Invoke(this, new SearchAgentResultReadyEventArgs
            {
                SessionId = sessionId,
                SearchResults = searchResultsWithSearchDefinition
            });
        }

        /// <summary>
        /// Inner wrapper around a protected function. This wrapper is here to allow the manager to call the method and because the inner
        /// does not know what sessionId it is handling when it can call FireSearchResultsReadyEvent.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="searchResults">The search results.</param>
        internal void InternalFireSearchResultsReadyEvent(Guid sessionId, IEnumerable<SearchResultData> searchResults)
        {
            // The caller supplies the session id, and this routes through the virtual method so
            // overrides in derived types still run.
            FireSearchResultsReadyEvent(sessionId, searchResults);
        }

        /// <summary>
        /// Handles firing an event when an error occurred in the search definition.
        /// </summary>
        /// <param name="sessionId">The session id of the search</param>
        /// <param name="searchError">The search error that occurred</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "We need a fire method to fire the event.")]
        protected virtual void FireErrorOccurredEvent(Guid sessionId, SearchError searchError)
        {
            // The error is passed on as given, and a null error is not rejected here.
            ErrorOccurred?.Invoke(this, new SearchAgentErrorEventArgs()
            {
                SessionId = sessionId,
                SearchError = searchError
            });
        }

        /// <summary>
        /// Inner wrapper around a protected function. This wrapper is here to allow the manager to call the method and because the inner
        /// does not know what sessionId it is handling when it can call FireErrorOccurredEvent.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="searchError">The search error that occurred.</param>
        internal void InternalFireErrorOccuredEvent(Guid sessionId, SearchError searchError)
        {
            FireErrorOccurredEvent(sessionId, searchError);
        }

        /// <summary>
        /// Preferred method to call to start a search on the SearchDefinition.
        /// </summary>
        /// <param name="sessionId">The sessionId.</param>
        /// <param name="from">The value from date.</param>
        /// <param name="to">The value to date.</param>
        /// <param name="items">The value of the items to search.</param>
        /// <param name="sortOrder">The sort order.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        internal virtual void CallSearch(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, SearchSortOrder sortOrder, CancellationToken cancellationToken)
        {
            // A search cancelled before it starts never reaches Search.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // All parameters are bundled into SearchInput, so overrides of the newer overload
            // receive one object.
            var searchInput = new SearchInput(sessionId, from, to, items, sortOrder);
            Search(searchInput, cancellationToken);
        }

        /// <summary>
        /// This overload is only called by the base implementation of <see cref="SearchDefinition.Search(SearchInput, CancellationToken)"/>.
        /// Derive from the SearchDefinition base class, override <see cref="SearchDefinition.Search(SearchInput, CancellationToken)"/>, and do your search in there.
        /// </summary>
        /// <remarks>Please use the input <see cref="CancellationToken"/> to determine if the search should continue. If the method (and the plugin) not yields execution until completed a SearchTimeout message box will appear and the search will die.</remarks>
        /// <param name="sessionId">The session id of the search. Should be passed to property results so the SearchManager knows when it has all results for a search.</param>
        /// <param name="from">The from DateTime for the search. Is UTC. Plugin should convert this to local time for the current camera (or whatever "time zone" the plugin search for as needed) unless the user has specified a from/to time for the plugin.</param>
        /// <param name="to">The to DateTime for the search. Is UTC. Plugin should convert this to local time for the current camera (or whatever "time zone" the plugin search for as needed) unless the user has specified a from/to time for the plugin.</param>
        /// <param name="items">The items to perform the seatch on.</param>
        /// <param name="cancellationToken">The cancellation token that is used to determine is the search should be cancelled.</param>
        /// <remarks>Plugin developers are encourage to use the search scope and search filters of this searchDefinition. The combination of these search filters together with the search scopes "from-to" time range and "item list" should make for a uniformed user experience.</remarks>
        protected virtual void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, CancellationToken cancellationToken)
        {
        }

        /// <summary>
        /// This overload of Search is the one called when a search is started. This method should be overridden.
        /// If it is not overridden, the base class calls the overload taking the separate search parameters.
        /// </summary>
        /// <param name="searchInput">Input model containing all search parameters</param>
        /// <param name="cancellationToken">The cancellation token to use to determine if the search should complete</param>
        protected virtual void Search(SearchInput searchInput, CancellationToken cancellationToken)
        {
            if (searchInput == null)
            {
                throw new ArgumentNullException(nameof(searchInput));
            }

            // This is the fallback for plugins that only override the older overload. Sort order
            // is not passed on, so those plugins never see it.
            Search(searchInput.SessionId, searchInput.From, searchInput.To, searchInput.Items, cancellationToken);
        }

        /// <summary>
        /// Do any initialization for this search definition here.
        /// </summary>
        public virtual void Init()
        {
        }
        /// <summary>
        /// Do any cleanup for this SearchDefinition here.
        /// </summary>
        public virtual void Close()
        {
        }
    }
}
