/*
 * Runs an alarm search by starting one task for each server taken from the search criteria and
 * waiting for all of them. Each task asks the alarm provider for alarms in the time range. It
 * keeps only alarms whose camera is among the searched cameras and turns them into results that
 * are raised as a results-ready event. When the provider rejects a filter value, that server's
 * task reports an invalid-filter error instead of results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.SearchAgents;
using VideoOS.Common.SearchAgents.SearchExceptions;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    internal class AlarmsSearchDefinition : SearchDefinition
    {
        private readonly ISearchResultProvider<AlarmLine> _alarmProvider;
        private readonly ISelectedServersProvider _selectedServersProvider;
        private readonly ISearchResultDataCreator<AlarmLine> _searchResultDataCreator;
        public AlarmsSearchDefinition(
            SearchScope searchScope,
            ISearchResultProvider<AlarmLine> alarmProvider,
            ISelectedServersProvider selectedServersProvider,
            ISearchResultDataCreator<AlarmLine> searchResultDataCreator) : base(searchScope)
        {
            _alarmProvider = alarmProvider ?? throw new ArgumentNullException(nameof(alarmProvider));
            _selectedServersProvider = selectedServersProvider ?? throw new ArgumentNullException(nameof(selectedServersProvider));
            _searchResultDataCreator = searchResultDataCreator ?? throw new ArgumentNullException(nameof(searchResultDataCreator));
        }

        protected override void Search(Guid sessionId, DateTime from, DateTime to,
            IEnumerable<Item> cameras,
            CancellationToken cancellationToken)
        {
            var searchTaskList = _selectedServersProvider.Get(SearchCriteria)
                .Select(serverId => Task.Factory.StartNew(() => { FetchDataFromEventServer(serverId, sessionId, @from, to, cameras, cancellationToken); }, cancellationToken))
                .ToArray();

            // Blocks until every server task ends. A task cancelled before it starts, or an
            // exception other than FilterException, comes out here as an AggregateException.
            Task.WaitAll(searchTaskList);
        }
        private void FetchDataFromEventServer(ManagementServerSettings server, Guid sessionId, DateTime from, DateTime to,
            IEnumerable<Item> cameras, CancellationToken cancellationToken)
        {
            AlarmLine[] alarms = null;

            try
            {
                // This query is lazy and is enumerated again by Contains for each alarm. An alarm
                // whose CameraId matches none of the cameras is dropped.
                var cameraGuids = cameras.Select(c => c.FQID.ObjectId);
                alarms = _alarmProvider.Get(server, SearchCriteria, @from, to, cameras)
                    .Where(a => cameraGuids.Contains(a.CameraId))
                    .ToArray();
            }
            catch (FilterException exception)
            {
                FireErrorOccurredEvent(sessionId,
                    new InvalidFilterSearchError(exception.FilterName, exception.FilterValue));
            }

            // alarms stays null only when a FilterException was caught, and then no results are
            // built for this server.
            if (alarms != null)
            {
                var searchResults = _searchResultDataCreator.Create(alarms, cameras, server).ToList();
                // Nothing is raised after cancellation or when the list is empty, so a server with
                // no matches fires no event.
                if (!cancellationToken.IsCancellationRequested && searchResults.Count > 0)
                    FireSearchResultsReadyEvent(sessionId, searchResults);
            }
        }
    }
}
