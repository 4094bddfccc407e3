using System;
using System.Collections.Generic;
using System.Drawing;

using VideoOS.LPR.Plugin;
using VideoOS.LPR.Plugin.Client;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.LPRViewItem;
using VideoOS.LPR.Plugin.Client.LPRWorkspace;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Util;
using VideoOS.SearchAgents.LPR.SearchAgent;

namespace VideoOS.LPR.PluginClient
{
    public class LPRPluginClientDefinition : PluginDefinition, IDisposable
    {
        /// <summary>Keep track of Background plugins</summary>
        private List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();

        /// <summary>Keep track of View item plugin</summary>
        private static List<ViewItemPlugin> _viewItemPlugins;

        /// <summary>Keep track of View item plugin</summary>
        private List<ViewItemPlugin> _viewItemPlugin = new List<ViewItemPlugin>();
        private PluginCommandClientManager _pluginCommandClientManager;

        /// <summary>Keep track of Search agent plugin</summary>
        private List<SearchAgentPlugin> _searchAgentPlugins = new List<SearchAgentPlugin>();

        #region Fields

        private ServerCommunication _serverCommunication;

        /// <summary>
        /// The LPR search agent's communication with the LPR servers (186 is written over 122's
        /// version of the server communication; the workspace, toolbar, view items and background
        /// plug-in use the LPR plug-in's own).
        /// </summary>
        private VideoOS.LPR.Common.Communication.ServerCommunication _searchServerCommunication;

        // Added by Install instance into management client tree
        private List<VideoOS.Platform.Admin.ItemNode> _itemNodes = new List<VideoOS.Platform.Admin.ItemNode>();

        /// <summary>Keep track of WorkSpace Toolbar plugins</summary>
        private List<WorkSpaceToolbarPlugin> _workspaceToolbarPlugins = new List<WorkSpaceToolbarPlugin>();

        /// <summary>Keep track of Workspace plugins</summary>
        private List<WorkSpacePlugin> _workSpacePlugins = new List<WorkSpacePlugin>();
        private object _themeChangedReceiver;

        #endregion

        #region Resources

        /// <summary>
        /// Lazy and static so each dictionary is loaded once and the same instance is added and
        /// removed; Remove compares by reference, so a fresh instance would never be found.
        /// </summary>
        private static Lazy<System.Windows.ResourceDictionary> LightResources { get; } = new Lazy<System.Windows.ResourceDictionary>(() => new System.Windows.ResourceDictionary { Source = new Uri("pack://application:,,,/VideoOS.LPR.PluginClient;component/Resources/Resources.Light.xaml") });
        private static Lazy<System.Windows.ResourceDictionary> DarkResources { get; } = new Lazy<System.Windows.ResourceDictionary>(() => new System.Windows.ResourceDictionary { Source = new Uri("pack://application:,,,/VideoOS.LPR.PluginClient;component/Resources/Resources.Dark.xaml") });

        #endregion Resources

        /// <summary>
        /// Called when the plugin is loaded in the Client application
        /// </summary>
        public override void Init()
        {
            //setup LPR web service
            _pluginCommandClientManager = new PluginCommandClientManager();

            //only local client
            if (EnvironmentManager.Instance.EnvironmentType.Equals(EnvironmentType.SmartClient))
            {
                _serverCommunication = new ServerCommunication();
                _serverCommunication.Init();
                // Stays false unless the permission check succeeds or fails with the accepted
                // code, so the workspace, toolbar, background and search agent plugins are
                // registered only with read access.
                bool hasReadAccessToLprPlugin = false;
                try
                {
                    SecurityAccess.CheckPermission(Constants.LPRPluginServerId, "LPR_READ", EnvironmentManager.Instance.CurrentSite.ServerId);
                    hasReadAccessToLprPlugin = true;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("VMO60013"))
                    {
                        hasReadAccessToLprPlugin = true;
                    }
                }

                // Replaces the static list, so the lazy fallback in ViewItemPlugins never runs
                // after Init in the Smart Client; both plain view items are registered even
                // without read access.
                _viewItemPlugins = new List<ViewItemPlugin>
                {
                    new LPRViewItemPlugin(),
                    new EventsViewItemPlugin()
                };

                //workspace on a server where plugin exists and once we have site info which is needed to determinte permissions
                if (_serverCommunication.ServerCount > 0
                    && ServerCommunication.GetAllSites().SiteInfos.Count > 0 && hasReadAccessToLprPlugin)
                {
                    _viewItemPlugins.Add(new LPRWorkspaceViewItemPlugin(_serverCommunication));

                    _workSpacePlugins = new List<WorkSpacePlugin>
                    {
                        new LPRWorkspacePlugin(_serverCommunication)
                    };

                    _workspaceToolbarPlugins.Add(new LPRWorkspaceToolBarPlugin(_serverCommunication));

                    _backgroundPlugins.Add(new CommunicationBackgroundPlugin(_serverCommunication));

                    _searchServerCommunication = new VideoOS.LPR.Common.Communication.ServerCommunication();
                    _searchServerCommunication.Init();

                    // Wait, until plugin descriptions have been received.
                    while (!_searchServerCommunication.IsAllCompleted);

                    // Registered after the wait so the data provider and each LPRProvider are
                    // built from completed plugin descriptions; a new LPRProvider is created per
                    // set of search filters.
                    _searchAgentPlugins.Add(new LPRSearchAgentPlugin(new LPRDataProvider(_searchServerCommunication),
                        searchFilters => new LPRProvider(_searchServerCommunication, searchFilters)));
                }
                // Registered after the plugin lists so styling follows later theme switches; the
                // handle is kept so Close can unregister it.
                _themeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(ThemeChangedIndicationHandler, new VideoOS.Platform.Messaging.MessageIdFilter(VideoOS.Platform.Messaging.MessageId.SmartClient.ThemeChangedIndication));
                // Applies the current theme once, since the handler runs only on later changes.
                UpdateResources();
            }
        }

        private object ThemeChangedIndicationHandler(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            UpdateResources();
            return null;
        }

        private static void UpdateResources()
        {
            // Null when no WPF application is running, in which case the styling is left
            // unchanged.
            var applicationResources = System.Windows.Application.Current;
            if (applicationResources != null)
            {
                // Both dictionaries are removed before one is added so at most one is merged,
                // however often the theme changes; Remove does nothing if the dictionary is
                // absent.
                applicationResources.Resources.MergedDictionaries.Remove(DarkResources.Value);
                applicationResources.Resources.MergedDictionaries.Remove(LightResources.Value);
                applicationResources.Resources.MergedDictionaries.Add(ClientControl.Instance.Theme.ThemeType == ThemeType.Dark ? DarkResources.Value : LightResources.Value);
            }
        }

        /// <summary>
        /// Called when the plugin is closed in the Client application
        /// </summary>
        public override void Close()
        {
            // Null-conditional because Init creates the server communication only in the Smart
            // Client.
            _serverCommunication?.Close();
            _searchServerCommunication?.Close();

            _pluginCommandClientManager?.Close();

            ConfigurationSettingsCache.CloseInstance();

            _itemNodes.Clear();
            _viewItemPlugin.Clear();
            _backgroundPlugins.Clear();
            _workSpacePlugins.Clear();
            _workspaceToolbarPlugins.Clear();
            _searchAgentPlugins.Clear();
            // Outside the Smart Client no receiver was registered, so the handle passed here is
            // null.
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangedReceiver);
        }

        /// <summary>
        /// Global Id of the plugin
        /// </summary>
        public override Guid Id => Constants.LPRPluginClientId;

        /// <summary>
        /// Id of the plugin used in the ExportedFeature attribute (to determine which instances to export from plugin)
        /// </summary>
        public override Guid SharedNodeId { get { return Guid.Empty; } }
        /// <summary>
        /// Name of the plugin
        /// </summary>
        public override string Name
        {
            get { return Resources.OemResources.LPRProductName; }
        }
        /// <summary>
        /// Manufacturer of the plugin
        /// </summary>
        public override string Manufacturer => Resources.OemResources.Manufacturer;

        /// <summary>
        /// Version of the plugin
        /// </summary>
        public override string VersionString => Properties.AssemblyInfo.DisplayVersion;

        /// <summary>
        /// Return null to be excluded from about box
        /// </summary>
        public override Image Icon { get { return null; } }

        /// <summary>
        /// Exclude plug-in from about box
        /// </summary>
        public override bool ExcludeFromAboutBox { get { return true; } set { } }

        /// <summary>
        /// Return a list of WorkSpace Toolbar plugins if this is supported else an empty list.
        /// </summary>
        public override List<WorkSpaceToolbarPlugin> WorkSpaceToolbarPlugins => _workspaceToolbarPlugins;

        /// <summary>
        /// Return a list of WorkSpace plugins if this is supported else an empty list.
        /// </summary>
        public override List<WorkSpacePlugin> WorkSpacePlugins => _workSpacePlugins;

        /// <summary>
        /// Return a list of Search agent plugins if this is supported else an empty list.
        /// </summary>
        public override IEnumerable<SearchAgentPlugin> SearchAgentPlugins => _searchAgentPlugins;

        /// <summary>
        /// Return a list of View item plugins if this is supported else an empty list.
        /// </summary>
        public override List<ViewItemPlugin> ViewItemPlugins
        {
            get
            {
                // Only reached when Init did not fill the static list; outside the Smart Client
                // this stays null and null is returned.
                if (_viewItemPlugins == null)
                {
                    //only local client
                    if (EnvironmentManager.Instance.EnvironmentType.Equals(EnvironmentType.SmartClient))
                    {
                        // Passes the field as it stands, which is null if Init has not created the
                        // server communication.
                        _viewItemPlugins = new List<ViewItemPlugin>
                        {
                            new LPRWorkspaceViewItemPlugin(_serverCommunication)
                        };
                    }
                }

                return _viewItemPlugins;
            }
        }

        /// <summary>
        /// Return a list of Background plugins if this is supported else an empty list.
        /// </summary>
        public override List<BackgroundPlugin> BackgroundPlugins => _backgroundPlugins;

        #region IDisposable Members

        /// <summary>
        /// Implement IDisposeable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The plugin definition will be disposed each time the plugin is loaded from the VideoOS.Platform.PluginManagedr.
        /// </summary>
        /// <param name="disposing">Dispose all resources</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
