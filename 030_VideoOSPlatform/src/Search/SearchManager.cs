/*
 * Coordinates searches across search agent plug-ins: a definition is built by the plug-in that
 * owns the requested filter category, the definition's result and error events are routed through
 * this manager, and each StartSearch runs the definition's CallSearch on a thread-pool task. A
 * dictionary maps each definition to its current session id and cancellation source, and forwarded
 * events and SearchDone are checked against that entry, so a cancelled or superseded session goes
 * silent. One lock guards all shared state. DestroySearchDefinition and Dispose unhook and close
 * the definitions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Runs searches over the search agent plug-ins it is given: a search definition comes from the agent whose filter
    /// category it is asked for, and StartSearch runs the definition's search on a worker thread. The results and errors
    /// the definition reports for its current search are raised as SearchResultReady and ErrorOccurred, then SearchDone
    /// once the search returns without being cancelled. Those of a search that was cancelled or started again are dropped.
    /// </summary>
    public class SearchManager : ISearchManager
    {
        private readonly IReadOnlyList<SearchAgentPlugin> _searchAgentPlugins;
        /// <summary>
        /// Holds only the running session of each definition; the entry is removed when that
        /// session ends or is cancelled, so a missing entry means nothing is running.
        /// </summary>
        private readonly Dictionary<SearchDefinition, Tuple<Guid, CancellationTokenSource>> _searches = new Dictionary<SearchDefinition, Tuple<Guid, CancellationTokenSource>>();
        /// <summary>
        /// Every definition created here and not yet destroyed; Dispose walks it, and the result of
        /// Remove makes a second destroy a no-op.
        /// </summary>
        private readonly HashSet<SearchDefinition> _definitions = new HashSet<SearchDefinition>();
        private readonly object _lock = new object();

        public event EventHandler<SearchResultReadyEventArgs> SearchResultReady;

        public event EventHandler<SearchErrorEventArgs> ErrorOccurred;

        public event EventHandler<SearchDoneEventArgs> SearchDone;

        public SearchManager(IEnumerable<SearchAgentPlugin> searchAgentPlugins)
        {
            if (searchAgentPlugins == null)
            {
                throw new ArgumentNullException(nameof(searchAgentPlugins));
            }
            _searchAgentPlugins = searchAgentPlugins.ToList();
            // Plug-ins with no category are left out, so this list can be shorter than the plug-in
            // list.
            SearchFilterCategories = new ReadOnlyCollection<SearchFilterCategory>(
                _searchAgentPlugins.Where(p => p.SearchFilterCategory != null).Select(p => p.SearchFilterCategory).ToList());
        }

        public ReadOnlyCollection<SearchFilterCategory> SearchFilterCategories { get; }

        public SearchDefinition CreateSearchDefinition(SearchFilterCategory searchFilterCategory, SearchScope searchScope)
        {
            // If two plug-ins report the same category, the first one in the order given to the
            // constructor wins.
            SearchAgentPlugin searchAgentPlugin = _searchAgentPlugins.FirstOrDefault(p => p.SearchFilterCategory == searchFilterCategory);
            if (searchAgentPlugin == null)
            {
                throw new ArgumentException("No search agent has this search filter category.", nameof(searchFilterCategory));
            }

            SearchDefinition definition = searchAgentPlugin.CreateSearchDefinition(searchScope);
            definition.SearchAgentPluginId = searchAgentPlugin.Id;
            // Results and errors of every definition pass through this manager's handlers, which
            // drop those whose session is no longer current.
            definition.SearchResultReady += Definition_SearchResultReady;
            definition.ErrorOccurred += Definition_ErrorOccurred;
            lock (_lock)
            {
                _definitions.Add(definition);
            }
            definition.Init();
            return definition;
        }

        public void DestroySearchDefinition(SearchDefinition searchDefinition)
        {
            if (searchDefinition == null)
            {
                throw new ArgumentNullException(nameof(searchDefinition));
            }

            // Cancelling first removes any running session entry, so results that still arrive
            // from it are dropped before the handlers are detached.
            CancelSearch(new[] { searchDefinition });
            lock (_lock)
            {
                // A definition not created here, or already destroyed, is left as it is: it is not
                // unhooked and Close is not called.
                if (!_definitions.Remove(searchDefinition))
                {
                    return;
                }
            }
            searchDefinition.SearchResultReady -= Definition_SearchResultReady;
            searchDefinition.ErrorOccurred -= Definition_ErrorOccurred;
            searchDefinition.Close();
        }

        public void StartSearch(SearchDefinition definition, DateTime from, DateTime to, IEnumerable<Item> items)
        {
            StartSearch(definition, from, to, items, SearchSortOrder.Unspecified);
        }

        public void StartSearch(SearchDefinition definition, DateTime from, DateTime to, IEnumerable<Item> items, SearchSortOrder sortOrder)
        {
            // Each call without a session id gets a fresh Guid, which is what lets late events of
            // an earlier run be told apart from the new one.
            StartSearch(definition, from, to, items, sortOrder, Guid.NewGuid());
        }

        public void StartSearch(SearchDefinition definition, DateTime from, DateTime to, IEnumerable<Item> items, SearchSortOrder sortOrder, Guid sessionId)
        {
            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }
            // The items are copied once into a list, so the caller's sequence is enumerated only
            // here and the worker gets a fixed snapshot.
            List<Item> itemList = items?.ToList();
            if (itemList == null || itemList.Count == 0)
            {
                throw new ArgumentException("A search needs at least one item.", nameof(items));
            }

            var cancellationTokenSource = new CancellationTokenSource();
            lock (_lock)
            {
                // Starting again on a definition with a running search cancels the old token and
                // replaces its entry; the old session then fails the session checks and raises
                // nothing more.
                if (_searches.TryGetValue(definition, out var running))
                {
                    running.Item2.Cancel();
                }
                _searches[definition] = Tuple.Create(sessionId, cancellationTokenSource);
            }

            Task.Run(() =>
            {
                // CallSearch runs synchronously on the worker; the task is neither returned nor
                // awaited, so StartSearch returns before the search finishes.
                definition.CallSearch(sessionId, from, to, itemList, sortOrder, cancellationTokenSource.Token);
                // Both checks are needed: EndSession is false when the session was cancelled or
                // replaced, and the token check covers a restart that reused the same session id,
                // where the entry still matches but the old source was cancelled.
                if (EndSession(definition, sessionId) && !cancellationTokenSource.IsCancellationRequested)
                {
                    SearchDone?.Invoke(this, new SearchDoneEventArgs { SearchDefinition = definition });
                }
            });
        }

        public bool CancelSearch(IEnumerable<SearchDefinition> definitions)
        {
            bool cancelled = false;
            lock (_lock)
            {
                // A null sequence and null entries are skipped; the result is true when at least
                // one definition had a running search.
                foreach (SearchDefinition definition in definitions ?? Enumerable.Empty<SearchDefinition>())
                {
                    if (definition != null && _searches.TryGetValue(definition, out var running))
                    {
                        running.Item2.Cancel();
                        _searches.Remove(definition);
                        cancelled = true;
                    }
                }
            }
            return cancelled;
        }

        public void Dispose()
        {
            List<SearchDefinition> definitions;
            lock (_lock)
            {
                // Copied under the lock because DestroySearchDefinition removes from the set
                // during the loop and takes the lock itself.
                definitions = _definitions.ToList();
            }
            foreach (SearchDefinition definition in definitions)
            {
                DestroySearchDefinition(definition);
            }
        }

        /// <summary>
        /// Ends the session if it is still the definition's current one; false when it was cancelled or replaced.
        /// </summary>
        private bool EndSession(SearchDefinition definition, Guid sessionId)
        {
            lock (_lock)
            {
                if (_searches.TryGetValue(definition, out var running) && running.Item1 == sessionId)
                {
                    _searches.Remove(definition);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Called for each result and error event, possibly on the search worker thread, to drop
        /// events whose session id is not the definition's current one.
        /// </summary>
        private bool IsCurrentSession(SearchDefinition definition, Guid sessionId)
        {
            lock (_lock)
            {
                return _searches.TryGetValue(definition, out var running) && running.Item1 == sessionId;
            }
        }

        private void Definition_SearchResultReady(object sender, SearchAgentResultReadyEventArgs e)
        {
            var definition = (SearchDefinition)sender;
            if (IsCurrentSession(definition, e.SessionId))
            {
                SearchResultReady?.Invoke(this, new SearchResultReadyEventArgs { SessionId = e.SessionId, SearchDefinition = definition, SearchResults = e.SearchResults });
            }
        }

        private void Definition_ErrorOccurred(object sender, SearchAgentErrorEventArgs e)
        {
            var definition = (SearchDefinition)sender;
            if (IsCurrentSession(definition, e.SessionId))
            {
                ErrorOccurred?.Invoke(this, new SearchErrorEventArgs { SessionId = e.SessionId, SearchError = e.SearchError, SearchDefinition = definition });
            }
        }
    }
}
