using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Search.Controls.Results;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Utility class to create <see cref="SearchResultUserControl"/> instances based on <see cref="SearchResultType"/>.
    /// </summary>
    public class SearchResultUserControlResolver
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        private static SearchResultUserControlResolver _instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The <see cref="SearchResultUserControlResolver"/> singleton instance.
        /// </value>
        public static SearchResultUserControlResolver Instance
        {
            get
            {
                // Double-checked locking: the outer test avoids taking the lock once the instance
                // exists, and the inner test stops two threads that both saw null from each
                // building an instance.
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new SearchResultUserControlResolver();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// <see cref="System.Guid"/> for the built-in search provider plugin.
        /// </summary>
        internal static readonly Guid CalbeviaSearchProviderPluginId = new Guid("1A5F5C8F-815B-4C77-8F33-7ECABCE8A431");

        /// <summary>
        /// Dictionary containing mappings from search result type to <see cref="SearchResultUserControlsPlugin"/> instance.
        /// </summary>
        private readonly Dictionary<Guid, SearchResultUserControlsPlugin> _searchResultMappings = new Dictionary<Guid, SearchResultUserControlsPlugin>();

        /// <summary>
        /// Lock object for synchronized initialization of singleton.
        /// </summary>
        private static readonly object _instanceLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchResultUserControlResolver"/> class.
        /// </summary>
        private SearchResultUserControlResolver()
        {
            var platformPluginDefinitions = EnvironmentManager.Instance.AllPluginDefinitions;
            // The built-in plugin is mapped first and then removed from the list, so any other
            // plugin that claims the same result type overwrites its mapping later in the
            // dictionary. Calling Remove changes the collection returned by AllPluginDefinitions.
            var calbeviaPlatformPlugin = platformPluginDefinitions.FirstOrDefault(p => p.Id == CalbeviaSearchProviderPluginId);
            if (calbeviaPlatformPlugin != null)
            {
                // If the built-in plugin is absent, all definitions are mapped in list order, and
                // for a duplicated type the last one wins.
                this.InitializeSearchResultMappings(calbeviaPlatformPlugin);
                platformPluginDefinitions.Remove(calbeviaPlatformPlugin);
            }

            foreach (var pluginDefinition in platformPluginDefinitions)
            {
                this.InitializeSearchResultMappings(pluginDefinition);
            }
        }

        /// <summary>
        /// Initializes the search result mappings by iterating through all found 
        /// <see cref="VideoOS.Platform.Search.SearchResultUserControlsPlugin"/>.
        /// </summary>
        private void InitializeSearchResultMappings(PluginDefinition platformPlugin)
        {
            IEnumerable<SearchResultUserControlsPlugin> plugins = platformPlugin?.SearchResultUserControlsPlugins;
            // A definition that is null, or one with no user control plugins, contributes no
            // mappings.
            if (plugins == null || !plugins.Any())
            {
                return;
            }

            foreach (var plugin in plugins)
            {
                foreach (var searchResultType in plugin.SearchResultTypes)
                {
                    // The indexer is used rather than Add so that a duplicate result type replaces
                    // the earlier mapping instead of throwing.
                    this._searchResultMappings[searchResultType] = plugin;
                }
            }
        }

        /// <summary>
        /// Creates WPF UserControl for list search result with given type.
        /// </summary>
        /// <param name="resultType">Search result type to create UserControl for.</param>
        /// <returns>WPF UserControl for search result.</returns>
        public SearchResultUserControl CreateListSearchResultWpfUserControl(Guid resultType)
        {
            var searchResultUserControl = this.CreateSearchResultWpfUserControl(resultType);
            if (searchResultUserControl != null)
            {
                return searchResultUserControl;
            }

            // Only the two list video types fall back to the built-in list control; any other
            // unmapped or failing type gets the unknown-result control, so this method never
            // returns null.
            if (resultType == SearchResultTypes.ListVideoSearchResult || resultType == SearchResultTypes.ListVideoBoundingBoxSearchResult)
            {
                return new ListVideoSearchResultUserControl();
            }

            return new UnknownSearchResultUserControl();
        }

        /// <summary>
        /// Creates WPF UserControl for tile search result with given type.
        /// </summary>
        /// <param name="resultType">Search result type to create UserControl for.</param>
        /// <returns>WPF UserControl for search result.</returns>
        public SearchResultUserControl CreateTileSearchResultWpfUserControl(Guid resultType)
        {
            var searchResultUserControl = this.CreateSearchResultWpfUserControl(resultType);
            if (searchResultUserControl != null)
            {
                return searchResultUserControl;
            }

            // The tile lookup mirrors the list lookup: the two tile video types get the built-in
            // tile control and anything else gets the unknown-result control.
            if (resultType == SearchResultTypes.TileVideoSearchResult || resultType == SearchResultTypes.TileVideoBoundingBoxSearchResult)
            {
                return new TileVideoSearchResultUserControl();
            }

            return new UnknownSearchResultUserControl();
        }

        /// <summary>
        /// Creates WPF UserControl for search result with given type.
        /// </summary>
        /// <param name="resultType">Search result type to create UserControl for.</param>
        /// <returns>WPF UserControl for search result.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Plugin may throw exceptions (of any type) and we do not want to crash because of that.")]
        private SearchResultUserControl CreateSearchResultWpfUserControl(Guid resultType)
        {
            SearchResultUserControlsPlugin searchResultUserControlsPlugin;
            if (!this._searchResultMappings.TryGetValue(resultType, out searchResultUserControlsPlugin))
            {
                return null;
            }

            // A plugin exception of any kind, or a null result, is logged and returned as null, so
            // a faulty plugin degrades to a fallback control instead of breaking the result view.
            try
            {
                var userControl = searchResultUserControlsPlugin.CreateSearchResultUserControl(resultType);
                if (userControl == null)
                {
                    // A null result is turned into an exception so that it goes through the same
                    // logging path as a throw from the plugin.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unable to create search result user control for search result type: {0}", resultType), nameof(resultType));
                }

                return userControl;
            }
            catch (Exception ex)
            {
                string sender = $"{GetType().Name}.{nameof(SearchResultUserControlResolver)}"; // Use pattern for Logging
                EnvironmentManager.Instance.Log(true, sender, "Error initializing search result user control from SearchProviderPlugin=\"{0}\" with exception=\"{1}\"", new[] { searchResultUserControlsPlugin.Name, ex.Message });
                return null;
            }
        }
    }
}
