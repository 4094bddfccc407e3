using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Control showing the hierarchy of servers in the configuration hierarchy
    /// </summary>
    public class ServerTree : TreeBase
    {
        #region Private fields

        private static Image GroupCollapsedIcon;
        private static Image GroupExpandedIcon;
        private static Image FailoverGroupIcon;
        private ServerTreeSupportedServers _supportedTypes;
        private IContainer components;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerTree"/> class.
        /// </summary>
        public ServerTree()
            : base(false, true)
        {
            InitializeComponent();
        }

        #region Public methods

        /// <summary>
        /// Loads the tree with the specified configuration manager.
        /// </summary>
        /// <param name="rootNodeName">Name of the root node.</param>
        /// <param name="configurationManager">The configuration manager.</param>
        /// <param name="supportedTypes">The supported server types for the tree.</param>
        /// <returns><c>true</c> if the tree is loaded.</returns>
        public bool Load(string rootNodeName, VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager, ServerTreeSupportedServers supportedTypes)
        {
            this._supportedTypes = supportedTypes;
            BeginUpdate();

            Nodes.Clear();
            GroupCollapsedIcon = GetImageListBitmap(VideoOS.Administration.WpfControls.IconDefinition.FolderClosed);
            GroupExpandedIcon = GetImageListBitmap(VideoOS.Administration.WpfControls.IconDefinition.FolderOpen);
            FailoverGroupIcon = GetImageListBitmap(VideoOS.Administration.WpfControls.IconDefinition.FailoverServersGroup);
            Override.LabelEdit = DefaultableBoolean.False;
            Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
            Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay;
            Override.SelectionType = SelectType.Extended;
            Override.Sort = SortType.Ascending;
            Override.SortComparer = new TreeSortComparer();

            UltraTreeNode rootNode = new UltraTreeNode();
            try
            {
                rootNode.Text = rootNodeName;
                rootNode.Tag = null;

                Nodes.Add(rootNode);

                FillTree(rootNode, configurationManager);
                rootNode.Expanded = true;
            }
            catch (Exception)
            {
                rootNode.Dispose();
                throw;
            }
            
            EndUpdate();
            return true;
        }
        /// <summary>
        /// Determines whether [has registered server node] [the specified supported servers].
        /// </summary>
        /// <param name="supportedServers">The supported servers.</param>
        /// <returns><c>true</c> if the node has registered server.</returns>
        private static bool HasRegisteredServerNode(ServerTreeSupportedServers supportedServers)
        {
            return supportedServers.HasFlag(ServerTreeSupportedServers.EventServer) ||
                   supportedServers.HasFlag(ServerTreeSupportedServers.LogServer) ||
                   supportedServers.HasFlag(ServerTreeSupportedServers.LicensePlateRecognitionServer) ||
                   supportedServers.HasFlag(ServerTreeSupportedServers.MobileServer) ||
                   supportedServers.HasFlag(ServerTreeSupportedServers.ReportingServer) ||
                   supportedServers.HasFlag(ServerTreeSupportedServers.GatewayService) ||
                   supportedServers.HasFlag(ServerTreeSupportedServers.IncidentManagerService);
        }

        /// <summary>
        /// Adds the management server node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        private void AddManagementServerNode(UltraTreeNode parentNode)
        {
            ManagementServerInfoTree.ServerIcon = GetImageListBitmap(VideoOS.Administration.WpfControls.IconDefinition.Computer);
            ManagementServerInfoTree managementServerInfo =
                new ManagementServerInfoTree(Client.StaticApp.App.VmoClient.ManagementServer.Id,
                    Client.StaticApp.App.VmoClient.ManagementServer.Name);

            parentNode.Nodes.Add(BuildManagementServerNode(managementServerInfo));
        }
        /// <summary>
        /// Adds the recording server node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="configurationManager">The configuration manager.</param>
        private static void AddRecordingServerNode(UltraTreeNode parentNode, VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager)
        {
            ServerGroupInfoTree recorderGroupInfo = new ServerGroupInfoTree(Guid.NewGuid(),Common.Integration.Localization.MapServiceTypeToGroupName(Common.Services.ServiceTypes.ServiceType_RecordingService));
            UltraTreeNode recordingServerGroup = BuildServerGroupNode(recorderGroupInfo);

            foreach (VideoOS.Common.Integration.Configuration.Recorder r in configurationManager.Recorders.Values)
            {
                RecorderInfoTree recorderInfo = new RecorderInfoTree(r);
                recordingServerGroup.Nodes.Add(BuildRecorderServerNode(recorderInfo));
            }

            parentNode.Nodes.Add(recordingServerGroup);
        }
        /// <summary>
        /// Adds the failover server node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        private static void AddFailoverServerNode(UltraTreeNode parentNode)
        {
            UltraTreeNode failoverServerGroup = BuildServerGroupNode(new ServerGroupInfoTree(Guid.NewGuid(), Common.Integration.Localization.MapServiceTypeToString(Common.Services.ServiceTypes.ServiceType_FailoverService)));
            
            var failoverGroupVmoResult = VideoOS.Administration.WpfControls.HandledVmoAccess.Instance.VmoAccess(() => Client.StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups);

            if (failoverGroupVmoResult.Success)
            {
                foreach (VideoOS.Management.VmoClient.FailoverServerGroup failoverServerGroup_ in failoverGroupVmoResult.Result)
                {
                    AddFailoverServerGroupsRecursive(failoverServerGroup, failoverServerGroup_);
                }
            }

            var failoverServerVmoResult = VideoOS.Administration.WpfControls.HandledVmoAccess.Instance.VmoAccess(() => Client.StaticApp.App.VmoClient.ManagementServer.FailoverServers);

            if (failoverServerVmoResult.Success)
            {
                foreach (VideoOS.Management.VmoClient.FailoverServer failoverServer in failoverServerVmoResult.Result)
                {
                    FailoverServerInfoTree failoverServerInfo = new FailoverServerInfoTree(failoverServer);
                    failoverServerGroup.Nodes.Add(BuildFailoverServerNode(failoverServerInfo));
                }
            }

            parentNode.Nodes.Add(failoverServerGroup);
        }

        /// <summary>
        /// Adds the failover server groups recursive.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="serverGroup">The server group.</param>
        private static void AddFailoverServerGroupsRecursive(UltraTreeNode parentNode, VideoOS.Management.VmoClient.FailoverServerGroup serverGroup)
        {
            UltraTreeNode serverGroupNode = BuildFailoverServerGroupNode(new FailoverGroupInfoTree(serverGroup));

            foreach (VideoOS.Management.VmoClient.FailoverServer server in serverGroup.FailoverServers)
            {
                FailoverServerInfoTree failoverServerInfo = new FailoverServerInfoTree(server);
                serverGroupNode.Nodes.Add(BuildFailoverServerNode(failoverServerInfo));
            }

            foreach (VideoOS.Management.VmoClient.FailoverServerGroup failoverServerGroup_ in serverGroup.FailoverServerGroups)
            {
                AddFailoverServerGroupsRecursive(serverGroupNode, failoverServerGroup_);
            }

            parentNode.Nodes.Add(serverGroupNode);
        }

        /// <summary>
        /// Adds the registered server node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="configurationManager">The configuration manager.</param>
        private void AddRegisteredServerNode(UltraTreeNode parentNode, VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager)
        {
            System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.List<VideoOS.Common.Integration.Configuration.RegisteredServer>> registeredGroup = new System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.List<VideoOS.Common.Integration.Configuration.RegisteredServer>>();
            foreach (VideoOS.Common.Integration.Configuration.RegisteredServer service in configurationManager.RegisteredServers)
            {
                if (registeredGroup.ContainsKey(service.Type))
                {
                    registeredGroup[service.Type].Add(service);
                }
                else
                {
                    registeredGroup.Add(service.Type, new System.Collections.Generic.List<VideoOS.Common.Integration.Configuration.RegisteredServer> { service });
                }
            }
            RegisteredServerInfoTree.ServerIcon = GetImageListBitmap(VideoOS.Administration.WpfControls.IconDefinition.Servers);

            foreach (var keyValuePair in registeredGroup)
            {
                if(_supportedTypes.HasFlag(GetServerFlag(keyValuePair.Key)))
                {
                    var groupInfo = new ServerGroupInfoTree(keyValuePair.Key, Common.Integration.Localization.MapServiceTypeToGroupName(keyValuePair.Key));
                    UltraTreeNode serverGroup = BuildServerGroupNode(groupInfo);

                    foreach (VideoOS.Common.Integration.Configuration.RegisteredServer registeredServer in keyValuePair.Value)
                    {
                        serverGroup.Nodes.Add(BuildRegisteredServerNode(new RegisteredServerInfoTree(registeredServer.ID, registeredServer.Name, keyValuePair.Key)));
                    }

                    parentNode.Nodes.Add(serverGroup);
                }
            }
        }
        /// <summary>
        /// Fills the tree.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        /// <param name="configurationManager">The configuration manager.</param>
        private void FillTree(UltraTreeNode rootNode, VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager)
        {
            UltraTreeNode node = BuildAllServerNode(new ServerGroupInfoTree(Common.Integration.Rule.SourceGuid.AnySource, Properties.Forms.TopNodeInTreeAllServers));

            try
            {
                rootNode.Nodes.Add(node);

                if (_supportedTypes.HasFlag(ServerTreeSupportedServers.ManagementServer))
                {
                    AddManagementServerNode(node);
                }

                if (_supportedTypes.HasFlag(ServerTreeSupportedServers.RecordingServer))
                {
                    AddRecordingServerNode(node, configurationManager);
                }
                if (_supportedTypes.HasFlag(ServerTreeSupportedServers.FailoverServer))
                {
                    AddFailoverServerNode(node);
                }

                if (HasRegisteredServerNode(_supportedTypes))
                {
                    AddRegisteredServerNode(node, configurationManager);
                }
            }
            catch (Exception)
            {
                node.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Builds the registered server node.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns>The registered server node.</returns>
        public static UltraTreeNode BuildRegisteredServerNode(RegisteredServerInfoTree info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            UltraTreeNode node = new UltraTreeNode(info.Id.ToString(), info.Name);
            try
            {
                node.LeftImages.Add(info.RenderIcon(null));
                node.Tag = info;
                node.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
                return node;
            }
            catch (Exception)
            {
                node.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Creates the recorder server node.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns>The recorder server node.</returns>
        public static UltraTreeNode BuildRecorderServerNode(RecorderInfoTree info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            UltraTreeNode node = new UltraTreeNode(info.Recorder.ID.ToString(), info.Recorder.Name);
            try
            {
                node.LeftImages.Add(info.RenderIcon(null));
                node.Tag = info;
                node.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
                return node;
            }
            catch (Exception)
            {
                node.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Creates the failover server node.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns>The failover server node.</returns>
        public static UltraTreeNode BuildFailoverServerNode(FailoverServerInfoTree info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            UltraTreeNode node = new UltraTreeNode(info.FailoverServer.Id.ToString(), info.FailoverServer.Name);
            try
            {
                node.LeftImages.Add(info.RenderIcon(null));
                node.Tag = info;
                node.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
                return node;
            }
            catch (Exception)
            {
                node.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Creates the failover server group node.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns>The failover server node.</returns>
        public static UltraTreeNode BuildFailoverServerGroupNode(FailoverGroupInfoTree info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            UltraTreeNode node = new UltraTreeNode(info.FailoverGroup.Id.ToString(), info.FailoverGroup.Name);
            try
            {
                FailoverGroupInfoTree.ExpandedIcon = FailoverGroupIcon as Bitmap;
                FailoverGroupInfoTree.CollapsedIcon = FailoverGroupIcon as Bitmap;
                node.LeftImages.Add(info.RenderIcon(false));
                node.Tag = info;
                node.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
                return node;
            }
            catch (Exception)
            {
                node.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Creates the management server item.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns>The management server node.</returns>
        public static UltraTreeNode BuildManagementServerNode(ManagementServerInfoTree info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            UltraTreeNode node = new UltraTreeNode(info.Id.ToString(), info.Name);
            try
            {
                node.LeftImages.Add(info.RenderIcon(null));
                node.Tag = info;
                node.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
                return node;
            }
            catch (Exception)
            {
                node.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Creates the all node.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns>The node.</returns>
        public static UltraTreeNode BuildAllServerNode(ServerGroupInfoTree info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            UltraTreeNode node = new UltraTreeNode(info.Id.ToString(), info.Name);

            try
            {
                node.Tag = info;
                node.Override.NodeAppearance.Image = GroupCollapsedIcon;
                node.Override.ExpandedNodeAppearance.Image = GroupExpandedIcon;
                return node;
            }
            catch (Exception)
            {
                node.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Creates the server group node.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns>The node.</returns>
        private static UltraTreeNode BuildServerGroupNode(ServerGroupInfoTree info)
        {
            UltraTreeNode node = new UltraTreeNode(info.Id.ToString(), info.Name);
            try
            {
                node.Tag = info;
                node.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
                node.Override.NodeAppearance.Image = GroupCollapsedIcon;
                node.Override.ExpandedNodeAppearance.Image = GroupExpandedIcon;
                return node;
            }
            catch (Exception)
            {
                node.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Gets the server flag.
        /// </summary>
        /// <param name="serverType">The server type.</param>
        /// <returns>The server flag.</returns>
        private static ServerTreeSupportedServers GetServerFlag(Guid serverType)
        {
            if (serverType == Common.Services.ServiceTypes.ServiceType_LicensePlateRecognitionService)
            {
                return ServerTreeSupportedServers.LicensePlateRecognitionServer;
            }

            if (serverType == Common.Services.ServiceTypes.ServiceType_EventServerService)
            {
                return ServerTreeSupportedServers.EventServer;
            }

            if (serverType == Common.Services.ServiceTypes.ServiceType_LogService)
            {
                return ServerTreeSupportedServers.LogServer;
            }

            if (serverType == Common.Services.ServiceTypes.ServiceType_MobileService)
            {
                return ServerTreeSupportedServers.MobileServer;
            }

            if (serverType == Common.Services.ServiceTypes.ServiceType_ReportService)
            {
                return ServerTreeSupportedServers.ReportingServer;
            }

            if (serverType == Common.Services.ServiceTypes.ServiceType_GatewayService)
            {
                return ServerTreeSupportedServers.GatewayService;
            }

            if (serverType == Common.Services.ServiceTypes.ServiceType_IncidentManagerService)
            {
                return ServerTreeSupportedServers.IncidentManagerService;
            }

            return ServerTreeSupportedServers.None;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // ServerTree
            // 
            this.FullRowSelect = true;
            this.HideSelection = false;
            this.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #endregion

    }
}
