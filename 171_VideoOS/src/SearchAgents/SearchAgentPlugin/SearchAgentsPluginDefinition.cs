using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using VideoOS.Common;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Search;
using VideoOS.SearchAgents.BookmarksAgent;
using VideoOS.SearchAgents.BookmarksAgent.SearchFilters;
using VideoOS.SearchAgents.RecordingsAgent;

namespace VideoOS.SearchAgents.SearchAgentPlugin
{
    /// <summary>
    /// PluginDefinition class for the search agents plugin
    /// 
    /// Note: Purpose of this class is to be a central implementation of all low
    /// level types that are needed to expose multiple implementations
    /// </summary>
    public class SearchAgentsPluginDefinition : PluginDefinition
    {
        /// <summary>
        /// SearchAgentPlugins returns this same list, so callers see what Init adds and what Close
        /// clears. Calling Init twice without a Close in between adds each agent twice.
        /// </summary>
        private readonly List<VideoOS.Platform.Search.SearchAgentPlugin> _searchAgentPlugins = new List<VideoOS.Platform.Search.SearchAgentPlugin>();

        /// <summary>
        /// The editors of the agents' own filter configurations, offered with their agents.
        /// </summary>
        private readonly List<SearchUserControlsPlugin> _searchUserControlsPlugins = new List<SearchUserControlsPlugin>();

        // Customer Feature Strings
        private const string FEATURE_BOOKMARK = "Bookmarking";

        #region Private fields

        //Unique id for the overall plugin
        private static readonly Guid _id = new Guid("1A5F5C8F-815B-4C77-8F33-7ECABCE8A431");

        //Name (untranslated) for the overall plugin
        private static string _name = "SearchAgents";

        #endregion Private fields

        #region PluginDefinition overrides

        /// <summary>
        /// For an usage, the method must be implemented to properly init the PluginDefinition as needed.
        /// E.g. Allocation of resources on overall plugin level
        /// </summary>
        public override void Init()
        {
            //Add RecordingsAgentPlugin 
            _searchAgentPlugins.Add(new RecordingAgentPlugin());

            //Add MotionAgentPlugin
            _searchAgentPlugins.Add(new MotionAgentPlugin());

            // BookmarksAgent (optional)
            var features = new HashSet<String>(EnvironmentManager.Instance.LicenseManager.Features);
            // Bookmarks are offered only when the licence lists this feature. The set uses the
            // default string comparer, so the match is exact and case-sensitive.
            if (features.Contains(FEATURE_BOOKMARK))
            {
                _searchAgentPlugins.Add(new BookmarksAgentPlugin());
                _searchUserControlsPlugins.Add(new BookmarksAgentSearchUserControlPlugin());
            }
        }

        /// <summary>
        /// When the plugin is no longer needed, the Close method is called to allow
        /// for allocations to be removed etc.
        /// </summary>
        public override void Close()
        {
            // Empties the lists that SearchAgentPlugins and SearchUserControlsPlugins expose, so
            // no agents or editors are reported until Init runs again.
            _searchAgentPlugins.Clear();
            _searchUserControlsPlugins.Clear();
        }

        /// <summary>
        /// The id is a system overall unique identification of the plugin.
        /// Used i.e. to store server definitions where this plugin must be installed.
        /// </summary>
        public override Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// The untranslated name to be shown as a component in the About dialog
        /// </summary>
        public override string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Optional icon to be shown as a component in the About dialog
        /// </summary>
        public override Image Icon
        {
            get
            {
                return VideoOS.Platform.UI.Util.ImageList.Images[VideoOS.Platform.UI.Util.SDK_VSIx];
            }
        }

        public override IEnumerable<VideoOS.Platform.Search.SearchAgentPlugin> SearchAgentPlugins
        {
            get
            {
                return _searchAgentPlugins;
            }
        }

        public override IEnumerable<SearchUserControlsPlugin> SearchUserControlsPlugins
        {
            get
            {
                return _searchUserControlsPlugins;
            }
        }

        public override bool ExcludeFromAboutBox
        {
            get
            {
                return true;
            }
        }

        public override bool IncludeInExport
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Instead of using Export Assembly Resources, the plugin must generate an 
        /// export manager to specify which assemblies are to be included.
        /// </summary>
        /// <param name="exportParameters">
        /// Parameters about the export like 
        /// -Do client users wish to export (ExportScope.IncludeUsers/ExportScope.AllUsers)
        /// -The export location.
        /// </param>
        /// <returns></returns>
        public override ExportManager GenerateExportManager(ExportParameters exportParameters)
        {
            // Each export gets a new manager that holds that export's parameters.
            return new DataExportManager(exportParameters);
        }

        #endregion PluginDefinition overrides
    }

    /// <summary>
    /// This is a different class from VideoOS.Common.AssemblyInfo. Inside this namespace the
    /// unqualified name refers to this class, because the enclosing namespace is searched before
    /// using directives.
    /// </summary>
    abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";
        #region VideoOS.ServerAssemblyInfo.cs

        internal const string ProductName = "VideoOS";
        internal const string Description = "Component";
        internal const string Comments = "";
        internal const string FullDescription = "Component";

        #endregion VideoOS.ServerAssemblyInfo.cs
    }
}
