/*
 * Shows the master server and its slave servers as a tree, explains the selected server's error,
 * and lets the user reload that server's configuration. InitTree builds a single root from the
 * master server info, and the expansion handler supplies slave nodes on demand; both use AddNode,
 * which reselects the node whose Id matches _selectedServerId. A reload queues
 * LoadConfigurationThread on the thread pool while a modal progress window is shown. The worker
 * posts LoadConfigurationEnded to the dispatcher, which closes that window and rebuilds the tree.
 * Close detaches handlers and, if any reload produced a configuration, reloads the application
 * views.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ServerInformation;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Notification.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.RemoteClient.Application.Managers.Theme;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Notification
{
    /// <summary>
    /// A control that displays the current software version, and status for a 
    /// system and its subsystems.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "In order to fix DTS 23420 dispose had to be removed. See the use of _progressFrm for more info.")]
    public partial class StatusControl : UserControl
    {
        private IControllerManager _controllerManager;
        private NotificationTreeView _notificationTreeView;
        private LoadAndGrowTreeView _growingTree;
        /// <summary>
        /// Id of the last server selected in the tree. InitTree and the expansion handler compare
        /// node Ids against it, so the selection survives a rebuild.
        /// </summary>
        private Guid _selectedServerId = new Guid();

        #region TreeIcons
        /// <summary>
        /// Static, yet every constructor reassigns them from the tree's resources. The as-casts
        /// yield null if a resource is missing or is not a BitmapImage, and that null is then
        /// passed on to SetNodeImage.
        /// </summary>
        private static ImageSource TreeImageServerConnected;
        private static ImageSource TreeImageServerDisconnected;
        #endregion

        private IServerInfo _serverInfo;
        /// <summary>
        /// Non-null only while a reload is running. btnReloadServer_Click checks it, so a second
        /// reload cannot start until LoadConfigurationEnded clears it.
        /// </summary>
        private ReloadingConfigurationProgress _progressFrm;
        /// <summary>
        /// Written on a thread-pool thread and read on the UI thread in Close, hence volatile.
        /// Nothing in this class sets it back to false once it is true.
        /// </summary>
        private volatile bool _configurationWasLoaded = false;

        #region Init and load

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="controllerManager">IController Manager.</param>
        public StatusControl(IControllerManager controllerManager)
            : base()
        {
            InitializeComponent();
            _controllerManager = controllerManager;
            // The tree root is always built from the master server info. It is captured here and
            // refreshed only when system information changes.
            _serverInfo = _controllerManager.ServerCommandController.MasterServerInfo;

            _controllerManager.ThemeController.AddWpfControl(this, false);

            // Init the growing tree
            _notificationTreeView = new NotificationTreeView();
            notificationTree.Children.Add(_notificationTreeView);
            _growingTree = _notificationTreeView.GrowingTreeView;
            // The synchronous expansion event is how child nodes are supplied: the handler's
            // returned list becomes the expanded item's children.
            _growingTree.ItemHasBeenExpandedSynchronousEvent += new LoadAndGrowTreeView.ItemHasBeenExpandedHandler(_growingTree_ItemHasBeenExpandedSynchronousEvent);
            _growingTree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(_growingTree_SelectedItemChanged);

            TreeImageServerConnected = _growingTree.TryFindResource("ScTreeServerSiteImage") as BitmapImage;
            TreeImageServerDisconnected = _growingTree.TryFindResource("ScTreeServerSiteErrorImage") as BitmapImage;

            _controllerManager.ApplicationController.SystemInformationChangedEvent += new EventHandler<VideoOS.RemoteClient.Application.Controllers.SystemInformationChangeEventArgs>(ApplicationController_SystemInformationChangedEvent);

            lblError.Text = resources.Strings.NoError;

            // Runs after the image resources are looked up, so the root node gets its image.
            InitTree();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Re-reads the master server info and rebuilds the whole tree whenever the application
        /// reports changed system information.
        /// </summary>
        void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            _serverInfo = _controllerManager.ServerCommandController.MasterServerInfo;
            InitTree();
        }

        void _growingTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The panel is disabled and the message reset first. Every early exit therefore leaves
            // the panel disabled with the no-error text: no selection, a non-Guid identifier, an
            // unknown server, or the master server.
            statusPanel.IsEnabled = false;

            lblError.Text = resources.Strings.NoError;

            NotificationTreeViewItemData treeItem = _growingTree.SelectedItem as NotificationTreeViewItemData;
            if (treeItem != null && treeItem.Identifier is Guid)
            {
                Guid serverId = (Guid)treeItem.Identifier;

                IServerInfo serverInfo = _controllerManager.ServerCommandController.GetServerInfo(serverId);
                if (serverInfo != null)
                {
                    _selectedServerId = serverInfo.Id;

                    // _selectedServerId is stored before this return, so the master node stays
                    // selected after a rebuild even though its panel stays disabled.
                    if (serverInfo.Id == _controllerManager.ServerCommandController.MasterServerInfo.Id)
                        return; //Don't show the detailed status info for the master site

                    statusPanel.IsEnabled = true;
                    btnReloadServer.IsEnabled = true;

                    // Each listed error shows its message with the panel and reload button
                    // enabled, except the four authorization errors, which disable reload. For
                    // example, MaximumClientReached shows its text with reload enabled, while
                    // AuthorizationFailedNotAccepted shows its text with reload disabled.
                    switch (serverInfo.Error)
                    {
                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.AuthorizationFailedNotAccepted:
                            lblError.Text = resources.Strings.AuthorizationFailedNotAccepted;
                            btnReloadServer.IsEnabled = false;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.DualAuthorizerNoCredentials:
                            lblError.Text = resources.Strings.AuthorizationFailedNoCredentials;
                            btnReloadServer.IsEnabled = false;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.DualAuthorizerNotMemberOfAuthorizerRole:
                            lblError.Text = resources.Strings.AuthorizationFailedNotMember;
                            btnReloadServer.IsEnabled = false;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.AuthorizationFailedNotAuthorized:
                            lblError.Text = resources.Strings.AuthorizationFailedNotMember;
                            btnReloadServer.IsEnabled = false;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.MasterSlaveNotSupported:
                            lblError.Text = resources.Strings.ServerNotSupported;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.MasterServerIsMulticastSender:
                            lblError.Text = resources.Strings.ServerNotSupported;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.MaximumClientReached:
                            lblError.Text = resources.Strings.MaximumClientReached;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.NoServerFound:
                            lblError.Text = resources.Strings.NoServerFound;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.ServerNotConfiguredAsMulticastMember:
                            lblError.Text = resources.Strings.ServerNotSupported;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.UnauthorizedAccess:
                            lblError.Text = resources.Strings.UnauthorizedAccess;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.UnauthorizedAccessDueToTimeProfile:
                            lblError.Text = resources.Strings.UnauthorizedAccessDueToTimeProfile;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.VMOConnectFailed:
                            lblError.Text = resources.Strings.VMOConnectFailed;
                            break;

                        case VideoOS.Shared.ServerAPI.ServerInfo.ErrorTypes.Unknown:
                            lblError.Text = resources.Strings.Unknown;
                            break;

                        // Any value not listed above, including no error, shows the no-error text
                        // and disables both the panel and reload.
                        default:
                            lblError.Text = resources.Strings.NoError;
                            btnReloadServer.IsEnabled = false;
                            statusPanel.IsEnabled = false;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Insert server items from the servertree when the node is expanded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        List<TreeViewItemData> _growingTree_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            // Stays empty, giving the expanded item no children, when args or its data are null,
            // the identifier is not a Guid, or the server is unknown.
            List<TreeViewItemData> subNodes = new List<TreeViewItemData>();
            if (args != null && args.Data != null)
            {
                TreeViewItemData parentItem = args.Data;

                if (parentItem.Identifier is Guid)
                {
                    Guid serverId = (Guid)parentItem.Identifier;

                    IServerInfo serverInfo = _controllerManager.ServerCommandController.GetServerInfo(serverId);
                    if (serverInfo != null)
                    {
                        //Add sub items
                        foreach (IServerInfo slaveInfo in serverInfo.Slaves)
                        {
                            ImageSource image;
                            if (slaveInfo.HasConfiguration)
                            {
                                image = TreeImageServerConnected;
                            }
                            else
                            {
                                image = TreeImageServerDisconnected;
                            }

                            // Each slave is shown with the connected image and tooltip only if it
                            // has a configuration. It gets an expand option only if it has slaves
                            // of its own, and it is selected when its Id matches the last selected
                            // server.
                            AddNode(slaveInfo.Id, slaveInfo.Name, slaveInfo.Slaves.Count > 0, image, parentItem, subNodes, slaveInfo.HasConfiguration, 
                                (slaveInfo.Id == _selectedServerId));
                        }
                    }
                }
            }

            return subNodes;
        }

        void btnReloadServer_Click(object sender, RoutedEventArgs e)
        {
            // The panel stays disabled until the selection handler runs again and re-enables it
            // for a server with a listed error.
            statusPanel.IsEnabled = false;
            NotificationTreeViewItemData nodeData = _growingTree.SelectedItem as NotificationTreeViewItemData;
            if (nodeData != null && nodeData.Identifier is Guid)
            {
                Guid serverId = (Guid)nodeData.Identifier;

                IServerInfo serverInfo = _controllerManager.ServerCommandController.GetServerInfo(serverId);
                if (serverInfo != null)
                {
                    // _progressFrm is assigned before the work item is queued, so
                    // LoadConfigurationEnded always finds it. ShowDialog blocks this handler, but
                    // the dialog's message loop still runs the dispatcher callback that closes it.
                    if (_progressFrm == null)
                    {
                        _progressFrm = new ReloadingConfigurationProgress();
                        ThreadPool.QueueUserWorkItem(LoadConfigurationThread, serverInfo.Id);
                        _progressFrm.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Called by the owning window while it closes. It detaches from the expansion event and
        /// the system information event.
        /// </summary>
        public void Close()
        {
            _growingTree.ItemHasBeenExpandedSynchronousEvent -= new LoadAndGrowTreeView.ItemHasBeenExpandedHandler(_growingTree_ItemHasBeenExpandedSynchronousEvent);
            _controllerManager.ApplicationController.SystemInformationChangedEvent -= new EventHandler<VideoOS.RemoteClient.Application.Controllers.SystemInformationChangeEventArgs>(ApplicationController_SystemInformationChangedEvent);

            // Views are reloaded only if at least one reload during this control's lifetime left
            // the server with a configuration.
            if (_configurationWasLoaded)
            {
                ApplicationController controller = (ApplicationController)Application.ControllerManager.ApplicationController;
                controller.ReloadView();
                Application.ControllerManager.MultiWindowController.ReloadView();
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Matches LoadConfigurationEnded's signature so that method can be passed to
        /// Dispatcher.BeginInvoke.
        /// </summary>
        delegate void LoadConfigurationEndedHandler();

        /// <summary>
        /// Thread for ReloadConfiguration
        /// </summary>
        /// <param name="id">The id to load the configuration for</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch all exceptions.")]
        private void LoadConfigurationThread(object id)
        {
            // Any exception from the load is caught and discarded. The finally block still posts
            // LoadConfigurationEnded, so the progress window closes even when loading fails or the
            // id is not a Guid.
            try
            {
                if (id is Guid)
                {
                    Guid serverId = (Guid)id;

                    // Blocks this worker thread until the asynchronous load completes. Because it
                    // runs on the thread pool, the UI thread stays free to run the progress
                    // dialog.
                    _controllerManager.ServerCommandController.LoadSingleConfigurationAsync(serverId, System.Threading.CancellationToken.None).GetAwaiter().GetResult();

                    IServerInfo info = _controllerManager.ServerCommandController.GetServerInfo(serverId);
                    // Success is judged by the refreshed server info having a configuration, not
                    // merely by the load call returning.
                    if (info != null && info.HasConfiguration)
                    {
                        _configurationWasLoaded = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // BeginInvoke posts asynchronously to the UI thread, where the progress window and
                // the tree may be touched.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new LoadConfigurationEndedHandler(LoadConfigurationEnded));
            }
        }

        /// <summary>
        /// Use the correct unlocking thread if progressbox is enabled
        /// </summary>
        private void LoadConfigurationEnded()
        {
            // Nulling the field after closing lets the next reload button click start a new
            // reload.
            if (_progressFrm != null)
            {
                _progressFrm.Close();
                _progressFrm = null;
            }

            // Rebuilds from _serverInfo, so node images and tooltips reflect each server's
            // HasConfiguration after the reload.
            InitTree();
        }

        /// <summary>
        /// Initialize the tree view
        /// </summary>
        private void InitTree()
        {
            if (_growingTree != null)
            {
                List<TreeViewItemData> nodes = new List<TreeViewItemData>();

                // Cleared first so the old items are dropped. If _serverInfo is null the tree is
                // left empty.
                _growingTree.ItemsSource = null;

                if (_serverInfo != null)
                {
                    ImageSource image;
                    if (_serverInfo.HasConfiguration)
                    {
                        image = TreeImageServerConnected;
                    }
                    else
                    {
                        image = TreeImageServerDisconnected;
                    }

                    // The master is the only root node and has no parent; its slaves arrive
                    // through the expansion handler.
                    AddNode(_serverInfo.Id, _serverInfo.Name, _serverInfo.Slaves.Count > 0, image, null, nodes, _serverInfo.HasConfiguration, _serverInfo.Id == _selectedServerId);

                    _growingTree.ItemsSource = nodes;
                }
            }
        }

        private static void AddNode(object identifier, string nodeText, bool hasPossibleSubitems, ImageSource nodeImage, TreeViewItemData parent, List<TreeViewItemData> addNodeToThisCollection, bool isConnected, bool isSelected)
        {
            NotificationTreeViewItemData node = new NotificationTreeViewItemData(identifier, nodeText, hasPossibleSubitems, parent);
            // Every node is created expanded, and it is selected only when the caller matched it
            // against the last selected server.
            node.IsExpanded = true;
            node.IsSelected = isSelected;

            // Both callers pass HasConfiguration as isConnected, so the tooltip reports a
            // connected server exactly when its configuration is loaded.
            if (isConnected)
            {
                node.ToolTip = resources.Strings.ConnectedServer;
            }
            else
            {
                node.ToolTip = resources.Strings.NotConnectedServer;
            }

            // The image is attached to the node data through TreeViewProperties rather than stored
            // on the node, and the node is then appended to the caller's list.
            TreeViewProperties.SetNodeImage(node, nodeImage);
            addNodeToThisCollection.Add(node);
        }
        #endregion
    }
}
