/*
 * Administration page for failover recording servers: a docked tree of failover groups and servers
 * beside a tab control whose pages are plugin controls, plus an "Action" popup menu run by the
 * toolbars manager. Selecting a tree node asks each tab plugin whether it accepts the selected
 * server or group, shows only the tabs that accept it, and activates the active one.
 * _lastActivatedTab records which plugin is live, and save, refresh, clear-dirty and deactivate
 * calls go only to it. Toolbar clicks add, remove, rename, enable, disable and regroup items on
 * the management server and then patch the tree. Init must run before use because it wires the
 * plugins and the status watcher, and Deinitialize removes the same handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    public partial class UserControlFailover : FrameworkUserControl
    {
        /// <summary>
        /// Keys of the toolbar tools. They must match the keys given to the tools in
        /// InitializeComponent. ToolbarsManager_ToolClick and UpdateActionMenu use the same strings
        /// as literals, so renaming a key means changing all three places.
        /// </summary>
        private static class MenuItem
        {
            internal const string ACTION = "Action";
            internal const string ActionEnabled = "ActionEnabled";
            internal const string ActionRenameFailoverServer = "ActionRenameFailoverServer";
            internal const string ActionGroupAdd = "ActionGroupAdd";
            internal const string ActionGroupRemove = "ActionGroupRemove";
            internal const string ActionGroupMembersEdit = "ActionGroupMembersEdit";
            internal const string ActionGroupRename = "ActionGroupRename";
            /// <summary>
            /// The tool key is "RemoveFailover", without the "Action" prefix that the other keys
            /// carry.
            /// </summary>
            internal const string ActionRemoveFailover = "RemoveFailover";
            internal const string ExpandTree = "ActionExpandTree";
            /// <summary>
            /// Spelled exactly as the designer key "ActionColapseTree"; the tool lookups use string
            /// keys, so the spellings have to match.
            /// </summary>
            internal const string CollapseTree = "ActionColapseTree";
        }

        /// <summary>
        /// Tab whose plugin was last activated, or null when no plugin is live. Set in
        /// treeFailoverServer_AfterSelect and TabControl_ActiveTabChanged, cleared by Activate and
        /// Deactivate. ValidateAndSave, RefreshData and ClearDirty act only on this tab's plugin.
        /// </summary>
        private Infragistics.Win.UltraWinTabControl.UltraTab _lastActivatedTab;
        /// <summary>
        /// Static, so it is shared by every instance of this control. It is true from Activate
        /// until Deactivate, and while true ServerManager_DataChangedEventHandler does not pass
        /// data changes to the base class.
        /// </summary>
        private static bool _isInstanceOfUserControlFailoverServer;
        /// <summary>
        /// True only while UpdateActionMenu writes tool state. ToolbarsManager_ToolClick returns at
        /// once while it is set, so a click event raised by setting a tool's state from code does
        /// not run an action.
        /// </summary>
        private bool _codeMenuUpdate;

        /// <summary>
        /// Builds the designer layout, replaces the expand and collapse captions with localized
        /// text from the add-in resources, and shows only the first tab until a tree selection
        /// decides which plugin pages apply.
        /// </summary>
        public UserControlFailover()
        {
            InitializeComponent();

            ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Caption = VideoOS.Administration.AddIn.Properties.AddInResources.ExpandNode.ToString();
            ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Caption = VideoOS.Administration.AddIn.Properties.AddInResources.CollapseNode.ToString();

            // With the five designer tabs, tab 0 stays visible and tabs 1 to 4 are hidden;
            // treeFailoverServer_AfterSelect later sets visibility per tab from each plugin's
            // AcceptControls.
            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                TabControl.Tabs[i].Visible = i == 0;
            }
            TabControl.Tabs[0].Active = true;
        }

        /// <summary>
        /// Hands the toolbars manager to the hosting framework, typed as object.
        /// </summary>
        public override object ToolbarManager
        {
            [DebuggerStepThrough]
            get { return ToolbarsManager; }
        }

        /// <summary>
        /// Hands the dock manager to the hosting framework, typed as object.
        /// </summary>
        public override object DockMan
        {
            [DebuggerStepThrough]
            get { return DockManager; }
        }

        /// <summary>
        /// Shares the host's image list with the tree and the group sequence control, subscribes to
        /// failover status updates, then initialises every tab plugin. Each plugin is taken to be
        /// the first control on its tab page, so every page needs at least one control or the
        /// Controls[0] lookup throws.
        /// </summary>
        public override void Init(VideoOS.Administration.Client.App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);
            treeFailoverServer.ImageList = imageList;
            userControlFailoverGroupSequence1.InitImageList(imageList);

            App.FailoverStatusWatcher.FailoverStatusReceived += FailoverStatusWatcher_FailoverStatusReceived;

            // Each plugin gets the App, no form and the same image list. Its dirty, save and undo
            // events are routed into this control's own SetDirty, SaveChanges and UndoChanges, so
            // the host sees one dirty state for the whole page.
            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                var plugin = TabControl.Tabs[i].TabPage.Controls[0] as ITabPluginUserControl;
                if (plugin != null)
                {
                    plugin.Init(App, null, imageList);
                    plugin.TabPluginEvent += TabPluginTabPluginEvent;
                    plugin.DirtyEvent += OnDirty;
                    plugin.SaveChangesEvent += OnSave;
                    plugin.UndoChangesEvent += OnUndo;
                }
            }
        }

        /// <summary>
        /// Call this to release all resources and event handlers in the Admin plugin
        /// </summary>
        public override void Deinitialize()
        {
            // Mirrors Init: unhooks each plugin's four events before asking the plugin to
            // deinitialize itself.
            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                var plugin = TabControl.Tabs[i].TabPage.Controls[0] as ITabPluginUserControl;
                if (plugin != null)
                {
                    plugin.TabPluginEvent -= TabPluginTabPluginEvent;
                    plugin.DirtyEvent -= OnDirty;
                    plugin.SaveChangesEvent -= OnSave;
                    plugin.UndoChangesEvent -= OnUndo;
                    plugin.Deinitialize();
                }
            }

            this.ToolbarsManager.BeforeShortcutKeyProcessed -= ToolbarsManager_BeforeShortcutKeyProcessed;
            this.ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;

            // The status watcher belongs to the App and outlives this control; leaving the handler
            // attached would keep it calling into this instance after teardown.
            App.FailoverStatusWatcher.FailoverStatusReceived -= FailoverStatusWatcher_FailoverStatusReceived;

            base.Deinitialize();
        }

        /// <summary>
        /// The flag is static, so while any instance of this page is active, data change
        /// notifications skip the base handling for every instance.
        /// </summary>
        protected override void ServerManager_DataChangedEventHandler(object sender, DataRowChangeEventArgs e)
        {
            if (_isInstanceOfUserControlFailoverServer == true)
            {
                // skip this when working with "this" instance. We do that since we mess with the DB during "active" housekeeping on failover groups and add removing of servers.
            }
            else
            {
                base.ServerManager_DataChangedEventHandler(sender, e);
            }
        }

        /// <summary>
        /// Marks the page as active, forgets the previously live tab so no stale plugin receives
        /// calls, and forces a full tree reload. A plugin becomes live again only when a selection
        /// reaches treeFailoverServer_AfterSelect.
        /// </summary>
        public override void Activate(NavigationItem item)
        {
            base.Activate(item);
            _isInstanceOfUserControlFailoverServer = true;
            _lastActivatedTab = null;
            RefreshPlugin(true);
        }

        /// <summary>
        /// Deactivates the live plugin, if any, then clears both the tab reference and the shared
        /// active flag so data change notifications reach the base handler again.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();

            if (_lastActivatedTab != null)
            {
                ITabPluginUserControl plugin = _lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControl;
                if (plugin != null)
                    plugin.Deactivate();
            }

            _lastActivatedTab = null;
            _isInstanceOfUserControlFailoverServer = false;
        }

        /// <summary>
        /// Saves through the live plugin only. The plugin validates first; on success the server
        /// and/or group it holds are written back with Update, and a selected server node gets its
        /// icon redrawn. Returns false when there is no live tab, its control is not a failover
        /// plugin, or validation fails. A GroupRenameException is shown and returns false, so the
        /// edit stays dirty.
        /// </summary>
        public override bool ValidateAndSave()
        {
            if (_lastActivatedTab != null)
            {
                ITabPluginUserControlFailover selectedPlugin = _lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControlFailover;
                if (selectedPlugin != null)
                {
                    try
                    {
                        if (selectedPlugin.ValidateAndSave())
                        {
                            // save changes
                            if (selectedPlugin.FailoverServer != null)
                                selectedPlugin.FailoverServer.Update();
                            if (selectedPlugin.FailoverServerGroup != null)
                                selectedPlugin.FailoverServerGroup.Update();
                            // Only a server node gets its icon updated; a group node selection is
                            // left as it is.
                            if (treeFailoverServer.SelectedNodes.Count > 0 && treeFailoverServer.SelectedNodes[0] != null && treeFailoverServer.SelectedNodes[0].Tag is FailoverServerInfoTree)
                            {
                                FailoverServersTree.UpdateIconOnNode(treeFailoverServer.SelectedNodes[0]);
                            }
                            return true;
                        }
                    }
                    catch (GroupRenameException ex)
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                        return false;
                    }
                    catch (VmoException ex)
                    {
                        // ShowExceptionCheck4Rethrow decides whether the error is shown or
                        // propagated; the bare throw keeps the original stack trace.
                        if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                            throw;
                        RefreshData();
                        return true;    // so the object we tried to edit does not still hang around in the dirty queue and keep the user captive.
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Before the plugin reloads, any dirty server or group it holds is reverted with Undo, so
        /// the plugin shows the stored values instead of the unsaved edits. Nothing happens when no
        /// tab is live or its control is not a failover plugin.
        /// </summary>
        public override void RefreshData()
        {
            if (_lastActivatedTab != null)
            {
                ITabPluginUserControlFailover plugin = _lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControlFailover;
                {
                    if (plugin != null)
                    {
                        if (plugin.FailoverServer != null)
                        {
                            // if object is dirty, revert first
                            if (plugin.FailoverServer.IsDirty)
                                plugin.FailoverServer.Undo();
                        }
                        if (plugin.FailoverServerGroup != null)
                        {
                            // if object is dirty, revert first
                            if (plugin.FailoverServerGroup.IsDirty)
                                plugin.FailoverServerGroup.Undo();
                        }
                        plugin.RefreshData();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the live plugin's dirty state first, then the base control's own.
        /// </summary>
        public override void ClearDirty()
        {
            if (_lastActivatedTab != null)
            {
                ITabPluginUserControl plugin = _lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControl;
                if (plugin != null)
                    plugin.ClearDirty();
            }

            base.ClearDirty();
        }

        /// <summary>
        /// If tabPage is dirty indicate our object is dirty
        /// </summary>
        public void OnDirty(object sender, EventArgs e)
        {
            SetDirty(sender, e);
        }

        /// <summary>
        /// Save changes on tabPage
        /// </summary>
        public void OnSave(object sender, SaveChangesEventArgs e)
        {
            SaveChanges(sender, e);
        }

        /// <summary>
        /// Undo changes on tabPage
        /// </summary>
        public void OnUndo(object sender, UndoChangesEventArgs e)
        {
            UndoChanges(sender, e);
        }

        /// <summary>
        /// RefreshStateGetAndReset reads the pending refresh flags and clears them, so they are
        /// used up even when forceUpdate already asks for a reload. A full reload comes from the
        /// flags or from forceUpdate; otherwise the current selection is reapplied so the selection
        /// handling runs again on the existing nodes.
        /// </summary>
        private void RefreshPlugin(bool forceUpdate)
        {
            RefreshStates states = RefreshStateGetAndReset();
            if (states.HasFlag(RefreshStates.Full) || forceUpdate)   // force update when UserControl is activated from "outside" the tree.
            {
                // plugin needs to refresh the data from MS, selection in tree may have been changed
                treeFailoverServer.Load(true, true, true);
            }
            else
            {
                treeFailoverServer.ReselectCurrentSelection();
            }
        }

        /// <summary>
        /// Status events can arrive on a non-UI thread. Before the window handle exists the event
        /// is dropped, because Invoke needs a handle. Otherwise the call is marshalled back into
        /// this same method on the UI thread, where InvokeRequired is false, and the node icon for
        /// the reported failover server is updated.
        /// </summary>
        private void FailoverStatusWatcher_FailoverStatusReceived(object sender, FailoverStatusEventArgs e)
        {
            if (IsHandleCreated)
            {
                if (InvokeRequired)
                {
                    Invoke(new EventHandler<FailoverStatusEventArgs>(FailoverStatusWatcher_FailoverStatusReceived), sender, e);
                }
                else
                {
                    treeFailoverServer.UpdateNodeIcon(e.FailoverServerId, false, e);
                }
            }
        }

        /// <summary>
        /// Runs the chosen menu action. Most actions first check server read permission and resolve
        /// pending edits through SaveChangesOk, abandoning the action when that returns false.
        /// Clicks raised while UpdateActionMenu is setting tool state are ignored.
        /// </summary>
        private void ToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (_codeMenuUpdate)
                return;

            switch (e.Tool.Key)
            {
                // The state button's Checked value is read later by HandleActionEnable as the
                // requested enabled state.
                case "ActionEnabled":
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        if (!SaveChangesOk())
                            return;
                        HandleActionEnable();
                    }
                    break;
                case "ActionGroupAdd":
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        if (!SaveChangesOk())
                            return;

                        // The suggested name is computed before the dialog opens so the user
                        // starts from a name no existing group uses.
                        string newGroupName = GetNewGroupName();
                        using (DialogFailoverGroupAddRename dialog = new DialogFailoverGroupAddRename())
                        {
                            dialog.FailoverGroupName = newGroupName;
                            dialog.IsUserControlled = true;
                            if (DialogResult.OK == dialog.ShowDialog(this))
                            {
                                // Repaints the control once the dialog has closed, before the
                                // group is created on the server.
                                Refresh();

                                // OK pressed, create the group
                                try
                                {
                                    FailoverServerGroup newFailoverServerGroup;
                                    using (new WaitCursor())
                                    {
                                        // The group is created on the management server first; the
                                        // tree is changed only after Create succeeds, so a failure
                                        // leaves the tree untouched.
                                        newFailoverServerGroup = new FailoverServerGroup(StaticApp.App.VmoClient.ManagementServer);
                                        newFailoverServerGroup.Name = dialog.FailoverGroupName;
                                        newFailoverServerGroup.Description = dialog.FailoverGroupDescription;
                                        newFailoverServerGroup.Create();
                                    }
                                    treeFailoverServer.InsertFailoverServerGroupInTree(newFailoverServerGroup);
                                    treeFailoverServer.SelectFailoverServerGroupNode(newFailoverServerGroup);
                                }
                                catch (Exception ex)
                                {
                                    if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                                        throw;
                                }
                            }
                        }
                    }
                    break;
                // Removal has no SaveChangesOk step; the Yes/No confirmation naming the group is
                // the only gate. The selected node's Tag is cast to FailoverGroupInfoTree, which
                // matches the menu, since UpdateActionMenu enables this tool only for group nodes.
                case "ActionGroupRemove":
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        string message = string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.AddInResources.MsgBoxRemoveGroup, treeFailoverServer.SelectedNodes[0].Text);
                        if (DialogResult.Yes == Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, message, this))
                        {
                            Refresh();
                            FailoverServerGroup failoverServerGroup = ((FailoverGroupInfoTree)treeFailoverServer.SelectedNodes[0].Tag).FailoverGroup;
                            try
                            {
                                using (new WaitCursor())
                                {
                                    // Order matters: the group is deleted on the server, changes
                                    // are saved, the selection is cleared so no tab keeps showing
                                    // the deleted group, then its node is removed and the
                                    // configuration manager's recorders collection is reloaded.
                                    failoverServerGroup.Delete();
                                    SaveChanges(true);
                                    // deselect selected node
                                    treeFailoverServer.SelectFailoverServerGroupNode(null);
                                    treeFailoverServer.RemoveFailoverServerGroupNode(failoverServerGroup);
                                    StaticApp.App.ServerConfigurationManager.ConfigurationManager.Recorders.Refresh();
                                }
                            }
                            catch (Exception ex)
                            {
                                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                                    throw;
                            }
                        }
                    }
                    break;
                // Reloads the group and its server list from the server, so the members dialog
                // starts from the current membership. On a VmoException that is not rethrown, the
                // action stops.
                case "ActionGroupMembersEdit":
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        if (!SaveChangesOk())
                            return;
                        // get selected failover group
                        FailoverServerGroup selectedFailoverServerGroup;
                        try
                        {
                            selectedFailoverServerGroup = ((FailoverGroupInfoTree)treeFailoverServer.SelectedNodes[0].Tag).FailoverGroup;
                            //  refresh
                            selectedFailoverServerGroup.Refresh();
                            selectedFailoverServerGroup.FailoverServers.Refresh(false);
                        }
                        catch (VmoException ex)
                        {
                            if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                                throw;
                            return;
                        }

                        // The dialog receives the image list, the current members and the group
                        // name; after OK, SelectedFailoverServers is the membership the user
                        // wants.
                        using (DialogFailoverGroupEditMembers dialog = new DialogFailoverGroupEditMembers(ImageList, selectedFailoverServerGroup.FailoverServers.ToList(), selectedFailoverServerGroup.Name))
                        {
                            if (DialogResult.OK == dialog.ShowDialog(this))
                            {
                                Refresh();
                                // Do move

                                // 1) Determine if assigned recorders were moved to other groups or was removed
                                // If moved to other group, a warning is needed if server is activated. If removed all together warning is needed as well
                                Dictionary<FailoverServer, FailoverServerGroup> moveOrRemove2GroupItems = new Dictionary<FailoverServer, FailoverServerGroup>();
                                // Step 1: every current member the user left out is queued with a
                                // null group, which later means moving it to the management
                                // server. If the server is currently standing in for a recorder, a
                                // warning names both; Cancel skips only that server.
                                foreach (FailoverServer failoverServer in selectedFailoverServerGroup.FailoverServers)
                                {
                                    if (!dialog.SelectedFailoverServers.Any(fs => fs.Id == failoverServer.Id))
                                    {
                                        Guid currentFailingRecorderId = StaticApp.App.FailoverStatusWatcher.GetFailingRecorderId(failoverServer.Id);
                                        if (currentFailingRecorderId != Guid.Empty)
                                        {
                                            RecordingServer recorder = StaticApp.App.VmoClient.ManagementServer.RecordingServers[currentFailingRecorderId];
                                            // The failing recorder may be missing from the
                                            // recording servers collection, in which case the
                                            // message shows an empty recorder name.
                                            string recorderName = recorder != null ? recorder.Name : "";

                                            // warning is needed
                                            string message = string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.AddInResources.MsgBoxActiveFailoverMove, failoverServer.Name, recorderName);
                                            if (DialogResult.OK != Utils.ShowWarningOkCancelButton(OemResources.Instance.Manager.ApplicationName, message, this))
                                            {
                                                continue;   // skip recorder .. do not move
                                            }
                                        }
                                        // OK to move remove2Group
                                        moveOrRemove2GroupItems.Add(failoverServer, null);
                                    }
                                }

                                // 2) Determine if un-assigned recorders were moved to selected group
                                foreach (FailoverServer failoverServer in dialog.SelectedFailoverServers)
                                {
                                    // Step 2: every selected server whose parent is missing or is
                                    // another group is queued to move into this group. Servers
                                    // already in the group are skipped, so the queue holds only
                                    // real changes.
                                    FailoverServerGroup parentGroup = failoverServer.ParentFailoverServerGroup;
                                    if (parentGroup == null || parentGroup.Id != selectedFailoverServerGroup.Id)
                                    {
                                        Guid currentFailingRecorderId = StaticApp.App.FailoverStatusWatcher.GetFailingRecorderId(failoverServer.Id);
                                        if (currentFailingRecorderId != Guid.Empty)
                                        {
                                            RecordingServer recorder = StaticApp.App.VmoClient.ManagementServer.RecordingServers[currentFailingRecorderId];
                                            string recorderName = recorder != null ? recorder.Name : "";

                                            // warning is needed
                                            string message = string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.AddInResources.MsgBoxActiveFailoverMove, failoverServer.Name, recorderName);
                                            if (DialogResult.OK != Utils.ShowWarningOkCancelButton(OemResources.Instance.Manager.ApplicationName, message, this))
                                            {
                                                continue;   // skip recorder .. do not move
                                            }
                                        }
                                        // OK to move add2Group
                                        moveOrRemove2GroupItems.Add(failoverServer, selectedFailoverServerGroup);
                                    }
                                }

                                // 3) Do move and remove
                                try
                                {
                                    using (new WaitCursor())
                                    {
                                        // A null target goes through
                                        // MoveFailoverServerToManagementServer, any other through
                                        // MoveFailoverServer with that group; both receive -1 as
                                        // their second argument.
                                        foreach (var item in moveOrRemove2GroupItems)
                                        {
                                            FailoverServer failoverServer = item.Key;
                                            if (item.Value == null)
                                                failoverServer.MoveFailoverServerToManagementServer(-1);
                                            else
                                                failoverServer.MoveFailoverServer(item.Value, -1);
                                        }

                                        // if something moved, we need to refresh these too
                                        selectedFailoverServerGroup.FailoverServers.Refresh(false);
                                        if (selectedFailoverServerGroup.ParentFailoverServerGroup == null)
                                            selectedFailoverServerGroup.ManagementServer.FailoverServers.Refresh(true);
                                        else
                                            selectedFailoverServerGroup.ParentFailoverServerGroup.FailoverServers.Refresh(true);
                                    }
                                }
                                catch (VmoException ex)
                                {
                                    // A VmoException in the middle of the moves still falls
                                    // through to the tree refresh below, so moves that did succeed
                                    // are shown.
                                    if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                                        throw;
                                }

                                // 4) Refresh tree
                                treeFailoverServer.BeginUpdate();
                                treeFailoverServer.UpdateFailoverServerInGroup(selectedFailoverServerGroup);
                                treeFailoverServer.EndUpdate();
                                treeFailoverServer.Update();

                                // if group changed, reselect group
                                treeFailoverServer.SelectFailoverServerGroupNode(selectedFailoverServerGroup);
                            }
                        }
                    }
                    break;
                // Rename only starts label editing on the selected node;
                // treeFailoverServer_BeforeLabelEdit and treeFailoverServer_NameChanged handle the
                // rest.
                case "ActionGroupRename":
                    {
                        if (!SaveChangesOk())
                            return;
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        treeFailoverServer.SelectedNodes[0].BeginEdit();
                    }
                    break;
                case "ActionRenameFailoverServer":
                    {
                        if (!SaveChangesOk())
                            return;
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        treeFailoverServer.SelectedNodes[0].BeginEdit();
                    }
                    break;
                // Expand and collapse act on the first selected node; UpdateActionMenu shows these
                // tools only when that node has children and the tree has focus.
                case "ActionExpandTree":
                    {
                        treeFailoverServer.SelectedNodes[0].Expanded = true;
                    }
                    break;
                case "ActionColapseTree":
                    {
                        treeFailoverServer.SelectedNodes[0].Expanded = false;
                    }
                    break;
                // RemoveSelectedFailover asks for confirmation and deletes the server; only when
                // it returns true is the change saved and the node removed from its parent.
                // Selecting the parent then moves the tabs to that node.
                case "RemoveFailover":
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        if (RemoveSelectedFailover())
                        {
                            SaveChanges(true);

                            var failoverServerNode = treeFailoverServer.SelectedNodes[0];
                            var parentNode = failoverServerNode.Parent;
                            parentNode.Nodes.Remove(failoverServerNode);
                            parentNode.Selected = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Suggests the first numbered group name not in use. The localized format receives the
        /// numbers 1, 2, 3 and so on; for a format "Group {0}" with "Group 1" and "Group 2" already
        /// present, the result is "Group 3". The check uses List.Contains, which is case sensitive.
        /// If reading the groups fails, an error is shown and the search runs against whatever
        /// names were collected. If all of 1 to 9999 are taken, the 9999 candidate is returned.
        /// </summary>
        private string GetNewGroupName()
        {
            string format = Localization.MapFailoverToString(Localization.StringNodeType.FailoverGroup);
            string tryName = "";

            List<string> existingNames = new List<string>();
            try
            {
                foreach (FailoverServerGroup failoverServerGroup in StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups)
                {
                    existingNames.Add(failoverServerGroup.Name);
                }
            }
            catch (Exception)
            {
                // some kind of connection issue, exit
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Forms.MsgBoxConnectionToServerLost, this);
            }

            for (int i = 1; i < 10000; i++)
            {
                tryName = string.Format(CultureInfo.CurrentCulture, format, i);
                if (!existingNames.Contains(tryName))
                    break;
            }

            return tryName;
        }

        /// <summary>
        /// Enables or disables the selected failover server to match the state button's Checked
        /// value. The selected node's Tag is cast to FailoverServerInfoTree, which the menu
        /// guarantees, since the tool is enabled only for server nodes. When disabling a server
        /// that is currently standing in for a recorder, a Yes/No prompt names both, and No leaves
        /// the server unchanged.
        /// </summary>
        private void HandleActionEnable()
        {
            if (treeFailoverServer.SelectedNodes.Count > 0)
            {
                bool enable = (ToolbarsManager.Tools["ActionEnabled"] as Infragistics.Win.UltraWinToolbars.StateButtonTool).Checked;
                FailoverServer failoverServer = (treeFailoverServer.SelectedNodes[0].Tag as FailoverServerInfoTree).FailoverServer;
                if (!enable)
                {
                    // check for failed-over - Disable
                    Guid currentFailingRecorderId = StaticApp.App.FailoverStatusWatcher.GetFailingRecorderId(failoverServer.Id);
                    if (currentFailingRecorderId != Guid.Empty)
                    {
                        RecordingServer recorder = StaticApp.App.VmoClient.ManagementServer.RecordingServers[currentFailingRecorderId];
                        string recorderName = recorder != null ? recorder.Name : "";
                        string message = string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.AddInResources.MsgBoxActiveFailoverDisable, failoverServer.Name, recorderName);
                        if (DialogResult.Yes != Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, message, this))
                            return;
                    }
                }

                //Operation, try
                try
                {
                    using (new WaitCursor())
                    {
                        if (enable)
                        {
                            failoverServer.EnableFailoverServer();
                        }
                        else
                        {
                            failoverServer.DisableFailoverServer();
                        }
                    }
                    
                    // Icons are redrawn for the node and its children, and the selection is
                    // reapplied so the tabs reload with the new enabled state.
                    treeFailoverServer.UpdateIconsOnNodeAndBelow(treeFailoverServer.SelectedNodes[0]);
                    treeFailoverServer.ReselectCurrentSelection();
                }
                catch (VmoException ex)
                {
                    if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                        throw;
                }
            }
        }


        /// <summary>
        /// Menu state is rebuilt before the popup opens, so tool visibility and enabled state match
        /// the node under the click; the popup is shown by its "Action" key at the event's point.
        /// </summary>
        private void treeFailoverServer_ShowPopup(object sender, TreeShowPopupEventArgs e)
        {
            UpdateActionMenu();

            ToolbarsManager.ShowPopup(MenuItem.ACTION, e.Point);
        }

        // Disallow user to use some short cut keys while Failover configuration name textbox editing and tree edit box is active.
        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventArgs e)
        {
            // A hidden page cancels every shortcut, so keys pressed elsewhere in the application
            // do not trigger actions on this page.
            if (!Visible)
            {
                e.Cancel = true;
                return;
            }

            // Del and F2 are cancelled only when the tree lacks focus, leaving those keys to text
            // boxes in the plugin pages; with the tree focused they reach the tools.
            if (!(treeFailoverServer.Focused))
            {
                if (e.Tool.SharedProps.Shortcut == Shortcut.Del || e.Tool.SharedProps.Shortcut == Shortcut.F2)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Ensure all menu items reflect the currently selected item correctly
        /// </summary>
        public override void UpdateActionMenu()
        {
            // Sets tool visibility, enabled state and the Checked mark from the first selected
            // node, but only while the tree has focus; otherwise every flag stays false. Example:
            // with focus on an enabled server node, only rename, remove and enable are visible,
            // and enable is checked. The work is bracketed by _codeMenuUpdate so clicks raised
            // meanwhile are ignored.
            if (treeFailoverServer.Nodes.Count == 0)
                return;

            _codeMenuUpdate = true;

            bool failoverServerGroupSelected = false;
            bool recorderGroupSelected = false;
            bool failoverServerSelected = false;
            bool enableActionChecked = false;

            Infragistics.Win.UltraWinTree.UltraTreeNode node = null;
            if (treeFailoverServer.Focused)
            {
                if (treeFailoverServer.SelectedNodes.Count > 0)
                {
                    // A node counts as at most one of: failover group, recorder group or failover
                    // server, judged by the type of its Tag.
                    failoverServerGroupSelected = treeFailoverServer.SelectedNodes[0].Tag is FailoverGroupInfoTree;
                    recorderGroupSelected = treeFailoverServer.SelectedNodes[0].Tag is HotStandbyGroupInfoTree;

                    FailoverServerInfoTree failoverServer = treeFailoverServer.SelectedNodes[0].Tag as FailoverServerInfoTree;
                    if (failoverServer != null)
                    {
                        failoverServerSelected = true;
                        enableActionChecked = failoverServer.FailoverServer.Enabled;
                    }

                    node = treeFailoverServer.SelectedNodes[0];
                }
            }
            else
            {
                // Without tree focus the first root node is used, but the expand and collapse
                // tools still stay hidden because their visibility also requires focus.
                if (treeFailoverServer.Nodes.Count > 0)
                    node = treeFailoverServer.Nodes[0];
            }


            // Runs before the expand and collapse lines below, which would otherwise be
            // overwritten by its loop over every tool.
            ToggleMenuItemContext(failoverServerSelected);

            ToolbarsManager.Tools["ActionEnabled"].SharedProps.Enabled = failoverServerSelected;
            Infragistics.Win.UltraWinToolbars.StateButtonTool enableTool = ToolbarsManager.Tools["ActionEnabled"] as Infragistics.Win.UltraWinToolbars.StateButtonTool;
            if (enableTool != null)
                enableTool.Checked = enableActionChecked;
            ToolbarsManager.Tools["ActionRenameFailoverServer"].SharedProps.Enabled = failoverServerSelected;
            // Adding a group is enabled only when none of the three node kinds is selected, for
            // example on the root node or without tree focus.
            ToolbarsManager.Tools["ActionGroupAdd"].SharedProps.Enabled = !failoverServerGroupSelected && !recorderGroupSelected && !failoverServerSelected;
            ToolbarsManager.Tools["ActionGroupMembersEdit"].SharedProps.Enabled = failoverServerGroupSelected;
            ToolbarsManager.Tools["ActionGroupRename"].SharedProps.Enabled = failoverServerGroupSelected;
            ToolbarsManager.Tools["ActionGroupRemove"].SharedProps.Enabled = failoverServerGroupSelected;
            ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Visible = node != null && !node.Expanded && node.HasNodes && treeFailoverServer.Focused;
            ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Visible = node != null && node.Expanded && node.HasNodes && treeFailoverServer.Focused;

            _codeMenuUpdate = false;
        }

        /// <summary>
        /// Every tool in the manager, including the popup menu tools, is first set to the opposite
        /// of isFailoverServer; then the three server tools get isFailoverServer. A server
        /// selection thus shows only rename, remove and enable, and any other selection shows
        /// everything except those three.
        /// </summary>
        private void ToggleMenuItemContext(bool isFailoverServer)
        {
            foreach (Infragistics.Win.UltraWinToolbars.ToolBase tool in ToolbarsManager.Tools)
            {
                tool.SharedProps.Visible = !isFailoverServer;
            }
            ToolbarsManager.Tools["ActionRenameFailoverServer"].SharedProps.Visible = isFailoverServer;
            ToolbarsManager.Tools["RemoveFailover"].SharedProps.Visible = isFailoverServer;
            ToolbarsManager.Tools["ActionEnabled"].SharedProps.Visible = isFailoverServer;
        }


        /// <summary>
        /// Order matters: the menu is updated, the selected server or group is found (both stay
        /// null for other node kinds), the old plugin is deactivated and _lastActivatedTab is
        /// cleared, tab visibility is set from each plugin's AcceptControls, then the now-active
        /// tab's objects are reloaded from the server and its plugin is activated. Clearing
        /// _lastActivatedTab first makes TabControl_ActiveTabChanged do nothing while hiding tabs
        /// moves the active tab.
        /// </summary>
        private void treeFailoverServer_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            using (new WaitCursor())
            {
                if (treeFailoverServer.SelectedNodes.Count > 0)
                {
                    UpdateActionMenu();
                    FailoverServer selFailoverServer = null;
                    FailoverServerGroup selFailoverServerGroup = null;
                    if (treeFailoverServer.SelectedNodes[0].Tag is FailoverServerInfoTree)
                    {
                        selFailoverServer = (treeFailoverServer.SelectedNodes[0].Tag as FailoverServerInfoTree).FailoverServer;
                    }
                    if (treeFailoverServer.SelectedNodes[0].Tag is FailoverGroupInfoTree)
                    {
                        selFailoverServerGroup = (treeFailoverServer.SelectedNodes[0].Tag as FailoverGroupInfoTree).FailoverGroup;
                    }

                    // deactivate/active tabs
                    if (_lastActivatedTab != null)
                    {
                        ITabPluginUserControlFailover plugin = _lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControlFailover;
                        if (plugin != null)
                            plugin.Deactivate();
                        _lastActivatedTab = null;
                    }

                    for (int i = 0; i < TabControl.Tabs.Count; i++)
                    {
                        Infragistics.Win.UltraWinTabControl.UltraTab tab = TabControl.Tabs[i];
                        ITabPluginUserControlFailover plugin = tab.TabPage.Controls[0] as ITabPluginUserControlFailover;
                        if (plugin != null)
                        {
                            tab.Visible = plugin.AcceptControls(selFailoverServer, selFailoverServerGroup);
                        }
                    }

                    // Read after the visibility loop, because hiding the previously active tab can
                    // make the tab control pick another one.
                    _lastActivatedTab = TabControl.ActiveTab;

                    if (_lastActivatedTab != null)
                    {
                        ITabPluginUserControlFailover plugin = TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControlFailover;
                        if (plugin != null)
                        {
                            if (plugin.FailoverServer != null)
                                plugin.FailoverServer.Refresh();
                            if (plugin.FailoverServerGroup != null)
                                plugin.FailoverServerGroup.Refresh();
                            plugin.Activate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only while a plugin is live, so tab changes made during the selection handling are
        /// ignored. Otherwise the previous page's plugin is deactivated, the new one is activated
        /// and recorded as the live tab.
        /// </summary>
        private void TabControl_ActiveTabChanged(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventArgs e)
        {
            if (_lastActivatedTab != null)
            {
                // Deactivate previously selected
                if (e.PreviousActiveTab != null && e.PreviousActiveTab.TabPage.Controls[0] is ITabPluginUserControl)
                {
                    ((ITabPluginUserControl)e.PreviousActiveTab.TabPage.Controls[0]).Deactivate();
                }
                // Activate selected
                if (e.Tab != null && e.Tab.TabPage.Controls[0] is ITabPluginUserControl)
                {
                    ((ITabPluginUserControl)e.Tab.TabPage.Controls[0]).Activate();
                    _lastActivatedTab = e.Tab;
                }
            }
        }

        /// <summary>
        /// A plugin's NameChanged event updates the matching tree node and raises a navigation
        /// event whose XML payload carries the object's id and new name, formatted with the
        /// invariant culture. A plugin's Navigate event is passed on unchanged.
        /// </summary>
        private void TabPluginTabPluginEvent(object sender, TabPluginInEventArgs e)
        {
            if (e.EventType == BuiltInTabPluginEventTypes.NameChanged)
            {
                if (e.Data is FailoverServer)
                {
                    FailoverServer newFailoverServer = (FailoverServer)e.Data;
                    treeFailoverServer.UpdateNode(newFailoverServer.Id);
                    OnNavigate(this, new NavigateFrameworkUserControlEventArgs(NavigateFrameworkUserControlEventArgs.NavigationAction.Unknown,
                        string.Format(CultureInfo.InvariantCulture,
                            "<action><target>FailoverServer</target><method>Rename</method><failoverserverid>{0}</failoverserverid><newname>{1}</newname></action>", newFailoverServer.Id, newFailoverServer.Name))); ;
                }
                if (e.Data is FailoverServerGroup)
                {
                    FailoverServerGroup newFailoverServerGroup = (FailoverServerGroup)e.Data;
                    treeFailoverServer.UpdateNode(newFailoverServerGroup.Id);
                    OnNavigate(this, new NavigateFrameworkUserControlEventArgs(NavigateFrameworkUserControlEventArgs.NavigationAction.Unknown,
                        string.Format(CultureInfo.InvariantCulture,
                            "<action><target>FailoverServerGroup</target><method>Rename</method><failoverservergroupid>{0}</failoverservergroupid><newname>{1}</newname></action>", newFailoverServerGroup.Id, newFailoverServerGroup.Name))); ;
                }
            }
            else if (e.EventType == BuiltInTabPluginEventTypes.Navigate)
            {
                OnNavigate(sender, e.Data as NavigateFrameworkUserControlEventArgs);
            }
        }

        /// <summary>
        /// Before leaving a tab whose plugin has unsaved edits, SaveChanges runs for that plugin;
        /// if the user presses Cancel, the tab switch is cancelled. A switch that goes ahead shows
        /// the wait cursor, which TabControl_SelectedTabChanged resets.
        /// </summary>
        private void TabControl_ActiveTabChanging(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangingEventArgs e)
        {
            if (TabControl.ActiveTab == null)
                return;
            
            // if plugin is dirty, allow save to proceed ?
            ITabPluginUserControl plugin = TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl;
            if (plugin != null && plugin.IsDirty)
            {
                // check if we can save ?
                SaveChangesEventArgs saveChangesArgs = new SaveChangesEventArgs(true, true);
                SaveChanges(plugin, saveChangesArgs);
                if (saveChangesArgs.ButtonPressed == DialogResult.Cancel)
                    e.Cancel = true;
            }
            if (!e.Cancel)
            {
                this.Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Lets the active tab's plugin react after the host has saved.
        /// </summary>
        private void UserControlRecorder_AfterSaveEvent(object sender, EventArgs e)
        {
            if (TabControl.ActiveTab == null)
                return;

            ITabPluginUserControl plugin = TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl;
            if (plugin != null)
                plugin.AfterSave();
        }

        /// <summary>
        /// Handles a rename typed into the tree. The new name is applied only when it differs, the
        /// plugin is refreshed and the page is marked dirty, then saved at once. If the save fails,
        /// the object is undone and both the node text and the plugin are put back to the stored
        /// name. With no active tab or no plugin on it, the typed name is not applied to the
        /// object.
        /// </summary>
        private void treeFailoverServer_NameChanged(object sender, NameChangedEventArgs e)
        {
            if (TabControl.ActiveTab == null)
                return;
            ITabPluginUserControl plugin = TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl;
            if (plugin == null)
                return;

            if (e.Obj is FailoverServerInfoTree)
            {
                FailoverServer failoverServer = (e.Obj as FailoverServerInfoTree).FailoverServer;
                if (failoverServer.Name != e.Name)
                {
                    failoverServer.Name = e.Name;
                    plugin.RefreshData();
                    SetDirty();
                    if (!SaveChanges(false))
                    {
                        failoverServer.Undo();
                        treeFailoverServer.UpdateNodeText(failoverServer.Id, failoverServer.Name);
                        plugin.RefreshData();
                    }
                }
            }
            if (e.Obj is FailoverGroupInfoTree)
            {
                FailoverServerGroup failoverServerGroup = (e.Obj as FailoverGroupInfoTree).FailoverGroup;
                if (failoverServerGroup.Name != e.Name)
                {
                    failoverServerGroup.Name = e.Name;
                    plugin.RefreshData();
                    SetDirty();
                    if (!SaveChanges(false))
                    {
                        failoverServerGroup.Undo();
                        treeFailoverServer.UpdateNodeText(failoverServerGroup.Id, failoverServerGroup.Name);
                        plugin.RefreshData();
                    }
                }
            }
        }

        /// <summary>
        /// Blocks a change of tree selection while pending edits are not resolved, so the live
        /// plugin is not swapped out with unsaved changes.
        /// </summary>
        private void treeFailoverServer_BeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            if (!SaveChangesOk())
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Blocks label editing while pending edits are not resolved, for the same reason as a
        /// blocked selection change.
        /// </summary>
        private void treeFailoverServer_BeforeLabelEdit(object sender, Infragistics.Win.UltraWinTree.CancelableNodeEventArgs e)
        {
            if (!SaveChangesOk())
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Resets the wait cursor set in TabControl_ActiveTabChanging once the switch is done.
        /// </summary>
        private void TabControl_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Menu state depends on tree focus, so it is rebuilt when focus enters.
        /// </summary>
        private void treeFailoverServer_Enter(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        /// <summary>
        /// Rebuilt again when focus leaves, which disables the server and group tools.
        /// </summary>
        private void treeFailoverServer_Leave(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        /// <summary>
        /// Deletes the selected failover server after confirmation and returns true only when
        /// Delete succeeded. It returns false with no selection, for a node that is not a server,
        /// when the user declines, or on a VmoException that is not rethrown. A server currently
        /// standing in for a recorder gets an OK/Cancel warning naming the recorder; any other
        /// server gets a Yes/No prompt. The tree is left to the caller.
        /// </summary>
        private bool RemoveSelectedFailover()
        {
            // remove failover recording server/s - remove servers from group
            if (treeFailoverServer.SelectedNodes.Count < 1)
                return false;

            FailoverServerInfoTree failoverServerInfoTree = treeFailoverServer.SelectedNodes[0].Tag as FailoverServerInfoTree;
            if (failoverServerInfoTree == null)
                return false;

            // check for failed-over - Disable
            Guid currentFailingRecorderId = StaticApp.App.FailoverStatusWatcher.GetFailingRecorderId(failoverServerInfoTree.FailoverServer.Id);
            if (currentFailingRecorderId != Guid.Empty)
            {
                var recorder = StaticApp.App.VmoClient.ManagementServer.RecordingServers[currentFailingRecorderId];
                string recorderName = recorder != null ? recorder.Name : "";
                string message = string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.AddInResources.MsgBoxActiveFailoverRemove, failoverServerInfoTree.FailoverServer.Name, recorderName);
                if (DialogResult.OK != Utils.ShowWarningOkCancelButton(OemResources.Instance.Manager.ApplicationName, message, this))
                    return false;
            }
            else
            {
                string message = string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.AddInResources.MsgBoxRemoveFailover, failoverServerInfoTree.FailoverServer.Name);
                if (DialogResult.Yes != Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, message, this))
                    return false;
            }
            //Operation, try
            try
            {
                using (new WaitCursor())
                {
                    failoverServerInfoTree.FailoverServer.Delete();
                    return true;
                }
            }
            catch (VmoException ex)
            {
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
            }
            return false;
        }

        private void DockManager_BeforeDockChange(object sender, Infragistics.Win.UltraWinDock.BeforeDockChangeEventArgs e)
        {
        }

        /// <summary>
        /// Opens help for the active tab's plugin, passing an empty topic when the plugin has none.
        /// The active tab's first control is cast directly to TabPluginUserControl.
        /// </summary>
        private void TabControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            TabPluginUserControl plugin = (TabPluginUserControl)TabControl.ActiveTab.TabPage.Controls[0];
            if (plugin.HelpTopic == null)
            {
                CorporateHelp.Instance.ShowHelpTopic("");
            }
            else
            {
                CorporateHelp.Instance.ShowHelpTopic(plugin.HelpTopic);
            }
        }

    }
}
