/*
 * Hosts the video wall administration page: a tree of video walls and their monitors on the left
 * and, on the right, a tab control whose pages are tab plugins that edit the selected item. Init
 * gives each plugin its start and subscribes to its dirty, save, undo and plugin events, and
 * Deinitialize removes them in the same loop. Selecting a tree node first passes SaveChangesOk,
 * then deactivates the previous plugin and lets each plugin's AcceptControls decide whether its
 * tab is shown. If the current tab was hidden, it moves to a counterpart tab, then activates the
 * active plugin with the last chosen preset. lastActivatedTab is the shared state that
 * ValidateAndSave, RefreshData, ClearDirty and Deactivate act on, so those calls need a selection
 * to have taken place. Toolbar clicks add, delete, rename, expand or collapse based on the
 * selected node, and UpdateActionMenu decides which of those actions are visible and enabled.
 */
using System;
using System.Collections.Generic;


using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using System.Windows.Forms;
using VideoOS.Administration.Controls;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using System.ComponentModel;
using VideoOS.Management.VmoClient;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Summary description for UserControlVideoWall.
    /// </summary>
    public class UserControlVideoWall : VideoOS.Administration.Client.FrameworkUserControl
    {
        /// <summary>
        /// Last preset name a plugin reported through a PresetChanged event. It is passed to each
        /// plugin's Activate, so a newly shown tab opens on the same preset. It stays empty until a
        /// plugin reports one.
        /// </summary>
        string chosenPreset = string.Empty;
        /// <summary>
        /// The unpinned tab areas and the auto-hide control are owned by DockManager. They only
        /// hold panes while those are unpinned and carry no logic here.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds two dock areas: DockAreaLeftPane with the tree pane keyed TreeVideoWalls, and a
        /// right area with the tab control. Init looks up the tree pane by these keys to set its
        /// title, so they must stay in step with InitializeComponent.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        /// <summary>
        /// Source of the current selection. Each node's Tag is a VideoWallInfoTree, a
        /// VideoWallMonitorInfoTree, or neither for the root, and that type drives both the menu
        /// state and which tabs are visible.
        /// </summary>
        private VideoOS.Administration.Controls.VideoWallTree VideoWallTree;
        /// <summary>
        /// Five tabs keyed as in TabKeys. Every method here reaches a tab's plugin as
        /// TabPage.Controls[0], so each tab page must keep the plugin as its first child control.
        /// </summary>
        private Infragistics.Win.UltraWinTabControl.UltraTabControl TabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private UserControlPropertyGrid userControlPropertyGrid;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
        private UserControlVideoWallInfo VideoWallInfo;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl8;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl9;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl10;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl11;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea4;
        private UserControlMonitorInfo MonitorInfo;
        /// <summary>
        /// Owns the Action popup menu and the button tools keyed by the MenuItem constants. Its
        /// ToolClick and BeforeShortcutKeyProcessed handlers are attached in InitializeComponent
        /// and detached in Deinitialize.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlVideoWallTabs_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlVideoWallTabs_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlVideoWallTabs_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom;
        /// <summary>
        /// Content of the tab keyed MonitorPresets.
        /// </summary>
        private UserControlMonitorPresets userControlMonitorPresets1;

        //store the current tab before changing for restoring if save not confirmed
        private UltraTab lastActivatedTab = null;

        // true when code is changing the update setting. Done to avoid event feedback.
        private bool _codeMenuUpdate;

        // Define menu item keys
        private static class MenuItem
        {
            /// <summary>
            /// These strings must equal the tool keys created in InitializeComponent, because
            /// ToolClick switches on e.Tool.Key and UpdateActionMenu indexes Tools by them.
            /// </summary>
            internal const string AddVideoWall = "ActionVideoWallAddNew";
            internal const string EditVideoWall = "ActionVideoWallEdit";
            internal const string DeleteVideoWall = "ActionVideoWallDelete";
            internal const string RenameVideoWall = "ActionVideoWallRename";

            internal const string AddMonitor = "ActionMonitorAddNew";
            internal const string DeleteMonitor = "ActionMonitorDelete";
            internal const string RenameMonitor = "ActionMonitorRename";

            internal const string ExpandTree = "ActionExpandTree";
            /// <summary>
            /// Spelled the same as the tool key ActionColapseTree used in InitializeComponent and
            /// Init. Changing the spelling on only one side breaks the lookup.
            /// </summary>
            internal const string CollapseTree = "ActionColapseTree";
        }

        // Define tab keys
        private static class TabKeys
        {
            /// <summary>
            /// Must match the UltraTab.Key values set in InitializeComponent. AfterSelect indexes
            /// Tabs by these keys when it moves away from a tab that has just been hidden.
            /// </summary>
            internal const string TabVideoWallInfo = "VideoWallInfo";
            internal const string TabVideoWallMonitorSetup = "MonitorSetup";
            internal const string TabVideoWallPresets = "VideoWallPresets";
            internal const string TabMonitorInfo = "MonitorInfo";
            internal const string TabMonitorPresets = "MonitorPresets";
        }

        /// <summary>
        /// Content of the tab keyed MonitorSetup.
        /// </summary>
        private UserControlMonitorLayout userControlMonitorSetup1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl12;
        /// <summary>
        /// Content of the tab keyed VideoWallPresets.
        /// </summary>
        private UserControlVideoWallPresets userControlVideoWallPresets1;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlVideoWall()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // go thru all tabs and check only the first so there is always some tab selected.
            for (int i = 0; i < this.TabControl.Tabs.Count; i++)
                this.TabControl.Tabs[i].Visible = (i == 0);
            // Before any node is selected, only the first tab in Tabs order, the one keyed
            // VideoWallInfo, is visible, and it is made active. This keeps ActiveTab from being
            // null, which AfterSelect and the help lookups depend on.
            this.TabControl.ActiveTab = this.TabControl.Tabs[0];
        }

        #region Init & Close

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="app">Admin Application instance</param>
        /// <param name="form">Main form container</param>
        /// <param name="imageList">ImageList created by the DeviceManager</param>
        public override void Init(VideoOS.Administration.Client.App app, Form form, ImageList imageList)
        {
            // Base initialization runs before the captions are set and before base.ImageList is
            // handed to the tree further down.
            base.Init(app, form, imageList);
            // Captions are replaced at runtime from AddInResources rather than kept from the
            // resource file.
            ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Caption = Properties.AddInResources.ExpandNode.ToString();
            ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Caption = Properties.AddInResources.CollapseNode.ToString();
            // The video wall captions are format strings that take the OEM short application name.
            // Invariant culture is used, so the formatting does not depend on the user's locale.
            ToolbarsManager.Tools["ActionVideoWallAddNew"].SharedProps.Caption = string.Format(
                System.Globalization.CultureInfo.InvariantCulture, Properties.AddInResources.MenuItemAddVideoWall,
                VideoOS.Common.Integration.OemResources.Instance.VideoWall.ApplicationNameShort);
            ToolbarsManager.Tools["ActionVideoWallDelete"].SharedProps.Caption = string.Format(
                System.Globalization.CultureInfo.InvariantCulture, Properties.AddInResources.MenuItemDeleteVideoWall,
                VideoOS.Common.Integration.OemResources.Instance.VideoWall.ApplicationNameShort);
            ToolbarsManager.Tools["ActionVideoWallEdit"].SharedProps.Caption = string.Format(
                System.Globalization.CultureInfo.InvariantCulture, Properties.AddInResources.MenuItemEditVideoWall,
                VideoOS.Common.Integration.OemResources.Instance.VideoWall.ApplicationNameShort);
            ToolbarsManager.Tools["ActionVideoWallRename"].SharedProps.Caption = string.Format(
                System.Globalization.CultureInfo.InvariantCulture, Properties.AddInResources.MenuItemRenameVideoWall,
                VideoOS.Common.Integration.OemResources.Instance.VideoWall.ApplicationNameShort);

            ((Infragistics.Win.UltraWinDock.DockableGroupPane)DockManager.DockAreas["DockAreaLeftPane"]).Panes["TreeVideoWalls"].Text =
                VideoOS.Common.Integration.OemResources.Instance.VideoWall.ApplicationNameShort;

            // The tree shows icons from the image list that Init received, reached through the
            // base class.
            VideoWallTree.ImageList = base.ImageList;
            // tell all tabs that any update of configuration will be trough this class.
            for (int i = 0; i < this.TabControl.Tabs.Count; i++)
            {
                // Reads the first child of each tab page, so each page must have at least one
                // control, or Controls[0] throws.
                Control c = this.TabControl.Tabs[i].TabPage.Controls[0];
                // Pages whose first control is not a plugin are skipped and get no event wiring.
                ITabPluginUserControlVideoWall plugin = c as ITabPluginUserControlVideoWall;
                if (plugin != null)
                {
                    // The plugin is initialized before its events are subscribed.
                    plugin.Init();
                    // TabPluginEvent carries name and preset changes back to this control. The
                    // dirty, save and undo events are forwarded to SetDirty, SaveChanges and
                    // UndoChanges, so all saving goes through this control.
                    plugin.TabPluginEvent += new TabPluginEventHandler(tabPlugin_TabPluginEvent);

                    plugin.DirtyEvent += new DirtyEventHandler(OnDirty);
                    plugin.SaveChangesEvent += new SaveChangesEventHandler(OnSave);
                    plugin.UndoChangesEvent += new UndoChangesEventHandler(OnUndo);
                }
            }
        }

        /// <summary>
        /// Deinitialization
        /// </summary>
        public override void Deinitialize()
        {
            // Mirrors Init: for each plugin it removes the same four handlers and then
            // deinitializes the plugin. Removing a freshly created delegate works because
            // delegates compare equal by target and method.
            for (int i = 0; i < this.TabControl.Tabs.Count; i++)
            {
                Control c = this.TabControl.Tabs[i].TabPage.Controls[0];
                ITabPluginUserControlVideoWall plugin = c as ITabPluginUserControlVideoWall;
                if (plugin != null)
                {
                    plugin.TabPluginEvent -= new TabPluginEventHandler(tabPlugin_TabPluginEvent);

                    plugin.DirtyEvent -= new DirtyEventHandler(OnDirty);
                    plugin.SaveChangesEvent -= new SaveChangesEventHandler(OnSave);
                    plugin.UndoChangesEvent -= new UndoChangesEventHandler(OnUndo);
                    plugin.Deinitialize();
                }
            }
            // The toolbar handlers were attached in InitializeComponent, so they are removed here
            // explicitly before the base deinitializes.
            ToolbarsManager.BeforeShortcutKeyProcessed -= new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
            ToolbarsManager.ToolClick -= new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(ToolbarsManager_ToolClick);
            base.Deinitialize();
        }

        /// <summary>
        /// Activation
        /// </summary>
        /// <param name="item">Selected item</param>
        public override void Activate(NavigationItem item)
        {
            // Clearing lastActivatedTab means no earlier plugin gets deactivated again when the
            // next tree selection runs. AfterSelect sets it again to the tab it activates.
            base.Activate(item);

            lastActivatedTab = null;
            // Passing false lets the pending refresh flags decide between a full reload and a
            // reselect.
            RefreshPlugin(false);
        }

        /// <summary>
        /// Deactivation
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            // Only the plugin that was last activated is deactivated. The reference is then
            // cleared, so a later selection does not deactivate that plugin a second time.
            if (this.lastActivatedTab != null)
            {
                ITabPluginUserControlVideoWall plugin = this.lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControlVideoWall;
                plugin.Deactivate();
                lastActivatedTab = null;
            }
        }
        #endregion

        /// <summary>
        /// RefreshStateGetAndReset both reads and clears the pending flags, so a pending Full flag
        /// causes one reload. For example, with Full set or forceUpdate true, walls and monitors
        /// are reloaded from scratch. With neither, the tree is kept as it is and its current node
        /// is reselected.
        /// </summary>
        private void RefreshPlugin(bool forceUpdate)
        {
            RefreshStates rs = RefreshStateGetAndReset();

            if (rs.HasFlag(RefreshStates.Full) || forceUpdate)
            {
                // full reload!
                VideoWallTree.Load(VideoOS.Administration.Controls.VideoWallTree.LoadHierarchy.VideoWallsMonitors, true);
            }
            else
            {
                VideoWallTree.ReselectCurrentSelection();
            }
        }

        /// <summary>
        /// Save the changes made in this user control.
        /// </summary>
        /// <returns>True if saved. False if error or not saved.</returns>
        public override bool ValidateAndSave()
        {
            // Acts on the plugin of lastActivatedTab, so a node must have been selected since
            // activation. The plugin validates and saves its own fields first. Only when that
            // succeeds are the dirty wall and monitor objects pushed to the server with Update.
            ITabPluginUserControlVideoWall tab = lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControlVideoWall;
            try
            {
                // The wait cursor covers the plugin save and both server updates.
                using (new WaitCursor())
                {
                    // When the plugin reports false, the method stops here and leaves the wall and
                    // monitor objects untouched.
                    if (!tab.ValidateAndSave())
                        return false;
                    if (tab.VideoWall != null && tab.VideoWall.IsDirty)
                        tab.VideoWall.Update();

                    if (tab.VideoMonitor != null && tab.VideoMonitor.IsDirty)
                        tab.VideoMonitor.Update();
                }
                return true;
            }
            catch (VideoWallRenameException renameEx)
            {
                // Rename failures show the message and return false, and the edited objects are
                // left as they are.
                Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, renameEx.Message, this);
                return false;
            }
            catch (MonitorRenameException renameEx)
            {
                Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, renameEx.Message, this);
                return false;
            }
            catch (VideoWallUpdateException updateEx)
            {
                // Update failures show the message and then fall through to the rollback after the
                // try block, without returning here.
                Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, updateEx.Message, this);
            }
            catch (MonitorUpdateException updateEx)
            {
                Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, updateEx.Message, this);
            }
            catch (VmoException exc)
            {
                // When ShowExceptionCheck4Rethrow returns false, the exception counts as handled
                // and the rollback below runs.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(exc))
                    // we don't want to handle any other exceptions here, pass them up for a decision
                    throw;
            }

            // Reached only after a caught update or VMO exception. Dirty objects are undone, their
            // tree nodes take back the restored names, and the plugin reloads. The method then
            // returns true.
            if (tab.VideoWall != null && tab.VideoWall.IsDirty)
            {
                tab.VideoWall.Undo();
                VideoWallTree.UpdateVideoWallNode(tab.VideoWall);
                tab.RefreshData();
            }

            if (tab.VideoMonitor != null && tab.VideoMonitor.IsDirty)
            {
                tab.VideoMonitor.Undo();
                VideoWallTree.UpdateMonitorNode(tab.VideoMonitor);
                tab.RefreshData();
            }

            return true;
        }

        /// <summary>
        /// Notifies the containing tab whether data needs to be refreshed or not.
        /// </summary>
        /// <remarks>
        /// The return value of this function determines further handling  of
        /// the refresh process. Tabs supporting refreshing of data should implement
        /// this function and set the NeedRefreshData status if such functionality is 
        /// required or not supported: When RefreshData should be called 
        /// if the task display table is exported (i.e. by showing it in a spreadsheet
        /// application).
        /// </remarks>
        public override void RefreshData()
        {
            //undo for the tree nodes should be done before the activeTab refreshData
            ITabPluginUserControlVideoWall tab = lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControlVideoWall;
            // The tree nodes are updated even when the objects are not dirty, so the names shown
            // in the tree match the objects before the plugin reloads its fields.
            if (tab.VideoWall != null)
            {
                if (tab.VideoWall.IsDirty)
                {
                    tab.VideoWall.Undo();
                }
                VideoWallTree.UpdateVideoWallNode(tab.VideoWall);
            }
            if (tab.VideoMonitor != null)
            {
                if (tab.VideoMonitor.IsDirty)
                {
                    tab.VideoMonitor.Undo();
                }
                VideoWallTree.UpdateMonitorNode(tab.VideoMonitor);
            }

            // The plugin reloads last, after both objects and their tree nodes are back in step.
            tab.RefreshData();
        }

        /// <summary>
        /// Notifies the containing tab to clear the dirty flags.
        /// </summary>
        /// <remarks>
        /// This is called when the dirty flags are set due to temporary changes 
        /// that should not cause a save to be prompted. This can be the case
        /// explorer list views that have been refreshed and will be cleared.
        /// </remarks>
        public override void ClearDirty()
        {
            // The base dirty flag is cleared first, then the flags of the active plugin, found
            // through lastActivatedTab.
            base.ClearDirty();
            ITabPluginUserControlVideoWall tab = lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControlVideoWall;
            tab.ClearDirty();
        }


        /// <summary>
        /// The given tab has changed dirty-state.
        /// </summary>
        /// <param name="sender">The tab being the source.</param>
        /// <param name="e">Empty argument.</param>
        public void OnDirty(object sender, EventArgs e)
        {
            // Forwards a plugin's dirty notification to the base SetDirty, with the plugin as
            // sender.
            SetDirty(sender, e);
        }

        /// <summary>
        /// Prompts the user to save changes if IsDirty is true.
        /// Saving failing must cause the method to return false, meaning the requested
        /// operation is cancelled. Saving succeeded must cause the method to return true.
        /// If IsDirty is false, the procedure must exit and return true.
        /// Primarily used before leaving the current tab.
        /// </summary>
        /// <param name="sender">The tab being the source.</param>
        /// <param name="e">Empty argument.</param>
        public void OnSave(object sender, SaveChangesEventArgs e)
        {
            SaveChanges(sender, e);
        }

        /// <summary>
        /// Discards changes, i.e. reloads the tab data from their source.
        /// </summary>
        /// <param name="sender">The tab being the source.</param>
        /// <param name="e">Empty argument.</param>
        public void OnUndo(object sender, UndoChangesEventArgs e)
        {
            UndoChanges(sender, e);
        }

        /// <summary>
        /// Gets the Infragistics ToolbarManager for this user control
        /// </summary>
        public override object ToolbarManager { get { return ToolbarsManager; } }

        /// <summary>
        /// Gets the Infragistics DockManager for this usercontrol
        /// </summary>
        public override object DockMan { get { return DockManager; } }

        #region Toolbar controls
        /// <summary>
        /// Dispatches on the tool key. Add, delete and rename first check the server read
        /// permission, and add and rename also require SaveChangesOk, so pending edits are handled
        /// before the tree changes. Every branch except AddVideoWall reads SelectedNodes[0];
        /// UpdateActionMenu is what ties the enabled tools to the kind of node selected.
        /// </summary>
        private void ToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // _codeMenuUpdate is true only while UpdateActionMenu is running.
            if (_codeMenuUpdate)
                // check against recursive calls to this event
                return;

            string menuItem = e.Tool.Key;
            switch (menuItem)
            {
                case MenuItem.AddVideoWall:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    if (!SaveChangesOk())
                        break;
                    // The new wall is built against the management server and passed to the
                    // dialog. Only after OK is the tree reloaded and the node found by the wall's
                    // Id.
                    VideoWall addNewVideoWall = new VideoWall(StaticApp.App.VmoClient.ManagementServer);
                    using (DialogAddVideoWall dialog = new DialogAddVideoWall(addNewVideoWall))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // Dialog OK, reflect addition in the tree
                            Refresh();
                            // Passing true forces a full reload whatever the refresh flags say, so
                            // the new node exists before SelectNode looks for it.
                            RefreshPlugin(true);
                            // select the new node
                            VideoWallTree.SelectNode(addNewVideoWall.Id);
                        }
                    }
                    break;
                case MenuItem.AddMonitor:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    if (!SaveChangesOk())
                        break;
                    // The new monitor's parent comes from the selected node. UpdateActionMenu
                    // enables AddMonitor only when that node is a wall node.
                    VideoWallInfoTree parentInfoTree = VideoWallTree.SelectedNodes[0].Tag as VideoWallInfoTree;
                    Monitor addNewMonitor = new Monitor(parentInfoTree.VideoWall);
                    using (DialogAddMonitor dialog = new DialogAddMonitor(addNewMonitor))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // Dialog OK, reflect addition in the tree
                            Refresh();
                            RefreshPlugin(true);
                            // select the new node
                            VideoWallTree.SelectNode(addNewMonitor.Id);
                        }
                    }
                    break;

                case MenuItem.DeleteVideoWall:
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        // Delete video wall is enabled only on a wall node, so the Tag is expected
                        // to be a VideoWallInfoTree.
                        VideoWallInfoTree infoTree = VideoWallTree.SelectedNodes[0].Tag as VideoWallInfoTree;
                        VideoWall videoWall = infoTree.VideoWall;

                        // The confirmation uses the current culture and names both the OEM short
                        // application name and the wall.
                        if (Utils.ShowMessageYesNoButtons(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName,
                            string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.VideoWallDelete, VideoOS.Common.Integration.OemResources.Instance.VideoWall.ApplicationNameShort, videoWall.Name),
                            MessageBoxIcon.Exclamation, this) == DialogResult.Yes)
                        {
                            using (new WaitCursor())
                            {
                                // Repaints before the server call, so the closed message box does
                                // not leave a blank area under the wait cursor.
                                this.Refresh();
                                try
                                {
                                    // The wall is deleted on the server at once, outside the
                                    // plugin save path, and SaveChanges(true) then settles the
                                    // page's save state.
                                    videoWall.Delete();
                                    SaveChanges(true); // to appear as if saving has happened

                                    // The tree is reloaded in full and the root is selected,
                                    // because the deleted node and its monitors no longer exist.
                                    RefreshPlugin(true);
                                    VideoWallTree.SelectRootNode();
                                }
                                catch (RemoveNonExistingVideoWallException exc)
                                {
                                    // A wall already removed on the server only shows a message,
                                    // and the tree is not reloaded in this case.
                                    Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, exc.Message, this);
                                }
                                catch (VmoException exc)
                                {
                                    if (StaticApp.App.ShowExceptionCheck4Rethrow(exc))
                                        // we don't want to handle any other exceptions here, pass them up for a decision
                                        throw;
                                }
                            }
                        }
                    }
                    break;

                case MenuItem.DeleteMonitor:
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        // Delete monitor is visible and enabled only on a monitor node, so the Tag
                        // is expected to be a VideoWallMonitorInfoTree.
                        VideoWallMonitorInfoTree infoTree = VideoWallTree.SelectedNodes[0].Tag as VideoWallMonitorInfoTree;
                        Monitor monitor = infoTree.Monitor;

                        if (Utils.ShowMessageYesNoButtons(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName,
                            string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.VideoWallMonitorDelete, monitor.Name),
                            MessageBoxIcon.Exclamation, this) == DialogResult.Yes)
                        {
                            using (new WaitCursor())
                            {
                                this.Refresh();
                                try
                                {
                                    // Same flow as the wall delete: a server delete, settling the
                                    // save state, a full reload, then selecting the root.
                                    monitor.Delete();
                                    SaveChanges(true); // to appear as if saving has happened

                                    RefreshPlugin(true);
                                    VideoWallTree.SelectRootNode();
                                }
                                catch (RemoveNonExistingMonitorException exc)
                                {
                                    // This overload receives the exception object itself rather
                                    // than its message text.
                                    Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, exc, this);
                                }
                                catch (VmoException exc)
                                {
                                    if (StaticApp.App.ShowExceptionCheck4Rethrow(exc))
                                        // we don't want to handle any other exceptions here, pass them up for a decision
                                        throw;
                                }
                            }
                        }
                    }
                    break;

                case MenuItem.RenameVideoWall:
                case MenuItem.RenameMonitor:
                    // Both rename tools start in-place editing of the selected node. The new name
                    // is applied and saved in VideoWallTree_NameChanged.
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    if (!SaveChangesOk())
                        break;
                    VideoWallTree.SelectedNodes[0].BeginEdit();
                    break;

                case MenuItem.ExpandTree:
                    // Expands or collapses only the selected node, not its subtree.
                    VideoWallTree.SelectedNodes[0].Expanded = true;
                    break;

                case MenuItem.CollapseTree:
                    VideoWallTree.SelectedNodes[0].Expanded = false;
                    break;
            }
        }

        /// <summary>
        /// The menu state is recomputed just before the Action popup opens at the point the tree
        /// reports.
        /// </summary>
        private void VideoWallTree_ShowPopup(object Sender, TreeShowPopupEventArgs e)
        {
            UpdateActionMenu();
            ToolbarsManager.ShowPopup("Action", e.Point);
        }

        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventArgs e)
        {
            // Shortcuts are cancelled while this page is hidden, so keys pressed on another page
            // do not act here.
            if (!this.Visible)
            {
                e.Cancel = true;
                return;
            }
            // Del and F2 act only while the tree has focus, so typing those keys in a tab's field
            // does not delete or rename the tree node.
            if (!VideoWallTree.Focused)
            {
                if (e.Tool.SharedProps.Shortcut == Shortcut.Del
                    || e.Tool.SharedProps.Shortcut == Shortcut.F2)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Set the visibility of toolbar menues and buttons.
        /// </summary>
        public override void UpdateActionMenu()
        {
            // Some actions to be taken at start.
            _codeMenuUpdate = true;

            // When the tree has focus, the first selected node decides; otherwise the first
            // top-level node decides. For example, a monitor node in a focused tree gives
            // isMonitorNode true. The three video wall tools are then hidden, Add monitor is shown
            // but disabled, and Delete and Rename monitor are shown and enabled.
            bool isVideoWallsNode = false;
            bool isMonitorNode = false;
            UltraTreeNode attachNode = null;

            if (VideoWallTree.Focused)
            {
                if (VideoWallTree.SelectedNodes.Count > 0)
                    attachNode = VideoWallTree.SelectedNodes[0];
            }
            else if (VideoWallTree.Nodes.Count > 0)
                attachNode = VideoWallTree.Nodes[0];

            if (attachNode != null)
            {
                isVideoWallsNode = attachNode.Tag as VideoWallInfoTree != null;
                isMonitorNode = attachNode.Tag as VideoWallMonitorInfoTree != null;
            }
            // Any node whose Tag is neither type counts as root, and so does having no node at
            // all.
            bool isRoot = !(isVideoWallsNode || isMonitorNode);
            // On a wall node, Add video wall stays visible but disabled. On the root, Delete and
            // Rename video wall stay visible but disabled.
            ToolbarsManager.Tools[MenuItem.AddVideoWall].SharedProps.Visible = isRoot || isVideoWallsNode;
            ToolbarsManager.Tools[MenuItem.AddVideoWall].SharedProps.Enabled = isRoot;
            ToolbarsManager.Tools[MenuItem.DeleteVideoWall].SharedProps.Visible = isRoot || isVideoWallsNode;
            ToolbarsManager.Tools[MenuItem.DeleteVideoWall].SharedProps.Enabled = isVideoWallsNode;
            ToolbarsManager.Tools[MenuItem.RenameVideoWall].SharedProps.Visible = isRoot || isVideoWallsNode;
            ToolbarsManager.Tools[MenuItem.RenameVideoWall].SharedProps.Enabled = isVideoWallsNode;

            // Add monitor is always visible and is enabled only on a wall node.
            ToolbarsManager.Tools[MenuItem.AddMonitor].SharedProps.Visible = true;
            ToolbarsManager.Tools[MenuItem.AddMonitor].SharedProps.Enabled = isVideoWallsNode;
            ToolbarsManager.Tools[MenuItem.DeleteMonitor].SharedProps.Visible = isMonitorNode;
            ToolbarsManager.Tools[MenuItem.DeleteMonitor].SharedProps.Enabled = isMonitorNode;
            ToolbarsManager.Tools[MenuItem.RenameMonitor].SharedProps.Visible = isMonitorNode;
            ToolbarsManager.Tools[MenuItem.RenameMonitor].SharedProps.Enabled = isMonitorNode;

            // Expand or collapse is shown only when the tree has focus and the node has children,
            // depending on whether the node is currently expanded.
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Visible =
                (attachNode != null && attachNode.Expanded == false && attachNode.HasNodes == true && VideoWallTree.Focused);
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Visible =
                (attachNode != null && attachNode.Expanded == true && attachNode.HasNodes == true && VideoWallTree.Focused);

            // Cleared again, so user clicks are handled from here on.
            _codeMenuUpdate = false;
        }

        private void VideoWallTree_BeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            // Cancelling keeps the old node selected when pending changes are neither saved nor
            // discarded.
            if (!SaveChangesOk())
                e.Cancel = true;
        }

        private void VideoWallTree_BeforeLabelEdit(object sender, Infragistics.Win.UltraWinTree.CancelableNodeEventArgs e)
        {
            // The same guard applies before a rename starts, so unsaved tab edits cannot be mixed
            // with a name change.
            if (!SaveChangesOk())
                e.Cancel = true;
        }
        private void VideoWallTree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // WaitCursor ensures the standard cursor is set. But we need to take the current cursor (i.e. window cursor) and
            // make a copy of it. The Cursor.Current cannot be easily changed, so we need to reassign it. This is done in new WaitCursor().
            using (new WaitCursor())
            {
                // something selected?
                if (VideoWallTree.SelectedNodes.Count > 0)
                {
                    // The menu state follows the new selection.
                    UpdateActionMenu();

                    // The previous tab is remembered, so that if it is hidden below, the code can
                    // move to its counterpart.
                    UltraTab previousTab = lastActivatedTab;
                    if (lastActivatedTab != null)
                    {
                        // The old plugin is deactivated, and lastActivatedTab is cleared before
                        // any tab switch. This makes ActiveTabChanged skip its own activation
                        // while the code redirects below.
                        ITabPluginUserControlVideoWall tempTab = this.lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControlVideoWall;
                        tempTab.Deactivate();
                        lastActivatedTab = null;
                    }

                    // For the root node both the wall and the monitor are null.
                    VideoWallInfoTree infoVideoWallTree = VideoWallTree.SelectedNodes[0].Tag as VideoWallInfoTree;
                    VideoWall selectedVideoWall = infoVideoWallTree == null ? null : infoVideoWallTree.VideoWall;
                    VideoWallMonitorInfoTree infoVideoWallMonitorTree = VideoWallTree.SelectedNodes[0].Tag as VideoWallMonitorInfoTree;
                    Monitor selectedVideoMonitor = infoVideoWallMonitorTree == null ? null : infoVideoWallMonitorTree.Monitor;

                    // Set visibility of tabs
                    for (int i = 0; i < this.TabControl.Tabs.Count; i++)
                    {
                        UltraTab ultraTab = this.TabControl.Tabs[i];
                        Control c = ultraTab.TabPage.Controls[0];
                        ITabPluginUserControlVideoWall tempTab = c as ITabPluginUserControlVideoWall;
                        if (tempTab != null)
                        {
                            // Each plugin decides from the selected wall and monitor whether its
                            // tab applies.
                            ultraTab.Visible = tempTab.AcceptControls(selectedVideoWall, selectedVideoMonitor);
                        }
                    }

                    // if current tab is now invisible, redirect to info tab
                    if (previousTab != null && previousTab.Visible == false)
                    {
                        // With the root selected, the VideoWallInfo tab is used. Both SelectedTab
                        // and ActiveTab are set so the two stay in step.
                        if (selectedVideoWall == null && selectedVideoMonitor == null)
                        {
                            this.TabControl.SelectedTab = this.TabControl.Tabs[TabKeys.TabVideoWallInfo];
                            this.TabControl.ActiveTab = this.TabControl.Tabs[TabKeys.TabVideoWallInfo];
                        }
                        else
                        {
                            // Moves to the counterpart tab: MonitorInfo goes to VideoWallInfo,
                            // VideoWallInfo or MonitorSetup go to MonitorInfo, and the two preset
                            // tabs swap. For example, after a monitor's MonitorPresets tab is
                            // hidden by selecting a wall, VideoWallPresets opens.
                            switch (previousTab.Key)
                            {
                                case TabKeys.TabMonitorInfo:
                                    this.TabControl.SelectedTab = this.TabControl.Tabs[TabKeys.TabVideoWallInfo];
                                    this.TabControl.ActiveTab = this.TabControl.Tabs[TabKeys.TabVideoWallInfo];
                                    break;
                                case TabKeys.TabVideoWallInfo:
                                case TabKeys.TabVideoWallMonitorSetup:
                                    this.TabControl.SelectedTab = this.TabControl.Tabs[TabKeys.TabMonitorInfo];
                                    this.TabControl.ActiveTab = this.TabControl.Tabs[TabKeys.TabMonitorInfo];
                                    break;
                                case TabKeys.TabMonitorPresets:
                                    this.TabControl.SelectedTab = this.TabControl.Tabs[TabKeys.TabVideoWallPresets];
                                    this.TabControl.ActiveTab = this.TabControl.Tabs[TabKeys.TabVideoWallPresets];
                                    break;
                                case TabKeys.TabVideoWallPresets:
                                    this.TabControl.SelectedTab = this.TabControl.Tabs[TabKeys.TabMonitorPresets];
                                    this.TabControl.ActiveTab = this.TabControl.Tabs[TabKeys.TabMonitorPresets];
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    // Let the active one do activate again
                    lastActivatedTab = this.TabControl.ActiveTab;
                    // Every path above leaves some tab active, so a null ActiveTab ends the
                    // selection with an exception instead of a plugin call on null.
                    if (lastActivatedTab == null)
                        throw new Common.Integration.Exceptions.TabPluginApplicationException(
                            "There should ALWAYS be an active tab-plugin!");
                    ITabPluginUserControlVideoWall tab = this.TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControlVideoWall;
                    // Activation happens only here during a selection, and the shared preset is
                    // passed in.
                    tab.Activate(chosenPreset);
                }
            }
        }

        private void TabControl_ActiveTabChanging(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangingEventArgs e)
        {
            // No current tab means there is nothing to save.
            if (this.TabControl.ActiveTab == null)
                return;
            // Cast to the broader plugin interface, which is all that IsDirty needs.
            ITabPluginUserControl tab = this.TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl;
            if (tab.IsDirty)
            {
                // The same save prompt the framework uses. Only a Cancel answer keeps the current
                // tab; any other answer lets the switch go on.
                SaveChangesEventArgs args = new SaveChangesEventArgs(true, true);
                // same call as framework for saving this tab.
                SaveChanges(tab, args);

                if (args.ButtonPressed == System.Windows.Forms.DialogResult.Cancel)
                    e.Cancel = true;
            }
        }

        private void TabControl_ActiveTabChanged(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventArgs e)
        {
            // Skipped while lastActivatedTab is null, that is before the first selection and
            // during AfterSelect's redirection, so a plugin is not activated twice.
            if (lastActivatedTab != null)
            {
                //deactivate the old tab
                if (e.PreviousActiveTab != null)
                {
                    if (e.PreviousActiveTab.TabPage.Controls[0] is ITabPluginUserControlVideoWall)
                    {
                        ((ITabPluginUserControlVideoWall)e.PreviousActiveTab.TabPage.Controls[0]).Deactivate();
                    }
                }
                //activate the new tab
                if (e.Tab != null && e.Tab.TabPage.Controls[0] is ITabPluginUserControlVideoWall)
                {
                    ((ITabPluginUserControlVideoWall)e.Tab.TabPage.Controls[0]).Activate(chosenPreset);
                    // Only a tab whose page holds a plugin becomes lastActivatedTab.
                    lastActivatedTab = e.Tab;
                }
            }
        }

        /// <summary>
        /// Triggered from TabPlugins.
        /// </summary>
        /// <param name="sender">The TabPlugin</param>
        /// <param name="e">Event args</param>
        private void tabPlugin_TabPluginEvent(object sender, TabPluginInEventArgs e)
        {
            // A name change from a plugin updates only the text of the matching tree node, found
            // by Id.
            if (e.EventType == BuiltInTabPluginEventTypes.NameChanged)
            {
                if (e.Data is VideoWall)
                {
                    VideoWall videoWall = (VideoWall)e.Data;
                    VideoWallTree.UpdateNodeText(videoWall.Id, videoWall.Name);
                }
                else if (e.Data is Monitor)
                {
                    Monitor videoMonitor = (Monitor)e.Data;
                    VideoWallTree.UpdateNodeText(videoMonitor.Id, videoMonitor.Name);
                }
            }
            else if (e.EventType == BuiltInTabPluginEventTypes.PresetChanged)
            {
                // For a preset change, e.Data must be a string. It is kept for the next Activate
                // call on any tab.
                chosenPreset = (string)e.Data;
            }
        }
        #endregion Toolbar controls

        #region Tree Controls

        /// <summary>
        /// Runs after an in-place label edit. It applies the new name to the wall or monitor, marks
        /// the page dirty and saves. If SaveChanges(false) reports failure, the prepared callback
        /// undoes the object and puts the old name back on the node, and then the plugin reloads.
        /// </summary>
        private void VideoWallTree_NameChanged(object Sender, NameChangedEventArgs e)
        {
            // The plugin of the active tab, not of lastActivatedTab, is the one refreshed around
            // the save.
            ITabPluginUserControlVideoWall tab = this.TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControlVideoWall;
            // The default does nothing, for nodes that are neither a wall nor a monitor.
            System.Action errorCallback = () => { };
            if (e.Obj is VideoOS.Administration.Controls.VideoWallInfoTree)
            {
                VideoWall videoWall = ((VideoOS.Administration.Controls.VideoWallInfoTree)e.Obj).VideoWall;
                if (videoWall.Name != e.Name)
                {
                    if (this.TabControl.ActiveTab != null)
                        videoWall.Name = e.Name;
                }
                errorCallback = () =>
                {
                    videoWall.Undo();
                    VideoWallTree.UpdateNodeText(videoWall.Id, videoWall.Name);
                };
            }
            else if (e.Obj is VideoWallMonitorInfoTree)
            {
                Monitor monitor = ((VideoWallMonitorInfoTree)e.Obj).Monitor;
                if (monitor.Name != e.Name)
                {
                    monitor.Name = e.Name;
                }
                errorCallback = () =>
                {
                    monitor.Undo();
                    VideoWallTree.UpdateNodeText(monitor.Id, monitor.Name);
                };
            }

            // The plugin reloads before the save, so its fields already show the new name.
            tab.RefreshData();
            SetDirty();
            if (!SaveChanges(false))
            {
                errorCallback();
                tab.RefreshData();
            }
        }

        /// <summary>
        /// Focus decides which node UpdateActionMenu uses, so the menu is recomputed on entering
        /// and on leaving the tree.
        /// </summary>
        private void VideoWallTree_Enter(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        private void VideoWallTree_Leave(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        #endregion Tree Controls

        #region Help
        /// <summary>
        /// Gets the topic for the application help file.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // Casts the active tab's first control to the concrete
                // TabPluginUserControlVideoWall type; a null topic becomes an empty string.
                TabPluginUserControlVideoWall tab = (TabPluginUserControlVideoWall)this.TabControl.ActiveTab.TabPage.Controls[0];
                if (tab.HelpTopic == null)
                    return String.Empty;
                return tab.HelpTopic;
            }
        }

        private void TabControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 on the tab control opens help for the active plugin's topic, or an empty topic
            // when it has none.
            TabPluginUserControlVideoWall tab = (TabPluginUserControlVideoWall)this.TabControl.ActiveTab.TabPage.Controls[0];
            if (tab.HelpTopic == null)
            {
                CorporateHelp.Instance.ShowHelpTopic("");
                return;
            }
            CorporateHelp.Instance.ShowHelpTopic(tab.HelpTopic);
        }

        #endregion Help

        private void DockManager_BeforeDockChange(object sender, Infragistics.Win.UltraWinDock.BeforeDockChangeEventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns DockManager and ToolbarsManager, which were created
            // with it, so disposing it releases both.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tree, the five tabs with their plugin pages, the dock layout and the Action
        /// menu tools. The tab keys, tool keys and shortcuts set here are the ones the handlers
        /// above look up: Ctrl+N for add, Del for delete and F2 for rename.
        /// </summary>
        [ExcludeFromCodeCoverage]
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlVideoWall));
            Infragistics.Win.UltraWinTree.Override _overrideTreeVideoWalls = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer9 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("3fba6b29-deb9-402b-aa64-ca9c8244cf91"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0b8627c5-75a6-4180-815d-16a013749f55"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"), -1);
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar UltraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Toolbar");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionVideoWallAddNew");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionVideoWallDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionVideoWallRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool25 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionMonitorAddNew");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionMonitorDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionMonitorRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionVideoWallAddNew");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionVideoWallDelete");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionVideoWallEdit");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionVideoWallRename");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Expand all");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse all");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool34 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool36 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionMonitorAddNew");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool37 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionMonitorDelete");
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool38 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionMonitorRename");
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.VideoWallInfo = new VideoOS.Administration.AddIn.UserControlVideoWallInfo();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.MonitorInfo = new VideoOS.Administration.AddIn.UserControlMonitorInfo();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlMonitorPresets1 = new VideoOS.Administration.AddIn.UserControlMonitorPresets();
            this.ultraTabPageControl12 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlVideoWallPresets1 = new VideoOS.Administration.AddIn.UserControlVideoWallPresets();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlMonitorSetup1 = new VideoOS.Administration.AddIn.UserControlMonitorLayout();
            this.VideoWallTree = new VideoOS.Administration.Controls.VideoWallTree();
            this.TabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlPropertyGrid = new VideoOS.Administration.AddIn.UserControlPropertyGrid();
            this.ultraTabPageControl11 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl10 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.dockableWindow3 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea4 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraTabPageControl4.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl12.SuspendLayout();
            this.ultraTabPageControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VideoWallTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).BeginInit();
            this.TabControl.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.dockableWindow3.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.windowDockingArea2.SuspendLayout();
            this.windowDockingArea4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.VideoWallInfo);
            resources.ApplyResources(this.ultraTabPageControl4, "ultraTabPageControl4");
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            // 
            // VideoWallInfo
            // 
            resources.ApplyResources(this.VideoWallInfo, "VideoWallInfo");
            this.VideoWallInfo.BackColor = System.Drawing.SystemColors.Control;
            this.VideoWallInfo.Name = "VideoWallInfo";
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.MonitorInfo);
            resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // MonitorInfo
            // 
            resources.ApplyResources(this.MonitorInfo, "MonitorInfo");
            this.MonitorInfo.BackColor = System.Drawing.SystemColors.Control;
            this.MonitorInfo.Name = "MonitorInfo";
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.userControlMonitorPresets1);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // userControlMonitorPresets1
            // 
            resources.ApplyResources(this.userControlMonitorPresets1, "userControlMonitorPresets1");
            this.userControlMonitorPresets1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlMonitorPresets1.Name = "userControlMonitorPresets1";
            // 
            // ultraTabPageControl12
            // 
            this.ultraTabPageControl12.Controls.Add(this.userControlVideoWallPresets1);
            resources.ApplyResources(this.ultraTabPageControl12, "ultraTabPageControl12");
            this.ultraTabPageControl12.Name = "ultraTabPageControl12";
            // 
            // userControlVideoWallPresets1
            // 
            this.userControlVideoWallPresets1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.userControlVideoWallPresets1, "userControlVideoWallPresets1");
            this.userControlVideoWallPresets1.Name = "userControlVideoWallPresets1";
            // 
            // ultraTabPageControl7
            // 
            this.ultraTabPageControl7.Controls.Add(this.userControlMonitorSetup1);
            resources.ApplyResources(this.ultraTabPageControl7, "ultraTabPageControl7");
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            // 
            // userControlMonitorSetup1
            // 
            resources.ApplyResources(this.userControlMonitorSetup1, "userControlMonitorSetup1");
            this.userControlMonitorSetup1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlMonitorSetup1.Name = "userControlMonitorSetup1";
            // 
            // VideoWallTree
            // 
            this.VideoWallTree.HideSelection = false;
            resources.ApplyResources(this.VideoWallTree, "VideoWallTree");
            this.VideoWallTree.Name = "VideoWallTree";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            _overrideTreeVideoWalls.SelectedNodeAppearance = appearance1;
            _overrideTreeVideoWalls.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _overrideTreeVideoWalls.SortComparer = treeSortComparer9;
            this.VideoWallTree.Override = _overrideTreeVideoWalls;
            this.VideoWallTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.VideoWallTree.SettingsKey = "UserControlDevices.treeDevices";
            this.VideoWallTree.NameChanged += new System.EventHandler<VideoOS.Administration.Controls.NameChangedEventArgs>(this.VideoWallTree_NameChanged);
            this.VideoWallTree.ShowPopup += new System.EventHandler<VideoOS.Administration.Controls.TreeShowPopupEventArgs>(this.VideoWallTree_ShowPopup);
            this.VideoWallTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.VideoWallTree_AfterSelect);
            this.VideoWallTree.BeforeLabelEdit += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.VideoWallTree_BeforeLabelEdit);
            this.VideoWallTree.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.VideoWallTree_BeforeSelect);
            this.VideoWallTree.Enter += new System.EventHandler(this.VideoWallTree_Enter);
            this.VideoWallTree.Leave += new System.EventHandler(this.VideoWallTree_Leave);
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.TabControl.Controls.Add(this.ultraTabPageControl1);
            this.TabControl.Controls.Add(this.ultraTabPageControl3);
            this.TabControl.Controls.Add(this.ultraTabPageControl4);
            this.TabControl.Controls.Add(this.ultraTabPageControl7);
            this.TabControl.Controls.Add(this.ultraTabPageControl12);
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.Name = "TabControl";
            this.TabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.TabControl.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;
            resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
            appearance21.Image = ((object)(resources.GetObject("appearance21.Image")));
            resources.ApplyResources(appearance21, "appearance21");
            appearance21.ForceApplyResources = "FontData|";
            ultraTab2.Appearance = appearance21;
            ultraTab2.Key = "VideoWallInfo";
            ultraTab2.TabPage = this.ultraTabPageControl4;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            ultraTab1.Appearance = appearance2;
            ultraTab1.Key = "MonitorInfo";
            ultraTab1.TabPage = this.ultraTabPageControl3;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
            appearance8.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Smart_Wall_Preset;
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.ForceApplyResources = "FontData|";
            ultraTab7.Appearance = appearance8;
            ultraTab7.Key = "MonitorPresets";
            ultraTab7.TabPage = this.ultraTabPageControl1;
            resources.ApplyResources(ultraTab7, "ultraTab7");
            ultraTab7.ForceApplyResources = "";
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Smart_Wall_Preset;
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            ultraTab3.Appearance = appearance3;
            ultraTab3.Key = "VideoWallPresets";
            ultraTab3.TabPage = this.ultraTabPageControl12;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.ForceApplyResources = "";
            resources.ApplyResources(appearance9.FontData, "appearance9.FontData");
            appearance9.Image = ((object)(resources.GetObject("appearance9.Image")));
            resources.ApplyResources(appearance9, "appearance9");
            appearance9.ForceApplyResources = "FontData|";
            ultraTab8.Appearance = appearance9;
            ultraTab8.Key = "MonitorSetup";
            ultraTab8.TabPage = this.ultraTabPageControl7;
            resources.ApplyResources(ultraTab8, "ultraTab8");
            ultraTab8.ForceApplyResources = "";
            this.TabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab2,
            ultraTab1,
            ultraTab7,
            ultraTab3,
            ultraTab8});
            this.TabControl.ActiveTabChanging += new Infragistics.Win.UltraWinTabControl.ActiveTabChangingEventHandler(this.TabControl_ActiveTabChanging);
            this.TabControl.ActiveTabChanged += new Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventHandler(this.TabControl_ActiveTabChanged);
            this.TabControl.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.TabControl_HelpRequested);
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.userControlPropertyGrid);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // userControlPropertyGrid
            // 
            resources.ApplyResources(this.userControlPropertyGrid, "userControlPropertyGrid");
            this.userControlPropertyGrid.Name = "userControlPropertyGrid";
            this.userControlPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.CategorizedAlphabetical;
            this.userControlPropertyGrid.ToolBarVisible = false;
            // 
            // ultraTabPageControl11
            // 
            resources.ApplyResources(this.ultraTabPageControl11, "ultraTabPageControl11");
            this.ultraTabPageControl11.Name = "ultraTabPageControl11";
            // 
            // ultraTabPageControl5
            // 
            resources.ApplyResources(this.ultraTabPageControl5, "ultraTabPageControl5");
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            // 
            // ultraTabPageControl8
            // 
            resources.ApplyResources(this.ultraTabPageControl8, "ultraTabPageControl8");
            this.ultraTabPageControl8.Name = "ultraTabPageControl8";
            // 
            // ultraTabPageControl6
            // 
            resources.ApplyResources(this.ultraTabPageControl6, "ultraTabPageControl6");
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            // 
            // ultraTabPageControl9
            // 
            resources.ApplyResources(this.ultraTabPageControl9, "ultraTabPageControl9");
            this.ultraTabPageControl9.Name = "ultraTabPageControl9";
            // 
            // ultraTabPageControl10
            // 
            resources.ApplyResources(this.ultraTabPageControl10, "ultraTabPageControl10");
            this.ultraTabPageControl10.Name = "ultraTabPageControl10";
            // 
            // DockManager
            // 
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWithIndicators;
            this.DockManager.HostControl = this;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2008;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.DockManager.ShowDisabledButtons = false;
            dockableControlPane1.Control = this.VideoWallTree;
            dockableControlPane1.Key = "TreeVideoWalls";
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(104, 112, 121, 97);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockAreaPane1.DockedBefore = new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f");
            dockAreaPane1.Key = "DockAreaLeftPane";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(282, 376);
            dockableControlPane2.Control = this.TabControl;
            dockableControlPane2.Key = "TabControl";
            resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(88, 136, 200, 100);
            dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            dockAreaPane2.Size = new System.Drawing.Size(297, 376);
            dockAreaPane2.UnfilledSize = new System.Drawing.Size(100, 357);
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            appearance16.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance16.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.ForceApplyResources = "FontData|";
            this.DockManager.SplitterBarAppearance = appearance16;
            this.DockManager.BeforeDockChange += new Infragistics.Win.UltraWinDock.BeforeDockChangeEventHandler(this.DockManager_BeforeDockChange);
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
            // dockableWindow3
            // 
            this.dockableWindow3.Controls.Add(this.VideoWallTree);
            resources.ApplyResources(this.dockableWindow3, "dockableWindow3");
            this.dockableWindow3.Name = "dockableWindow3";
            this.dockableWindow3.Owner = this.DockManager;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.TabControl);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.DockManager;
            // 
            // windowDockingArea2
            // 
            this.windowDockingArea2.Controls.Add(this.dockableWindow3);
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
            // _UserControlVideoWallTabs_Toolbars_Dock_Area_Left
            // 
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlVideoWallTabs_Toolbars_Dock_Area_Left, "_UserControlVideoWallTabs_Toolbars_Dock_Area_Left");
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Left.Name = "_UserControlVideoWallTabs_Toolbars_Dock_Area_Left";
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
            // 
            // ToolbarsManager
            // 
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.SettingsKey = "UserControlVideoWall.ToolbarsManager";
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            UltraToolbar1.DockedColumn = 0;
            UltraToolbar1.DockedRow = 0;
            UltraToolbar1.IsMainMenuBar = true;
            resources.ApplyResources(popupMenuTool3.SharedProps, "popupMenuTool3.SharedProps");
            popupMenuTool3.ForceApplyResources = "SharedProps";
            UltraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool3});
            resources.ApplyResources(UltraToolbar1, "ultraToolbar1");
            UltraToolbar1.Visible = false;
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            UltraToolbar1});
            resources.ApplyResources(popupMenuTool4.SharedPropsInternal, "popupMenuTool4.SharedPropsInternal");
            resources.ApplyResources(buttonTool20.SharedProps, "buttonTool20.SharedProps");
            buttonTool20.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool21.SharedProps, "buttonTool21.SharedProps");
            buttonTool21.ForceApplyResources = "SharedProps";
            buttonTool22.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool22.SharedProps, "buttonTool22.SharedProps");
            buttonTool22.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool23.SharedProps, "buttonTool23.SharedProps");
            buttonTool23.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool24.SharedProps, "buttonTool24.SharedProps");
            buttonTool24.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool25.SharedProps, "buttonTool25.SharedProps");
            buttonTool25.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool26.SharedProps, "buttonTool26.SharedProps");
            buttonTool26.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool27.SharedProps, "buttonTool27.SharedProps");
            buttonTool27.ForceApplyResources = "SharedProps";
            popupMenuTool4.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool20,
            buttonTool21,
            buttonTool22,
            buttonTool23,
            buttonTool24,
            buttonTool25,
            buttonTool26,
            buttonTool27});
            resources.ApplyResources(popupMenuTool4.SharedProps, "popupMenuTool4.SharedProps");
            popupMenuTool4.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(appearance11.FontData, "appearance11.FontData");
            appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
            resources.ApplyResources(appearance11, "appearance11");
            appearance11.ForceApplyResources = "FontData|";
            buttonTool28.SharedPropsInternal.AppearancesSmall.Appearance = appearance11;
            resources.ApplyResources(buttonTool28.SharedPropsInternal, "buttonTool28.SharedPropsInternal");
            buttonTool28.SharedPropsInternal.MergeOrder = 5;
            buttonTool28.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            resources.ApplyResources(buttonTool28.SharedProps, "buttonTool28.SharedProps");
            buttonTool28.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
            appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
            resources.ApplyResources(appearance12, "appearance12");
            appearance12.ForceApplyResources = "FontData|";
            buttonTool29.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
            resources.ApplyResources(buttonTool29.SharedPropsInternal, "buttonTool29.SharedPropsInternal");
            buttonTool29.SharedPropsInternal.MergeOrder = 5;
            buttonTool29.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.Del;
            resources.ApplyResources(buttonTool29.SharedProps, "buttonTool29.SharedProps");
            buttonTool29.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "FontData|";
            buttonTool30.SharedPropsInternal.AppearancesSmall.Appearance = appearance13;
            resources.ApplyResources(buttonTool30.SharedPropsInternal, "buttonTool30.SharedPropsInternal");
            buttonTool30.SharedPropsInternal.MergeOrder = 5;
            resources.ApplyResources(buttonTool30.SharedProps, "buttonTool30.SharedProps");
            buttonTool30.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            appearance14.Image = ((object)(resources.GetObject("appearance14.Image")));
            resources.ApplyResources(appearance14, "appearance14");
            appearance14.ForceApplyResources = "FontData|";
            buttonTool31.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
            resources.ApplyResources(buttonTool31.SharedPropsInternal, "buttonTool31.SharedPropsInternal");
            buttonTool31.SharedPropsInternal.MergeOrder = 5;
            buttonTool31.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
            resources.ApplyResources(buttonTool31.SharedProps, "buttonTool31.SharedProps");
            buttonTool31.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool32.SharedPropsInternal, "buttonTool32.SharedPropsInternal");
            resources.ApplyResources(buttonTool32.SharedProps, "buttonTool32.SharedProps");
            buttonTool32.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool33.SharedPropsInternal, "buttonTool33.SharedPropsInternal");
            resources.ApplyResources(buttonTool33.SharedProps, "buttonTool33.SharedProps");
            buttonTool33.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool34.SharedPropsInternal, "buttonTool34.SharedPropsInternal");
            resources.ApplyResources(buttonTool34.SharedProps, "buttonTool34.SharedProps");
            buttonTool34.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool35.SharedPropsInternal, "buttonTool35.SharedPropsInternal");
            resources.ApplyResources(buttonTool35.SharedProps, "buttonTool35.SharedProps");
            buttonTool35.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            appearance15.Image = ((object)(resources.GetObject("appearance15.Image")));
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";
            buttonTool36.SharedPropsInternal.AppearancesSmall.Appearance = appearance15;
            resources.ApplyResources(buttonTool36.SharedPropsInternal, "buttonTool36.SharedPropsInternal");
            buttonTool36.SharedPropsInternal.MergeOrder = 5;
            buttonTool36.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            resources.ApplyResources(buttonTool36.SharedProps, "buttonTool36.SharedProps");
            buttonTool36.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(appearance17.FontData, "appearance17.FontData");
            appearance17.Image = ((object)(resources.GetObject("appearance17.Image")));
            resources.ApplyResources(appearance17, "appearance17");
            appearance17.ForceApplyResources = "FontData|";
            buttonTool37.SharedPropsInternal.AppearancesSmall.Appearance = appearance17;
            resources.ApplyResources(buttonTool37.SharedPropsInternal, "buttonTool37.SharedPropsInternal");
            buttonTool37.SharedPropsInternal.MergeOrder = 5;
            buttonTool37.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.Del;
            resources.ApplyResources(buttonTool37.SharedProps, "buttonTool37.SharedProps");
            buttonTool37.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
            appearance18.Image = ((object)(resources.GetObject("appearance18.Image")));
            resources.ApplyResources(appearance18, "appearance18");
            appearance18.ForceApplyResources = "FontData|";
            buttonTool38.SharedPropsInternal.AppearancesSmall.Appearance = appearance18;
            resources.ApplyResources(buttonTool38.SharedPropsInternal, "buttonTool38.SharedPropsInternal");
            buttonTool38.SharedPropsInternal.MergeOrder = 5;
            buttonTool38.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
            resources.ApplyResources(buttonTool38.SharedProps, "buttonTool38.SharedProps");
            buttonTool38.ForceApplyResources = "SharedProps|SharedPropsInternal";
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool4,
            buttonTool28,
            buttonTool29,
            buttonTool30,
            buttonTool31,
            buttonTool32,
            buttonTool33,
            buttonTool34,
            buttonTool35,
            buttonTool36,
            buttonTool37,
            buttonTool38});
            this.ToolbarsManager.BeforeShortcutKeyProcessed += new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
            this.ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            // 
            // _UserControlVideoWallTabs_Toolbars_Dock_Area_Right
            // 
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlVideoWallTabs_Toolbars_Dock_Area_Right, "_UserControlVideoWallTabs_Toolbars_Dock_Area_Right");
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Right.Name = "_UserControlVideoWallTabs_Toolbars_Dock_Area_Right";
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
            // 
            // _UserControlVideoWallTabs_Toolbars_Dock_Area_Top
            // 
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlVideoWallTabs_Toolbars_Dock_Area_Top, "_UserControlVideoWallTabs_Toolbars_Dock_Area_Top");
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Top.Name = "_UserControlVideoWallTabs_Toolbars_Dock_Area_Top";
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
            // 
            // _UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom
            // 
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom, "_UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom");
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom.Name = "_UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom";
            this._UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
            // 
            // UserControlVideoWall
            // 
            this.Controls.Add(this._FrameworkUserControlAutoHideControl);
            this.Controls.Add(this.windowDockingArea4);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
            this.Controls.Add(this._UserControlVideoWallTabs_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._UserControlVideoWallTabs_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._UserControlVideoWallTabs_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._UserControlVideoWallTabs_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlVideoWall";
            resources.ApplyResources(this, "$this");
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl12.ResumeLayout(false);
            this.ultraTabPageControl7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.VideoWallTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).EndInit();
            this.TabControl.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.dockableWindow3.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.windowDockingArea2.ResumeLayout(false);
            this.windowDockingArea4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

    }
}
