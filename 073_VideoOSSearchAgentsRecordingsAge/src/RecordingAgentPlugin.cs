/*
 * Registers the recordings search agent. Init builds a filter category once, with the recording
 * icon and no filters. CreateSearchDefinition gives each scope a RecordingSearchDefinition, so a
 * search is limited only by its time range and items.
 */
using System;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.SearchAgents.RecordingsAgent
{
    public class RecordingAgentPlugin : SearchAgentPlugin
    {
        /// <summary>
        /// Identity that RecordingSearchDefinition hands to the sequence helper, where it becomes
        /// part of each result id.
        /// </summary>
        internal static readonly Guid SearchAgentPluginId = new Guid("50f8a616-c795-49c4-a8ee-caab5c782cb8");

        public RecordingAgentPlugin()
        {
        }

        public override Guid Id { get; protected set; } = SearchAgentPluginId;

        public override string Name { get; protected set; } = "RecordingAgent";

        public override SearchFilterCategory SearchFilterCategory { get; protected set; }

        public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
        {
            return new RecordingSearchDefinition(searchScope);
        }

        private bool _initialized;
        public override void Init()
        {
            // The flag makes repeated Init calls do nothing; Close resets it, so a later Init
            // replaces the category.
            if (!_initialized)
            {
                VideoOSIconBuiltInSource iconBuildInSource = new VideoOSIconBuiltInSource()
                {
                    Icon = VideoOSIconBuiltInSource.Icons.Recording,
                    Appearance = VideoOSIconBuiltInSource.Appearances.BuiltIn
                };

                SearchFilterCategory = new OtherSearchFilterCategory(Properties.Strings.RecordingsSearchCategoryName,
                    iconBuildInSource, Enumerable.Empty<SearchFilter>());

                _initialized = true;
            }
        }

        public override void Close()
        {
            if (_initialized)
                _initialized = false;
        }
    }
}
