using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.UI.Controls;
using VideoOS.SearchAgents.Shared;
using VideoOS.SearchAgents.BookmarksAgent.Properties;
using VideoOS.SearchAgents.BookmarksAgent.SearchFilters;
using Strings = VideoOS.SearchAgents.BookmarksAgent.Properties.Strings;

namespace VideoOS.SearchAgents.BookmarksAgent
{
    /// <summary>
    /// This class implements the logic for the plug-in.
    /// This class get initialized when the Search Client environment loads the application.
    /// </summary>
    public class BookmarksAgentPlugin : SearchAgentPlugin
    {
        /// <summary>
        /// For SearchScope.Bookmark SearchAgents, this search category typically is to do with which domain the bookmarks should be searched in (e.g. My Bookmarks Only or Public Bookmarks Only)
        /// </summary>
        public override SearchFilterCategory SearchFilterCategory { get; protected set; }

        /// <summary>
        /// Id is used to search for the given agent
        /// </summary>
        public override Guid Id { get; protected set; } = new Guid("A33FB5B5-5F9E-49DD-BD1C-1ABB813AF961");

        /// <summary>
        /// Name of this Search Agent plugin
        /// </summary>
        public override string Name { get; protected set; } = "BookmarksAgent";

        /// <summary>
        /// SearchScope specifies what type of items the search result contains 
        /// </summary>
        /// <param name="searchScope"></param>
        /// <returns></returns>
        public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
        {
            return new BookmarksSearchDefinition(searchScope, new BookmarkDataSource());
        }

        /// <summary>
        /// The class may be instantiated without being used, so Init can be used to avoid unnecessary overhead.
        /// </summary>
        public override void Init()
        {
            // Init can run more than once, so this guard keeps the filters and category from being
            // rebuilt on repeated calls.
            if (_initialized)
                return;

            // Set up search filters, and set reference to this singleton class instance
            var filters = new List<SearchFilter>
            {
                ContainsTextSearchFilter
            };

            // This filter is only added when not in offline mode, as we cannot then verify the user name
            if (!EnvironmentManager.Instance.SmartClientInOfflineMode)
            {
                // The "my bookmarks" filter depends on the logged-in user name, and that name is
                // not available in offline mode.
                filters.Add(MyBookmarksOnlySearchFilter);
            }

            var icon = new VideoOSIconBuiltInSource()
            {
                Icon = VideoOSIconBuiltInSource.Icons.Bookmarked,
                Appearance = VideoOSIconBuiltInSource.Appearances.InformationBackground
            };

            // SearchFilterCategory stays null until Init has run, so anything reading it earlier
            // sees no category.
            SearchFilterCategory = new OtherSearchFilterCategory(Strings.SearchCategoryName, icon, filters);
            _initialized = true;
        }

        /// <summary>
        /// If CreateSearchDefinition was invoked and Init was called
        /// for the instance, this method should be used to clean up resources and
        /// invoke Close on the invocations to CreateSearchDefinition.
        /// </summary>
        public override void Close()
        {
            if (!_initialized)
                return;
            // Close only clears the flag, so a later Init builds the category again.
            _initialized = false;
        }

        /// <summary>
        /// This filter allows filtering on text on the bookmark header or description.
        /// </summary>
        public static readonly ContainsTextSearchFilter ContainsTextSearchFilter = new ContainsTextSearchFilter();
        /// <summary>
        /// This filter allows filtering bookmark search results to  limit bookmark search to own bookmarks
        /// </summary>
        public static readonly MyBookmarksOnlySearchFilter MyBookmarksOnlySearchFilter = new MyBookmarksOnlySearchFilter();
        /// <summary>
        /// This is set by Init and cleared by Close. It is the only state the plugin tracks.
        /// </summary>
        private bool _initialized = false;
    }
}
