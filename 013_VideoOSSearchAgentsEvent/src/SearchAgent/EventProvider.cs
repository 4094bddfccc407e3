/*
 * Fetches every event line for one camera on one management server. GetConditions turns the time
 * range, the camera and the optional ID and source filters into conditions, and Get pages through
 * the alarm command client until a page comes back empty. EventsSearchDefinition calls Get once
 * per camera and hands the array to EventSearchResultDataCreator. A non-numeric ID filter raises
 * FilterException before any server call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.SearchAgents;
using VideoOS.Common.SearchAgents.SearchExceptions;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.SearchAgents.Event.Properties;

namespace VideoOS.SearchAgents.Event.SearchAgent
{
    /// <summary>
    /// Class providing Event for specified Management Server.
    /// </summary>
    public class EventProvider : ISearchResultProvider<EventLine>
    {
        private readonly AlarmCommandClientManager _alarmCommandClientManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventProvider" /> class.
        /// </summary>
        /// <param name="alarmCommandClientManager">The alarm command client manager.</param>
        /// <exception cref="ArgumentNullException">alarmCommandClientManager</exception>
        public EventProvider(AlarmCommandClientManager alarmCommandClientManager)
        {
            if (alarmCommandClientManager == null)
            {
                throw new ArgumentNullException(nameof(alarmCommandClientManager));
            }

            _alarmCommandClientManager = alarmCommandClientManager;
        }

        /// <summary>
        /// Gets the specified server.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="searchCriteria">The filters.</param>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="cameras">The cameras.</param>
        /// <exception cref="FilterException">searchCriteria</exception>
        /// <returns>Search results for specified server</returns>
        public EventLine[] Get(ManagementServerSettings server, SearchCriteria searchCriteria, DateTime from, DateTime to,
            IEnumerable<Item> cameras)
        {
            var eventLines = new List<EventLine>();

            var alarmClient = _alarmCommandClientManager.GetAlarmCommandClient(server.ServerId);
            // Only the first camera is used; callers pass a single-item array, and an empty
            // sequence makes First throw.
            var conditions = GetConditions(from, to, cameras.First(), searchCriteria);

            var eventFilter = new EventFilter { Conditions = conditions.ToArray() };

            // Pages are zero-based and requested 2000 lines at a time; if the server returns 2000,
            // 2000, 500 and then nothing, four calls are made and 4500 lines are collected. A null
            // page also ends the loop.
            var page = 0;
            while (true)
            {
                var lines = alarmClient.GetEventLines(page, 2000, eventFilter);
                if (lines == null || lines.Length == 0)
                    break;
                eventLines.AddRange(lines);
                page++;
            }
            return eventLines.ToArray();
        }

        private static List<Condition> GetConditions(DateTime from, DateTime to, Item camera, SearchCriteria searchCriteria)
        {
            var conditions = new List<Condition>();
            var eventFilterConditionFactory = new EventFilterConditionFactory();

            // Camera, from and to conditions are always added; the from bound is inclusive and the
            // to bound exclusive, as set by the timestamp filter classes.
            conditions.Add(eventFilterConditionFactory.GetFilterCondition(EventFilterType.Camera, camera.FQID.ObjectId));
            conditions.Add(eventFilterConditionFactory.GetFilterCondition(EventFilterType.From, from));
            conditions.Add(eventFilterConditionFactory.GetFilterCondition(EventFilterType.To, to));

            // Only the first string value of the ID filter is read; any further values are
            // ignored.
            var idFilterValue = searchCriteria.GetFilterValues<Platform.Search.FilterValues.StringFilterValue>(EventsSearchAgentPlugin.IdSearchFilter).FirstOrDefault();
            string idFilter = idFilterValue?.Text;

            if (!string.IsNullOrEmpty(idFilter))
            {
                // The ID must parse as an int, but the string itself becomes the condition value;
                // for example "42" passes while "4a" throws FilterException, which the search
                // definition reports as an invalid filter error.
                if (!int.TryParse(idFilter, out var _))
                    throw new FilterException(Strings.IDSearchAttributeName, idFilter);

                var idCondition = eventFilterConditionFactory.GetFilterCondition(EventFilterType.Id, idFilter);
                conditions.Add(idCondition);
            }

            var sourceFilterValue = searchCriteria.GetFilterValues<Platform.Search.FilterValues.StringFilterValue>(EventsSearchAgentPlugin.SourceSearchFilter).FirstOrDefault();
            string sourceFilter = sourceFilterValue?.Text;

            // An empty or missing source adds no condition, so all sources match; when present it
            // is matched with wildcards.
            if (!string.IsNullOrEmpty(sourceFilter))
            {
                var sourceCondition = eventFilterConditionFactory.GetFilterCondition(EventFilterType.Source, sourceFilter);
                conditions.Add(sourceCondition);
            }

            return conditions;
        }
    }
}
