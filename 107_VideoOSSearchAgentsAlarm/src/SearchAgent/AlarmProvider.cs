/*
 * Fetches alarm lines from one management server for the chosen devices and time span, turning the
 * user's filter values into alarm search criteria. Get builds the criteria list with the filter
 * criteria first, then the device target and then the time range, and adds a page criterion. It
 * then asks the server's alarm command client for page after page until a page comes back null or
 * empty. The gathered lines are reordered so that, for an alarm id returned more than once, the
 * copy whose source differs from its camera comes first. The filter instances are set at
 * construction and reused on every call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Common.SearchAgents;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.SearchAgents.Alarm.SearchFilters;
using VideoOS.Platform.Search;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    internal class AlarmProvider : ISearchResultProvider<AlarmLine>
    {
        private readonly StateSearchFilter _stateSearchFilter;
        private readonly PrioritySearchFilter _prioritySearchFilter;
        private readonly OwnerSearchFilter _ownerSearchFilter;
        private readonly SourceSearchFilter _sourceSearchFilter;
        private readonly IDSearchFilter _idSearchFilter;
        private readonly AlarmCommandClientManager _alarmCommandClientManager;

        public AlarmProvider(StateSearchFilter stateSearchFilter, PrioritySearchFilter prioritySearchFilter, SourceSearchFilter sourceSearchFilter, IDSearchFilter idSearchFilter, OwnerSearchFilter ownerSearchFilter, AlarmCommandClientManager alarmCommandClientManager)
        {
            _stateSearchFilter = stateSearchFilter;
            _prioritySearchFilter = prioritySearchFilter;
            _sourceSearchFilter = sourceSearchFilter;
            _idSearchFilter = idSearchFilter;
            _ownerSearchFilter = ownerSearchFilter;
            // Only the client manager is checked; the filters are stored as given and are
            // dereferenced later when criteria are built.
            if (alarmCommandClientManager == null)
            {
                throw new ArgumentNullException(nameof(alarmCommandClientManager));
            }

            _alarmCommandClientManager = alarmCommandClientManager;
        }

        public AlarmLine[] Get(ManagementServerSettings server,
            SearchCriteria searchCriteria, DateTime from, DateTime to, IEnumerable<Item> cameras)
        {
            var alarmLines = new List<AlarmLine>();

            // The command client is chosen by the server's id, so each server is queried through
            // its own client.
            var alarmClient = _alarmCommandClientManager.GetAlarmCommandClient(server.ServerId);

            var alarmSearchCriterias = GetSearchCriterions(searchCriteria, from, to, cameras);
            var i = 0;
            // The page criterion starts at "0" and is kept in a local so the loop can change its
            // value in place.
            var pageSearchCriteria = new AlarmSearchCriteria { Criteria = "Page", Values = new[] { i.ToString(CultureInfo.InvariantCulture) } };
            alarmSearchCriterias.Add(pageSearchCriteria);

            while (true)
            {
                // ToArray copies the list each pass, but the page criterion object inside it is
                // the same one, so the page number set below reaches the next request; 2000 is
                // passed unchanged on every call.
                var result = alarmClient.GetAlarmsWithRelatedHardware(2000, alarmSearchCriterias.ToArray());
                // Paging stops only on a null or empty page, so the loop runs as long as the
                // server keeps returning lines.
                if (result == null || result.Length == 0) break;

                alarmLines.AddRange(result);
                i++;
                // For example, after page "0" returns lines the value becomes "1" for the next
                // request.
                pageSearchCriteria.Values[0] = i.ToString(CultureInfo.InvariantCulture);
            }

            return PrioritizeUserDefinedEventsAlarmLines(alarmLines);
        }

        /// <summary>
        /// Criteria come out in this order: any of state, priority, source, ID and owner that have
        /// a value, then the device target, then the time range.
        /// </summary>
        private List<AlarmSearchCriteria> GetSearchCriterions(SearchCriteria searchCriteria, DateTime from, DateTime to, IEnumerable<Item> cameras) 
        {
            // The ids are gathered lazily and enumerated when the target criterion's values are
            // built.
            var cameraIds = cameras.Select(camera => camera.FQID.ObjectId);
            var alarmSearchCriterias = new List<AlarmSearchCriteria>();
            var factory = new AlarmSearchCriteriaFactory(_stateSearchFilter, _prioritySearchFilter, searchCriteria);

            // The target values are the device object ids as strings; an empty device list gives
            // an empty values array.
            var targetSearchCriteria = new AlarmSearchCriteria
            {
                Criteria = Target.SourceOrRelatedSourcesAndRelay.ToString(),
                Values = cameraIds.Select(x => x.ToString()).ToArray()
            };

            // Both bounds are converted to UTC and written in the round-trip "o" format before
            // being sent.
            var dateSearchCriteria = new AlarmSearchCriteria { Criteria = Target.TimeRange.ToString(), Values = new[] { from.ToUniversalTime().ToString("o"), to.ToUniversalTime().ToString("o") } };

            var filters = new List<SearchFilter>
            {
                _stateSearchFilter,
                _prioritySearchFilter,
                _sourceSearchFilter,
                _idSearchFilter,
                _ownerSearchFilter,
            };
            foreach (var filter in filters)
            {
                var alarmSearchCriteria = factory.Get(filter);
                // A filter with no value set, or of a type the factory has no creator for, yields
                // null and adds no criterion.
                if (alarmSearchCriteria != null)
                {
                    alarmSearchCriterias.Add(alarmSearchCriteria);
                }
            }

            alarmSearchCriterias.Add(targetSearchCriteria);
            alarmSearchCriterias.Add(dateSearchCriteria);

            return alarmSearchCriterias;
        }

        /// <summary>
        /// Returns the lines unchanged when no id repeats. For each repeated id it takes the first
        /// line whose source equals its camera and the first whose source differs. If the differing
        /// one sits later in the list, the two trade places. Example: the same-source line at index
        /// 2 and the differing line at index 5 are swapped, so index 2 then holds the differing
        /// line. Any further copies of that id stay where they are.
        /// </summary>
        private static AlarmLine[] PrioritizeUserDefinedEventsAlarmLines(List<AlarmLine> alarmLines)
        {
            // Collects the ids that occur more than once, each listed once.
            var duplicatedIds = alarmLines.GroupBy(alarmLine => alarmLine.Id)
                .Where(group => group.Count() > 1).Select(y => y.Key).ToList();

            if (duplicatedIds.Count == 0)
            {
                return alarmLines.ToArray();
            }

            foreach (var alarmId in duplicatedIds)
            {
                var alarm1 = alarmLines.FirstOrDefault(x => x.Id == alarmId && x.SourceId == x.CameraId);
                var alarm2 =
                    alarmLines.FirstOrDefault(x => x.Id == alarmId && x.SourceId != x.CameraId);

                // When all copies of an id fall on the same side of the source-versus-camera test,
                // there is nothing to reorder.
                if (alarm1 is null || alarm2 is null)
                {
                    continue;
                }

                var index3 = alarmLines.IndexOf(alarm1);
                var index4 = alarmLines.IndexOf(alarm2);

                if (index4 > index3)
                {
                    (alarmLines[index3], alarmLines[index4]) = (alarmLines[index4], alarmLines[index3]);
                }
            }
            return alarmLines.ToArray();
        }
    }
}
