using System;
using System.Collections.Generic;
using VideoOS.Common.SearchAgents;
using VideoOS.Common.SearchAgents.SearchFilters;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.UI.Controls;
using VideoOS.SearchAgents.Event.SearchFilters;

namespace VideoOS.SearchAgents.Event.SearchAgent
{
    /// <summary>
    /// Class providing all needed functionality to implement search for Event Agent
    /// </summary>
    public class EventsSearchAgentPlugin : SearchAgentPlugin
    {
        /// <summary>
        /// Static and replaced by each constructor, so the last created plug-in decides the server
        /// list used by IsServerFilterVisible.
        /// </summary>
        private static IReadOnlyDictionary<Guid, ManagementServerSettings> _servers = 
            new Dictionary<Guid, ManagementServerSettings>();
        
        /// <summary>
        /// Static filter instances are shared, and EventProvider reads them to find the matching
        /// values in the criteria.
        /// </summary>
        internal static IDSearchFilter IdSearchFilter { get; } = new IDSearchFilter();

        internal static SourceSearchFilter SourceSearchFilter { get; } = new SourceSearchFilter();

        internal static ServersEventSearchFilter ServersSearchFilter { get; private set; }

        public override Guid Id { get; protected set; } = new Guid("8CB984FE-7A5E-4BF2-BDAA-E1E27EA48CFE");

        public override string Name { get; protected set; } = "EventsAgent";

        private bool _initialized;
        private readonly AlarmCommandClientManager _alarmCommandClientManager;

        /// <summary>
        /// The server filter is only offered when more than one management server is known.
        /// </summary>
        public static bool IsServerFilterVisible
        {
            get
            {
                return _servers.Count > 1;
            }
        }

        public override SearchFilterCategory SearchFilterCategory { get; protected set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="EventsSearchAgentPlugin" /> class.
        /// </summary>
        /// <param name="managementServers">The management servers.</param>
        /// <param name="alarmCommandClientManager">The alarm command client manager.</param>
        public EventsSearchAgentPlugin(IReadOnlyDictionary<Guid, ManagementServerSettings> managementServers, AlarmCommandClientManager alarmCommandClientManager)
        {
            // The server filter is built from the servers before the argument check, so a null
            // client manager still replaces the static state.
            _servers = managementServers;
            ServersSearchFilter = new ServersEventSearchFilter(_servers);

            if (alarmCommandClientManager == null)
            {
                throw new ArgumentNullException(nameof(alarmCommandClientManager));
            }

            _alarmCommandClientManager = alarmCommandClientManager;
        }

        /// <summary>
        /// Creates the search definition with all needed information.
        /// <example>Definition has to include the data provider the data creator, the search filters, the filter categories, ...</example>
        /// </summary>
        /// <param name="searchScope">The search scope.</param>
        /// <returns>
        /// A newly created search definition with search configuration
        /// </returns>
        public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
        {
            // A new definition is made per scope, sharing the static server filter for the
            // selected servers.
            var selectedServersProvider = new SelectedServersProvider(ServersSearchFilter);
            return new EventsSearchDefinition(searchScope, new EventProvider(_alarmCommandClientManager), selectedServersProvider,
                new EventSearchResultDataCreator(new SearchResultTimeUpdater()));
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Init()
        {
            // Guard keeps repeated Init calls from rebuilding the category; the filter list is
            // fixed at the first Init after construction or Close.
            if (!_initialized)
            {
                var filters = new List<SearchFilter> { SourceSearchFilter, IdSearchFilter};

                if (IsServerFilterVisible)
                {
                    filters.Add(ServersSearchFilter);
                }
                
                var iconSource = new VideoOSIconBuiltInSource
                {
                    Icon = VideoOSIconBuiltInSource.Icons.Alarm,
                    Appearance = VideoOSIconBuiltInSource.Appearances.Normal
                };

                SearchFilterCategory = new OtherSearchFilterCategory(Properties.Strings.EventsSearchFilterCategoryName, iconSource, filters);

                _initialized = true;
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public override void Close()
        {
            // Close only resets the flag, so the next Init rebuilds the category with the current
            // server count.
            if (_initialized)
            {
                _initialized = false;
            }
        }
    }
}
