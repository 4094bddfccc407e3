/*
 * Builds the alarm search agent: the constructor asks the alarm settings service of each server
 * that has a ServerId for its priorities and states, merges duplicates across servers and builds
 * the priority and state filters from them. Init gathers the filters into one category, adding the
 * server filter only when more than one server is known. A flag makes repeated Init calls do
 * nothing until Close clears it. CreateSearchDefinition passes the same filter instances and the
 * command client manager into a new search definition for each search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.SearchAgents;
using VideoOS.Common.SearchAgents.SearchFilters;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.UI.Controls;
using VideoOS.SearchAgents.Alarm.AlarmSettingsService;
using VideoOS.SearchAgents.Alarm.SearchFilters;
using PrioritySearchFilter = VideoOS.SearchAgents.Alarm.SearchFilters.PrioritySearchFilter;
using Strings = VideoOS.SearchAgents.Alarm.Properties.Strings;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    public class AlarmsSearchAgentPlugin : SearchAgentPlugin
    {
        /// <summary>
        /// Static and shared by every instance, and each constructor overwrites it, so
        /// IsServerFilterVisible follows the servers passed to the plugin constructed last.
        /// </summary>
        private static IReadOnlyDictionary<Guid, ManagementServerSettings> _servers =
            new Dictionary<Guid, ManagementServerSettings>();

        /// <summary>
        /// Set by Init and cleared by Close, so Init builds the filter category once until Close
        /// runs.
        /// </summary>
        private bool _initialized;
        private readonly IAlarmSettingsService _alarmSettingsService;
        private readonly AlarmCommandClientManager _alarmCommandClientManager;

        /// <summary>
        /// True only with two or more servers; with one server, Init leaves the server filter out
        /// of the category.
        /// </summary>
        public static bool IsServerFilterVisible => _servers.Count > 1;

        public override SearchFilterCategory SearchFilterCategory { get; protected set; }

        internal PrioritySearchFilter PrioritySearchFilter { get; set; }

        internal StateSearchFilter StateSearchFilter { get; set; }

        internal ServersAlarmsSearchFilter ServersSearchFilter { get; }

        public override Guid Id { get; protected set; } = new Guid("DB8CB491-1713-4B4A-9E31-2FD30C748970");

        public override string Name { get; protected set; } = "AlarmsAgent";

        internal SourceSearchFilter SourceSearchFilter { get; } = new SourceSearchFilter();

        internal IDSearchFilter IdSearchFilter { get; } = new IDSearchFilter();

        internal OwnerSearchFilter OwnerSearchFilter { get; } = new OwnerSearchFilter();

        public AlarmsSearchAgentPlugin(
            IReadOnlyDictionary<Guid, ManagementServerSettings> managementServers,
            IAlarmSettingsService alarmSettingsService,
            AlarmCommandClientManager alarmCommandClientManager)
        {
            // Both fields must be set before the next two lines, which read _servers and call the
            // settings service once for each server.
            _servers = managementServers;
            _alarmSettingsService = alarmSettingsService;
            PrioritySearchFilter = new PrioritySearchFilter(GetPrioritiesFromServer());
            StateSearchFilter = new StateSearchFilter(GetStatesFromServer());
            ServersSearchFilter = new ServersAlarmsSearchFilter(_servers);
            _alarmCommandClientManager = alarmCommandClientManager ?? throw new ArgumentNullException(nameof(alarmCommandClientManager));
        }

        public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
        {
            // Builds a new provider and definition for each search, but all of them share the
            // plugin's filter instances.
            var serversProvider = new SelectedServersProvider(ServersSearchFilter);
            var searchDefinition = new AlarmsSearchDefinition(
                searchScope,
                new AlarmProvider(StateSearchFilter, PrioritySearchFilter, SourceSearchFilter, IdSearchFilter, OwnerSearchFilter, _alarmCommandClientManager),
                serversProvider,
                new SearchResultDataCreator(new SearchResultTimeUpdater()));

            return searchDefinition;
        }

        public override void Init()
        {
            // A repeated call returns here without rebuilding the category or the filter list.
            if (_initialized)
                return;

            var filters = new List<SearchFilter>
            {
                PrioritySearchFilter,
                StateSearchFilter,
                IdSearchFilter,
                SourceSearchFilter,
                OwnerSearchFilter
            };

            if (IsServerFilterVisible)
                filters.Add(ServersSearchFilter);

            var searchFilterCategoryIconSource = new VideoOSIconBuiltInSource
            {
                Icon = VideoOSIconBuiltInSource.Icons.Alarm,
                Appearance = VideoOSIconBuiltInSource.Appearances.Default
            };

            SearchFilterCategory =
                new OtherSearchFilterCategory(Strings.AlarmSearchFilterCategoryName, searchFilterCategoryIconSource,
                    filters);

            _initialized = true;
        }

        public override void Close()
        {
            if (!_initialized)
                return;

            // Only clears the flag, so the next Init builds a new category; the old one stays
            // assigned until then.
            _initialized = false;
        }

        private Dictionary<Guid, AlarmPriority> GetPrioritiesFromServer()
        {
            // Skips servers without a ServerId and merges the priorities of the rest. Duplicates
            // by AlarmPriorityComparer are dropped, keeping the first seen, so two servers that
            // report the same priority give one entry. Each entry is keyed by a new Guid, so the
            // keys change with every construction.
            return _servers.Where(x => x.Value.ServerId != null).Select(y => _alarmSettingsService.GetAlarmSettings((ServerId)y.Value.ServerId)).ToList().SelectMany(x => x.AlarmPriorities.Select(y => y)).Distinct(new AlarmPriorityComparer()).ToDictionary(x => Guid.NewGuid(), x => x);
        }

        private Dictionary<Guid, AlarmState> GetStatesFromServer()
        {
            // Works like the priority query but uses AlarmStateComparer, which matches on both
            // name and number. A state with the same name and a different number is kept as its
            // own entry.
            return _servers.Where(x => x.Value.ServerId != null).Select(y => _alarmSettingsService.GetAlarmSettings((ServerId)y.Value.ServerId)).SelectMany(x => x.AlarmStates.Select(y => y)).Distinct(new AlarmStateComparer()).ToDictionary(x => Guid.NewGuid(), x => x);
        }
    }
}
