/*
 * Keeps the user's search definitions, runs them against one shared scope of time range and items
 * through the search manager, and passes results and errors on as events. Each definition sits in
 * a SearchContainer that holds its in-progress flag and the results received so far, and that list
 * is also the lock for most shared state. A search request goes from StartSearch to
 * StartSearchForDefinition, which waits out a restartable delay per definition and then calls
 * DoStartSearch on the dispatcher; DoStartSearch writes the audit entry and then starts the
 * manager search. Manager events come back through the three ISearchManager_ handlers, which drop
 * results from other sessions and duplicate results. A default definition is present while no user
 * definition exists, and it is removed as soon as one is added.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Evidence;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
using VideoOS.Platform.SearchFilters;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Audit;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Utility.Log;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Utilities;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;
using Item = VideoOS.Platform.Item;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
    internal class SearchModel : ISearchModel
    {
        /// <summary>
        /// Plugin id of the default search agent; the category and definitions with this id are
        /// left out of Categories and SearchDefinitions and are added or removed by the model
        /// itself.
        /// </summary>
        public static readonly Guid DefaultSearchAgentPluginId = new Guid("{50F8A616-C795-49C4-A8EE-CAAB5C782CB8}");
        /// <summary>
        /// Fixed id given to the default definition wrapper, where CreateDefinition uses a fresh
        /// Guid for user definitions.
        /// </summary>
        public static readonly Guid DefaultSearchDefinitionId = new Guid("{9A32A5BC-7EB1-4861-9D4C-24503A63967A}");

        /// <summary>
        /// With autoAddFilters set, a category with 0, 1 or 2 filters gets all of them added to a
        /// new definition, while a category with 3 or more gets none.
        /// </summary>
        private const int AutoAddFiltersThreshold = 2;

        /// <summary>
        /// Passed with every manager StartSearch, and result events that carry any other id are
        /// dropped. A new Guid is made each time a definition's delayed search is first scheduled,
        /// but not when an existing delay is only restarted.
        /// </summary>
        private Guid _currentSearchSessionId = Guid.Empty;

        [NotNull] private readonly SearchScope _scope = new SearchScope();
        /// <summary>
        /// Delay state for each definition. An entry lives from the moment a search is scheduled
        /// until the delay continuation or a cancel removes it. While an entry exists, new requests
        /// for that definition only update it.
        /// </summary>
        [NotNull] internal readonly Dictionary<ISearchDefinitionWrapper, PendingSearchInfo> _pendingSearches = new Dictionary<ISearchDefinitionWrapper, PendingSearchInfo>();
        /// <summary>
        /// Holds every definition, the default one included, and also serves as the lock object for
        /// itself, the containers' flags and results, and the in-progress state.
        /// </summary>
        [NotNull] private readonly List<SearchContainer> _searchContainers = new List<SearchContainer>();

        private bool _isSearchInProgress;

        [NotNull] private readonly IScSearchManager _searchManager;
        [NotNull] private readonly ILogger _logger;
        [NotNull] private readonly ISearchSerializer _serializer;
        [NotNull] private readonly TaskScheduler _scheduler;
        [NotNull] private readonly IAuditHelper _auditHelper;

        /// <summary>
        /// True while StartSearch is handing out work, so IsSearchInProgress already reads true
        /// before any container has been flagged.
        /// </summary>
        private bool _searchStartPending;
        /// <summary>
        /// Null when the manager offers no category with the default plugin id. SingleOrDefault
        /// throws if more than one category matches.
        /// </summary>
        private readonly SearchFilterCategory _defaultSearchFilterCategory;
        /// <summary>
        /// Set once by Dispose. After that CreateDefinition and DoStartSearch throw, StartSearch
        /// returns without doing anything, and a delay continuation counts as cancelled.
        /// </summary>
        private bool _disposed;

        public event EventHandler<ErrorEventArgs> ErrorOccurred;
        public event EventHandler IsSearchInProgressChanged;
        public event EventHandler<SearchResultsReadyEventArgs> SearchResultsReady;
        public event EventHandler SearchResultsCleared;

        public SearchScope Scope => _scope;

        public bool IsSearchInProgress
        {
            get => _isSearchInProgress;
            private set
            {
                // The event fires only on a real change, so repeated recalculations that give the
                // same value stay silent.
                if (Equals(_isSearchInProgress, value))
                {
                    return;
                }

                _isSearchInProgress = value;
                IsSearchInProgressChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [CanBeNull]
        public ISearchErrorWrapper LastSearchError { get; private set; }
        public SearchSortOrder SortOrder { get; set; }

        /// <summary>
        /// Null when the manager's SearchFilterCategories is null. Otherwise it holds every
        /// category except the default one.
        /// </summary>
        public IReadOnlyCollection<SearchFilterCategory> Categories { get; }

        public IReadOnlyCollection<ISearchDefinitionWrapper> SearchDefinitions
        {
            get
            {
                // Returns a copy made under the lock, so callers can remove definitions while
                // looping over it (Deserialize does this).
                lock (_searchContainers)
                {
                    return _searchContainers.Where(c => c.SearchDefinitionWrapper.SearchDefinition.SearchAgentPluginId != DefaultSearchAgentPluginId).Select(c => c.SearchDefinitionWrapper).ToList();
                }
            }
        }

        /// <summary>
        /// One per definition. SearchResults relies on the wrapper's equality to spot a result
        /// delivered twice. IsSearchInProgress is set in StartSearch and cleared by SearchDone or
        /// by a cancel.
        /// </summary>
        internal class SearchContainer
        {
            internal ISearchDefinitionWrapper SearchDefinitionWrapper { get; }

            internal bool IsSearchInProgress { get; set; }

            internal HashSet<ISingleSearchResultDataWrapper> SearchResults { get; set; } = new HashSet<ISingleSearchResultDataWrapper>();

            public SearchContainer(ISearchDefinitionWrapper searchDefinitionWrapper)
            {
                SearchDefinitionWrapper = searchDefinitionWrapper;
            }
        }

        /// <summary>
        /// Latest arguments for one definition's delayed search. From, To and Items are overwritten
        /// by each request that arrives during the delay, so the search finally runs with the last
        /// values given.
        /// </summary>
        internal class PendingSearchInfo
        {
            public DateTime To { get; set; }
            public DateTime From { get; set; }
            public IEnumerable<Item> Items { get; set; }
            public CancellationTokenSource CancellationTokenSource { get; }

            public PendingSearchInfo(DateTime from, DateTime to, IEnumerable<Item> items, CancellationTokenSource cancellationTokenSource)
            {
                From = from;
                To = to;
                Items = items;
                CancellationTokenSource = cancellationTokenSource;
            }
        }

        public SearchModel(
            [NotNull] IScSearchManager searchManager,
            [NotNull] ILogger logger,
            [NotNull] ISearchSerializer serializer,
            [NotNull] IEnumerable<IBuiltInSearchFilterCategoryGroup> builtInSearchFilterCategoryGroups,
            [NotNull] Func<Guid, string, System.Drawing.Icon, IList<SearchAgentPlugin>,CompositeSearchAgent> compositeSearchAgentFactory,
            [NotNull] IEnumerable<SearchAgentPlugin> environmentSearchAgentPlugins, [NotNull] IAuditHelper auditHelper, [CanBeNull] TaskScheduler scheduler = null)
        {
            searchManager.NullCheck(nameof(searchManager));
            logger.NullCheck(nameof(logger));
            serializer.NullCheck(nameof(serializer));
            builtInSearchFilterCategoryGroups.NullCheck(nameof(builtInSearchFilterCategoryGroups));
            compositeSearchAgentFactory.NullCheck(nameof(compositeSearchAgentFactory));
            environmentSearchAgentPlugins.NullCheck(nameof(environmentSearchAgentPlugins));
            auditHelper.NullCheck(nameof(auditHelper));

            _searchManager = searchManager;
            _logger = logger;
            _serializer = serializer;
            // Without a scheduler argument, the delay tasks run on the scheduler that was current
            // when the model was built.
            _scheduler = scheduler ?? TaskScheduler.Current;
            _auditHelper = auditHelper;
            _defaultSearchFilterCategory = _searchManager.SearchFilterCategories?.SingleOrDefault(x => x.SearchAgentPluginId == DefaultSearchAgentPluginId);

            if(_searchManager.SearchFilterCategories != null)
            {
                // Except uses default equality. When there is no default category, the array holds
                // only null and nothing is removed.
                Categories = _searchManager.SearchFilterCategories.Except(new[] { _defaultSearchFilterCategory }).ToList().AsReadOnly();
            }

            // Any scope change restarts every definition, and each definition's criteria changes
            // are hooked in AddDefinition.
            Scope.Changed += Scope_Changed;

            _searchManager.SearchResultReady += ISearchManager_SearchResultReady;
            _searchManager.ErrorOccurred += ISearchManager_ErrorOccurred;
            _searchManager.SearchDone += ISearchManager_SearchDone;

            // Creates the default definition at startup. It searches only if the scope is already
            // set, because AddDefinition checks Scope.IsSet.
            AddDefaultSearchDefinition(true);
        }

        /// <summary>
        /// Clears the flag of the container whose SearchDefinition equals the finished one and
        /// recalculates the overall flag. A done event for a definition that is no longer held
        /// changes nothing.
        /// </summary>
        private void ISearchManager_SearchDone(object sender, SearchDoneEventArgs e)
        {
            lock (_searchContainers)
            {
                SearchContainer searchContainer =_searchContainers.FirstOrDefault(c => Equals(c.SearchDefinitionWrapper.SearchDefinition, e.SearchDefinition));
                if (searchContainer != null)
                {
                    searchContainer.IsSearchInProgress = false;
                    UpdateIsSearchInProgress();
                }
            }
        }

        private void ISearchManager_ErrorOccurred(object sender, SearchErrorEventArgs e)
        {
            if(e != null && e.SearchError != null)
            {
                var error = e.SearchError;
                // The category name comes from the plugin id and is used only for the log text and
                // the UI wrapper. It is null if no category matches.
                var categoryName = _searchManager.SearchFilterCategories
                                                 .FirstOrDefault(x => x.SearchAgentPluginId == e.SearchDefinition.SearchAgentPluginId)
                                                 ?.Name;
                
                HandleErrorOccured(new SearchErrorWrapper(error, e.SearchDefinition, categoryName));
            }
        }

        /// <summary>
        /// Logs at warning or error level according to the error type and logs the inner exception
        /// of CustomSearchError or UnknownSearchError when present. It then raises ErrorOccurred
        /// and records LastSearchError. Callers that have already logged pass logError false.
        /// </summary>
        private void HandleErrorOccured(ISearchErrorWrapper searchErrorWrapper, bool logError = true)
        {
            if (logError)
            {
                SearchError searchError = searchErrorWrapper.SearchError;
                var customSearchError = searchError as CustomSearchError;
                var unknownError = searchError as UnknownSearchError;
                Exception exception = customSearchError?.Exception ?? unknownError?.Exception;
                if (searchError.ErrorType == Platform.Search.Errors.SearchErrorType.Warning)
                {
                    _logger.LogWarning(exception, "Warning when searching in search agent: \"{CategoryName}\" with message: \"{ErrorMessage}\"",
                        searchErrorWrapper.CategoryName,
                        searchError.Message);
                }
                else
                {
                    _logger.LogError(exception, "Error when searching in search agent: \"{CategoryName}\" with message: \"{ErrorMessage}\"",
                        searchErrorWrapper.CategoryName,
                        searchError.Message);
                }
            }

            ErrorOccurred?.Invoke(this, new ErrorEventArgs{SearchErrorWrapper = searchErrorWrapper});
            this.LastSearchError = searchErrorWrapper;
        }

        private void ISearchManager_SearchResultReady(object sender, SearchResultReadyEventArgs e)
        {
            // Runs under the lock so result handling cannot interleave with StartSearch clearing
            // and refilling containers.
            lock (_searchContainers)
            {
                if (e.SessionId != _currentSearchSessionId)
                {
                    // This event is not for current session. Return and ignore this event.
                    return;
                }

                // The batch is read into a list once before the loop.
                List<SearchResultData> list = e.SearchResults.ToList();

                // Matches by SearchDefinition equality. First throws if no container matches.
                SearchContainer container = _searchContainers.First(d => Equals(d.SearchDefinitionWrapper.SearchDefinition, e.SearchDefinition));

                var readyResults = new List<ISingleSearchResultDataWrapper>();
                foreach (SearchResultData searchResult in list)
                {
                    ISingleSearchResultDataWrapper searchResultWrapper = new SingleSearchResultDataWrapper(container.SearchDefinitionWrapper, searchResult);
                    // HashSet.Add returns false for a result equal to one already held. For
                    // example, a batch of 3 with one repeated id gives 2 forwarded results plus
                    // one DuplicateResultError.
                    if (container.SearchResults.Add(searchResultWrapper))
                    {
                        readyResults.Add(searchResultWrapper);
                    }
                    else
                    {
                        var searchResultData = searchResultWrapper.ToDrarivelSearchResultData();
 
                        _logger.LogError(
                            "Search category '{SearchAttributeCategory}' (Search Agent ID = '{SearchAgentPluginId}') delivered multiple search results with ID '{ResultId}'",
                            container.SearchDefinitionWrapper.SearchAttributeCategory.Name,
                            searchResultData.SearchDefinition.SearchAgentPluginId,
                            searchResultWrapper.Id);

                        // logError is false because the duplicate was just logged in more detail
                        // above.
                        HandleErrorOccured(new SearchErrorWrapper(new DuplicateResultError(container.SearchDefinitionWrapper.SearchAttributeCategory.Name),
                            container.SearchDefinitionWrapper.SearchDefinition, container.SearchDefinitionWrapper.SearchAttributeCategory.Name), false);
                    }
                }

                // The event is raised only when at least one result is new, never with an empty
                // list.
                if (readyResults.Count > 0)
                {
                    SearchResultsReady?.Invoke(this, new SearchResultsReadyEventArgs(readyResults));
                }
            }
        }

        [CanBeNull]
        public SearchDefinitionWrapper CreateDefinition([NotNull] SearchFilterCategory category, bool autoAddFilters)
        {
            category.NullCheck(nameof(category));

            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(SearchModel));
            }

            var definition = _searchManager.CreateSearchDefinition(category, Scope);
            if(definition == null)
            {
                return null;
            }

            return AddDefinition(category, Guid.NewGuid(), definition, autoAddFilters, true);
        }

        private SearchDefinitionWrapper AddDefinition([NotNull] SearchFilterCategory category, Guid definitionId, [NotNull] SearchDefinition definition, bool autoAddFilters, bool startSearch)
        {
            category.NullCheck(nameof(category));
            definition.NullCheck(nameof(definition));

            definition.Init();

            if (category.Filters != null)
            {
                // Add filters automatically - if the user doesen't have to select any filters it doesen't make much sense to see the filter presented.
                // In addition, if no filter is selected the search category will be excluded from the search.
                if (autoAddFilters && category.Filters.Count() <= AutoAddFiltersThreshold)
                {
                    foreach (SearchFilter filter in category.Filters)
                    {
                        definition.SearchCriteria.AddFilterValue(filter);
                    }
                }
            }


            var wrapper = new SearchDefinitionWrapper(definitionId, category, definition);
            wrapper.Init();

            // From here on, any criteria edit restarts the searches. RemoveDefinition removes this
            // handler again.
            definition.SearchCriteria.Changed += SearchCriteriaOnChanged;

            lock(_searchContainers)
            {
                // Adding any non-default definition removes the default one first.
                // RemoveDefaultSearchDefinition takes the same lock again, which Monitor allows on
                // the same thread.
                if (_defaultSearchFilterCategory != null
                 && category != _defaultSearchFilterCategory)
                {
                    RemoveDefaultSearchDefinition();
                }

                _searchContainers.Add(new SearchContainer(wrapper));
            }

            // No search runs before a scope has been chosen. Passing null searches every
            // definition.
            if (startSearch && _scope.IsSet)
            {
                StartSearch(Scope.From, Scope.To, Scope.Items.ToList(), null);
            }

            return wrapper;
        }

        private void Scope_Changed(object sender, EventArgs e)
        {
            // Restarts every definition with the new scope. StartSearch reads the items into its
            // own list.
            StartSearch(Scope.From, Scope.To, Scope.Items, null);
        }

        private void SearchCriteriaOnChanged(object sender, SearchCriteriaChangedEventArgs e)
        {
            if(e.ChangeType ==  SearchCriteriaChangeType.ResultItemLoaded)
            {
                // A result item have been loaded/retrieved and nothing have been changed
                // hence no need for a new search.
                // For instance HasThumbnails causes thumbnail to be retrieved if not cached
                return;
            }

            // Every other criteria change restarts all definitions, not only the one whose
            // criteria changed.
            StartSearch(Scope.From, Scope.To, Scope.Items.ToList(), null);
        }

        public void RemoveDefinition(ISearchDefinitionWrapper definition)
        {
            // The public path always allows the default definition to be restored once the last
            // one is gone.
            RemoveDefinition(definition, true);
        }

        private void RemoveDefinition(ISearchDefinitionWrapper definition, bool updateDefault)
        {
            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }

            definition.SearchDefinition.SearchCriteria.Changed -= SearchCriteriaOnChanged;

            _searchManager.CancelSearch(new[] {definition.SearchDefinition});

            if (_pendingSearches.TryGetValue(definition, out PendingSearchInfo pending))
            {
                pending.CancellationTokenSource.Cancel();
                // It will be immediately removed in the continuation task created when calling StartSearch()
            }

            var shouldAddDefaultDefinition = false;
            lock (_searchContainers)
            {
                SearchContainer item = _searchContainers.SingleOrDefault(c => c.SearchDefinitionWrapper == definition);
                if (item == null)
                {
                    return;
                }

                _searchContainers.Remove(item);
                // The default is restored only when the model is now empty and the removed
                // definition was not the default itself, so removing the default on its own does
                // not recreate it at once.
                shouldAddDefaultDefinition = _searchContainers.Count == 0 && !Equals(_defaultSearchFilterCategory, definition.SearchAttributeCategory);
            }

            definition.Close();
            _searchManager.DestroySearchDefinition(definition.SearchDefinition);

            if (updateDefault && shouldAddDefaultDefinition)
            {
                // false so the default does not start its own search; the StartSearch below covers
                // it.
                AddDefaultSearchDefinition(false);
            }

            // restart the search, if there is some criteria left
            StartSearch(Scope.From, Scope.To, Scope.Items, null);
        }

        /// <summary>
        /// Returns true only when a default category exists and the manager built a definition for
        /// it.
        /// </summary>
        private bool AddDefaultSearchDefinition(bool startSearch)
        {
            if(_defaultSearchFilterCategory != null)
            {
                var definition = _searchManager.CreateSearchDefinition(_defaultSearchFilterCategory, Scope);
                if (definition != null)
                {
                    // autoAddFilters is true, so a default category with two or fewer filters gets
                    // them all at once.
                    _ = AddDefinition(_defaultSearchFilterCategory, DefaultSearchDefinitionId, definition, true, startSearch);
                    return true;
                }
            }
            return false;
        }

        private void RemoveDefaultSearchDefinition()
        {
            // Finds the default by category. updateDefault false stops that removal from adding
            // the default straight back.
            lock(_searchContainers)
            {
                ISearchDefinitionWrapper defaultDefinition = _searchContainers.SingleOrDefault(x => Equals(x.SearchDefinitionWrapper.SearchAttributeCategory, _defaultSearchFilterCategory))?.SearchDefinitionWrapper;

                if (defaultDefinition != null)
                {
                    RemoveDefinition(defaultDefinition, false);
                }
            }
        }

        public void StartSearch(DateTime from, DateTime to, IEnumerable<Item> items, IEnumerable<ISearchDefinitionWrapper> searchDefinitions)
        {
            if (_disposed)
            {
                return;
            }

            // Read into a list once, so the same list is checked for emptiness and handed to every
            // definition.
            var itemList = items.ToList();

            lock (_searchContainers)
            {
                _searchStartPending = true;
                UpdateIsSearchInProgress();
    
                IEnumerable<ISearchDefinitionWrapper> searchDefinitions2 = searchDefinitions ?? _searchContainers.Select(c => c.SearchDefinitionWrapper).ToList();
                var list = searchDefinitions2.ToList();
                var searchDefinitionsSet = new HashSet<ISearchDefinitionWrapper>(list);
                
                // false because the flag is recalculated at the end of this method anyway.
                CancelSearchesForDefinitions(list, false);
                SearchResultsCleared?.Invoke(this, EventArgs.Empty);

                List<SearchContainer> containerList = _searchContainers.Where(c => !searchDefinitionsSet.Contains(c.SearchDefinitionWrapper)).ToList();
                List<ISingleSearchResultDataWrapper> results = containerList.SelectMany(c => c.SearchResults).ToList();

                SearchResultsReady?.Invoke(this, new SearchResultsReadyEventArgs(results));

                // Do search only if there is some items to search in
                if(itemList.Any())
                {
                    containerList = _searchContainers.Where(c => searchDefinitionsSet.Contains(c.SearchDefinitionWrapper)).ToList();
                    var containerWrappers = new List<ISearchDefinitionWrapper>();
                    foreach(SearchContainer container in containerList)
                    {
                        container.IsSearchInProgress = true;
                        container.SearchResults.Clear();
                        containerWrappers.Add(container.SearchDefinitionWrapper);
                    }

                    containerWrappers.ForEach(d => StartSearchForDefinition(from, to, itemList, d));
                }

                // The pending flag is dropped, but IsSearchInProgress stays true while any
                // container remains flagged.
                _searchStartPending = false;
                UpdateIsSearchInProgress();
            }
        }

        private void StartSearchForDefinition(DateTime from, DateTime to, List<Item> items, ISearchDefinitionWrapper definition)
        {
            if (PostponePendingSearchIfNeeded(definition, from, to, items, out PendingSearchInfo pending))
            {
                return;
            }

            _currentSearchSessionId = Guid.NewGuid();

            var task = CreatePendingSearchTask(definition, pending.CancellationTokenSource);

            // This don't start the search directly, it will start after a delay, which will be cancelled if a new StartSearch arrives.
            // In that case a new task is created which will continue here with updated PendingSearchInfo
            task.ContinueWith(d =>
            {
                // The delay task catches its own cancellation, so early cancels mostly show up
                // through a missing dictionary entry, not through IsCanceled.
                bool wasCancelled = d.IsCanceled || d.IsFaulted || _disposed;

                PendingSearchInfo psi = null;
                // An entry that CancelSearchesForDefinitions has already removed leaves psi null,
                // so a cancelled search is not started.
                if (_pendingSearches.ContainsKey(d.Result) && _pendingSearches[d.Result] == pending)
                {
                    psi = _pendingSearches[d.Result];
                    _pendingSearches.Remove(d.Result);
                    psi.CancellationTokenSource.Dispose();
                }

                if (psi != null && !wasCancelled)
                {
                    // psi holds the latest From, To and Items, which are possibly newer than the
                    // values from the first request.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { DoStartSearch(psi.From, psi.To, psi.Items.ToList(), d.Result); }));
                }
            }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <returns><see langword="true"/> if search was cancelled and a new task have benn postponed - <see langword="false"/> otherwise</returns>
        private bool PostponePendingSearchIfNeeded(ISearchDefinitionWrapper definition, DateTime from, DateTime to, IEnumerable<Item> items, out PendingSearchInfo pendingSearchInfo)
        {
            // An existing entry only has its arguments replaced and its timer restarted. Otherwise
            // a new entry is added with a token source that cancels itself after the configured
            // delay.
            pendingSearchInfo = null;
            if (_pendingSearches.TryGetValue(definition, out pendingSearchInfo))
            {
                // We want to restart the delay - it will be restarted after updating PendingSearchInfo
                pendingSearchInfo.From = from;
                pendingSearchInfo.To = to;
                pendingSearchInfo.Items = items;
                // CancelAfter restarts the timer. With a delay D, requests at 0 and at D/2 make
                // the search start at 1.5D.
                pendingSearchInfo.CancellationTokenSource.CancelAfter(ClientApplicationConfiguration.Search_SearchStartDelayMillis);
                return true;
            }

            // The token's self-cancel after the delay is what ends the wait in
            // CreatePendingSearchTask.
            pendingSearchInfo = new PendingSearchInfo(from, to, items, new CancellationTokenSource(ClientApplicationConfiguration.Search_SearchStartDelayMillis));
            _pendingSearches.Add(definition, pendingSearchInfo);

            return false;
        }

        private Task<ISearchDefinitionWrapper> CreatePendingSearchTask(ISearchDefinitionWrapper definition, CancellationTokenSource cts)
        {
            return Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        await Task.Delay(Timeout.Infinite, cts.Token);
                    }
                    catch (TaskCanceledException)
                    {
                        // ok, this is what we want to happen to stop the search
                    }
                    return definition;
                },
                CancellationToken.None,
                TaskCreationOptions.None, _scheduler).Unwrap();
        }

        // To be called within lock(_searchContainers)
        private void CancelAllSearches()
        {
            List<ISearchDefinitionWrapper> definitions;
            // Takes a copy of all definitions under the lock, then cancels them and recalculates
            // the flag.
            lock (_searchContainers)
            {
                definitions = _searchContainers.Select(c => c.SearchDefinitionWrapper).ToList();
            }

            CancelSearchesForDefinitions(definitions, true);
        }

        // To be called within lock(_searchContainers)
        private void CancelSearchesForDefinitions(IEnumerable<ISearchDefinitionWrapper> searchDefinitions, bool updateIsSearchInProgress)
        {
            lock (_searchContainers)
            {
                var searchDefinitionsSet = new HashSet<ISearchDefinitionWrapper>(searchDefinitions);
                // Loops over a copy of the container list.
                IEnumerable<SearchContainer> containers = new List<SearchContainer>(_searchContainers).Where(c => searchDefinitionsSet.Contains(c.SearchDefinitionWrapper));

                foreach (SearchContainer container in containers)
                {
                    if (_pendingSearches.TryGetValue(container.SearchDefinitionWrapper, out PendingSearchInfo removedPending))
                    {
                        removedPending.CancellationTokenSource.Cancel();
                        removedPending.CancellationTokenSource.Dispose();
                    }
                    _pendingSearches.Remove(container.SearchDefinitionWrapper);
                    _searchManager.CancelSearch(new[] {container.SearchDefinitionWrapper.SearchDefinition});
                    container.IsSearchInProgress = false;
                }
            }

            if(updateIsSearchInProgress)
            {
                UpdateIsSearchInProgress();
            }
        }

        private void DoStartSearch(DateTime from, DateTime to, List<Item> items, ISearchDefinitionWrapper definition)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(SearchModel));
            }

            lock (_searchContainers)
            {
                SearchContainer container = _searchContainers.SingleOrDefault(c => c.SearchDefinitionWrapper == definition);
                if (container != null)
                {
                    if (items.Any())
                    {
                        // Used only to name the category if the audit or start throws.
                        string categoryName = _searchManager.SearchFilterCategories
                                            .FirstOrDefault(x => x.SearchAgentPluginId == definition.SearchDefinition.SearchAgentPluginId)
                                            ?.Name;

                        try
                        {
                            // The audit is written before the search starts; if the audit throws a
                            // DRARIVELException, the search is not started and the failure is reported
                            // as a search error.
                            _auditHelper.AuditLogSearch(from, to, items, definition);
                            // Actually start the search
                            _searchManager.StartSearch(definition.SearchDefinition, from, to, items, SortOrder, _currentSearchSessionId);
                        }
                        catch (DRARIVELException e)
                        {
                            HandleErrorOccured(new SearchErrorWrapper(new UnknownSearchError(e), definition.SearchDefinition, categoryName));
                        }
                    }
                    else
                    {
                        // No items, ensure search is cancelled
                        _searchManager.CancelSearch(new[] { definition.SearchDefinition });
                        // The manager is told to cancel and the overall flag is recalculated, but
                        // this container's own flag is not changed here.
                        UpdateIsSearchInProgress();
                    }
                }
            }
        }

        private void UpdateIsSearchInProgress()
        {
            // The result is true while StartSearch is running or while any container is flagged.
            lock (_searchContainers)
            {
                IsSearchInProgress = _searchStartPending ||_searchContainers.Any(c => c.IsSearchInProgress);
            }
        }

        public string Serialize(SearchResultCombineType combineType, bool serializeTimeScope, bool serializeScopeItems, bool serializeSearchDefinitions)
        {
            ScopeDuration scopeDuration = null;
            DateTime? fromTime = default(DateTime?);
            DateTime? toTime = default(DateTime?);
            if (serializeTimeScope)
            {
                scopeDuration = Scope.ScopeDuration;
                fromTime = Scope.From;
                toTime = Scope.To;
            }

            IReadOnlyCollection<Item> items = null;
            if (serializeScopeItems)
            {
                items = new ReadOnlyCollection<Item>(Scope.Items.ToList());
            }

            IReadOnlyCollection<SearchDefinitionSerializable> searchDefinitions = null;
            if (serializeSearchDefinitions)
            {
                // SearchDefinitions takes this same lock again, which is allowed on the same
                // thread.
                lock (_searchContainers)
                {
                    searchDefinitions = SearchDefinitions.Select(w => new SearchDefinitionSerializable(w.Id, w.SearchDefinition)).ToList().AsReadOnly();
                }
            }

            var obj = new SerializerData(scopeDuration?.ScopeType, combineType, fromTime, toTime, items, searchDefinitions);
            string result = _serializer.Serialize(obj);

            return result;
        }
        
        public (SearchResultCombineType, IEnumerable<SerializerError>) Deserialize(string data, bool deserializeTimeScope, bool deserializeScopeItems, bool deserializeSearchDefinitions, TimeZoneInfo timeZone)
        {
            var combineType = SearchResultCombineType.Or;

            try
            {
                var result = _serializer.Deserialize(data, Scope);

                if (result.SerializerData != null)
                {
                    SerializerData obj = result.SerializerData;

                    if ((deserializeTimeScope | deserializeScopeItems))
                    {
                        // Used when only items are restored. The time is reset to the default
                        // relative range while Scope's current ScopeDuration is kept.
                        ITimeScope defaultRelativeScope = ScopeDuration.DefaultScopeDuration.ToTimeScope(timeZone);

                        ScopeDuration scopeDuration = Scope.ScopeDuration;
                        DateTime from = Scope.From;
                        DateTime to = Scope.To;

                        if (deserializeTimeScope)
                        {
                            scopeDuration = obj.ScopeDurationType.HasValue
                                ? ScopeDuration.Parse(obj.ScopeDurationType.Value)
                                : ScopeDuration.DefaultScopeDuration;

                            // Relative durations are worked out again from the current time in the
                            // given time zone, so stored times are ignored. Absolute ones use the
                            // stored From and To, falling back to the current scope.
                            if (scopeDuration.IsRelative)
                            {
                                ITimeScope relativeScope = scopeDuration.ToTimeScope(timeZone);
                                from = relativeScope.From;
                                to = relativeScope.To;
                            }
                            else
                            {
                                from = obj.FromTime ?? Scope.From;
                                to = obj.ToTime ?? Scope.To;
                            }
                        }
                        else
                        {
                            from = defaultRelativeScope.From;
                            to = defaultRelativeScope.To;
                        }
                        
                        // Items stay empty unless they are restored and present, so restoring only
                        // the time clears the scope's items.
                        var items = Enumerable.Empty<Item>();
                        if (deserializeScopeItems)
                        {
                            IEnumerable<Item> objItems = obj.Items;
                            items = objItems ?? items;
                        }

                        Scope.UpdateScope(scopeDuration, from, to, items);
                    }

                    if (obj.CombineType.HasValue)
                    {
                        combineType = obj.CombineType.Value;
                    }

                    if (deserializeSearchDefinitions)
                    {
                        List<SearchFilterCategory> searchFilterCategories = result.SearchFilterCategories.ToList();

                        // Removes every non-default definition. Removing the last one may bring
                        // back the default, which the next AddDefinition of a user definition then
                        // removes again.
                        SearchDefinitions.ToList().ForEach(RemoveDefinition);

                        IEnumerable<SearchDefinitionSerializable> searchDefinitions = obj.SearchDefinitions ?? Enumerable.Empty<SearchDefinitionSerializable>();
                        foreach (SearchDefinitionSerializable definition in searchDefinitions)
                        {
                            if (definition.SearchAgentPluginId == DefaultSearchAgentPluginId)
                            {
                                continue; // Skip this because a SearchDefinition with this ID will be created automatically in SearchModel constructor
                            }

                            // First throws if the serialized plugin id has no category in the
                            // deserializer's list, and the outer catch then reports it.
                            SearchFilterCategory category = searchFilterCategories.First(c => c.SearchAgentPluginId == definition.SearchAgentPluginId);
                            // Do NOT do 'AddFilterValue' on SearchCriteria, since the filters added from serialized data (includes all filters the camera support i.e.) should only be used for deserialization/result and should not be shown in filter UI
                            _ = AddDefinition(category, definition.Id, definition.Instance, false, true);
                        }
                    }
                }

                return (combineType, result.Errors);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error deserializing SearchModel.");

                return (combineType, new List<SerializerError> { new InvalidDataSerializerError(ex) });
            }
        }

        [Conditional("DEBUG")]
        private static void WriteToDebugView(ISearchErrorWrapper searchErrorWrapper, SearchError searchError, Exception exception)
        {
            var exceptionInfo = exception == null ? "" : string.Format(CultureInfo.InvariantCulture, "{0}Source: {1}", Environment.NewLine, exception.StackTrace);
            var message = string.Format(CultureInfo.CurrentCulture, "{0} when searching in search agent: \"{1}\" with message: \"{2}\"{3}",
                searchError.ErrorType == Platform.Search.Errors.SearchErrorType.Error ? "Error" : "Warning",
                searchErrorWrapper.CategoryName,
                searchError.Message ?? string.Empty,
                exceptionInfo);

            Debug.WriteLine(message);
        }

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            _searchManager.SearchResultReady -= ISearchManager_SearchResultReady;
            _searchManager.ErrorOccurred -= ISearchManager_ErrorOccurred;
            _searchManager.SearchDone -= ISearchManager_SearchDone;  

            foreach (KeyValuePair<ISearchDefinitionWrapper, PendingSearchInfo> pending in _pendingSearches)
            {
                pending.Value.CancellationTokenSource.Cancel();
                pending.Value.CancellationTokenSource.Dispose();
            }

            _pendingSearches.Clear();

            lock (_searchContainers)
            {
                CancelAllSearches();
                var containers = new List<ISearchDefinitionWrapper>(_searchContainers.Select(c => c.SearchDefinitionWrapper));
                containers.ForEach(definition => RemoveDefinition(definition, false));
                _searchContainers.Clear();
            }

            _searchManager.Dispose();
        }

        public void Dispose()
        {
            // Finalization is suppressed because all cleanup has just run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
