/*
 * Defines the LPR client plugin for the VideoOS platform. When it runs in the Smart Client, it
 * creates one shared ServerCommunication and hands it to the view item, workspace, toolbar and
 * background plugins it exposes. Init must run before the plugin lists are read, because Init
 * fills them. In other environments only the two command client managers are created, and the
 * lists stay empty. Close shuts down the communication and the managers, closes the configuration
 * settings cache and empties the lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.LPRWorkspace;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;

namespace VideoOS.LPR.Plugin
{
    /// <summary>
    /// Plugin definition for the LPR client plugin
    /// </summary>
    public class LPRPluginClientDefinition : PluginDefinition, IDisposable
    {
        /// <summary>
        /// Overwritten by every constructor call, so it refers to the most recently created
        /// definition.
        /// </summary>
        private static LPRPluginClientDefinition _instance;
        /// <summary>
        /// Static and filled lazily, unlike the instance lists, so it is shared across instances
        /// and Close leaves it as it is.
        /// </summary>
        private static List<ViewItemPlugin> _viewItemPlugins = null;
        private readonly List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        private readonly List<ViewItemPlugin> _viewItemPlugin = new List<ViewItemPlugin>();
        private readonly List<ItemNode> _itemNodes = new List<ItemNode>();
        private PluginCommandClientManager _pluginCommandClientManager;
        private ServerCommandClientManager _serverCommandClientManager;
        private ServerCommunication _serverCommunication;
        private readonly List<WorkSpaceToolbarPlugin> _workspaceToolbarPlugins = new List<WorkSpaceToolbarPlugin>();
        /// <summary>
        /// Not readonly, because Init replaces it with a one-element list when at least one site is
        /// reported.
        /// </summary>
        private List<WorkSpacePlugin> _workSpacePlugins = new List<WorkSpacePlugin>();

        public LPRPluginClientDefinition()
        {
            _instance = this;
        }

        /// <summary>
        /// Sets up PluginCommandClientManager and ServerCommandClientManager for use. 
        /// </summary>
        public override void Init()
        {
            _pluginCommandClientManager = new PluginCommandClientManager();
            _serverCommandClientManager = new ServerCommandClientManager();

            // Everything that needs the server connection is created only inside the Smart Client.
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient)
            {
                _serverCommunication = new ServerCommunication();
                // The connection is initialized before it is passed to any plugin, so each plugin
                // receives an instance that is already set up.
                _serverCommunication.Init();

                _viewItemPlugins = new List<ViewItemPlugin> { new LPRWorkspaceViewItemPlugin(_serverCommunication) };
                // The workspace is offered only when at least one site is known; with zero sites
                // the list stays the empty one from the field initializer.
                if (ServerCommunication.GetAllSites().SiteInfos.Count > 0)
                    _workSpacePlugins = new List<WorkSpacePlugin> { new LPRWorkspacePlugin(_serverCommunication) };
                _workspaceToolbarPlugins.Add(new LPRWorkspaceToolBarPlugin(_serverCommunication));
                _backgroundPlugins.Add(new CommunicationBackgroundPlugin(_serverCommunication));
            }
        }

        /// <summary>
        /// Method to close PluginCommandClientManager, ServerCommandClientManager, ServerCommunication, and ConfigurationSettingsCache.
        /// </summary>
        public override void Close()
        {
            // Each component is null-checked because Init may not have run, and
            // _serverCommunication is set only in the Smart Client.
            if (_serverCommunication != null)
                _serverCommunication.Close();
            if (_pluginCommandClientManager != null)
                _pluginCommandClientManager.Close();
            if (_serverCommandClientManager != null)
                _serverCommandClientManager.Close();
            // The configuration cache is closed in every environment.
            ConfigurationSettingsCache.CloseInstance();
            _itemNodes.Clear();
            _viewItemPlugin.Clear();
            _backgroundPlugins.Clear();
            // After this runs, the list properties return empty lists, except ViewItemPlugins,
            // whose static list is left unchanged.
            _workSpacePlugins.Clear();
            _workspaceToolbarPlugins.Clear();
        }

        /// <summary>
        /// Unique identifier of the plugin.
        /// </summary>
        public override Guid Id
        {
            get
            {
                return Constants.LPRPluginClientId;
            }
        }

        public override Guid SharedNodeId
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Name of Plugin
        /// </summary>
        public override string Name
        {
            get { return "MeltaLio License Plate Recognition"; }
        }

        /// <summary>
        /// Manufacturer of Plugin 
        /// </summary>
        public override string Manufacturer
        {
            get { return "Example Vision Ltd"; }
        }

        /// <summary>
        /// Version number of Plugin
        /// </summary>
        public override string VersionString
        {
            get { return VideoOS.Configuration.ProductInfo.ProductVersion; }
        }

        /// <summary>
        /// Plugin's icon
        /// </summary>
        public override Image Icon
        {
            get { return null; }
        }

        public override List<WorkSpaceToolbarPlugin> WorkSpaceToolbarPlugins
        {
            get { return _workspaceToolbarPlugins; }
        }

        public override List<WorkSpacePlugin> WorkSpacePlugins
        {
            get { return _workSpacePlugins; }
        }

        public override List<ViewItemPlugin> ViewItemPlugins
        {
            get
            {
                // This is a fallback for when the list is read before Init. It wraps whatever
                // _serverCommunication holds at that moment. Outside the Smart Client with no
                // earlier list it returns null.
                if (_viewItemPlugins == null && EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient)
                    _viewItemPlugins = new List<ViewItemPlugin> { new LPRWorkspaceViewItemPlugin(_serverCommunication) };
                return _viewItemPlugins;
            }
        }

        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get { return _backgroundPlugins; }
        }

        public void Dispose()
        {
            // Follows the standard dispose pattern; the actual shutdown of components happens in
            // Close.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Override point for subclasses; it releases nothing here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
