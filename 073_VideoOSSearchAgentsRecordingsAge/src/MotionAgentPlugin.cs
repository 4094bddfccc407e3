/*
 * Registers the motion search agent. Init builds the agent's filter category once, with a motion
 * icon and, when the Smart Client is not in offline mode, the shared smart search filter.
 * CreateSearchDefinition gives each search scope a MotionSearchDefinition to run the search. That
 * definition reads its filter values back from this same static filter instance.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.UI.Controls;
using VideoOS.SearchAgents.RecordingsAgent.SearchFilters;
using VideoOS.SearchAgents.RecordingsAgent.SearchHelpers;
using VideoOS.SearchAgents.Shared;

namespace VideoOS.SearchAgents.RecordingsAgent
{
    public class MotionAgentPlugin : SearchAgentPlugin
    {
        /// <summary>
        /// Fixed identity of this agent; MotionSearchDefinition passes it to the sequence helper,
        /// where it becomes part of each result id.
        /// </summary>
        internal static readonly Guid SearchAgentPluginId = new Guid("0be9585d-ecfe-4142-be82-a962157f7090");

        public MotionAgentPlugin()
        {
        }

        public override Guid Id { get; protected set; } = SearchAgentPluginId;

        public override string Name { get; protected set; } = "MotionAgentPlugin";

        /// <summary>
        /// Stays null until Init runs.
        /// </summary>
        public override SearchFilterCategory SearchFilterCategory { get; protected set; }

        public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
        {
            return new MotionSearchDefinition(searchScope);
        }

        private bool _initialized;

        public override void Init()
        {
            // The flag keeps repeated Init calls on the first category. Close clears it, so the
            // next Init builds a new category that reflects the current offline state.
            if (!_initialized)
            {
                List<SearchFilter> filters = new List<SearchFilter>();

                if (!EnvironmentManager.Instance.SmartClientInOfflineMode)
                    filters.Add(SmartSearchSearchFilter);

                VideoOSIconBuiltInSource iconBuildInSource = new VideoOSIconBuiltInSource()
                {
                    Icon = VideoOSIconBuiltInSource.Icons.Motion,
                    Appearance = VideoOSIconBuiltInSource.Appearances.BuiltIn
                };
                SearchFilterCategory = new OtherSearchFilterCategory(Properties.Strings.MotionsSequencesSearchCategoryName,
                    iconBuildInSource, filters);

                _initialized = true;
            }
        }

        public override void Close()
        {
            if (_initialized)
                _initialized = false;
        }

        public static readonly SmartSearchSearchFilter SmartSearchSearchFilter = new SmartSearchSearchFilter();
    }
}
