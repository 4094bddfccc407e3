/*
 * Fetches the alarm lines of one server for a search. Get looks up that server's alarm command
 * client and turns the filter values, the time span and the cameras into alarm search criteria. It
 * then asks the client for alarms with related hardware, sending only criteria that carry at least
 * one value. GetSearchCriterions creates a new criteria factory on each call for the filter-based
 * criteria and appends the camera and trigger-time criteria after them.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using VideoOS.EventServer.Communication.AlarmClient;
    using VideoOS.Platform;
    using VideoOS.Platform.Proxy.Alarm;
    using VideoOS.Platform.Search;
    using VideoOS.Platform.Search.FilterValues;
    using VideoOS.SearchAgents.AlarmsAgent.SearchFilters;

    internal class AlarmProvider : ISearchResultProvider<AlarmLine>
    {
        private readonly StateSearchFilter _stateSearchFilter;
        private readonly PrioritySearchFilter _prioritySearchFilter;

        private readonly AlarmCommandClientManager _alarmCommandClientManager;

        /// <summary>
        /// The state and priority filters are stored without a check and handed to the criteria
        /// factory; only the client manager is required.
        /// </summary>
        public AlarmProvider(StateSearchFilter stateSearchFilter, PrioritySearchFilter prioritySearchFilter, AlarmCommandClientManager alarmCommandClientManager)
        {
            _stateSearchFilter = stateSearchFilter;
            _prioritySearchFilter = prioritySearchFilter;
            if (alarmCommandClientManager == null)
            {
                throw new ArgumentNullException("alarmCommandClientManager");
            }

            _alarmCommandClientManager = alarmCommandClientManager;
        }

        public AlarmLine[] Get(
            ManagementServerSettings server, 
            SearchCriteria searchCriteria, 
            DateTime @from,
            DateTime to, 
            IEnumerable<Item> cameras)
        {
            var client = _alarmCommandClientManager.GetAlarmCommandClient(server.ServerId);
            var alarmSearchCriterias = this.GetSearchCriterions(searchCriteria.AllFilterValues, from, to, cameras);

            // Criteria with an empty Values array are dropped here, so an empty camera list
            // removes the camera criterion instead of sending it with no values.
            return client.GetAlarmsWithRelatedHardware(
                int.MaxValue,
                alarmSearchCriterias.Where(s => s.Values.Any())
                    .ToArray());
        }

        
        private IEnumerable<AlarmSearchCriteria> GetSearchCriterions(
            IEnumerable<KeyValuePair<SearchFilter, IEnumerable<FilterValueBase>>> searchCriteria,
            DateTime from,
            DateTime to,
            IEnumerable<Item> cameras)
        {
            // A camera is matched by its FQID object id; the query is lazy and only runs when the
            // camera criterion's Values array is built.
            var cameraGuids = cameras.Select(camera => camera.FQID.ObjectId);
            var alarmSearchCriterias = new List<AlarmSearchCriteria>();
            var searchCriteriaFactory = new AlarmSearchCriteriaFactory(_stateSearchFilter, _prioritySearchFilter);

            var alarmCamerasFilter = new AlarmSearchCriteria
                                         {
                                             Criteria = Target.CameraGuid.ToString(),
                                             Values = cameraGuids.Select(x => x.ToString()).ToArray(),
                                         };

            var timeTriggeredCriteria = new AlarmSearchCriteria
                                            {
                                                Criteria = Target.TimeAtTrigger.ToString(),
                                                Values = new string[] { @from.ToString(System.Globalization.CultureInfo.InvariantCulture), to.ToString(System.Globalization.CultureInfo.InvariantCulture), }
                                            };

            // Filters whose Name is exactly "Server" are skipped and add no criterion; the
            // comparison is ordinal and case-sensitive.
            foreach (var criteria in searchCriteria.Where(s=> s.Key.Name != "Server"))
            {
                // The factory returns null for filter types it has no creator for, and such
                // filters add no criterion.
                var criterion = searchCriteriaFactory.Get(criteria);
                if (criterion != null)
                {
                    alarmSearchCriterias.Add(criterion);
                }
            }

            // The camera and time criteria are always added last, after the filter-based ones.
            alarmSearchCriterias.Add(alarmCamerasFilter);
            alarmSearchCriterias.Add(timeTriggeredCriteria);

            return alarmSearchCriterias;
        }
    }
}
