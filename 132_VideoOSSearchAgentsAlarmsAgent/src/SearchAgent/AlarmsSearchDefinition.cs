/*
 * Runs an alarm search across the selected servers in parallel. Search starts one task for each
 * server chosen by the current search criteria and blocks until all of them end. Each task fetches
 * alarms through the provider and keeps only those whose camera is among the searched cameras. It
 * then converts them with the result data creator and raises the results event for the session.
 * All three collaborators are required at construction.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using VideoOS.Platform;
    using VideoOS.Platform.Proxy.Alarm;
    using VideoOS.Platform.Search;
    using VideoOS.Platform.Search.Errors;
    using VideoOS.SearchAgents.SearchExceptions;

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
            if (alarmProvider == null)
            {
                throw new ArgumentNullException("alarmProvider");
            }

            this._alarmProvider = alarmProvider;

            if (selectedServersProvider == null)
            {
                throw new ArgumentNullException("selectedServersProvider");
            }

            this._selectedServersProvider = selectedServersProvider;

            if (searchResultDataCreator == null)
            {
                throw new ArgumentNullException("searchResultDataCreator");
            }

            this._searchResultDataCreator = searchResultDataCreator;
        }

        protected override void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> cameras, CancellationToken cancellationToken)
        {
            // Passing the token to StartNew cancels tasks that have not started yet; WaitAll then
            // reports cancelled or faulted tasks as an AggregateException.
            Task.WaitAll(
                this._selectedServersProvider.Get(this.SearchCriteria).Select(
                    serverId =>
                    Task.Factory.StartNew(
                        () => this.FetchDataFromEventServer(serverId, sessionId, from, to, cameras, cancellationToken),
                        cancellationToken)).ToArray());
        }

        private void FetchDataFromEventServer(
            ManagementServerSettings server, 
            Guid sessionId, 
            DateTime from,
            DateTime to,
            IEnumerable<Item> cameras,
            CancellationToken cancellationToken)
        {
            AlarmLine[] alarms = null;
            try
            {
                // The results are filtered again on the client side: only alarms whose CameraId is
                // among the object ids of the searched cameras are kept. Contains runs the lazy
                // query over the cameras again for each alarm.
                var cameraGuids = cameras.Select(c => c.FQID.ObjectId);
                alarms = this._alarmProvider.Get(server, this.SearchCriteria, from, to, cameras)
                    .Where(a => cameraGuids.Contains(a.CameraId)).ToArray();
            }
            catch (FilterException fe)
            {
                // A FilterException becomes an invalid-filter error event for the session. alarms
                // stays null, so this server raises no results.
                FireErrorOccurredEvent(sessionId, new InvalidFilterSearchError(fe.FilterName, fe.FilterValue));
            }

            if (alarms != null)
            {
                var result = this._searchResultDataCreator.Create(alarms, cameras, server).ToList();
                // Results are not raised if cancellation was requested after the fetch, or if the
                // creator produced nothing.
                if (!cancellationToken.IsCancellationRequested && result.Any())
                {
                    FireSearchResultsReadyEvent(sessionId, result);
                }
            }
        }
    }
}
