/*
 * Runs an administration-client page that shows a tree of one top settings node, the
 * AxisTunnelServers under it and the hosted hardware under each server, with a tab beside the tree
 * that edits whichever node is selected. Init wires the event handlers and starts a background
 * thread; Deinitialize sets flags and stops that thread before unhooking the same handlers. Every
 * 60 seconds the thread asks which hosted hardware ids are not added, polls each loaded tunnel
 * server for its connected cameras and raises a private event per hardware item, which is
 * marshalled to the UI thread to change the tree icon. Toolbar and shortcut actions pass through
 * ToolbarsManager_ToolClick into handlers that first call SaveChangesOk, then open a dialog or
 * delete an object and update the tree nodes. _currentAvhsNodeTag remembers which detail pane is
 * loaded, and ValidateAndSave uses its runtime type to decide which sub-control validates and
 * saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using VideoOS.Management.VmoClient;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;

using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Hosting;

using VideoOS.Management.Common;
using VideoOS.Administration.AddIn.Properties;
using Infragistics.Win.UltraWinTabControl;
using VideoOS.Common;
using System.ServiceModel.Security;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Framework page made of a docked tree (treeAvhs) and a docked tab control with three detail
    /// panes. The framework calls Init, Activate, Deactivate, ValidateAndSave, RefreshData and
    /// Deinitialize, and the tree and toolbar events drive the rest.
    /// </summary>
    public class UserControlAvhs : FrameworkUserControl
    {
        /// <summary>
        /// Guard read by ToolbarsManager_ToolClick. While it is true the click handler returns at
        /// once, and it is true only while UpdateActionMenu rewrites tool visibility and enabled
        /// state.
        /// </summary>
        private bool _codeMenuUpdate = false;
        /// <summary>
        /// Tells which detail pane is loaded. It holds a string when the top pane is loaded
        /// (SetAvhsInfo), an AvhsTunnelServerInfoTree for a server or an AvhsHardwareInfoTree for
        /// hardware, and null after Activate or Deactivate. ValidateAndSave switches on this
        /// runtime type and returns false for null.
        /// </summary>
        private object _currentAvhsNodeTag = null;

        /// <summary>
        /// Volatile because the icon thread reads it while the UI thread writes it. It is true only
        /// during Deinitialize, so the thread and ProcessServerStatusUpdate stop at their next
        /// check.
        /// </summary>
        private volatile bool _isDisposing = false;
        /// <summary>
        /// True from the start of Init to the end of Deinitialize. The icon thread loop keeps
        /// running only while this is true and _isDisposing is false.
        /// </summary>
        private volatile bool _isInitialized = false;

        /// <summary>
        /// The thread that runs ThreadIcon. Each Init creates a new one, and StopIconThread sets
        /// the field back to null.
        /// </summary>
        private Thread _iconThread = null;
        /// <summary>
        /// Pause between two polling passes: 60000 ms, one minute. StopIconThread cuts it short by
        /// interrupting the thread.
        /// </summary>
        private const int _iconSleepMs = 60000;

        /// <summary>
        /// Designer container that owns ToolbarsManager and DockManager. It is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised from the icon thread, or from the task started in treeAvhs_ServerChildrenLoaded,
        /// once per existing hosted hardware item. Its only subscriber, added in Init, moves the
        /// call to the UI thread.
        /// </summary>
        private event EventHandler<HostedHardwareStatusUpdateArgs> HostedHardwareStatusUpdate;

        /// <summary>
        /// Payload of HostedHardwareStatusUpdate: a hosted hardware id and the status computed for
        /// it. The values are set in the constructor only, because the setters are private.
        /// </summary>
        private class HostedHardwareStatusUpdateArgs : EventArgs
        {
            public int HostedHardwareId { get; private set; }
            public AvhsHardwareStatus Status { get; private set; }

            public HostedHardwareStatusUpdateArgs(int hostedHardwareId, AvhsHardwareStatus status)
            {
                HostedHardwareId = hostedHardwareId;
                Status = status;
            }
        }

        /// <summary>
        /// Builds the designer controls, then sets the expand and collapse captions from
        /// AddInResources. It hides all three tabs, and Init later shows the first one again.
        /// </summary>
        public UserControlAvhs()
        {
            InitializeComponent();

            // The tool keys used here must match the designer keys exactly, including the spelling
            // "ActionColapseTree".
            ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Caption = AddInResources.ExpandNode.ToString();
            ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Caption = AddInResources.CollapseNode.ToString();

            // Nothing is visible until Init or a tree selection chooses the tab that fits the
            // node.
            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                TabControl.Tabs[i].Visible = false;
            }
        }

        #region FrameworkUserControl override methods

        /// <summary>
        /// "ToolbarManager" is used to set the Shortcut Menu
        /// </summary>
        public override object ToolbarManager => ToolbarsManager;

        /// <summary>
        /// "DockMan" is used to set the Dock keyboard
        /// </summary>
        public override object DockMan => DockManager;

        /// <summary>
        /// Initialize needs to be implemented. This function are called a plugin is displayed
        /// in the Administration Client.
        /// </summary>
        /// <param name="app">Object pointer to the App</param>
        /// <param name="form">Object pointer to the form where the user control are displayed</param>
        /// <param name="imageList">External image list</param>
        public override void Init(App app, Form form, ImageList imageList)
        {
            // Set before the thread is started further down, because ThreadIcon's loop condition
            // needs it to be true on its first check.
            _isInitialized = true;

            // The base class runs first, and the ImageList property read on the next line comes
            // after it.
            base.Init(app, form, imageList);

            //Icon(s)
            treeAvhs.ImageList = ImageList;

            //Event handler(s)
            treeAvhs.ServerChildrenLoaded += new EventHandler<AvhsServerEventArgs>(treeAvhs_ServerChildrenLoaded);
            // These three handlers mark the page dirty only once State has moved past
            // NotInitialized, so values that SetAvhsInfo and the Set* methods load do not count as
            // edits.
            userControlAvhsInfo.DataChangedEvent += new EventHandler(userControlAvhsInfo_DataChangedEvent);
            userControlHostingServerInfo.DataChangedEvent += new EventHandler(userControlHostingServerInfo_DataChangedEvent);
            userControlHostedHardwareInfo.DataChangedEvent += new EventHandler(userControlHostedHardwareInfo_DataChangedEvent);

            // Connects the polling event to the UI-thread handler before the thread that raises it
            // starts.
            HostedHardwareStatusUpdate += new EventHandler<HostedHardwareStatusUpdateArgs>(UserControlAvhs_HostedHardwareStatusUpdate);

            // InitializeComponent already subscribes these two toolbar handlers. Removing before
            // adding leaves exactly one subscription: on the first Init it goes from one to zero
            // to one, and after Deinitialize has removed them a later Init goes from zero to one.
            ToolbarsManager.BeforeShortcutKeyProcessed -= new BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
            ToolbarsManager.BeforeShortcutKeyProcessed += new BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
            ToolbarsManager.ToolClick -= new ToolClickEventHandler(ToolbarsManager_ToolClick);
            ToolbarsManager.ToolClick += new ToolClickEventHandler(ToolbarsManager_ToolClick);

            //Init
            TabControl.Tabs[0].Visible = true;
            // The top pane is the one shown at start-up. SetAvhsInfo on the next line loads it and
            // sets _currentAvhsNodeTag to match.
            TabControl.SelectedTab = TabControl.Tabs[0];

            // Loads the top pane and records a string tag, so a ValidateAndSave before any tree
            // selection validates that pane.
            SetAvhsInfo();

            //Start the status thread
            if (_iconThread != null)
            {
                // Covers a second Init without a Deinitialize in between. The old thread is
                // interrupted and joined for up to 2.5 s before a new one replaces it.
                StopIconThread();
            }
            // The thread is a background thread, so it does not keep the process alive when the
            // application exits.
            _iconThread = new Thread(ThreadIcon)
            {
                Name = "AVHS Icon Thread",
                IsBackground = true
            };
            _iconThread.Start();
        }

        /// <summary>
        /// Undoes Init in reverse. The flags are set first so that, once StopIconThread interrupts
        /// the sleep, the loop condition fails and the thread leaves before the tree it reads is
        /// cleared.
        /// </summary>
        public override void Deinitialize()
        {
            _isDisposing = true;

            StopIconThread();

            //Event handler(s)
            treeAvhs.ServerChildrenLoaded -= new EventHandler<AvhsServerEventArgs>(treeAvhs_ServerChildrenLoaded);
            // Clears the nodes after the thread has been stopped, because ThreadIcon and
            // ProcessServerStatusUpdate enumerate the tree's items.
            treeAvhs.Nodes.Clear();

            // Unhooks the same three handlers that Init added, so a later Init does not add a
            // second copy of each.
            userControlAvhsInfo.DataChangedEvent -= new EventHandler(userControlAvhsInfo_DataChangedEvent);
            userControlHostingServerInfo.DataChangedEvent -= new EventHandler(userControlHostingServerInfo_DataChangedEvent);
            userControlHostedHardwareInfo.DataChangedEvent -= new EventHandler(userControlHostedHardwareInfo_DataChangedEvent);

            // No status update reaches the tree after this, even if a task started by
            // ServerChildrenLoaded is still running.
            HostedHardwareStatusUpdate -= new EventHandler<HostedHardwareStatusUpdateArgs>(UserControlAvhs_HostedHardwareStatusUpdate);

            ToolbarsManager.BeforeShortcutKeyProcessed -= new BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
            ToolbarsManager.ToolClick -= new ToolClickEventHandler(ToolbarsManager_ToolClick);

            // The base class is torn down only after this control has released its own handlers
            // and thread.
            base.Deinitialize();

            // Both flags go back to false, so a later Init starts from the same state as a fresh
            // control.
            _isDisposing = false;
            _isInitialized = false;
        }

        /// <summary>
        /// Tool keys matched in ToolbarsManager_ToolClick. They must equal the designer's
        /// ButtonTool keys. Action is the popup menu key that treeAvhs_ShowPopup opens.
        /// </summary>
        private static class MenuItem
        {
            internal const string Action = "Action";

            internal const string ActionAddSecureTunnelServer = "ActionAddSecureTunnelServer";
            internal const string ActionEditSecureTunnelServer = "ActionEditSecureTunnelServer";
            internal const string ActionRemoveSecureTunnelServer = "ActionRemoveSecureTunnelServer";
            internal const string ActionRenameSecureTunnelServer = "ActionRenameSecureTunnelServer";

            internal const string ActionRegisterCamera = "ActionRegisterCamera";
            internal const string ActionEditRegistredCamera = "ActionEditRegistredCamera";
            internal const string ActionRemoveRegistredCamera = "ActionRemoveRegistredCamera";
            internal const string ActionRenameRegistredCamera = "ActionRenameRegistredCamera";

            internal const string ExpandTree = "ActionExpandTree";
            internal const string CollapseTree = "ActionColapseTree";

            internal const string GoToHardware = "ActionGoToHardware";
        };

        /// <summary>
        /// Returns an empty array, so this page declares no configuration tables of interest.
        /// </summary>
        public override Type[] GetTablesOfInterest()
        {
            return new Type[] { };
        }

        /// <summary>
        /// Runs when the page becomes visible. It forgets the previous pane tag, then reloads the
        /// tree or reselects the current node.
        /// </summary>
        public override void Activate(NavigationItem item)
        {
            base.Activate(item);

            // Cleared so that ValidateAndSave returns false until a pane is loaded again by
            // SetAvhsInfo or one of the other Set* methods.
            _currentAvhsNodeTag = null;

            RefreshPlugin(false);
        }

        /// <summary>
        /// This function is called when the Administration Application selects another main item, and the plugin should hide. The userfriendly way of disposing your Plugin is a lazy disposal:
        /// This means that resources are kept in memory, even if the plugin is not visible, to give the user a smooth user experience. However, the user will decide
        /// </summary>
        public override void Deactivate()
        {
            // Cleared before the base class runs, so a ValidateAndSave while the page is hidden
            // validates nothing and returns false.
            _currentAvhsNodeTag = null;

            base.Deactivate();
        }

        /// <summary>
        /// Saves the pane that _currentAvhsNodeTag names and returns that pane's own result. An
        /// exception is shown as an error box and falls through to return false, and so does a null
        /// or unknown tag.
        /// </summary>
        public override bool ValidateAndSave()
        {
            string nodeTagString = _currentAvhsNodeTag as string;
            var tunnelServerInfoTree = _currentAvhsNodeTag as AvhsTunnelServerInfoTree;
            var hardwareInfoTree = _currentAvhsNodeTag as AvhsHardwareInfoTree;

            if (nodeTagString != null)
            {
                try
                {
                    // The argument is true when the tree holds at most one node by
                    // GetNodeCount(true), for example when it has only a single node.
                    return userControlAvhsInfo.ValidateAndUpdateAvhsInfo((treeAvhs.GetNodeCount(true) <= 1));
                }
                catch (Exception e)
                {
                    // An exception from the top pane's validation is shown as an error box and the
                    // method returns false at the end.
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxDispatchServerUpdateFailed, e, this);
                }
            }
            else if (tunnelServerInfoTree != null)
            {
                try
                {
                    // The server pane is saved with the user name and password currently entered
                    // in the top pane.
                    var isValidAndSaved = userControlHostingServerInfo.ValidateAndUpdateHostingServerInfo(
                        Form,
                        treeAvhs,
                        userControlAvhsInfo.UserName,
                        userControlAvhsInfo.Password,
                        tunnelServerInfoTree.HostingServer,
                        true);
                    // The node label is refreshed after the save whether validation succeeded or
                    // not, so the tree shows the object's current name.
                    treeAvhs.UpdateTunnelServerNode(tunnelServerInfoTree.HostingServer.Id);

                    return isValidAndSaved;
                }
                catch (Exception e)
                {
                    // The message is built from the name shown in the server pane, not from the
                    // tree node.
                    var errorMessage = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                    AxisOneClickResources.MsgBoxSTServerUpdateException,
                                                    userControlHostingServerInfo.NameOfHostingServer);
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, e, this);
                }
            }
            else if (hardwareInfoTree != null)
            {
                try
                {
                    // Same pattern for hardware: the top pane's credentials, the parent server and
                    // the hardware object are passed in.
                    var isValidAndSaved = userControlHostedHardwareInfo.ValidateAndUpdateHostedHardwareInfo(
                        Form,
                        userControlAvhsInfo.UserName,
                        userControlAvhsInfo.Password,
                        hardwareInfoTree.HostingServer,
                        hardwareInfoTree.HostedHardware,
                        true);
                    // The node label is refreshed whatever the save result was.
                    treeAvhs.UpdateHostedHardwareNode(hardwareInfoTree.HostedHardware.Id);

                    return isValidAndSaved;
                }
                catch (Exception e)
                {
                    // The message is built from the name shown in the hardware pane.
                    var errorMessage = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                    AxisOneClickResources.MsgBoxCameraUpdateException,
                                                    userControlHostedHardwareInfo.NameOfHostedHardware);
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, e, this);
                }
            }

            // Reached for a null or unknown tag, and after any caught exception.
            return false;
        }

        /// <summary>
        /// Refresh data foreach the plugin
        /// </summary>
        public override void RefreshData()
        {
            // Throws away unsaved edits on the selected node. For a server or hardware item it
            // calls Undo on the object, reloads the pane, then refreshes the node label. The top
            // node only reloads its pane. With no selection nothing happens.
            if (treeAvhs.SelectedNodes.Count > 0)
            {
                string nodeTagString = treeAvhs.SelectedNodes[0].Tag as string;
                AvhsTunnelServerInfoTree tunnelServerInfoTree = treeAvhs.SelectedNodes[0].Tag as AvhsTunnelServerInfoTree;
                AvhsHardwareInfoTree hardwareInfoTree = treeAvhs.SelectedNodes[0].Tag as AvhsHardwareInfoTree;

                if (nodeTagString != null)
                {
                    SetAvhsInfo();
                }
                else if (tunnelServerInfoTree != null)
                {
                    // Undo must run before the pane is reloaded, or the pane would show the edited
                    // values again.
                    tunnelServerInfoTree.HostingServer.Undo();
                    SetHostingServerInfo(tunnelServerInfoTree);

                    // Brings the tree label back to the restored name.
                    treeAvhs.UpdateTunnelServerNode(tunnelServerInfoTree.HostingServer.Id);
                }
                else if (hardwareInfoTree != null)
                {
                    hardwareInfoTree.HostedHardware.Undo();
                    SetHostedHardwareInfo(hardwareInfoTree);

                    // Brings the tree label back to the restored name.
                    treeAvhs.UpdateHostedHardwareNode(hardwareInfoTree.HostedHardware.Id);
                }
            }
        }

        /// <summary>
        /// Sets tool visibility from the selected node's tag type. When the tree is not focused
        /// every action tool is hidden, and so are expand and collapse.
        /// </summary>
        public override void UpdateActionMenu()
        {
            // Suppresses ToolbarsManager_ToolClick until the method ends.
            _codeMenuUpdate = true;

            bool showAddTunnelServer = false;
            bool showEditEditTunnelServer_RemoveTunnelServer_RenameTunnelServer_RegisterCamera = false;
            bool showEditRegistredCamera_RemoveRegistredCamera_RenameRegistredCamera_GotoHardware = false;
            // With focus in the tree this is the selected node, otherwise the first root node.
            // Expand and collapse still also need treeAvhs.Focused.
            UltraTreeNode focusedNode = null;
            if (treeAvhs.Focused)
            {
                if (treeAvhs.SelectedNodes.Count > 0)
                    focusedNode = treeAvhs.SelectedNodes[0];
            }
            else
            {
                if (treeAvhs.Nodes.Count > 0)
                    focusedNode = treeAvhs.Nodes[0];
            }

            AvhsHardwareInfoTree hardwareInfoTree = null;
            // The three flags are mutually exclusive. A string tag (top node) allows Add. A server
            // tag allows Edit, Remove, Rename and Register camera. A hardware tag allows the
            // camera actions and Go to hardware.
            if (treeAvhs.Focused && treeAvhs.SelectedNodes.Count > 0)
            {
                hardwareInfoTree = treeAvhs.SelectedNodes[0].Tag as AvhsHardwareInfoTree;

                if (treeAvhs.SelectedNodes[0].Tag is string)
                    showAddTunnelServer = true;
                else if (treeAvhs.SelectedNodes[0].Tag is AvhsTunnelServerInfoTree)
                    showEditEditTunnelServer_RemoveTunnelServer_RenameTunnelServer_RegisterCamera = true;
                else if (hardwareInfoTree != null)
                    showEditRegistredCamera_RemoveRegistredCamera_RenameRegistredCamera_GotoHardware = true;
            }


            // ACTION
            ToolbarsManager.Tools["ActionAddSecureTunnelServer"].SharedProps.Visible = showAddTunnelServer;
            // One flag drives the four server-level tools, so they always appear and disappear
            // together.
            ToolbarsManager.Tools["ActionEditSecureTunnelServer"].SharedProps.Visible = showEditEditTunnelServer_RemoveTunnelServer_RenameTunnelServer_RegisterCamera;
            ToolbarsManager.Tools["ActionRemoveSecureTunnelServer"].SharedProps.Visible = showEditEditTunnelServer_RemoveTunnelServer_RenameTunnelServer_RegisterCamera;
            ToolbarsManager.Tools["ActionRenameSecureTunnelServer"].SharedProps.Visible = showEditEditTunnelServer_RemoveTunnelServer_RenameTunnelServer_RegisterCamera;
            ToolbarsManager.Tools["ActionRegisterCamera"].SharedProps.Visible = showEditEditTunnelServer_RemoveTunnelServer_RenameTunnelServer_RegisterCamera;

            ToolbarsManager.Tools["ActionEditRegistredCamera"].SharedProps.Visible = showEditRegistredCamera_RemoveRegistredCamera_RenameRegistredCamera_GotoHardware;
            ToolbarsManager.Tools["ActionRemoveRegistredCamera"].SharedProps.Visible = showEditRegistredCamera_RemoveRegistredCamera_RenameRegistredCamera_GotoHardware;
            ToolbarsManager.Tools["ActionRenameRegistredCamera"].SharedProps.Visible = showEditRegistredCamera_RemoveRegistredCamera_RenameRegistredCamera_GotoHardware;
            ToolbarsManager.Tools["ActionGoToHardware"].SharedProps.Visible = showEditRegistredCamera_RemoveRegistredCamera_RenameRegistredCamera_GotoHardware;
            // The && short-circuits, so Status is read only when a hardware node is selected. Go
            // to hardware is enabled only when that hardware's status is Added.
            ToolbarsManager.Tools["ActionGoToHardware"].SharedProps.Enabled = showEditRegistredCamera_RemoveRegistredCamera_RenameRegistredCamera_GotoHardware && hardwareInfoTree.Status == AvhsHardwareStatus.Added;


            // ACTION -> Expand
            ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Visible = (focusedNode != null && focusedNode.Expanded == false && focusedNode.HasNodes && treeAvhs.Focused);
            ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Visible = (focusedNode != null && focusedNode.Expanded && focusedNode.HasNodes && treeAvhs.Focused);

            // Clicks are handled normally again from here on.
            _codeMenuUpdate = false;
        }

        #endregion FrameworkUserControl override methods

        #region Private methods

        /// <summary>
        /// RefreshStateGetAndReset reads the pending refresh flags and clears them. A Full flag or
        /// forceUpdate reloads the whole tree from the management server; otherwise the current
        /// node is only reselected.
        /// </summary>
        private void RefreshPlugin(bool forceUpdate)
        {
            RefreshStates refreshState = RefreshStateGetAndReset();

            if (refreshState.HasFlag(RefreshStates.Full) || forceUpdate)
            {
                // The second argument to Load is true here.
                treeAvhs.Load(App.VmoClient.ManagementServer, true);
            }
            else
            {
                // A lighter path that keeps the loaded tree and only reselects the current node.
                treeAvhs.ReselectCurrentSelection();
            }
        }

        #endregion Private methods

        #region Action event methods

        /// <summary>
        /// Cancels every shortcut while the page is hidden. While focus is outside the tree it also
        /// cancels Del and F2, which belong to the remove and rename tools, so they do not act on
        /// the tree selection.
        /// </summary>
        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, BeforeShortcutKeyProcessedEventArgs e)
        {
            if (Visible == false)
            {
                e.Cancel = true;
                return;
            }

            //multiselect tree (hosts)
            if (treeAvhs.Focused == false)
            {
                if (e.Tool.SharedProps.Shortcut == System.Windows.Forms.Shortcut.Del || e.Tool.SharedProps.Shortcut == System.Windows.Forms.Shortcut.F2)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Sends each tool key to its handler. The two remove handlers return true only after a
        /// completed deletion, and only then does SaveChanges(true) run.
        /// </summary>
        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (_codeMenuUpdate)
                return;

            switch (e.Tool.Key)
            {
                case MenuItem.ActionAddSecureTunnelServer:
                    HandleActionAddSecureTunnelServer();
                    break;
                case MenuItem.ActionEditSecureTunnelServer:
                    HandleActionEditSecureTunnelServer();
                    break;
                case MenuItem.ActionRemoveSecureTunnelServer:
                    if (!HandleActionRemoveSecureTunnelServer())
                        return;
                    // SaveChanges to make sure the treeAvhs (aka Hosts) is synchronized
                    SaveChanges(true);
                    break;
                case MenuItem.ActionRenameSecureTunnelServer:
                    HandleActionRenameSecureTunnelServer();
                    break;

                case MenuItem.ActionRegisterCamera:
                    HandleActionRegisterCamera();
                    break;
                case MenuItem.ActionEditRegistredCamera:
                    HandleActionEditRegistredCamera();
                    break;
                case MenuItem.ActionRemoveRegistredCamera:
                    if (!HandleActionRemoveRegisteredCamera())
                        return;
                    // SaveChanges to make sure the treeAvhs (aka Hosts) is synchronized
                    SaveChanges(true);
                    break;
                case MenuItem.ActionRenameRegistredCamera:
                    HandleActionRenameRegisteredCamera();
                    break;
                case MenuItem.GoToHardware:
                    HandleGotoHardware();
                    break;
                case MenuItem.ExpandTree:
                    // Acts on the first selected node. UpdateActionMenu shows these two tools only
                    // when the focused tree has a selected node that has children.
                    treeAvhs.SelectedNodes[0].Expanded = true;
                    break;
                case MenuItem.CollapseTree:
                    treeAvhs.SelectedNodes[0].Expanded = false;
                    break;
            }
        }

        /// <summary>
        /// Creates a new tunnel server. After the permission and unsaved-changes checks it requires
        /// both the user name and the password from the top pane, because the dialog is built with
        /// them.
        /// </summary>
        private void HandleActionAddSecureTunnelServer()
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
			
            //Check if there are any unsaved changes...
            if (SaveChangesOk() == false)
                return;

            //Check if AVHS user name and password has been entered.
            if (String.IsNullOrWhiteSpace(userControlAvhsInfo.UserName))
            {
                // A missing user name stops the action before the dialog opens.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxDispatchUserNameRequired, this);
                return;
            }

            if (String.IsNullOrWhiteSpace(userControlAvhsInfo.Password))
            {
                // A missing password also stops the action before the dialog opens.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxDispatchPasswordRequired, this);
                return;
            }

            // The null server argument and true mark the dialog as creating a new server. The
            // using block disposes it after it closes.
            using (DialogAddEditTunnelServer dialogAddEditHost = new DialogAddEditTunnelServer(App, Form, treeAvhs, userControlAvhsInfo.UserName, userControlAvhsInfo.Password, null, true))
            {
                string newDialogName = dialogAddEditHost.HostingServerInfo.NameOfHostingServer;

                // Searches for a free default name: "<default> 001", "<default> 002" and so on up
                // to 999, compared case-insensitively with every existing AxisTunnelServer name.
                // If "Name 001" and "name 002" exist, the result is "Name 003". If no number is
                // free, the last candidate is kept.
                int index = 1;
                for (bool found = false; index < 1000 && !found; index++)
                {
                    // PadLeft(3, '0') turns 7 into "007" and 12 into "012", so the numbers have
                    // equal width.
                    newDialogName = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                    "{0} {1}",
                                                    dialogAddEditHost.HostingServerInfo.NameOfHostingServer,
                                                    index.ToString(System.Globalization.CultureInfo.CurrentCulture).PadLeft(3, '0'));

                    found = true;
                    // found starts true for each candidate and becomes false at the first match.
                    // The inner if skips the remaining comparisons, and a false value makes the
                    // outer loop try the next number.
                    foreach (AxisTunnelServer axisSecureTunnelServer in App.VmoClient.ManagementServer.AxisTunnelServers)
                    {
                        if (found)
                        {
                            found = (string.Equals(axisSecureTunnelServer.Name, newDialogName, StringComparison.OrdinalIgnoreCase) == false);
                        }
                    }
                }
                dialogAddEditHost.HostingServerInfo.NameOfHostingServer = newDialogName;

                // Only a confirmed dialog adds the node and selects it. Cancelling changes nothing
                // in the tree.
                if (dialogAddEditHost.ShowDialog() == DialogResult.OK)
                {
                    treeAvhs.AddTunnelServerNode(dialogAddEditHost.HostingServerInfo.HostingServer);
                    treeAvhs.SelectTunnelServerNode(dialogAddEditHost.HostingServerInfo.HostingServer.Id);
                }
            }
        }

        /// <summary>
        /// Opens the server dialog in edit mode for the selected server node. UpdateActionMenu
        /// offers this tool only when a server node is selected.
        /// </summary>
        private void HandleActionEditSecureTunnelServer()
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
			
            //Check if there are any unsaved changes...
            if (SaveChangesOk() == false)
                return;

            AvhsTunnelServerInfoTree tunnelServerInfoTree = treeAvhs.SelectedNodes[0].Tag as AvhsTunnelServerInfoTree;

            using (DialogAddEditTunnelServer dialogHost = new DialogAddEditTunnelServer(App, Form, treeAvhs, userControlAvhsInfo.UserName, userControlAvhsInfo.Password, tunnelServerInfoTree.HostingServer, false))
            {
                // The dialog is loaded with the server and the number of hosted hardware items
                // below it in the tree.
                dialogHost.HostingServerInfo.SetHostingServerInfo(tunnelServerInfoTree.HostingServer, treeAvhs.GetNumberOfHostedHardware(tunnelServerInfoTree.HostingServer.Id), true);

                // After OK the label is refreshed and the node is selected again.
                if (dialogHost.ShowDialog(this) == DialogResult.OK)
                {
                    treeAvhs.UpdateTunnelServerNode(tunnelServerInfoTree.HostingServer.Id);
                    treeAvhs.SelectTunnelServerNode(tunnelServerInfoTree.HostingServer.Id);
                }
            }
        }

        /// <summary>
        /// Deletes the selected tunnel server, but only when no hosted hardware sits below it in
        /// the tree. Returns true only when the delete succeeded, and the caller then saves.
        /// </summary>
        private bool HandleActionRemoveSecureTunnelServer()
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
			
            //Check if there are any unsaved changes...
            if (SaveChangesOk() == false)
            {
                return false;
            }

            AvhsTunnelServerInfoTree tunnelServerInfoTree = treeAvhs.SelectedNodes[0].Tag as AvhsTunnelServerInfoTree;

            // A server with hardware below it goes to the else branch and shows an error instead
            // of asking.
            if (treeAvhs.GetNumberOfHostedHardware(tunnelServerInfoTree.HostingServer.Id) == 0)
            {
                int id = tunnelServerInfoTree.HostingServer.Id;
                // A neighbouring server, next or previous, is found before the delete, while the
                // node still exists, so something can be selected afterwards.
                AvhsTunnelServerInfoTree temp = treeAvhs.SearchTunnelServer(tunnelServerInfoTree.HostingServer.Id, AvhsSearchCriterions.Next | AvhsSearchCriterions.Previous); ;

                string message = String.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerDeleteQuestion, tunnelServerInfoTree.HostingServer.Name);
                if (Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, message, this) == DialogResult.Yes)
                {
                    // Repaints the control right after the question box closes and before the
                    // delete starts.
                    Refresh();
                    try
                    {
                        // The server object is deleted first. The tree node is removed only if
                        // that succeeds, so on an exception the node stays.
                        tunnelServerInfoTree.HostingServer.Delete();
                        treeAvhs.RemoveTunnelServerNode(id);

                        // Selects the neighbour found earlier, or the root when there was none.
                        if (temp != null)
                        {
                            treeAvhs.SelectTunnelServerNode(temp.HostingServer.Id);
                        }
                        else
                        {
                            treeAvhs.SelectRootNode();
                        }
                        
                        return true;
                    }
                    catch (HostingServerDeleteNotExistException)
                    {
                        // These error messages use the name shown in the server pane.
                        var errorMessage = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                        AxisOneClickResources.MsgBoxVMOSTServerDeleteNotExistException,
                                                        userControlHostingServerInfo.NameOfHostingServer);
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, this);
                    }
                    catch (HostingServerDeleteNotEmptyException)
                    {
                        var errorMessage = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                        AxisOneClickResources.MsgBoxSTServerContainsHostedHardware,
                                                        userControlHostingServerInfo.NameOfHostingServer);
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, this);
                    }
                    catch (VmoException exception)
                    {
                        // ShowExceptionCheck4Rethrow decides whether to rethrow. The bare throw
                        // keeps the original stack trace.
                        if (StaticApp.App.ShowExceptionCheck4Rethrow(exception))
                            throw;
                    }
                }
            }
            else
            {
                // The error is shown without asking, and the method returns false.
                string message = String.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerContainsHostedHardware, tunnelServerInfoTree.HostingServer.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
            }

            // False covers a refused unsaved-changes check, a No answer, a caught delete error and
            // a server that still has hardware. In each case ToolbarsManager_ToolClick skips
            // SaveChanges.
            return false;
        }

        private void HandleActionRenameSecureTunnelServer()
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
            //Check if there are any unsaved changes...
            if (SaveChangesOk() == false)
                return;

            // Starts editing the node label. treeAvhs_BeforeLabelEdit checks for unsaved changes
            // again, and treeAvhs_NameChanged saves the new name.
            treeAvhs.SelectedNodes[0].BeginEdit();
        }

        /// <summary>
        /// Registers new hosted hardware under the selected tunnel server. The dialog gets the top
        /// pane's credentials and the server, with null and true marking a new item.
        /// </summary>
        private void HandleActionRegisterCamera()
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
			
            //Check if there are any unsaved changes...
            if (SaveChangesOk() == false)
                return;

            AvhsTunnelServerInfoTree tunnelServerInfoTree = treeAvhs.SelectedNodes[0].Tag as AvhsTunnelServerInfoTree;

            using (DialogAddEditAvhsHardware dialogHardware = new DialogAddEditAvhsHardware(Form, userControlAvhsInfo.UserName, userControlAvhsInfo.Password, tunnelServerInfoTree.HostingServer, null, true))
            {
                string newDialogName = dialogHardware.HostedHardwareInfo.NameOfHostedHardware;

                // Same free-name search as for servers ("<default> 001" up to 999), but compared
                // only with the AxisOneClickCameras of this one server.
                int index = 1;
                for (bool found = false; index < 1000 && !found; index++)
                {
                    newDialogName = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                    "{0} {1}",
                                                    dialogHardware.HostedHardwareInfo.NameOfHostedHardware,
                                                    index.ToString(System.Globalization.CultureInfo.CurrentCulture).PadLeft(3, '0'));

                    found = true;
                    foreach (AxisOneClickCamera oneClickCamera in tunnelServerInfoTree.HostingServer.AxisOneClickCameras)
                    {
                        if (found)
                        {
                            found = (string.Equals(oneClickCamera.Name, newDialogName, StringComparison.OrdinalIgnoreCase) == false);
                        }
                    }
                }
                dialogHardware.HostedHardwareInfo.NameOfHostedHardware = newDialogName;

                if (dialogHardware.ShowDialog() == DialogResult.OK)
                {
                    // After OK the new node is added below its server and selected.
                    treeAvhs.AddHostedHardwareNode(dialogHardware.HostedHardwareInfo.HostedHardware);
                    treeAvhs.SelectHostedHardwareNode(dialogHardware.HostedHardwareInfo.HostedHardware.Id);
                }
            }
        }

        /// <summary>
        /// Opens the hardware dialog in edit mode for the selected hardware node.
        /// </summary>
        private void HandleActionEditRegistredCamera()
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
			
            //Check if there are any unsaved changes...
            if (SaveChangesOk() == false)
                return;

            AvhsHardwareInfoTree hardwareInfoTree = treeAvhs.SelectedNodes[0].Tag as AvhsHardwareInfoTree;

            using (DialogAddEditAvhsHardware dialogHardware = new DialogAddEditAvhsHardware(Form, userControlAvhsInfo.UserName, userControlAvhsInfo.Password, hardwareInfoTree.HostingServer, hardwareInfoTree.HostedHardware, false))
            {
                // Set before the pane is loaded, with RegisterAtDispatchServer turned off for
                // editing.
                dialogHardware.HostedHardwareInfo.RegisterAtDispatchServer = false;
                dialogHardware.HostedHardwareInfo.SetHostedHardwareInfo(hardwareInfoTree.HostedHardware, true);

                // After OK the label is refreshed and the node is selected again.
                if (dialogHardware.ShowDialog(this) == DialogResult.OK)
                {
                    treeAvhs.UpdateHostedHardwareNode(hardwareInfoTree.HostedHardware.Id);
                    treeAvhs.SelectHostedHardwareNode(hardwareInfoTree.HostedHardware.Id);
                }
            }
        }

        /// <summary>
        /// Deletes the selected hosted hardware after a confirmation dialog. It can also remove the
        /// matching recorder hardware and unregister through the tunnel server. Returns true only
        /// when ExecuteRemoveRegisteredCamera succeeds.
        /// </summary>
        private bool HandleActionRemoveRegisteredCamera()
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
			
            //Check if there are any unsaved changes...
            if (SaveChangesOk() == false)
            {
                return false;
            }

            AvhsHardwareInfoTree hardwareInfoTreeToDelete = treeAvhs.SelectedNodes[0].Tag as AvhsHardwareInfoTree;
            // Both ids are copied first because the node and its tag are removed later on.
            int selectedHostingServerId = hardwareInfoTreeToDelete.HostingServer.Id;
            int hardwareIdToDelete = hardwareInfoTreeToDelete.HostedHardware.Id;
            // A neighbouring hardware node is found while the node still exists; it is selected
            // after the delete.
            AvhsHardwareInfoTree tempHardwareInfoTree = treeAvhs.SearchHostedHardware(hardwareInfoTreeToDelete.HostingServer.Id, hardwareInfoTreeToDelete.HostedHardware.Id, AvhsSearchCriterions.Next | AvhsSearchCriterions.Previous);

            ConfigurationManager configurationManager = App.ServerManager.OfflineConfigurationManager;
            IPHardware hardware = null;
            try
            {
                // Recorder hardware linked to this hosted hardware may not exist. It then stays
                // null, and the delete dialog and ExecuteRemoveRegisteredCamera treat it as
                // absent.
                hardware = configurationManager.FindHardwareByHostedHardwareId(hardwareInfoTreeToDelete.HostedHardware.Id);
            }
            catch (ConfigurationItemNotFoundException)
            {
                //No need to do anything if the hardware cannot be found
            }

            // The dialog gets the hosted hardware and the recorder hardware, which may be null.
            // Its UnregisterViaHostingServer choice is read after OK.
            using (DialogDeleteAvhsHardware dialogDelete = new DialogDeleteAvhsHardware(hardwareInfoTreeToDelete.HostedHardware, hardware))
            {
                if (dialogDelete.ShowDialog(this) == DialogResult.OK)
                {
                    // After success the node is removed, then the neighbour is selected, or the
                    // parent server if there was none.
                    if (ExecuteRemoveRegisteredCamera(hardwareInfoTreeToDelete, hardware, dialogDelete.UnregisterViaHostingServer))
                    {
                        treeAvhs.RemoveHostedHardwareNode(hardwareIdToDelete);
                        if (tempHardwareInfoTree != null)
                        {
                            treeAvhs.SelectHostedHardwareNode(tempHardwareInfoTree.HostedHardware.Id);
                        }
                        else
                        {
                            treeAvhs.SelectTunnelServerNode(selectedHostingServerId);
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Does the removal in order: check credentials when unregistering, remove the recorder
        /// hardware and save, unregister at the tunnel server, then delete the hosted hardware
        /// object. Any failure returns false before the later steps run. Returns true only after
        /// the last step.
        /// </summary>
        private bool ExecuteRemoveRegisteredCamera(AvhsHardwareInfoTree ahit, IPHardware hardware, bool unregisterViaHostingServer)
        {
            // Credentials come from the top pane. They are needed only when unregistering through
            // the hosting server.
            string avhsUsername = this.userControlAvhsInfo.UserName;
            string avhsPassword = this.userControlAvhsInfo.Password;
            // Used only to format the two dispatcher error messages below.
            string dispatchServerAddress = "";

            if (unregisterViaHostingServer)
            {
                if (String.IsNullOrWhiteSpace(avhsUsername))
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxUnregistrationErrorNoDispatchUserName, this);
                    return false;
                }

                if (String.IsNullOrWhiteSpace(avhsPassword))
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AxisOneClickResources.MsgBoxUnregistrationErrorNoDispatchPassword, this);
                    return false;
                }
            }

            string statusMessage = string.Empty;
            StatusDialogThread statusThread = null;
            try
            {
                try
                {
                    // Disables the whole page during the blocking calls. The finally block turns
                    // it back on, whatever the return path.
                    Enabled = false;

                    //First delete it from the recording server (if present), then from the management server
                    bool alreadyCheckedPermissions = false;

                    // The write permission is checked only when recorder hardware exists, and the
                    // flag below keeps the unregister step from checking a second time.
                    if (hardware != null)
                    {
                        if (!StaticApp.App.HasPermission(VideoOS.Management.Common.SecurityNamespaceIdentifier.ManagementServer.ToString(), "GENERIC_WRITE", "/"))
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                            return false;
                        }

                        alreadyCheckedPermissions = true;
                        string name = hardware.Name;

                        try
                        {
                            // The recorder hardware is removed first and saved with
                            // SaveChanges(true). If the save fails the method returns false, and
                            // the hosted hardware is not deleted.
                            hardware.Recorder.Hardware.Remove(hardware);

                            // SaveChanges to make sure the devices in the tree in the 'Recording Server' plug in is synchronized
                            if (!SaveChanges(true))
                                return false;
                        }
                        catch (ConfigurationItemNotFoundException)
                        {
                            // Turns the page back on before the message box is shown.
                            Enabled = true;
                            string messageAndReturn = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                            AxisOneClickResources.MsgBoxHardwareNotDeleted, name);
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, messageAndReturn, this);
                            return false;
                        }
                    }

                    // The unregister step runs only when the user chose it in the delete dialog.
                    if (unregisterViaHostingServer)
                    {
                        // must verify the hosting server could be updated
                        if (!alreadyCheckedPermissions)
                        {
                            if (!StaticApp.App.HasPermission(VideoOS.Management.Common.SecurityNamespaceIdentifier.ManagementServer.ToString(), "GENERIC_WRITE", "/"))
                            {
                                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                                return false;
                            }
                        }

                        statusMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                        AxisOneClickResources.MsgBoxCameraUnregisterStatusMessage,
                                                        ahit.HostedHardware.Name);
                        // Opens a status dialog on the screen of this control while
                        // UnregisterHardware blocks. It is stopped in finally, even when the call
                        // throws.
                        statusThread = new StatusDialogThread();
                        statusThread.StartStatusThread(statusMessage, Screen.FromControl(this));
                        // Unregisters by the hardware's ManufacturerId through the hosting
                        // server's internal address and credentials, together with the top pane's
                        // credentials.
                        SecureTunnelServer.UnregisterHardware(avhsUsername, avhsPassword, ahit.HostedHardware.ManufacturerId,
                                                                ahit.HostingServer.InternalAddress,
                                                                ahit.HostingServer.UserName, ahit.HostingServer.Password);
                    }
                    // Runs only after every earlier step has succeeded. An exception here is
                    // handled by the catches below.
                    ahit.HostedHardware.Delete();

                    return true;
                }
                finally
                {
                    // Runs on every exit from the inner try, including the early return false
                    // paths, so the page is never left disabled.
                    Enabled = true;

                    if (statusThread != null)
                        statusThread.StopStatusThread();
                }
            }
            catch (System.IO.IOException)
            {
                // The outer catches run after the finally has turned the page back on and closed
                // the status dialog. Each one shows a message naming the server or hardware, then
                // falls through to return false.
                string message = String.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerIOException, ahit.HostingServer.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
            }
            catch (ConnectException exce)
            {
                string message = String.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerConnectException, ahit.HostingServer.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, exce, this);
            }
            catch (AuthenticationException exce)
            {
                string message = String.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxSTServerAuthenticationException, ahit.HostingServer.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, exce, this);
            }
            catch (UnregistrationException exce)
            {
                string message = String.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraUnregistrationException, ahit.HostedHardware.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, exce, this);
            }
            catch (DispatcherAuthenticationException)
            {
                string message = String.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxDispatcherAuthenticationException, dispatchServerAddress);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
            }
            catch (DispatcherCommunicationException)
            {
                string message = String.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxDispatcherCommunicationException, dispatchServerAddress);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
            }
            catch (UnknownUnregisterException)
            {
                string message = String.Format(System.Globalization.CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxCameraUnknownUnregisterException);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
            }
            catch (HostedHardwareDeleteNotExistException)
            {
                var errorMessage = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                AxisOneClickResources.MsgBoxVMOCameraDeleteNotExistException,
                                                ahit.HostedHardware.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, this);
            }
            catch (VmoException exception)
            {
                // Other VmoException values are shown or rethrown, as ShowExceptionCheck4Rethrow
                // decides.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(exception))
                    throw;
            }

            // Reached only through one of the catch blocks.
            return false;
        }

        /// <summary>
        /// Starts label editing on the selected hardware node. treeAvhs_NameChanged saves the
        /// result.
        /// </summary>
        private void HandleActionRenameRegisteredCamera()
        {
            //Check if there are any unsaved changes...
            if (SaveChangesOk() == false)
                return;

            treeAvhs.SelectedNodes[0].BeginEdit();
        }


        /// <summary>
        /// Moves to the recorder hardware that belongs to the selected hosted hardware. If no such
        /// hardware is found in the offline configuration nothing happens.
        /// </summary>
        private void HandleGotoHardware()
        {
            //Check if there are any unsaved changes...
            if (SaveChangesOk() == false)
                return;

            AvhsHardwareInfoTree ahiTree = treeAvhs.SelectedNodes[0].Tag as AvhsHardwareInfoTree;
            ConfigurationManager configurationManager = App.ServerManager.OfflineConfigurationManager;

            IPHardware hardware = null;
            try
            {
                hardware = configurationManager.FindHardwareByHostedHardwareId(ahiTree.HostedHardware.Id);
                // InvariantCulture keeps the ids free of culture formatting. Recorder id R and
                // hardware id H give
                // "<navigate><target>Recorder</target><recorderid>R</recorderid><hardwareid>H</hardwareid></navigate>".
                string info = String.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "<navigate><target>Recorder</target><recorderid>{0}</recorderid><hardwareid>{1}</hardwareid></navigate>",
                    hardware.IDRecorder, hardware.ID);
                // The framework receives the Goto action with the XML string built above.
                OnNavigate(this, new NavigateFrameworkUserControlEventArgs(NavigateFrameworkUserControlEventArgs.NavigationAction.Goto, info));
            }
            catch (ConfigurationItemNotFoundException)
            {
                //No need to do anything if the hardware cannot be found
            }
        }

        #endregion Action event methods

        #region Thread

        /// <summary>
        /// Interrupt wakes the thread from Thread.Sleep with a ThreadInterruptedException. Join
        /// waits at most 2500 ms, and the field is cleared even if the thread has not ended yet.
        /// </summary>
        private void StopIconThread()
        {
            if (_iconThread != null)
            {
                _iconThread.Interrupt();
                _iconThread.Join(2500);
            }
            _iconThread = null;
        }

        /// <summary>
        /// Polling loop on the icon thread. Each pass gets the not-added ids once, updates every
        /// loaded server in the tree, then sleeps 60 s. _isDisposing is checked after each blocking
        /// step so Deinitialize is not held up.
        /// </summary>
        private void ThreadIcon()
        {
            try
            {
                while (!_isDisposing && _isInitialized)
                {
                    try
                    {
                        // One server query per pass, shared by all tunnel servers. An id missing
                        // from this array is later reported as Added.
                        int[] hostedHardwareIdsNotAdded = StaticApp.App.ServerManager.QueryHostedHardwareIdsNotAdded();

                        // Stops at once if Deinitialize started during the query.
                        if (_isDisposing)
                            break;

                        // Servers are read from the tree's items, so only servers already loaded
                        // in the tree are polled.
                        foreach (AvhsTunnelServerInfoTree tunnelServerInfoTree in treeAvhs.QueryServerInfoTreeItems())
                        {
                            if (_isDisposing)
                                break;

                            ProcessServerStatusUpdate(tunnelServerInfoTree, hostedHardwareIdsNotAdded);
                        }

                        // Skips the sleep when stopping. An interrupt during the sleep is caught
                        // below, and the while condition is checked again.
                        if (!_isDisposing)
                            Thread.Sleep(_iconSleepMs);
                    }
                    catch (ThreadInterruptedException)
                    {
                        // Ignore, the exit check is at the top of the 'while' loop
                    }
                    catch (ServerCommunicationException exception)
                    {
                        // Ignore if server didn't answer
                        App.Logger.LogWarning("ThreadIcon 'ServerCommunicationException' occurred. Method = {0}", exception.MethodName);
                    }
                    catch (GetServerConfigurationException exception)
                    {
                        // Ignore if cannot be received
                        App.Logger.LogWarning("ThreadIcon 'GetServerConfigurationException' occurred. Exception = {0}", exception);
                    }
                    catch (SecurityAccessDeniedException exception)
                    {
                        // Ignore if not possible to get configuration data
                        App.Logger.LogWarning("ThreadIcon 'SecurityAccessDeniedException' occured. Exception = {0}", exception);
                    }
                    catch (WebException exception)
                    {
                        // Ignore if an error occured on the other side...
                        App.Logger.LogWarning("ThreadIcon 'WebException' occured. Exception = {0}", exception);
                    }
                    catch (TimeoutException exception)
                    {
                        // Ignore if the other side does not answer...
                        App.Logger.LogWarning("ThreadIcon 'TimeoutException' occured. Exception = {0}", exception);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged as an error and rethrown out of the thread method.
                App.Logger.LogError("ThreadIcon Unknown exception occurred. Exception = {0}", ex);
                throw;
            }
        }

        /// <summary>
        /// Works out and raises the status of each hosted hardware item of one server. It skips
        /// servers whose children are not loaded or whose object no longer exists. Connected
        /// cameras come back as ManufacturerId strings.
        /// </summary>
        private void ProcessServerStatusUpdate(AvhsTunnelServerInfoTree tunnelServerInfoTree, int[] hostedHardwareIdsNotAdded)
        {
            // A server whose children are not loaded has no hardware nodes to update yet.
            if (tunnelServerInfoTree.ChildrenLoaded == false)
                return;

            if (tunnelServerInfoTree.HostingServer.Exists == false)
                return;

            //Get online cameras, returned as the cameras ManufacturerId's
            string[] connectedCameras = null;
            // A failure of any of the three caught types is logged and leaves connectedCameras
            // null, which leads to Unknown below.
            try
            {
                connectedCameras = SecureTunnelServer.GetConnectedCameras(
                    tunnelServerInfoTree.HostingServer.InternalAddress,
                    tunnelServerInfoTree.HostingServer.UserName,
                    tunnelServerInfoTree.HostingServer.Password);
            }
            catch (System.IO.IOException exception)
            {
                App.Logger.LogWarning("The call to SecureTunnelServer.GetConnectedCameras() failed. Address: {0}; Exception: {1}", tunnelServerInfoTree.HostingServer.InternalAddress, exception);
            }
            catch (ConnectException exception)
            {
                App.Logger.LogWarning("The call to SecureTunnelServer.GetConnectedCameras() failed. Address: {0}; Exception: {1}", tunnelServerInfoTree.HostingServer.InternalAddress, exception);
            }
            catch (AuthenticationException exception)
            {
                App.Logger.LogWarning("The call to SecureTunnelServer.GetConnectedCameras() failed. Address: {0}; Exception: {1}", tunnelServerInfoTree.HostingServer.InternalAddress, exception);
            }

            // Checked after the network call, which may have blocked for a while.
            if (_isDisposing)
                return;

            foreach (AvhsHardwareInfoTree hardwareInfo in treeAvhs.QueryHardwareInfoTreeItemsForServer(tunnelServerInfoTree.HostingServer.Id))
            {
                // Hardware whose object no longer exists is skipped, so no event is raised for it.
                if (hardwareInfo.HostedHardware.Exists == false)
                    continue;

                AvhsHardwareStatus status = AvhsHardwareStatus.Unknown;

                // An id not in hostedHardwareIdsNotAdded is Added. Otherwise, if the camera list
                // failed (null), the status is Unknown. If a connected serial equals the
                // ManufacturerId ignoring case it is ConnectedNotAdded, and if not, NotConnected.
                // Example: an id in the list with no matching serial gives NotConnected.
                if (!hostedHardwareIdsNotAdded.Any(i => i == hardwareInfo.HostedHardware.Id))
                    status = AvhsHardwareStatus.Added;
                else
                {
                    //Check if camera is online
                    if (connectedCameras == null)
                        status = AvhsHardwareStatus.Unknown;
                    else if (connectedCameras.Any(serial => String.Equals(hardwareInfo.HostedHardware.ManufacturerId, serial, StringComparison.OrdinalIgnoreCase)))
                        status = AvhsHardwareStatus.ConnectedNotAdded;
                    else
                        status = AvhsHardwareStatus.NotConnected;
                }

                // Checked for each item, so a Deinitialize started halfway through the list stops
                // the remaining events.
                if (_isDisposing)
                    return;

                // Raised on the caller's thread, which is the icon thread or a task. The handler
                // moves the work to the UI thread.
                if (HostedHardwareStatusUpdate != null)
                    HostedHardwareStatusUpdate(this, new HostedHardwareStatusUpdateArgs(hardwareInfo.HostedHardware.Id, status));
            }
        }

        /// <summary>
        /// Invoke blocks the calling thread until the tree icon has been updated on the UI thread,
        /// then returns.
        /// </summary>
        private void UserControlAvhs_HostedHardwareStatusUpdate(object sender, HostedHardwareStatusUpdateArgs e)
        {
            if (InvokeRequired)
            {
                // Calls itself again on the UI thread. That call passes the InvokeRequired test
                // and reaches the icon update.
                Invoke(new EventHandler<HostedHardwareStatusUpdateArgs>(UserControlAvhs_HostedHardwareStatusUpdate), sender, e);
                return;
            }

            // Updates the tree icon of the hosted hardware with this id to the new status.
            treeAvhs.UpdateHostedHardwareIcon(e.HostedHardwareId, e.Status);
        }

        #endregion Thread

        #region Treeview event methods

        /// <summary>
        /// Refreshes tool visibility for the current node before the Action popup opens at the
        /// clicked point.
        /// </summary>
        private void treeAvhs_ShowPopup(object sender, TreeShowPopupEventArgs e)
        {
            // The popup's tools show or hide from the flags UpdateActionMenu has just set.
            UpdateActionMenu();
            ToolbarsManager.ShowPopup(MenuItem.Action, e.Point);
        }

        /// <summary>
        /// When a server's children finish loading, its status is worked out on a LongRunning task
        /// at once, instead of waiting up to 60 s for the next poll. Only the two caught exception
        /// types are logged.
        /// </summary>
        private void treeAvhs_ServerChildrenLoaded(object sender, AvhsServerEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    int[] hostedHardwareIdsNotAdded = StaticApp.App.ServerManager.QueryHostedHardwareIdsNotAdded();
                    ProcessServerStatusUpdate(e.ServerInfoTree, hostedHardwareIdsNotAdded);
                }
                catch (ServerCommunicationException exception)
                {
                    //Ignore if server didn't answer
                    App.Logger.LogWarning("ThreadIcon 'ServerCommunicationException' occurred. Method = {0}", exception.MethodName);
                }
                catch (GetServerConfigurationException exception)
                {
                    //Ignore if cannot be received
                    App.Logger.LogError("ThreadIcon 'GetServerConfigurationException' occurred. Exception = {0}", exception);
                }
            },
            TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Refuses the new selection when SaveChangesOk returns false, so the current pane stays
        /// loaded.
        /// </summary>
        private void treeAvhs_BeforeSelect(object sender, BeforeSelectEventArgs e)
        {
            if (SaveChangesOk() == false)
                e.Cancel = true;
        }

        /// <summary>
        /// Refuses label editing when SaveChangesOk returns false.
        /// </summary>
        private void treeAvhs_BeforeLabelEdit(object sender, CancelableNodeEventArgs e)
        {
            if (SaveChangesOk() == false)
                e.Cancel = true;
        }

        /// <summary>
        /// Hides every tab, clears _currentAvhsNodeTag, then shows one tab by tag type: tab 1 for a
        /// server, tab 2 for hardware, tab 0 otherwise. The Set* method called next records the new
        /// tag.
        /// </summary>
        private void treeAvhs_AfterSelect(object sender, SelectEventArgs e)
        {
            if (treeAvhs.SelectedNodes.Count > 0)
            {
                // The menu is updated first, so its tools match the new node.
                UpdateActionMenu();

                for (int i = 0; i < TabControl.Tabs.Count; i++)
                {
                    TabControl.Tabs[i].Visible = false;
                }
                _currentAvhsNodeTag = null;

                AvhsTunnelServerInfoTree tunnelServerInfoTree = treeAvhs.SelectedNodes[0].Tag as AvhsTunnelServerInfoTree;
                AvhsHardwareInfoTree hardwareInfoTree = treeAvhs.SelectedNodes[0].Tag as AvhsHardwareInfoTree;

                if (tunnelServerInfoTree != null)
                {
                    TabControl.Tabs[1].Visible = true;
                    TabControl.SelectedTab = TabControl.Tabs[1];
                    SetHostingServerInfo(tunnelServerInfoTree);
                }
                else if (hardwareInfoTree != null)
                {
                    TabControl.Tabs[2].Visible = true;
                    TabControl.SelectedTab = TabControl.Tabs[2];
                    SetHostedHardwareInfo(hardwareInfoTree);
                }
                else
                {
                    TabControl.Tabs[0].Visible = true;
                    TabControl.SelectedTab = TabControl.Tabs[0];
                    SetAvhsInfo();
                }
            }
        }

        /// <summary>
        /// Tool visibility depends on treeAvhs.Focused, so it is updated when focus enters the tree
        /// and, in treeAvhs_Leave, when it leaves.
        /// </summary>
        private void treeAvhs_Enter(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        private void treeAvhs_Leave(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        /// <summary>
        /// Saves a label edit. The new name is written to the object, the pane is reloaded and the
        /// page is marked dirty before SaveChanges(false). If the save fails, Undo restores the old
        /// name in the object, the pane and the node label.
        /// </summary>
        private void treeAvhs_NameChanged(object sender, NameChangedEventArgs e)
        {
            // A name change on a server node is applied to the HostingServer object.
            if (e.Obj is AvhsTunnelServerInfoTree)
            {
                AvhsTunnelServerInfoTree ahsTree = e.Obj as AvhsTunnelServerInfoTree;
                ahsTree.HostingServer.Name = e.Name;
                SetHostingServerInfo(ahsTree);
                SetDirty();
                // SetDirty must come before SaveChanges, so that the new name is the change being
                // saved.
                if (!SaveChanges(false))
                {
                    ahsTree.HostingServer.Undo();
                    SetHostingServerInfo(ahsTree);
                    treeAvhs.UpdateTunnelServerNode(ahsTree.HostingServer.Id);
                }
            }
            else if (e.Obj is AvhsHardwareInfoTree)
            {
                // A name change on a hardware node is applied to the HostedHardware object,
                // following the same steps.
                AvhsHardwareInfoTree ahiTree = e.Obj as AvhsHardwareInfoTree;
                ahiTree.HostedHardware.Name = e.Name;
                SetHostedHardwareInfo(ahiTree);
                SetDirty();
                // A failed save is rolled back by the three lines inside.
                if (!SaveChanges(false))
                {
                    ahiTree.HostedHardware.Undo();
                    SetHostedHardwareInfo(ahiTree);
                    treeAvhs.UpdateHostedHardwareNode(ahiTree.HostedHardware.Id);
                }
            }
        }

        #endregion Treeview event methods

        #region UserControls event methods

        /// <summary>
        /// Edits count only once State is past NotInitialized, so values loaded by SetAvhsInfo do
        /// not mark the page dirty.
        /// </summary>
        private void userControlAvhsInfo_DataChangedEvent(object sender, EventArgs e)
        {
            if (State != ControlState.NotInitialized)
                SetDirty();
        }

        private void userControlHostingServerInfo_DataChangedEvent(object sender, EventArgs e)
        {
            if (State != ControlState.NotInitialized)
            {
                // The server node label follows each edit in the pane before the page is marked
                // dirty.
                treeAvhs.UpdateTunnelServerNode(userControlHostingServerInfo.HostingServer.Id);

                SetDirty();
            }
        }

        private void userControlHostedHardwareInfo_DataChangedEvent(object sender, EventArgs e)
        {
            if (State != ControlState.NotInitialized)
            {
                // The hardware node label follows each edit in the pane before the page is marked
                // dirty.
                treeAvhs.UpdateHostedHardwareNode(userControlHostedHardwareInfo.HostedHardware.Id);

                SetDirty();
            }
        }

        #endregion UserControls event methods

        #region Private methods

        /// <summary>
        /// Stores a string tag, so ValidateAndSave and UpdateActionMenu treat the top pane as the
        /// current one, then loads that pane.
        /// </summary>
        private void SetAvhsInfo()
        {
            _currentAvhsNodeTag = string.Empty;
            userControlAvhsInfo.SetAvhsInfo();
        }

        /// <summary>
        /// Stores the server tag and loads the server pane with the server and the number of hosted
        /// hardware items below it in the tree.
        /// </summary>
        private void SetHostingServerInfo(AvhsTunnelServerInfoTree tunnelServerInfoTree)
        {
            _currentAvhsNodeTag = tunnelServerInfoTree;

            // The last argument is false here, while the edit dialog loads the same data with
            // true.
            userControlHostingServerInfo.SetHostingServerInfo(tunnelServerInfoTree.HostingServer, treeAvhs.GetNumberOfHostedHardware(tunnelServerInfoTree.HostingServer.Id), false);
        }

        /// <summary>
        /// Stores the hardware tag and loads the hardware pane with false, while the edit dialog
        /// uses true.
        /// </summary>
        private void SetHostedHardwareInfo(AvhsHardwareInfoTree avhsHardwareInfoTree)
        {
            _currentAvhsNodeTag = avhsHardwareInfoTree;

            userControlHostedHardwareInfo.SetHostedHardwareInfo(avhsHardwareInfoTree.HostedHardware, false);
        }

        #endregion Private methods

        /// <summary>
        /// Help key the framework uses for this page.
        /// </summary>
        public override string HelpTopic => "Avhs_General";

        #region Control

        /// <summary>
        /// Releases the designer container, which owns the toolbar and dock managers, before the
        /// base class disposes the child controls.
        /// </summary>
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
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlAvhs));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _treeAvhs_Override = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinToolbars.UltraToolbar _UserControlAvhs_Toolbars_Dock_Area_Left_Toolbar0 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Standard");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAddSecureTunnelServer");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionEditSecureTunnelServer");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveSecureTunnelServer");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameSecureTunnelServer");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRegisterCamera");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionEditRegistredCamera");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveRegistredCamera");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameRegistredCamera");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGoToHardware");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAddSecureTunnelServer");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionEditSecureTunnelServer");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveSecureTunnelServer");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameSecureTunnelServer");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRegisterCamera");
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionEditRegistredCamera");
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveRegistredCamera");
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameRegistredCamera");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGoToHardware");
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("b792c754-ad31-4b4c-91cc-8000f3c60ed7"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("23304b99-1652-47ce-944f-c2a1379f65d0"), new System.Guid("59a2ac41-c0ff-4eef-8901-6022113e6b94"), -1, new System.Guid("b792c754-ad31-4b4c-91cc-8000f3c60ed7"), 0);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("0c0685df-5646-4717-a8df-5b79e1ff066f"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane3 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("59a2ac41-c0ff-4eef-8901-6022113e6b94"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane4 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedTop, new System.Guid("f9e124b7-70f3-4425-9c8d-2993adacbe3b"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0aea5a7d-5939-45cc-b6f5-ad9caf5b8db1"), new System.Guid("0c0685df-5646-4717-a8df-5b79e1ff066f"), -1, new System.Guid("f9e124b7-70f3-4425-9c8d-2993adacbe3b"), 0);
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl14 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlAvhsInfo = new UserControlAvhsDispatchServer();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlHostingServerInfo = new UserControlAvhsTunnelServer();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlHostedHardwareInfo = new UserControlAvhsHardware();
            this.TabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.SharedTabPage = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.treeAvhs = new VideoOS.Administration.Controls.AvhsTree();
            this._FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow4 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea6 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea7 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.ultraTabPageControl14.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).BeginInit();
            this.TabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeAvhs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.dockableWindow2.SuspendLayout();
            this.dockableWindow4.SuspendLayout();
            this.windowDockingArea6.SuspendLayout();
            this.windowDockingArea3.SuspendLayout();
            this.SuspendLayout();
            //
            // ultraTabPageControl14
            //
            this.ultraTabPageControl14.Controls.Add(this.userControlAvhsInfo);
            resources.ApplyResources(this.ultraTabPageControl14, "ultraTabPageControl14");
            this.ultraTabPageControl14.Name = "ultraTabPageControl14";
            //
            // userControlAvhsInfo
            //
            resources.ApplyResources(this.userControlAvhsInfo, "userControlAvhsInfo");
            this.userControlAvhsInfo.BackColor = System.Drawing.SystemColors.Control;
            this.userControlAvhsInfo.Name = "userControlAvhsInfo";
            //
            // ultraTabPageControl1
            //
            this.ultraTabPageControl1.Controls.Add(this.userControlHostingServerInfo);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            //
            // userControlHostingServerInfo
            //
            resources.ApplyResources(this.userControlHostingServerInfo, "userControlHostingServerInfo");
            this.userControlHostingServerInfo.CredentialPassword = "";
            this.userControlHostingServerInfo.CredentialUserName = "";
            this.userControlHostingServerInfo.Description = "";
            this.userControlHostingServerInfo.ExternalAddress = "";
            this.userControlHostingServerInfo.HostingServer = null;
            this.userControlHostingServerInfo.InternalAddress = "";
            this.userControlHostingServerInfo.Name = "userControlHostingServerInfo";
            this.userControlHostingServerInfo.NameOfHostingServer = "";
            this.userControlHostingServerInfo.UseCredentials = false;
            //
            // ultraTabPageControl2
            //
            this.ultraTabPageControl2.Controls.Add(this.userControlHostedHardwareInfo);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            //
            // userControlHostedHardwareInfo
            //
            resources.ApplyResources(this.userControlHostedHardwareInfo, "userControlHostedHardwareInfo");
            this.userControlHostedHardwareInfo.CameraPassword = "";
            this.userControlHostedHardwareInfo.CameraUser = "";
            this.userControlHostedHardwareInfo.Description = "";
            this.userControlHostedHardwareInfo.HostedHardware = null;
            this.userControlHostedHardwareInfo.Name = "userControlHostedHardwareInfo";
            this.userControlHostedHardwareInfo.NameOfHostedHardware = "";
            this.userControlHostedHardwareInfo.NameOfHostingServer = null;
            this.userControlHostedHardwareInfo.OwnerAuthenticationKey = "";
            this.userControlHostedHardwareInfo.RegisterAtDispatchServer = true;
            this.userControlHostedHardwareInfo.SerialNumber = "";
            //
            // TabControl
            //
            this.TabControl.Controls.Add(this.SharedTabPage);
            this.TabControl.Controls.Add(this.ultraTabPageControl14);
            this.TabControl.Controls.Add(this.ultraTabPageControl1);
            this.TabControl.Controls.Add(this.ultraTabPageControl2);
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.Name = "TabControl";
            this.TabControl.SharedControlsPage = this.SharedTabPage;
            this.TabControl.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;
            appearance1.Image = resources.GetObject("appearance1.Image");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            ultraTab1.Appearance = appearance1;
            ultraTab1.TabPage = this.ultraTabPageControl14;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            appearance2.Image = resources.GetObject("appearance2.Image");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            ultraTab2.Appearance = appearance2;
            ultraTab2.TabPage = this.ultraTabPageControl1;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            appearance3.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Info_Round_Blue_16_n_i8;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            ultraTab3.Appearance = appearance3;
            ultraTab3.TabPage = this.ultraTabPageControl2;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.ForceApplyResources = "";
            this.TabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            //
            // SharedTabPage
            //
            resources.ApplyResources(this.SharedTabPage, "SharedTabPage");
            this.SharedTabPage.Name = "SharedTabPage";
            //
            // treeAvhs
            //
            this.treeAvhs.HideSelection = false;
            resources.ApplyResources(this.treeAvhs, "treeAvhs");
            this.treeAvhs.Name = "treeAvhs";
            appearance4.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance4.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            _treeAvhs_Override.SelectedNodeAppearance = appearance4;
            _treeAvhs_Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _treeAvhs_Override.SortComparer = treeSortComparer1;
            this.treeAvhs.Override = _treeAvhs_Override;
            this.treeAvhs.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeAvhs.SettingsKey = "UserControlFailover.treeFailoverServer";
            this.treeAvhs.NameChanged += new System.EventHandler<VideoOS.Administration.Controls.NameChangedEventArgs>(this.treeAvhs_NameChanged);
            this.treeAvhs.ShowPopup += new System.EventHandler<VideoOS.Administration.Controls.TreeShowPopupEventArgs>(this.treeAvhs_ShowPopup);
            this.treeAvhs.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeAvhs_AfterSelect);
            this.treeAvhs.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.treeAvhs_BeforeSelect);
            this.treeAvhs.BeforeLabelEdit += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.treeAvhs_BeforeLabelEdit);
            this.treeAvhs.Enter += new System.EventHandler(this.treeAvhs_Enter);
            this.treeAvhs.Leave += new System.EventHandler(this.treeAvhs_Leave);
            //
            // _FrameworkUserControl_Toolbars_Dock_Area_Left
            //
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Left, "_FrameworkUserControl_Toolbars_Dock_Area_Left");
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Left";
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
            //
            // ToolbarsManager
            //
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            _UserControlAvhs_Toolbars_Dock_Area_Left_Toolbar0.DockedColumn = 0;
            _UserControlAvhs_Toolbars_Dock_Area_Left_Toolbar0.DockedRow = 0;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            _UserControlAvhs_Toolbars_Dock_Area_Left_Toolbar0.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            resources.ApplyResources(_UserControlAvhs_Toolbars_Dock_Area_Left_Toolbar0, "ultraToolbar1");
            _UserControlAvhs_Toolbars_Dock_Area_Left_Toolbar0.Visible = false;
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            _UserControlAvhs_Toolbars_Dock_Area_Left_Toolbar0});
            resources.ApplyResources(popupMenuTool2.SharedPropsInternal, "popupMenuTool2.SharedPropsInternal");
            buttonTool8.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool8.SharedProps, "buttonTool8.SharedProps");
            buttonTool8.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool19.SharedProps, "buttonTool19.SharedProps");
            buttonTool19.ForceApplyResources = "SharedProps";
            buttonTool1.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps";
            buttonTool2.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
            buttonTool3.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
            buttonTool4.ForceApplyResources = "SharedProps";
            buttonTool5.InstanceProps.IsFirstInGroup = true;
            buttonTool18.InstanceProps.IsFirstInGroup = true;
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool8,
            buttonTool19,
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool12,
            buttonTool16,
            buttonTool17,
            buttonTool18});
            popupMenuTool2.ForceApplyResources = "SharedPropsInternal";
            appearance6.Image = global::VideoOS.Administration.AddIn.Properties.Resources.common_add;
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
            resources.ApplyResources(appearance6, "appearance6");
            appearance6.ForceApplyResources = "FontData|";
            buttonTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance6;
            resources.ApplyResources(buttonTool9.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
            buttonTool9.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool9.SharedPropsInternal.MergeOrder = 5;
            buttonTool9.ForceApplyResources = "SharedPropsInternal";
            appearance7.Image = global::VideoOS.Administration.AddIn.Properties.Resources.common_edit;
            resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
            resources.ApplyResources(appearance7, "appearance7");
            appearance7.ForceApplyResources = "FontData|";
            buttonTool10.SharedPropsInternal.AppearancesSmall.Appearance = appearance7;
            resources.ApplyResources(buttonTool10.SharedPropsInternal, "buttonTool10.SharedPropsInternal");
            buttonTool10.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool10.SharedPropsInternal.MergeOrder = 5;
            buttonTool10.ForceApplyResources = "SharedPropsInternal";
            appearance8.Image = global::VideoOS.Administration.AddIn.Properties.Resources.common_remove;
            resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.ForceApplyResources = "FontData|";
            buttonTool11.SharedPropsInternal.AppearancesSmall.Appearance = appearance8;
            resources.ApplyResources(buttonTool11.SharedPropsInternal, "buttonTool11.SharedPropsInternal");
            buttonTool11.SharedPropsInternal.MergeOrder = 5;
            buttonTool11.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool13.SharedPropsInternal, "buttonTool13.SharedPropsInternal");
            buttonTool13.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool14.SharedPropsInternal, "buttonTool14.SharedPropsInternal");
            buttonTool14.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool15.SharedPropsInternal, "buttonTool15.SharedPropsInternal");
            buttonTool15.SharedPropsInternal.MergeOrder = 5;
            buttonTool15.ForceApplyResources = "SharedPropsInternal";
            appearance20.Image = global::VideoOS.Administration.AddIn.Properties.Resources.common_add;
            resources.ApplyResources(appearance20.FontData, "appearance20.FontData");
            resources.ApplyResources(appearance20, "appearance20");
            appearance20.ForceApplyResources = "FontData|";
            buttonTool7.SharedPropsInternal.AppearancesSmall.Appearance = appearance20;
            resources.ApplyResources(buttonTool7.SharedPropsInternal, "buttonTool7.SharedPropsInternal");
            buttonTool7.SharedPropsInternal.MergeOrder = 10;
            buttonTool7.ForceApplyResources = "SharedPropsInternal";
            appearance21.Image = global::VideoOS.Administration.AddIn.Properties.Resources.common_edit;
            resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
            resources.ApplyResources(appearance21, "appearance21");
            appearance21.ForceApplyResources = "FontData|";
            buttonTool20.SharedPropsInternal.AppearancesSmall.Appearance = appearance21;
            resources.ApplyResources(buttonTool20.SharedPropsInternal, "buttonTool20.SharedPropsInternal");
            buttonTool20.SharedPropsInternal.MergeOrder = 10;
            buttonTool20.ForceApplyResources = "SharedPropsInternal";
            appearance22.Image = global::VideoOS.Administration.AddIn.Properties.Resources.common_remove;
            resources.ApplyResources(appearance22.FontData, "appearance22.FontData");
            resources.ApplyResources(appearance22, "appearance22");
            appearance22.ForceApplyResources = "FontData|";
            buttonTool21.SharedPropsInternal.AppearancesSmall.Appearance = appearance22;
            resources.ApplyResources(buttonTool21.SharedPropsInternal, "buttonTool21.SharedPropsInternal");
            buttonTool21.SharedPropsInternal.MergeOrder = 10;
            buttonTool21.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool22.SharedPropsInternal, "buttonTool22.SharedPropsInternal");
            buttonTool22.SharedPropsInternal.MergeOrder = 10;
            buttonTool22.ForceApplyResources = "SharedPropsInternal";
            appearance19.Image = ((object)(resources.GetObject("appearance19.Image")));
            resources.ApplyResources(appearance19.FontData, "appearance19.FontData");
            resources.ApplyResources(appearance19, "appearance19");
            appearance19.ForceApplyResources = "FontData|";
            buttonTool6.SharedPropsInternal.AppearancesSmall.Appearance = appearance19;
            resources.ApplyResources(buttonTool6.SharedPropsInternal, "buttonTool6.SharedPropsInternal");
            buttonTool6.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            buttonTool6.SharedPropsInternal.MergeOrder = 15;
            buttonTool6.ForceApplyResources = "SharedPropsInternal";
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool9,
            buttonTool10,
            buttonTool11,
            buttonTool13,
            buttonTool14,
            buttonTool15,
            buttonTool7,
            buttonTool20,
            buttonTool21,
            buttonTool22,
            buttonTool6});
            this.ToolbarsManager.BeforeShortcutKeyProcessed += new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
            this.ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            //
            // _FrameworkUserControl_Toolbars_Dock_Area_Right
            //
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Right, "_FrameworkUserControl_Toolbars_Dock_Area_Right");
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Right";
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
            //
            // _FrameworkUserControl_Toolbars_Dock_Area_Top
            //
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Top, "_FrameworkUserControl_Toolbars_Dock_Area_Top");
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Top";
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
            //
            // _FrameworkUserControl_Toolbars_Dock_Area_Bottom
            //
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom, "_FrameworkUserControl_Toolbars_Dock_Area_Bottom");
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Bottom";
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
            //
            // dockAreaPane1
            //
            dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockAreaPane1.DockedBefore = new System.Guid("0c0685df-5646-4717-a8df-5b79e1ff066f");
            dockAreaPane1.FloatingLocation = new System.Drawing.Point(850, 522);
            dockableControlPane1.Control = this.TabControl;
            dockableControlPane1.Key = "TabControl";
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(416, 192, 200, 100);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(316, 200);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(406, 391);
            //
            // dockAreaPane2
            //
            dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockAreaPane2.DockedBefore = new System.Guid("59a2ac41-c0ff-4eef-8901-6022113e6b94");
            dockAreaPane2.FloatingLocation = new System.Drawing.Point(318, 635);
            dockAreaPane2.Size = new System.Drawing.Size(319, 200);
            dockAreaPane2.UnfilledSize = new System.Drawing.Size(640, 200);
            //
            // dockAreaPane3
            //
            dockAreaPane3.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockAreaPane3.DockedBefore = new System.Guid("f9e124b7-70f3-4425-9c8d-2993adacbe3b");
            dockAreaPane3.FloatingLocation = new System.Drawing.Point(850, 522);
            dockAreaPane3.Size = new System.Drawing.Size(301, 200);
            dockAreaPane3.UnfilledSize = new System.Drawing.Size(640, 200);
            //
            // dockAreaPane4
            //
            dockAreaPane4.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockAreaPane4.FloatingLocation = new System.Drawing.Point(318, 635);
            dockableControlPane2.Control = this.treeAvhs;
            dockableControlPane2.Key = "TreeAvhs";
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(96, 176, 121, 97);
            dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane2.Size = new System.Drawing.Size(318, 200);
            resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
            dockAreaPane4.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            dockAreaPane4.Size = new System.Drawing.Size(229, 391);
            dockAreaPane4.UnfilledSize = new System.Drawing.Size(319, 394);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2,
            dockAreaPane3,
            dockAreaPane4});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.SemiTransparent;
            this.DockManager.HostControl = this;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2010;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.Full;
            this.DockManager.ShowDisabledButtons = false;
            appearance5.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance5.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            this.DockManager.SplitterBarAppearance = appearance5;
            //
            // dockableWindow2
            //
            this.dockableWindow2.Controls.Add(this.TabControl);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.DockManager;

            //
            // dockableWindow4
            //
            this.dockableWindow4.Controls.Add(this.treeAvhs);
            resources.ApplyResources(this.dockableWindow4, "dockableWindow4");
            this.dockableWindow4.Name = "dockableWindow4";
            this.dockableWindow4.Owner = this.DockManager;
            //
            // _FrameworkUserControlUnpinnedTabAreaLeft
            //
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
            this._FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
            this._FrameworkUserControlUnpinnedTabAreaLeft.Owner = this.DockManager;
            //
            // _FrameworkUserControlUnpinnedTabAreaTop
            //
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
            this._FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
            this._FrameworkUserControlUnpinnedTabAreaTop.Owner = this.DockManager;
            //
            // _FrameworkUserControlUnpinnedTabAreaBottom
            //
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
            this._FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
            this._FrameworkUserControlUnpinnedTabAreaBottom.Owner = this.DockManager;
            //
            // _FrameworkUserControlUnpinnedTabAreaRight
            //
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
            this._FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
            this._FrameworkUserControlUnpinnedTabAreaRight.Owner = this.DockManager;
            //
            // _FrameworkUserControlAutoHideControl
            //
            resources.ApplyResources(this._FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
            this._FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
            this._FrameworkUserControlAutoHideControl.Owner = this.DockManager;
            //
            // windowDockingArea6
            //
            this.windowDockingArea6.Controls.Add(this.dockableWindow2);
            resources.ApplyResources(this.windowDockingArea6, "windowDockingArea6");
            this.windowDockingArea6.Name = "windowDockingArea6";
            this.windowDockingArea6.Owner = this.DockManager;
            //
            // windowDockingArea1
            //
            resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.DockManager;
            //
            // windowDockingArea7
            //
            resources.ApplyResources(this.windowDockingArea7, "windowDockingArea7");
            this.windowDockingArea7.Name = "windowDockingArea7";
            this.windowDockingArea7.Owner = this.DockManager;
            //
            // windowDockingArea3
            //
            this.windowDockingArea3.Controls.Add(this.dockableWindow4);
            resources.ApplyResources(this.windowDockingArea3, "windowDockingArea3");
            this.windowDockingArea3.Name = "windowDockingArea3";
            this.windowDockingArea3.Owner = this.DockManager;
            //
            // UserControlAvhs
            //
            this.Controls.Add(this._FrameworkUserControlAutoHideControl);
            this.Controls.Add(this.windowDockingArea3);
            this.Controls.Add(this.windowDockingArea6);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlAvhs";
            resources.ApplyResources(this, "$this");
            this.ultraTabPageControl14.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).EndInit();
            this.TabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeAvhs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.dockableWindow2.ResumeLayout(false);
            this.dockableWindow4.ResumeLayout(false);
            this.windowDockingArea6.ResumeLayout(false);
            this.windowDockingArea3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code

        /// <summary>
        /// Exposed to the framework through the ToolbarManager override. Its tool keys are the ones
        /// in MenuItem.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;

        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea6;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea7;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
        /// <summary>
        /// Exposed to the framework through the DockMan override. It docks the tree on one side and
        /// the tab control on the other.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;

        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow4;
        /// <summary>
        /// The tree whose node tags are a string, an AvhsTunnelServerInfoTree or an
        /// AvhsHardwareInfoTree. Every action handler reads SelectedNodes[0].
        /// </summary>
        private AvhsTree treeAvhs;

        /// <summary>
        /// The tabs are in designer order: index 0 holds the top pane, index 1 the tunnel server
        /// pane and index 2 the hosted hardware pane, the indexes treeAvhs_AfterSelect uses.
        /// </summary>
        private UltraTabControl TabControl;
        private UltraTabSharedControlsPage SharedTabPage;
        private UltraTabPageControl ultraTabPageControl14;
        private UltraTabPageControl ultraTabPageControl1;
        private UltraTabPageControl ultraTabPageControl2;
        /// <summary>
        /// Hardware pane on tab 2. ValidateAndSave and the data-changed handler use it.
        /// </summary>
        private UserControlAvhsHardware userControlHostedHardwareInfo;
        /// <summary>
        /// Top pane on tab 0. Its user name and password are also passed to the server and hardware
        /// dialogs and saves.
        /// </summary>
        private UserControlAvhsDispatchServer userControlAvhsInfo;
        /// <summary>
        /// Server pane on tab 1. Its name is used in the server error messages.
        /// </summary>
        private UserControlAvhsTunnelServer userControlHostingServerInfo;

        #endregion Control
    }
}
