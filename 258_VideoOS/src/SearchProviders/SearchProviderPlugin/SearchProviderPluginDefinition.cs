using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI.Util;
using VideoOS.SearchProviders.BookmarksProvider;
using VideoOS.SearchProviders.MetadataProvider;
using VideoOS.SearchProviders.RecordingsProvider;

namespace VideoOS.SearchProviders.SearchProviderPlugin
{
    /// <summary>
    /// Plugin definition for the search providers. Allows for each provider to be loaded at the appropriate time in initialization.
    /// </summary>
    public class SearchProviderPluginDefinition : PluginDefinition
    {
        /// <summary>
        /// Collection of SearchingProvider(s) provided with this plugin definition
        /// <see cref="VideoOS.Platform.PluginDefinition.SearchProviderPlugins"/>
        /// </summary>
        private readonly List<VideoOS.Platform.Search.SearchProviderPlugin> _searchProviderPlugins =
            new List<VideoOS.Platform.Search.SearchProviderPlugin>();

        /// <summary>
        /// Fixed identity of the plugin definition; changing it makes the platform treat this as a
        /// different plugin.
        /// </summary>
        private static readonly Guid _id = new Guid("1A5F5C8F-815B-4C77-8F33-7ECABCE8A431");
        private static String _name = "SearchProviders";

        /// <summary>
        /// Initializes all of the relevant searching providers for this plugin definition.
        /// </summary>
        public override void Init()
        {
            // Providers are added in this order and SearchProviderPlugins returns them in the same
            // order; Init does not clear the list, so a second Init without Close adds every
            // provider again.
            _searchProviderPlugins.Add(new RecordingsProviderPlugin());
            _searchProviderPlugins.Add(new MotionSequencesProviderPlugin());
            _searchProviderPlugins.Add(new BookmarksProviderPlugin());
            // A null result from GenerateMetadataProviderPlugins adds no metadata providers
            // instead of throwing, so recordings, motion sequences and bookmarks still load.
            _searchProviderPlugins.AddRange(MetadataProviderPlugin.GenerateMetadataProviderPlugins() ?? Enumerable.Empty<MetadataProviderPlugin>());
        }

        /// <summary>
        /// Closes all of the relevant searching providers for this plugin definition.
        /// </summary>
        public override void Close()
        {
            // Empties the same list instance SearchProviderPlugins returns, so a reference taken
            // before Close also becomes empty.
            _searchProviderPlugins.Clear();
        }

        /// <summary>
        /// The unique ID for the SearchProviders plugin definition.
        /// </summary>
        public override Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// The name for the SearchProviders plugin definition.
        /// </summary>
        public override string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The icon for the SearchProviders plugin definition.
        /// </summary>
        public override Image Icon
        {
            get { return ImageList.Images[ImageList.SDK_VSIx]; }
        }

        /// <summary>
        /// Get collection of SearchingProvider(s) provided with this plugin definition.
        /// <see cref="VideoOS.Platform.PluginDefinition.SearchProviderPlugins"/>
        /// </summary>
        public override IEnumerable<VideoOS.Platform.Search.SearchProviderPlugin> SearchProviderPlugins
        {
            // Returns the live list rather than a copy, so it is empty before Init and after
            // Close.
            get { return _searchProviderPlugins; }
        }
        /// <summary>
        /// Specifies whether this plugin definition should be included in the plugins info in the about box.
        /// </summary>
        public override bool ExcludeFromAboutBox
        {
            // Always true, so this definition never appears in the about box plugin list.
            get { return true; }
        }
    }
}
