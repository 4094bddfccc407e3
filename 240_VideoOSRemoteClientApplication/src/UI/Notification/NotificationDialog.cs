/*
 * Shows the master server and its slave servers as a tree, reports the connection error of a
 * selected slave, and lets the user reload that slave's configuration. The constructor hosts WPF
 * controls in ElementHosts, reads the master server info, and InitTree builds the single root
 * node. When a node expands, the tree's synchronous expand handler returns one child node per
 * slave. Selecting a node maps its error to a message and enables the reload button. A reload runs
 * on the thread pool and posts back to the UI thread, which closes the progress dialog and
 * rebuilds the tree. _selectedServerId restores the selection across rebuilds, and
 * _configurationWasLoaded decides in OnClosed whether the application views are reloaded.
 */
using System;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using resources = VideoOS.RemoteClient.Application.UI.Notification.resources;

namespace VideoOS.RemoteClient.Application.UI.Notification
{
    public class NotificationDialog : Form
    {
        #region Private fields

        /// <summary>
        /// Static, so every instance shares them, and each constructor reassigns them from the
        /// tree's resources. The `as BitmapImage` cast leaves them null if a resource is missing or
        /// is not a BitmapImage.
        /// </summary>
        private static System.Windows.Media.ImageSource TreeImageServerConnected;
        private static System.Windows.Media.ImageSource TreeImageServerDisconnected;

        private ControllerManager _controllerManager;
        private NotificationTreeView _notificationTreeView;
        private VideoOS.UI.Common.WPF.LoadAndGrowTreeView.LoadAndGrowTreeView _growingTree;

        /// <summary>
        /// Master server info. It is refreshed when system information changes, and InitTree reads
        /// it to build the root node.
        /// </summary>
        private Shared.ServerAPI.IServerInfo _serverInfo;
        private System.Windows.Controls.ListBox _listBox;

        /// <summary>
        /// Progress dialog shown modally during a reload. While it is non-null,
        /// btnReloadServer_Click will not start another load; LoadConfigurationEnded closes it and
        /// clears it.
        /// </summary>
        private Common.ReloadingConfigurationProgress _progressFrm;
        /// <summary>
        /// Written by the thread-pool worker and read on the UI thread in OnClosed. It is never
        /// reset, so one successful reload while the dialog is open makes closing reload the views.
        /// </summary>
        private volatile bool _configurationWasLoaded;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _btnOK;
        private System.Windows.Forms.Panel _notificationDialogComponentPanel;
        private System.Windows.Forms.Button _btnHelp;
        private System.Windows.Forms.Integration.ElementHost _elementHostNotification;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private System.Windows.Forms.Button btnReloadServer;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Panel statusPanel;

        /// <summary>
        /// Id of the last server selected in the tree. InitTree and the expand handler pass it to
        /// AddNode so the selection survives a rebuild. It stays Guid.Empty until a server node is
        /// selected.
        /// </summary>
        private Guid _selectedServerId = Guid.Empty;

        #endregion


        #region Constructor etc

        /// <summary>
        /// Only constructor
        /// </summary>
        public NotificationDialog(ControllerManager controllerManager)
        {
            InitializeComponent();

            _listBox = new System.Windows.Controls.ListBox();

            // Ask controller for wpf controltheme
            controllerManager.ThemeController.AddWpfControl(_listBox, true);
            // The item container style is bound by resource key, so it is resolved from the
            // resources available to the list box.
            _listBox.SetResourceReference(System.Windows.Controls.ItemsControl.ItemContainerStyleProperty, "ScOptionsDialogListBoxItem");

            //set the resources for the panes
            elementHost1.Child = _listBox;

            // Restores the saved window size. It reads state through the global
            // Application.ControllerManager, not the constructor argument.
            LoadWindowStates();

            _controllerManager = controllerManager;
            _serverInfo = _controllerManager.ServerCommandController.MasterServerInfo;
            _notificationTreeView = new NotificationTreeView();
            controllerManager.ThemeController.AddWpfControl(_notificationTreeView, false);

            _elementHostNotification.Child = _notificationTreeView;
            _growingTree = _notificationTreeView.GrowingTreeView;
            // The tree asks for children synchronously when a node expands; the handler's returned
            // list becomes that node's children.
            _growingTree.ItemHasBeenExpandedSynchronousEvent += _growingTree_ItemHasBeenExpandedSynchronousEvent;
            _growingTree.SelectedItemChanged += _growingTree_SelectedItemChanged;

            // Icons are looked up by key on the tree after it is registered with the theme
            // controller.
            TreeImageServerConnected = _growingTree.TryFindResource("ScTreeServerSiteImage") as System.Windows.Media.Imaging.BitmapImage;
            TreeImageServerDisconnected = _growingTree.TryFindResource("ScTreeServerSiteErrorImage") as System.Windows.Media.Imaging.BitmapImage;

            // A single selected entry is the only item in the left-hand list.
            System.Windows.Controls.ListViewItem item = new System.Windows.Controls.ListViewItem();
            item.Content = resources.Strings.SystemInformation;
            item.IsEnabled = true;
            item.IsSelected = true;
            _listBox.Items.Add(item);

            // Unsubscribed again in both FormClosing and Dispose.
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;

            lblError.Text = VideoOS.RemoteClient.Application.UI.Notification.resources.Strings.NoError;

            //load the tree.
            InitTree();
        }



        /// <summary>
        /// Starts by disabling the status panel and clearing the error text, so an invalid or
        /// non-server selection leaves both in that state. For a server node with a Guid
        /// identifier, it records the id and then shows that server's error. For example, a slave
        /// whose Error is MaximumClientReached shows that message with the reload button enabled.
        /// </summary>
        private void _growingTree_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {

            statusPanel.Enabled = false;

            lblError.Text = VideoOS.RemoteClient.Application.UI.Notification.resources.Strings.NoError;
            var selectedItem = _growingTree.SelectedItem as NotificationTreeViewItemData;
            if (selectedItem != null && selectedItem.Identifier is Guid)
            {
                var serverId = (Guid)selectedItem.Identifier;
                VideoOS.Shared.ServerAPI.IServerInfo serverInfo = _controllerManager.ServerCommandController.GetServerInfo(serverId);

                if (serverInfo != null)
                {
                    _selectedServerId = serverInfo.Id;

                    // The master server is remembered as selected, but its status panel stays
                    // disabled, so it cannot be reloaded from here.
                    if (serverInfo.Id == _controllerManager.ServerCommandController.MasterServerInfo.Id)
                    {
                        return;
                    }

                    statusPanel.Enabled = true;
                    btnReloadServer.Enabled = true;
                    switch (serverInfo.Error)
                    {
                        // ConfigurationNotSupported, ConfigurationUpgradeFailed and
                        // ProductNotSupported all show the same ServerNotSupported text.
                        case Shared.ServerAPI.ServerInfo.ErrorTypes.ConfigurationNotSupported:
                            lblError.Text = resources.Strings.ServerNotSupported;
                            break;
                        case Shared.ServerAPI.ServerInfo.ErrorTypes.ConfigurationUpgradeFailed:
                            lblError.Text = resources.Strings.ServerNotSupported;
                            break;
                        case Shared.ServerAPI.ServerInfo.ErrorTypes.MaximumClientReached:
                            lblError.Text = resources.Strings.MaximumClientReached;
                            break;
                        case Shared.ServerAPI.ServerInfo.ErrorTypes.NoServerFound:
                            lblError.Text = resources.Strings.NoServerFound;
                            break;
                        case Shared.ServerAPI.ServerInfo.ErrorTypes.ProductNotSupported:
                            lblError.Text = resources.Strings.ServerNotSupported;
                            break;
                        case Shared.ServerAPI.ServerInfo.ErrorTypes.UnauthorizedAccess:
                            lblError.Text = resources.Strings.UnauthorizedAccess;
                            break;
                        case Shared.ServerAPI.ServerInfo.ErrorTypes.UnauthorizedAccessDueToTimeProfile:
                            lblError.Text = resources.Strings.UnauthorizedAccessDueToTimeProfile;
                            break;
                        case Shared.ServerAPI.ServerInfo.ErrorTypes.VMOConnectFailed:
                            lblError.Text = resources.Strings.VMOConnectFailed;
                            break;
                        case Shared.ServerAPI.ServerInfo.ErrorTypes.Unknown:
                            lblError.Text = resources.Strings.Unknown;
                            break;
                        // Any error value not listed above counts as no error, and reload is
                        // disabled again.
                        default:
                            lblError.Text = resources.Strings.NoError;
                            btnReloadServer.Enabled = false;
                            statusPanel.Enabled = false;
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Re-reads the master server info and rebuilds the whole tree, so expanded children are
        /// requested again from the expand handler.
        /// </summary>
        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            _serverInfo = _controllerManager.ServerCommandController.MasterServerInfo;
            InitTree();
        }
        #endregion

        #region when the tree is expanded this method add new items.
        /// <summary>
        /// Resolves the expanded node's Guid to a server and adds one node per slave. Each node is
        /// marked as expandable only if that slave has slaves of its own. It returns an empty list
        /// when args or data is null, the identifier is not a Guid, or the server is not found.
        /// </summary>
        private System.Collections.Generic.List<VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData> _growingTree_ItemHasBeenExpandedSynchronousEvent(object sender, VideoOS.UI.Common.WPF.LoadAndGrowTreeView.ItemHasBeenExpandedSynchronousArgs args)
        {
            var addNodeToThisCollection = new System.Collections.Generic.List<VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData>();

            if ((args != null) && (args.Data != null))
            {
                VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData parentNode = args.Data;
                if (parentNode.Identifier is Guid)
                {
                    var serverId = (Guid)parentNode.Identifier;
                    VideoOS.Shared.ServerAPI.IServerInfo serverInfo = _controllerManager.ServerCommandController.GetServerInfo(serverId);

                    if (serverInfo != null)
                    {
                        System.Windows.Media.ImageSource wpfIcon;
                        foreach (VideoOS.Shared.ServerAPI.IServerInfo slave in serverInfo.Slaves)
                        {
                            // A slave with a configuration gets the connected icon, and the same
                            // flag drives the tooltip inside AddNode.
                            if (slave.HasConfiguration)
                                wpfIcon = TreeImageServerConnected;
                            else
                                wpfIcon = TreeImageServerDisconnected;

                            AddNode(slave.Id, slave.Name, slave.Slaves.Count > 0, wpfIcon, parentNode, addNodeToThisCollection, slave.HasConfiguration, slave.Id == _selectedServerId);
                        }
                    }
                }
            }

            return addNodeToThisCollection;
        }
        #endregion

        #region Events (button click)
        private void _btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// User opened help with 'F1' button or '?' button and selected this dialog.
        /// </summary>
        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HandleHelp();
            hlpevent.Handled = true;
        }

        /// <summary>
        /// User pressed on the Help button 
        /// </summary>
        private void _btnHelp_Click(object sender, EventArgs e)
        {
            HandleHelp();
        }

        /// <summary>
        ///  open help dialog    
        /// </summary>
        private void HandleHelp()
        {
            // Opens help for this dialog in the currently selected language.
            VideoOS.UI.Common.Forms.OnlineHelp.ShowHelp(688, this, VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedLanguage.Name);

        }

        #endregion

        #region Window states

        /// <summary>
        /// Applies the saved size only when both width and height are non-zero; otherwise the size
        /// from the designer resources stays.
        /// </summary>
        private void LoadWindowStates()
        {
            VideoOS.RemoteClient.Application.Data.States.DialogState dialogState = Application.ControllerManager.ApplicationController.StateManager.GetState(VideoOS.RemoteClient.Application.Data.States.StateTypes.NotificationDialogState) as VideoOS.RemoteClient.Application.Data.States.DialogState;
            if ((dialogState != null) && (dialogState.WindowSize.Height != 0) && (dialogState.WindowSize.Width != 0))
            {
                Width = (int)dialogState.WindowSize.Width;
                Height = (int)dialogState.WindowSize.Height;
            }
        }

        /// <summary>
        /// Always copies the current size into the state object. With allowSaving true it is stored
        /// as a change (on closing); with false it is marked as not dirty (on shown), so the
        /// initial size does not count as a change.
        /// </summary>
        private void SaveStates(bool allowSaving)
        {
            var stateManager = Application.ControllerManager.ApplicationController.StateManager;
            Data.States.DialogState dialogState = stateManager.GetState(Data.States.StateTypes.NotificationDialogState) as Data.States.DialogState;
            if (dialogState != null)
            {
                dialogState.WindowSize = new System.Windows.Size(Size.Width, Size.Height);

                if (allowSaving)
                {
                    stateManager.SetState(dialogState);
                }
                else
                {
                    stateManager.SetStateAsNonDirty(dialogState);
                }
            }
        }
#endregion

        #region growing tree.
        /// <summary>
        /// Rebuilds from scratch: clearing ItemsSource first drops the old nodes. Only the master
        /// server node is created here, and slaves come from the expand handler. If _serverInfo is
        /// null, the tree is left empty.
        /// </summary>
        private void InitTree()
        {
            if (_growingTree != null)
            {
                System.Collections.Generic.List<VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData> topItems = new System.Collections.Generic.List<VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData>();

                _growingTree.ItemsSource = null;


                if (_serverInfo != null)
                {
                    System.Windows.Media.ImageSource wpfIcon;
                    if (_serverInfo.HasConfiguration)
                        wpfIcon = TreeImageServerConnected;
                    else
                        wpfIcon = TreeImageServerDisconnected;

                    AddNode(_serverInfo.Id, _serverInfo.Name, _serverInfo.Slaves.Count > 0, wpfIcon,
                            null, topItems, _serverInfo.HasConfiguration, _serverInfo.Id == _selectedServerId);

                    _growingTree.ItemsSource = topItems;
                }
            }
        }

        /// <summary>
        /// Nodes are created expanded, and selected when their id matches the remembered selection.
        /// The tooltip follows isConnected, which callers pass as HasConfiguration.
        /// </summary>
        private static void AddNode(object identifier, string nodeText, bool hasPossibleSubitems, System.Windows.Media.ImageSource nodeImage,
    VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData parent,
    System.Collections.Generic.List<VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData> addNodeToThisCollection, bool isConnected, bool isSelected)
        {
            NotificationTreeViewItemData node = new NotificationTreeViewItemData(identifier, nodeText, hasPossibleSubitems, parent);
            node.IsExpanded = true;
            node.IsSelected = isSelected;

            if (isConnected)
                node.ToolTip = resources.Strings.ConnectedServer;
            else
                node.ToolTip = resources.Strings.NotConnectedServer;

            VideoOS.RemoteClient.Application.UI.Common.TreeViewProperties.SetNodeImage(node, nodeImage);
            addNodeToThisCollection.Add(node);
        }

        #endregion

        /// <summary>
        /// Detaches handlers and saves the window size as a real change; Dispose detaches the same
        /// handlers again.
        /// </summary>
        private void NotificationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_growingTree != null)
            {
                _growingTree.ItemHasBeenExpandedSynchronousEvent -= _growingTree_ItemHasBeenExpandedSynchronousEvent;
            }
            _controllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            SaveStates(true);
        }

        /// <summary>
        /// The progress form is created before the work item is queued, and ShowDialog blocks here
        /// until LoadConfigurationEnded closes it. The worker's BeginInvoke can only run once this
        /// method reaches ShowDialog's message loop, so it runs inside the modal loop and ends it.
        /// The status panel stays disabled until the selection changes again.
        /// </summary>
        private void btnReloadServer_Click(object sender, EventArgs e)
        {
            statusPanel.Enabled = false;

            var selectedItem = _growingTree.SelectedItem as NotificationTreeViewItemData;
            if (selectedItem != null && selectedItem.Identifier is Guid)
            {
                var serverId = (Guid)selectedItem.Identifier;
                VideoOS.Shared.ServerAPI.IServerInfo serverInfo = _controllerManager.ServerCommandController.GetServerInfo(serverId);


                if (serverInfo != null && _progressFrm == null)
                {

                    _progressFrm = new Common.ReloadingConfigurationProgress();
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(LoadConfigurationThread), serverInfo.Id);

                    _progressFrm.ShowDialog();
                }

            }
        }

        #region LoadConfigurationThread and LoadConfigurationEnded

        /// <summary>
        /// Runs on a thread-pool thread with the server id as its argument. Exceptions are
        /// swallowed, so the finally block posts LoadConfigurationEnded whether the load succeeded
        /// or threw.
        /// </summary>
        private void LoadConfigurationThread(object id)
        {

            try
            {
                if (id is Guid)
                {
                    var serverId = (Guid)id;

                    _controllerManager.ServerCommandController.LoadSingleConfiguration(serverId);

                    VideoOS.Shared.ServerAPI.IServerInfo serverInfo = _controllerManager.ServerCommandController.GetServerInfo(serverId);

                    // The flag is set only if the reloaded server reports a configuration
                    // afterwards.
                    if (serverInfo.HasConfiguration)
                    {
                        _configurationWasLoaded = true;
                    }

                }
            }
            catch (Exception) { }
            finally
            {
                // Marshals the end of the load back to the UI thread through the application's
                // UI-thread control.
                _controllerManager.ApplicationController.ControlOnUiThread.BeginInvoke(new LoadConfiugrationEndedHandler(LoadConfigurationEnded));
            }

        }

        /// <summary>
        /// Called after the configuration has been loaded.
        /// </summary>
        private void LoadConfigurationEnded()
        {
            // Closing the progress form ends its ShowDialog in btnReloadServer_Click, and clearing
            // the field allows another reload.
            if (_progressFrm != null)
            {
                _progressFrm.Close();
                _progressFrm = null;
            }

            // The rebuild refreshes the icons and tooltips to the new connection state and keeps
            // the selection through _selectedServerId.
            InitTree();
        }
        #endregion

        protected override void OnClosed(EventArgs e)
        {

            // Reloads the main and multi-window views only if some reload during this dialog's
            // lifetime produced a configuration.
            if (_configurationWasLoaded)
            {
                Application.ControllerManager.ApplicationController.ReloadView();
                Application.ControllerManager.MultiWindowController.ReloadView();
            }
            base.OnClosed(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Records the size just after showing without marking the state dirty.
            SaveStates(false);
       }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches from application events so the controller no longer calls into this
                // disposed dialog.
                _controllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
                if (_growingTree != null)
                {
                    _growingTree.ItemHasBeenExpandedSynchronousEvent -= _growingTree_ItemHasBeenExpandedSynchronousEvent;
                }
                // Shuts down the growing tree before its host loses the child.
                if ((_notificationTreeView != null) && (_notificationTreeView.GrowingTreeView != null))
                    _notificationTreeView.GrowingTreeView.ShutDown();

                // Detaches the WPF children from their hosts; elementHost1 is also disposed and
                // nulled here.
                _elementHostNotification.Child = null;
                if (elementHost1 != null)
                {
                    elementHost1.Child = null;
                    elementHost1.Dispose();
                    elementHost1 = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(NotificationDialog));
            this._btnOK = new System.Windows.Forms.Button();
            this._notificationDialogComponentPanel = new System.Windows.Forms.Panel();
            this._elementHostNotification = new System.Windows.Forms.Integration.ElementHost();
            this._btnHelp = new System.Windows.Forms.Button();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.btnReloadServer = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.statusPanel = new System.Windows.Forms.Panel();
            this._notificationDialogComponentPanel.SuspendLayout();
            this.statusPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnOK
            // 
            resourceManager.ApplyResources(this._btnOK, "_btnOK");
            this._btnOK.Name = "_btnOK";
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
            // 
            // _notificationDialogComponentPanel
            // 
            resourceManager.ApplyResources(this._notificationDialogComponentPanel, "_notificationDialogComponentPanel");
            this._notificationDialogComponentPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._notificationDialogComponentPanel.Controls.Add(this._elementHostNotification);
            this._notificationDialogComponentPanel.Name = "_notificationDialogComponentPanel";
            // 
            // _elementHostNotification
            // 
            resourceManager.ApplyResources(this._elementHostNotification, "_elementHostNotification");
            this._elementHostNotification.Name = "_elementHostNotification";
            this._elementHostNotification.Child = null;
            // 
            // _btnHelp
            // 
            resourceManager.ApplyResources(this._btnHelp, "_btnHelp");
            this._btnHelp.Name = "_btnHelp";
            this._btnHelp.UseVisualStyleBackColor = true;
            this._btnHelp.Click += new System.EventHandler(this._btnHelp_Click);
            // 
            // elementHost1
            // 
            resourceManager.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // btnReloadServer
            // 
            resourceManager.ApplyResources(this.btnReloadServer, "btnReloadServer");
            this.btnReloadServer.Name = "btnReloadServer";
            this.btnReloadServer.UseVisualStyleBackColor = true;
            this.btnReloadServer.Click += new System.EventHandler(this.btnReloadServer_Click);
            // 
            // label3
            // 
            resourceManager.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblError
            // 
            resourceManager.ApplyResources(this.lblError, "lblError");
            this.lblError.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblError.Name = "lblError";
            // 
            // statusPanel
            // 
            resourceManager.ApplyResources(this.statusPanel, "statusPanel");
            this.statusPanel.Controls.Add(this.lblError);
            this.statusPanel.Controls.Add(this.btnReloadServer);
            this.statusPanel.Controls.Add(this.label3);
            this.statusPanel.Name = "statusPanel";
            // 
            // NotificationDialog
            // 
            this.AcceptButton = this._btnOK;
            resourceManager.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statusPanel);
            this.Controls.Add(this.elementHost1);
            this.Controls.Add(this._btnHelp);
            this.Controls.Add(this._notificationDialogComponentPanel);
            this.Controls.Add(this._btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotificationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NotificationDialog_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this._notificationDialogComponentPanel.ResumeLayout(false);
            this.statusPanel.ResumeLayout(false);
            this.statusPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Signature that BeginInvoke uses to call LoadConfigurationEnded on the UI thread.
        /// </summary>
        delegate void LoadConfiugrationEndedHandler();
    }
}
