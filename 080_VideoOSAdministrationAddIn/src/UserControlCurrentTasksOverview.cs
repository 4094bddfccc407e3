/*
 * Shows a tree of recording and management servers in the left dock pane and, for the selected
 * node, a matching current-tasks control in the right-hand content panel. Init connects the
 * control to the app's offline configuration manager and live stream. Activate sets a static flag
 * and then refreshes the tree: a full reload or just a reselection, depending on the refresh
 * state. While the flag is set, server-manager data changes skip the base handler. Recorder status
 * events update node icons, and the Expand/Collapse action tools are shown or hidden on focus
 * changes, selection and popup.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// An UserControl implementing the Current Tasks overview.
    /// </summary>
    public class UserControlCurrentTasksOverview : FrameworkUserControl
    {
        #region Private fields

        /// <summary>
        /// Set in Init and kept so Deinitialize can unsubscribe; null until then, which the check
        /// in Deinitialize allows for.
        /// </summary>
        private VideoOS.Administration.Client.LiveStream _liveStream;
        /// <summary>
        /// Set in Init and handed to the tree's Load on a full refresh, so Init must run before
        /// Activate.
        /// </summary>
        private VideoOS.Common.Integration.Configuration.ConfigurationManager _configurationManager;
        /// <summary>
        /// True only while UpdateActionMenu changes tool properties; ToolClick returns early while
        /// it is set.
        /// </summary>
        private bool _codeMenuUpdate;
        /// <summary>
        /// Static, so one value is shared by every instance: set in Activate, cleared in
        /// Deactivate, and read by ServerManager_DataChangedEventHandler.
        /// </summary>
        private static bool isInstanceOfUserControlCurrentTasks;

        #endregion

        #region Designer fields

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private VideoOS.Administration.Controls.CurrentTasksTree currentTasksTree;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea4;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance of this user control.
        /// </summary>
        public UserControlCurrentTasksOverview()
        {
            InitializeComponent();

            // The keys come from MenuItem and must match the ButtonTool keys created in
            // InitializeComponent; resource captions replace the designer text.
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Caption = VideoOS.Administration.AddIn.Properties.AddInResources.ExpandNode.ToString();
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Caption = VideoOS.Administration.AddIn.Properties.AddInResources.CollapseNode.ToString();
        }
        #endregion

        #region Methods (overridden)

        /// <summary>
        /// Base Init runs first so App and ImageList are available for the assignments below.
        /// </summary>
        public override void Init(VideoOS.Administration.Client.App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);
            _configurationManager = App.ServerManager.OfflineConfigurationManager;
            _liveStream = App.LiveStream;
            _liveStream.RecorderStatusReceivedUI += LiveStream_RecorderStatusReceivedUI;
            currentTasksTree.ImageList = ImageList;
        }

        public override void Deinitialize()
        {
            // Detaches the toolbar handlers attached in InitializeComponent and the status handler
            // attached in Init.
            ToolbarsManager.BeforeShortcutKeyProcessed -= ToolbarsManager_BeforeShortcutKeyProcessed;
            ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;
            if (_liveStream != null)
            {
                _liveStream.RecorderStatusReceivedUI -= LiveStream_RecorderStatusReceivedUI;
            }

            base.Deinitialize();
        }

        protected override void ServerManager_DataChangedEventHandler(object sender, System.Data.DataRowChangeEventArgs e)
        {
            // The base handler runs only while no instance is active.
            if (!isInstanceOfUserControlCurrentTasks)
            {
                base.ServerManager_DataChangedEventHandler(sender, e);
            }
        }

        /// <summary>
        /// references to all tables, this user control will receive SCS updates about
        /// </summary>
        public override Type[] GetTablesOfInterest()
        {
            // Only the recorders table is returned.
            return new Type[] { ConfigurationManager.RecordersDataTable };
        }

        public override void Activate(NavigationItem item)
        {
            base.Activate(item);
            // The flag is set before RefreshPlugin, so data changes arriving during the reload
            // already skip the base handler.
            isInstanceOfUserControlCurrentTasks = true;
            RefreshPlugin();
            
        }

        public override void Deactivate()
        {
            base.Deactivate();
            isInstanceOfUserControlCurrentTasks = false;
        }

        private void RefreshPlugin()
        {
            // If the Full flag is present, the tree is rebuilt from the configuration manager; for
            // any other state only the current selection is reapplied.
            RefreshStates refreshState = RefreshStateGetAndReset();
            if (refreshState.HasFlag(RefreshStates.Full))
            {
                //do all
                currentTasksTree.Load(_configurationManager);
            }
            else
            {
                //just keep current selection
                currentTasksTree.ReselectCurrentSelection();
            }
        }

        /// <summary>
        /// Exposes the toolbar manager to the host as a plain object.
        /// </summary>
        public override object ToolbarManager
        {
            get { return ToolbarsManager; }
        }

        public override object DockMan
        {
            get { return DockManager; }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns DockManager and ToolbarsManager, which were created with it in
            // InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion      

        /// <summary>
        /// Sets up expand or collapse action tree
        /// </summary>
        private void ToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Ignores clicks raised while UpdateActionMenu is changing tool visibility.
            if (_codeMenuUpdate)
            {
                return;
            }

            switch (e.Tool.Key)
            {
                case MenuItem.ExpandTree:
                    // Acts on the first selected node. UpdateActionMenu shows these tools only
                    // when the tree is focused and a selected node has children.
                    currentTasksTree.SelectedNodes[0].Expanded = true;
                    break;
                case MenuItem.CollapseTree:
                    currentTasksTree.SelectedNodes[0].Expanded = false;
                    break;
            }
        }

        /// <summary>
        /// Updates action menu when shortcut context menu is opened
        /// </summary>
        private void currentTasksTree_ShowPopup(object Sender, TreeShowPopupEventArgs e)
        {
            // Visibility is recomputed before the "Action" popup opens at the point the tree
            // supplies.
            UpdateActionMenu();
            ToolbarsManager.ShowPopup("Action", e.Point);
        }

        #region Eventhandler for ToolbarManager (button & shortcut handling)
        /// <summary>
        /// Manages the shortcuts on KEYDOWN event
        /// </summary>
        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventArgs e)
        {
            // While the control is hidden, every shortcut is cancelled so its tools cannot
            // respond.
            if (!Visible)
            {
                e.Cancel = true;
                return;
            }

            if (!currentTasksTree.Focused)
            {
                // Del and F2 are the shortcuts of the group-remove and rename tools, and they are
                // blocked unless the tree has focus.
                if (e.Tool.SharedProps.Shortcut == Shortcut.Del || e.Tool.SharedProps.Shortcut == Shortcut.F2)
                {
                    e.Cancel = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Update action menus expand and collapse node enabled state
        /// </summary>
        public override void UpdateActionMenu()
        {
            // Guards ToolClick for the duration of the visibility changes below.
            _codeMenuUpdate = true;
            bool isInRole = false;
            bool isActiveGroup = true;

            // A focused tree uses its first selected node and an unfocused tree its first root.
            // Both visibility rules also require focus, so both tools are hidden when the tree is
            // unfocused.
            UltraTreeNode currentNode = null;
            if (currentTasksTree.Focused)
            {
                if (currentTasksTree.SelectedNodes.Count > 0)
                {
                    currentNode = currentTasksTree.SelectedNodes[0];
                }
            }
            else if (currentTasksTree.Nodes.Count > 0)
            {
                currentNode = currentTasksTree.Nodes[0];
            }

            // Example: a focused tree with a collapsed node that has children selected gives
            // Expand visible and Collapse hidden; after the node is expanded, the results swap.
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Visible = (currentNode != null && !currentNode.Expanded && (!isInRole || isActiveGroup) && (currentNode.HasNodes == true) && currentTasksTree.Focused) ? true : false;
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Visible = (currentNode != null && currentNode.Expanded && currentNode.HasNodes == true && currentTasksTree.Focused) ? true : false;
            _codeMenuUpdate = false;
        }

        /// <summary>
        /// Update content view of tasks depending on selected node
        /// </summary>
        private void currentTasksTree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // A wait cursor is shown while the detail control is built.
            using (new WaitCursor())
            {
                if (currentTasksTree.SelectedNodes.Count > 0)
                {
                    UpdateActionMenu();

                    UserControl uc = null;
                    // The node's Tag type chooses the detail control; a recorder node passes its
                    // Recorder to the constructor.
                    if (currentTasksTree.SelectedNodes[0].Tag is RecorderInfoTree)
                    {
                        uc = new UserControlRecordingServerCurrentTasks(((RecorderInfoTree)currentTasksTree.SelectedNodes[0].Tag).Recorder);
                    }
                    else if (currentTasksTree.SelectedNodes[0].Tag is ManagementServerInfoTree)
                    {
                        uc = new UserControlManagementServerCurrentTasks();
                    }
                    else
                    {
                        // Any other tag leaves the panel empty.
                        ClearPanelContent();
                        return;
                    }
                    // The panel is hidden while the old controls are disposed and the new one is
                    // docked to fill, then shown again.
                    panelContent.Visible = false;
                    ClearPanelContent();
                    uc.Dock = DockStyle.Fill;
                    panelContent.Controls.Add(uc);
                    panelContent.Visible = true;
                }

            }
        }

        private void ClearPanelContent()
        {
            // Takes a snapshot of the children first: Clear only detaches them, so without the
            // copy they could not be disposed afterwards.
            Control[] oldControls = new Control[panelContent.Controls.Count];
            panelContent.Controls.CopyTo(oldControls, 0);
            panelContent.Controls.Clear();
            foreach (Control oldControl in oldControls)
            {
                oldControl.Dispose();
            }
        }

        private void currentTasksTree_AfterCollapse(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
        {
            // After a collapse, the icon of each DeviceInfoTree node below the collapsed node is
            // recomputed, using status arguments that carry the device ID and null.
            foreach (UltraTreeNode node in currentTasksTree.GetNodesAndSubNodesWithTagOfType(typeof(DeviceInfoTree), e.TreeNode.Nodes, true))
            {
                currentTasksTree.UpdateNodeIcon(node, new LiveStreamStatusEventArgs(((DeviceInfoTree)node.Tag).Device.ID, null));
            }
        }      

        /// <summary>
        /// Updates server icon state on recorder status change
        /// </summary>
        private void LiveStream_RecorderStatusReceivedUI(object sender, LiveStreamRecorderStatusEventArgs e)
        {
            try
            {                
                // Any exception from the icon update is swallowed so the status event does not
                // propagate it.
                currentTasksTree.UpdateNodeIcon(e.RecorderId, false, e);               
            }
            catch { } //catch them all and live to tell about it... 
        }
        /// <summary>
        /// Update action menus expand and collapse node enabled state
        /// </summary>
        private void currentTasksTree_Enter(object sender, EventArgs e)
        {
            // Entering the tree changes the Focused condition that UpdateActionMenu depends on.
            UpdateActionMenu();
        }

        /// <summary>
        /// Update action menus expand and collapse node enabled state
        /// </summary>
        private void currentTasksTree_Leave(object sender, EventArgs e)
        {
            // Leaving the tree hides both tools, because their visibility requires focus.
            UpdateActionMenu();
        }

        /// <summary>
        /// Gets the help topic to show
        /// </summary>
        public override string HelpTopic
        {
            get { return "Storage_Overview"; }
        }

        #region Component Designer generated code

        /// <summary>
        /// Places the tree in the left dock pane and panelMain (a logo banner above panelContent)
        /// in the right one. Also builds the "Action" popup and attaches the event handlers used
        /// above.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Panel panelMain;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlCurrentTasksOverview));
            VideoOS.Common.Controls.LogoHorizontalResizable logoBannerResizable;
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("3fba6b29-deb9-402b-aa64-ca9c8244cf91"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0b8627c5-75a6-4180-815d-16a013749f55"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"), -1);
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main Menu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("View");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGroupAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGroupMembersEdit");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGroupRemove");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGroupRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGoToHardware");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGroupAdd");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGroupRemove");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGroupMembersEdit");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGoToHardware");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("View");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("PreviewWindow", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowRecStreams", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("PreviewWindow", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGroupRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowRecStreams", "");
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelContent = new System.Windows.Forms.Panel();
            this.currentTasksTree = new VideoOS.Administration.Controls.CurrentTasksTree();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this._FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea4 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            panelMain = new System.Windows.Forms.Panel();
            logoBannerResizable = new VideoOS.Common.Controls.LogoHorizontalResizable();
            panelMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currentTasksTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            this.dockableWindow1.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.windowDockingArea2.SuspendLayout();
            this.windowDockingArea4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            resources.ApplyResources(panelMain, "panelMain");
            panelMain.BackColor = System.Drawing.Color.White;
            panelMain.Controls.Add(this.tableLayoutPanel1);
            panelMain.Name = "panelMain";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(logoBannerResizable, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelContent, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // logoBannerResizable
            // 
            resources.ApplyResources(logoBannerResizable, "logoBannerResizable");
            logoBannerResizable.Name = "logoBannerResizable";
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // currentTasksTree
            // 
            this.currentTasksTree.HideSelection = false;
            resources.ApplyResources(this.currentTasksTree, "currentTasksTree");
            this.currentTasksTree.Name = "currentTasksTree";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            override1.SelectedNodeAppearance = appearance1;
            override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            override1.SortComparer = treeSortComparer1;
            this.currentTasksTree.Override = override1;
            this.currentTasksTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.currentTasksTree.SettingsKey = "UserControlDevices.currentTasksTree";
            this.currentTasksTree.ShowPopup += new System.EventHandler<VideoOS.Administration.Controls.TreeShowPopupEventArgs>(this.currentTasksTree_ShowPopup);
            this.currentTasksTree.AfterCollapse += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.currentTasksTree_AfterCollapse);
            this.currentTasksTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.currentTasksTree_AfterSelect);
            this.currentTasksTree.Enter += new System.EventHandler(this.currentTasksTree_Enter);
            this.currentTasksTree.Leave += new System.EventHandler(this.currentTasksTree_Leave);
            // 
            // DockManager
            // 
            dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockAreaPane1.DockedBefore = new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f");
            dockableControlPane1.Control = this.currentTasksTree;
            dockableControlPane1.Key = "currentTasksTree";
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(104, 112, 121, 97);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(251, 397);
            dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockableControlPane2.Control = panelMain;
            dockableControlPane2.Key = "TabControl";
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(217, -85, 200, 100);
            dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
            dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            dockAreaPane2.Size = new System.Drawing.Size(757, 397);
            dockAreaPane2.UnfilledSize = new System.Drawing.Size(100, 357);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.DockManager.HostControl = this;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2008;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.DockManager.ShowDisabledButtons = false;
            appearance16.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance16.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.ForceApplyResources = "FontData|";
            this.DockManager.SplitterBarAppearance = appearance16;
            // 
            // _FrameworkUserControlUnpinnedTabAreaLeft
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
            this._FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
            this._FrameworkUserControlUnpinnedTabAreaLeft.Owner = this.DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaRight
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
            this._FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
            this._FrameworkUserControlUnpinnedTabAreaRight.Owner = this.DockManager;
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
            // _FrameworkUserControlAutoHideControl
            // 
            resources.ApplyResources(this._FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
            this._FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
            this._FrameworkUserControlAutoHideControl.Owner = this.DockManager;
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
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(popupMenuTool2.SharedProps, "popupMenuTool2.SharedProps");
            popupMenuTool2.ForceApplyResources = "SharedProps";
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            popupMenuTool2});
            resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
            ultraToolbar1.Visible = false;
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            resources.ApplyResources(popupMenuTool3.SharedPropsInternal, "popupMenuTool3.SharedPropsInternal");
            resources.ApplyResources(buttonTool6.SharedProps, "buttonTool6.SharedProps");
            buttonTool6.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool7.SharedProps, "buttonTool7.SharedProps");
            buttonTool7.ForceApplyResources = "SharedProps";
            buttonTool1.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
            buttonTool3.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
            buttonTool4.ForceApplyResources = "SharedProps";
            buttonTool5.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
            buttonTool5.ForceApplyResources = "SharedProps";
            popupMenuTool3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool6,
            buttonTool7,
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4,
            buttonTool5});
            popupMenuTool3.ForceApplyResources = "SharedPropsInternal";
            appearance12.Image = resources.GetObject("appearance12.Image");
            resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
            resources.ApplyResources(appearance12, "appearance12");
            appearance12.ForceApplyResources = "FontData|";
            buttonTool8.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
            resources.ApplyResources(buttonTool8.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
            buttonTool8.SharedPropsInternal.MergeOrder = 5;
            buttonTool8.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            buttonTool8.SharedPropsInternal.Visible = false;
            buttonTool8.ForceApplyResources = "SharedPropsInternal";
            appearance13.Image = resources.GetObject("appearance13.Image");
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "FontData|";
            buttonTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance13;
            resources.ApplyResources(buttonTool9.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
            buttonTool9.SharedPropsInternal.MergeOrder = 5;
            buttonTool9.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.Del;
            buttonTool9.SharedPropsInternal.Visible = false;
            buttonTool9.ForceApplyResources = "SharedPropsInternal";
            appearance14.Image = resources.GetObject("appearance14.Image");
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            resources.ApplyResources(appearance14, "appearance14");
            appearance14.ForceApplyResources = "FontData|";
            buttonTool10.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
            resources.ApplyResources(buttonTool10.SharedPropsInternal, "buttonTool10.SharedPropsInternal");
            buttonTool10.SharedPropsInternal.MergeOrder = 5;
            buttonTool10.SharedPropsInternal.Visible = false;
            buttonTool10.ForceApplyResources = "SharedPropsInternal";
            appearance15.Image = resources.GetObject("appearance15.Image");
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";
            buttonTool11.SharedPropsInternal.AppearancesSmall.Appearance = appearance15;
            resources.ApplyResources(buttonTool11.SharedPropsInternal, "buttonTool11.SharedPropsInternal");
            buttonTool11.SharedPropsInternal.MergeOrder = 10;
            buttonTool11.SharedPropsInternal.Visible = false;
            buttonTool11.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(popupMenuTool4.SharedPropsInternal, "popupMenuTool4.SharedPropsInternal");
            popupMenuTool4.SharedPropsInternal.Visible = false;
            stateButtonTool1.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            resources.ApplyResources(stateButtonTool1.SharedProps, "stateButtonTool1.SharedProps");
            stateButtonTool1.ForceApplyResources = "SharedProps";
            stateButtonTool2.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            resources.ApplyResources(stateButtonTool2.SharedProps, "stateButtonTool2.SharedProps");
            stateButtonTool2.ForceApplyResources = "SharedProps";
            popupMenuTool4.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool1,
            stateButtonTool2});
            popupMenuTool4.ForceApplyResources = "SharedPropsInternal";
            stateButtonTool3.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            resources.ApplyResources(stateButtonTool3.SharedPropsInternal, "stateButtonTool3.SharedPropsInternal");
            stateButtonTool3.SharedPropsInternal.Visible = false;
            stateButtonTool3.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool12.SharedPropsInternal, "buttonTool12.SharedPropsInternal");
            buttonTool12.SharedPropsInternal.MergeOrder = 5;
            buttonTool12.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
            buttonTool12.SharedPropsInternal.Visible = false;
            buttonTool12.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool13.SharedPropsInternal, "buttonTool13.SharedPropsInternal");
            buttonTool13.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool14.SharedPropsInternal, "buttonTool14.SharedPropsInternal");
            buttonTool14.ForceApplyResources = "SharedPropsInternal";
            stateButtonTool4.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            resources.ApplyResources(stateButtonTool4.SharedPropsInternal, "stateButtonTool4.SharedPropsInternal");
            stateButtonTool4.SharedPropsInternal.Visible = false;
            stateButtonTool4.ForceApplyResources = "SharedPropsInternal";
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool3,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            buttonTool11,
            popupMenuTool4,
            stateButtonTool3,
            buttonTool12,
            buttonTool13,
            buttonTool14,
            stateButtonTool4});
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
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.currentTasksTree);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(panelMain);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.DockManager;
            // 
            // windowDockingArea2
            // 
            this.windowDockingArea2.Controls.Add(this.dockableWindow1);
            resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.DockManager;
            // 
            // windowDockingArea4
            // 
            this.windowDockingArea4.Controls.Add(this.dockableWindow2);
            resources.ApplyResources(this.windowDockingArea4, "windowDockingArea4");
            this.windowDockingArea4.Name = "windowDockingArea4";
            this.windowDockingArea4.Owner = this.DockManager;
            // 
            // UserControlCurrentTasksOverview
            // 
            this.Controls.Add(this._FrameworkUserControlAutoHideControl);
            this.Controls.Add(this.windowDockingArea4);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlCurrentTasksOverview";
            resources.ApplyResources(this, "$this");
            panelMain.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currentTasksTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            this.dockableWindow1.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.windowDockingArea2.ResumeLayout(false);
            this.windowDockingArea4.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Private consts
        /// <summary>
        /// Tool keys shared by the constructor, ToolClick and UpdateActionMenu. They must match the
        /// strings given to the ButtonTools in InitializeComponent exactly.
        /// </summary>
        private static class MenuItem
        {
            internal const string ExpandTree = "ActionExpandTree";
            internal const string CollapseTree = "ActionColapseTree";
        }
        #endregion
    }
}
