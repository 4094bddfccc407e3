using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.SearchAgents;
using VideoOS.Common.SearchAgents.SearchExceptions;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;

namespace VideoOS.SearchAgents.Event.SearchAgent
{
    /// <summary>
    /// This class holds all logic for searching events.
    /// </summary>
    public class EventsSearchDefinition : SearchDefinition
    {
        private readonly ISearchResultProvider<EventLine> _eventProvider;
        private readonly ISelectedServersProvider _selectedServersProvider;
        private readonly ISearchResultDataCreator<EventLine> _searchResultDataCreator;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventsSearchDefinition" /> class.
        /// </summary>
        /// <param name="searchScope">The search scope.</param>
        /// <param name="eventProvider">The event provider.</param>
        /// <param name="selectedServersProvider">The selected servers provider.</param>
        /// <param name="searchResultDataCreator">The search result data creator.</param>
        /// <exception cref="ArgumentNullException">searchResultDataCreator</exception>
        public EventsSearchDefinition(SearchScope searchScope, ISearchResultProvider<EventLine> eventProvider,
            ISelectedServersProvider selectedServersProvider, ISearchResultDataCreator<EventLine> searchResultDataCreator):
            base(searchScope)
        {
            _eventProvider = eventProvider;
            _selectedServersProvider = selectedServersProvider;
            _searchResultDataCreator = searchResultDataCreator;

            // Only the result creator is checked; the provider and server provider are stored even
            // if null.
            if (_searchResultDataCreator == null)
            {
                throw new ArgumentNullException(nameof(searchResultDataCreator));
            }

        }

        /// <summary>
        /// Perform search
        /// </summary>
        protected override void Search(Guid sessionId, DateTime @from, DateTime to, IEnumerable<Item> items,
            CancellationToken cancellationToken)
        {
            // Servers without a ServerId are skipped because their hostname is needed to match
            // items.
            var servers = _selectedServersProvider.Get(SearchCriteria).Where(x=>x.ServerId != null).ToList();
            var tasks = new List<Task>();
            foreach (var server in servers)
            {
                // Extract items that should be included in the search on this specific server.
                var itemsOnServer =
                    items.Where(i =>
                        i.FQID.ServerId.ServerHostname.ToLower().Trim() ==
                        server.ServerId.ServerHostname.ToLower().Trim());

                // For each items, create a Task that searches for data
                var searchTasks = itemsOnServer.Select(camera => Task.Factory.StartNew(() =>
                {
                    FetchDataFromEventServer(server, sessionId, from, to, camera, cancellationToken);
                }, cancellationToken));

                tasks.AddRange(searchTasks);
            }

            // Blocks until all fetches end; results were already sent per task, so this only holds
            // the search open.
            Task.WaitAll(tasks.ToArray());
        }

        private void FetchDataFromEventServer(ManagementServerSettings managementServerSettings, Guid sessionId, DateTime from,
            DateTime to, Item camera, CancellationToken cancellationToken)
        {
            // Fetch events
            EventLine[] fetchedData = null;
            var cameras = new[] { camera };
            // Only FilterException is caught; other failures propagate out of the task and are
            // raised by WaitAll.
            try
            {
                fetchedData = _eventProvider.Get(managementServerSettings, SearchCriteria, from, to, cameras);
            }
            catch (FilterException e)
            {
                FireErrorOccurredEvent(sessionId, new Platform.Search.Errors.InvalidFilterSearchError(e.FilterName, e.FilterValue));
            }

            // Search for events and transform them to SearchResultData type
            if (fetchedData != null)
            {
                var searchResults = _searchResultDataCreator.Create(fetchedData, cameras, managementServerSettings).ToList();
                // Cancellation is checked only before sending, so a cancelled search may still
                // fetch and convert data but never delivers it.
                if (!cancellationToken.IsCancellationRequested && searchResults.Count != 0)
                {
                    // Send results back to Smart Client
                    FireSearchResultsReadyEvent(sessionId, searchResults);
                }
            }
        }
    }
}
