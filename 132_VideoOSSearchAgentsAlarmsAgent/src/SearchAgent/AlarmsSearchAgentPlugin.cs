/*
 * Search agent plugin that offers alarm search filters and builds the search definitions that use
 * them. The constructor stores the management servers and builds the priority and state filters
 * from each server's alarm settings. Init assembles the filter category once, and Close disposes
 * its icon so a later Init can build it again. CreateSearchDefinition passes the plugin's filter
 * instances to a new alarm provider and server selection for each search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform.Search;
using VideoOS.SearchAgents.AlarmsAgent.AlarmSettingsService;
using VideoOS.SearchAgents.AlarmsAgent.SearchFilters;
using VideoOS.SearchAgents.SearchFilters;

namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    public class AlarmsSearchAgentPlugin : SearchAgentPlugin
    {
        /// <summary>
        /// Static, so each new plugin replaces the map for every instance, and
        /// IsServerFilterVisible reads the latest one.
        /// </summary>
        private static IReadOnlyDictionary<Guid, ManagementServerSettings> _servers = new Dictionary<Guid, ManagementServerSettings>();
        private bool _initialized;
        private readonly IAlarmSettingsService _alarmSettingsService;
        private readonly AlarmCommandClientManager _alarmCommandClientManager;

        /// <summary>
        /// Checks whether the server filter should be visible in the client application
        /// </summary>
        /// <returns>Whether the filter should be visible</returns>
        public static bool IsServerFilterVisible
        {
            get
            {
                // With zero or one server there is nothing to choose, so the server filter stays
                // hidden.
                return _servers.Count > 1;
            }
        }

        public override Guid Id { get; protected set; } = new Guid("DB8CB491-1713-4B4A-9E31-2FD30C748970");

        public override string Name { get; protected set; } = "AlarmsAgent";

        public override SearchFilterCategory SearchFilterCategory { get; protected set; }

        internal SourceSearchFilter SourceSearchFilter { get; } = new SourceSearchFilter();

        internal IDSearchFilter IdSearchFilter { get; } = new IDSearchFilter();

        internal PrioritySearchFilter PrioritySearchFilter { get; set; }

        internal StateSearchFilter StateSearchFilter { get; set; }

        internal ServersAlarmsSearchFilter ServersSearchFilter { get; }

        internal OwnerSearchFilter OwnerSearchFilter { get; } = new OwnerSearchFilter();

        public AlarmsSearchAgentPlugin(IReadOnlyDictionary<Guid, ManagementServerSettings> managementServers, IAlarmSettingsService alarmSettingsService, AlarmCommandClientManager alarmCommandClientManager)
        {
            _servers = managementServers;
            _alarmSettingsService = alarmSettingsService;

            // The fetch methods read _servers and _alarmSettingsService, so both must be assigned
            // before these two filters are built.
            PrioritySearchFilter = new PrioritySearchFilter(GetPrioritiesFromServer());
            StateSearchFilter = new StateSearchFilter(GetStatesFromServer());
            ServersSearchFilter = new ServersAlarmsSearchFilter(_servers);
            _alarmCommandClientManager = alarmCommandClientManager ?? throw new ArgumentNullException(nameof(alarmCommandClientManager));
        }

        public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
        {
            // Each call builds a new provider chain but shares this plugin's filter objects, so
            // filter choices made in the client reach every definition.
            SelectedServersProvider selectedServersProvider = new SelectedServersProvider(ServersSearchFilter);
            return new AlarmsSearchDefinition(searchScope, new AlarmProvider(StateSearchFilter, PrioritySearchFilter, _alarmCommandClientManager), selectedServersProvider, new SearchResultDataCreator(new SearchResultTimeUpdater()));
        }

        public override void Init()
        {
            // Repeated calls keep the category built the first time until Close clears the flag.
            if (_initialized)
            {
                return;
            }

            List<SearchFilter> searchFilters = new List<SearchFilter>
            {
                PrioritySearchFilter,
                StateSearchFilter,
                IdSearchFilter,
                SourceSearchFilter,
                OwnerSearchFilter
            };

            // The server count is read when Init runs, so a server map replaced later does not
            // change the category already built.
            if (IsServerFilterVisible)
            {
                searchFilters.Add(ServersSearchFilter);
            }

            // Filters appear in list order: priority, state, ID, source, owner, then servers when
            // shown.
            SearchFilterCategory = new Platform.Search.FilterCategories.OtherSearchFilterCategory(
                Properties.Strings.AlarmSearchFilterCategoryName, Properties.Icons.Alarms, searchFilters);
            _initialized = true;
        }

        public override void Close()
        {
            if (!_initialized)
            {
                return;
            }
            // Close disposes only the icon; Init must run again before the category is used after
            // this.
            SearchFilterCategory.Icon.Dispose();
            _initialized = false;
        }

        private IReadOnlyDictionary<Guid, EventServer.Communication.Configuration.AlarmPriority> GetPrioritiesFromServer()
        {
            // Servers with no ServerId are skipped, each other server's settings are fetched, and
            // all their priorities are merged with duplicates removed by AlarmPriorityComparer.
            // Keys are fresh random Guids, so they differ between plugin instances and are only
            // meaningful inside this filter.
            return _servers.Where(x => x.Value.ServerId != null).Select(y => _alarmSettingsService.GetAlarmSettings(y.Value.ServerId)).ToList().SelectMany(x => x.AlarmPriorities.Select(y => y)).Distinct(new AlarmPriorityComparer()).ToDictionary(x => Guid.NewGuid(), x => x);
        }

        private IReadOnlyDictionary<Guid, EventServer.Communication.Configuration.AlarmState> GetStatesFromServer()
        {
            // Same merge as for priorities: if two servers each define state "New" with number 1,
            // AlarmStateComparer keeps one entry under a new random Guid.
            return _servers.Where(x => x.Value.ServerId != null).Select(y => _alarmSettingsService.GetAlarmSettings(y.Value.ServerId)).SelectMany(x => x.AlarmStates.Select(y => y)).Distinct(new AlarmStateComparer()).ToDictionary(x => Guid.NewGuid(), x => x);
        }
    }
}
