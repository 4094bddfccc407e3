/*
 * Runs one search across several inner search definitions, one for each filter category of the
 * given manager. Each inner definition receives only the filter values its own category declared.
 * Search blocks until every inner definition has reported done. Results are passed on, and any
 * outer filter that the inner agent could not apply is recorded on them as a warning. All shared
 * state sits in the state dictionary under its lock. Close unhooks the manager and destroys the
 * inner definitions, and Dispose releases the wait handle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin
{
    public class CompositeSearchDefinition : SearchDefinition, IDisposable
    {
        private readonly ISearchManager _searchManager;
        /// <summary>
        /// Maps each inner definition to the filters its category offered and to whether its search
        /// is still running. Every access holds the lock on this dictionary.
        /// </summary>
        private readonly Dictionary<SearchDefinition, SearchDefinitionState> _searchDefinitionStates = new Dictionary<SearchDefinition, SearchDefinitionState>();
        /// <summary>
        /// Set once no inner search is still in progress. Search waits on it.
        /// </summary>
        private readonly ManualResetEventSlim _searchDoneEvent = new ManualResetEventSlim();

        private bool _disposed;

        public CompositeSearchDefinition(
            [NotNull] ISearchManager searchManager,
            [NotNull] SearchScope searchScope) : base(searchScope)
        {
            searchManager.NullCheck();
            searchScope.NullCheck();
            _searchManager = searchManager;
            _searchManager.ErrorOccurred += SearchManagerOnErrorOccurred;
            _searchManager.SearchDone += SearchManagerOnSearchDone;
            _searchManager.SearchResultReady += SearchManagerOnSearchResultReady;

            lock (_searchDefinitionStates)
            {
                foreach (var searchFilterCategory in searchManager.SearchFilterCategories)
                {
                    var searchDefinition = _searchManager.CreateSearchDefinition(searchFilterCategory, searchScope);
                    // The filter list is copied here, so later changes to the category's filters
                    // do not alter what this definition is allowed to receive.
                    _searchDefinitionStates.Add(searchDefinition, new SearchDefinitionState(searchFilterCategory.Filters.ToList()));
                }
            }
        }

        private void SearchManagerOnErrorOccurred(object sender, SearchErrorEventArgs e)
        {
            FireErrorOccurredEvent(e.SessionId, e.SearchError);
        }

        private void SearchManagerOnSearchDone(object sender, SearchDoneEventArgs e)
        {
            lock (_searchDefinitionStates)
            {
                // Clears the running flag for the definition that finished, then signals the
                // waiter only when every flag is false. For example, with three inner definitions
                // the event is set on the third SearchDone.
                var searchDefinitionState = _searchDefinitionStates[e.SearchDefinition];
                if (searchDefinitionState != null) searchDefinitionState.SearchInProgress = false;
                if (!_searchDefinitionStates.Values.Any(s => s.SearchInProgress))
                {
                    _searchDoneEvent.Set();
                }
            }
        }

        private void SearchManagerOnSearchResultReady(object sender, SearchResultReadyEventArgs e)
        {
            List<SearchFilter> innerSearchAgentSearchFilters;
            lock (_searchDefinitionStates)
            {
                var searchDefinitionState = _searchDefinitionStates[e.SearchDefinition];
                // Only the filter list is copied while the lock is held. The warning work below
                // runs outside the lock.
                innerSearchAgentSearchFilters = searchDefinitionState?.SearchFilters.ToList();
            }
            if (innerSearchAgentSearchFilters == null) return;
            // A filter counts as applied only if it has at least one value. Keys with empty value
            // lists do not produce warnings.
            var appliedSearchFilters = SearchCriteria
                .AllFilterValues
                .Select(kvp => kvp.Key)
                .Where(f => SearchCriteria.GetFilterValues(f).Any());
            // Example: the outer criteria set values for A and B, but this inner agent declared
            // only A, so B is ignored and named in the warning.
            var ignoredSearchFilters = appliedSearchFilters
                .Except(innerSearchAgentSearchFilters)
                .ToList();
            if (ignoredSearchFilters.Any())
            {
                var ignoredSearchFiltersText = string.Join(Environment.NewLine,
                    ignoredSearchFilters
                        .Select(f => string.Format(CultureInfo.CurrentCulture, Strings.CompositeSearchAgentResultWarning_ItemFormat, f.Name))
                    );
                var warningText = string.Format(CultureInfo.CurrentCulture, Strings.CompositeSearchAgentResultWarning, ignoredSearchFiltersText);
                foreach (var searchResult in e.SearchResults)
                {
                    if (string.IsNullOrWhiteSpace(searchResult.WarningText))
                    {
                        searchResult.WarningText = warningText;
                    }
                    else
                    {
                        // Text that is already present is kept, and this warning is appended after
                        // a blank line.
                        searchResult.WarningText += Environment.NewLine + Environment.NewLine + warningText;
                    }
                    if (searchResult.IgnoredSearchFilters == null)
                    {
                        searchResult.IgnoredSearchFilters = ignoredSearchFilters;
                    }
                    else
                    {
                        // Union merges in filters already marked as ignored without listing any
                        // filter twice.
                        searchResult.IgnoredSearchFilters = searchResult.IgnoredSearchFilters.Union(ignoredSearchFilters);
                    }
                }
            }
            FireSearchResultsReadyEvent(e.SessionId, e.SearchResults);
        }

        protected override void Search(SearchInput searchInput, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested) return;
            lock (_searchDefinitionStates)
            {
                var searchDefinitions = _searchDefinitionStates.Keys.ToList();
                // Cancels any earlier run, then marks every inner definition as running before any
                // of them starts. This order keeps a fast SearchDone from finding the others
                // unmarked and setting the event too early.
                _searchManager.CancelSearch(searchDefinitions);
                _searchDefinitionStates.Values.ForEach(v => v.SearchInProgress = true);
                _searchDoneEvent.Reset();

                var availableItems = searchInput.Items.ToList();
                foreach (var searchDefinition in searchDefinitions)
                {
                    UpdateSearchCriteriaInDefinition(searchDefinition);
                    // StartSearch is called while the lock is held. A SearchDone raised on another
                    // thread therefore waits until every inner search has been started. Each inner
                    // search gets the same items, time range, sort order and session.
                    _searchManager.StartSearch(searchDefinition, searchInput.From, searchInput.To, availableItems, searchInput.SortOrder, searchInput.SessionId);
                }
            }

            // Blocks outside the lock so the SearchDone handlers can take it. If the token is
            // cancelled, Wait throws OperationCanceledException.
            _searchDoneEvent.Wait(cancellationToken);
        }

        private void UpdateSearchCriteriaInDefinition(SearchDefinition definition)
        {
            lock (_searchDefinitionStates)
            {
                // Clearing first keeps values from the previous search out of this one. Monitor
                // locks are reentrant, so taking the lock again inside Search works.
                ClearAllFilterValues(definition);

                foreach (var filterValuePair in SearchCriteria.AllFilterValues)
                {
                    var searchFilter = filterValuePair.Key;
                    // Only filters this inner definition declared are copied. All others are left
                    // out, and SearchManagerOnSearchResultReady reports them.
                    if (_searchDefinitionStates[definition].SearchFilters.Contains(searchFilter))
                    {
                        foreach (var filterValue in filterValuePair.Value)
                        {
                            definition.SearchCriteria.AddFilterValue(searchFilter, filterValue);
                        }
                    }
                }
            }
        }

        private static void ClearAllFilterValues(SearchDefinition definition)
        {
            // ToList takes a snapshot of the keys, so clearing values does not happen while
            // AllFilterValues is being enumerated.
            var searchFilters = definition.SearchCriteria.AllFilterValues.Select(kvp => kvp.Key).ToList();
            foreach (var searchFilter in searchFilters)
            {
                definition.SearchCriteria.ClearFilterValues(searchFilter);
            }
        }

        public override void Close()
        {
            // The handlers are detached first, so no events arrive for definitions that are about
            // to be destroyed.
            _searchManager.ErrorOccurred -= SearchManagerOnErrorOccurred;
            _searchManager.SearchDone -= SearchManagerOnSearchDone;
            _searchManager.SearchResultReady -= SearchManagerOnSearchResultReady;

            lock (_searchDefinitionStates)
            {
                foreach (var searchDefinition in _searchDefinitionStates.Keys)
                {
                    _searchManager.DestroySearchDefinition(searchDefinition);
                }
                _searchDefinitionStates.Clear();
            }
        }

        private class SearchDefinitionState
        {
            public IList<SearchFilter> SearchFilters { get; }
            public bool SearchInProgress { get; set; }

            public SearchDefinitionState(IList<SearchFilter> searchFilters)
            {
                SearchFilters = searchFilters;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the wait handle is released here. The manager's events and the inner definitions
        /// are handled in Close, which is a separate call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _searchDoneEvent.Dispose();
                }

                _disposed = true;
            }
        }
    }
}
