/*
 * Keeps the recorder tree, the toolbar actions, the tab pages and the device preview pane in step
 * with the node the user selects (a recording server, a hardware or a device node, told apart by
 * the node's Tag type). Selecting a node refreshes the toolbar, stores the selected recorder,
 * hardware and device IDs, hands the preview pane a filtered device list and asks every tab plugin
 * whether it accepts the selection before the old tab is deactivated and the new one activated.
 * Expanding, collapsing or filtering the tree re-registers the visible device nodes for live
 * status. Preview state is shared through savedPreviewDevices, previewRunning and
 * previewInitialStateFound, and nothing is pushed to the pane until DockManager_InitializePane has
 * recorded its first state. _codeMenuUpdate is raised around every toolbar change made by code
 * rather than by the user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinDock;

using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Platform;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlRecorder : FrameworkUserControl
    {
        #region Protected methods
        /// <summary>
        /// Enable/disable menu buttons, depending on the currently selected item in the tree
        /// </summary>
        public override void UpdateActionMenu()
        {
            // With an empty tree nothing is touched, so every toolbar tool keeps its previous
            // visibility, enablement and checked state.
            if (recorderTreeAndFilter.Tree.Nodes.Count == 0)
                return;

            // Raised for all the toolbar changes below and lowered again at the end of the method.
            _codeMenuUpdate = true;

            // Get current node
            UltraTreeNode node = GetNode();

            // The node kind comes only from the Tag type. A null node, or a Tag of any other type,
            // leaves all three flags false, which hides every type-specific action below.
            bool isRecordingServer = node != null && node.Tag is RecorderInfoTree;
            bool isHardware = node != null && node.Tag is HardwareInfoTree;
            bool isDevice = node != null && node.Tag is DeviceInfoTree;
            bool childrenLoaded = true;
            // A null result from DeterminePasswordChangeSupport counts as "available"; any other
            // result leaves the password action visible but disabled.
            bool hardwarePasswordChangeAvailable = isHardware && VideoOS.Administration.AddIn.RecorderAddIn.ChangeHardwarePassword.ChangeHardwarePasswordHelper.DeterminePasswordChangeSupport((node.Tag as HardwareInfoTree).Hardware) == null;
            bool firmwareUpdateAvailable = isHardware && VideoOS.Administration.AddIn.RecorderAddIn.FirmwareUpdate.FirmwareUpdateHelper.IsFirmwareUpdateSupported((node.Tag as HardwareInfoTree).Hardware);

            // Defaults for nodes that are none of the three kinds: isEnabled true checks the
            // ActionEnabled tool, and childrenLoaded true means only real child nodes can make the
            // Expand action visible.
            bool isEnabled = true;
            bool hardwareHasHostedHardware = false;
            bool isVpsProduct = false;

            StateButtonTool tool = ToolbarsManager.Tools["ActionEnabled"] as StateButtonTool;

            // Any exception while reading the Enabled flags forces isEnabled to false, which
            // disables every recorder action that requires an enabled server. Values assigned
            // before the throw, such as hardwareHasHostedHardware, keep what they were given.
            try
            {
                // Check if enabled
                if (isDevice)
                {
                    if (node.Tag != null)
                    {
                        isEnabled = ((DeviceInfoTree)node.Tag).Device.Enabled;
                    }
                }
                else if (isHardware)
                {
                    if (node.Tag != null)
                    {
                        isEnabled = ((HardwareInfoTree)node.Tag).Hardware.Enabled;
                        hardwareHasHostedHardware = ((HardwareInfoTree)node.Tag).Hardware.HasHostedHardware;
                        isVpsProduct = ((HardwareInfoTree)node.Tag).Hardware.IsVpsProduct;
                    }
                }
                else if (isRecordingServer)
                {
                    if (node.Tag != null)
                    {
                        // childrenLoaded is used only by the Expand action further down: a
                        // recorder whose children are not loaded yet can be expanded even though
                        // it has no child nodes so far.
                        childrenLoaded = ((RecorderInfoTree)node.Tag).ChildrenLoaded;
                        isEnabled = ((RecorderInfoTree)node.Tag).Recorder.Enabled;
                    }
                }
            }
            catch
            {
                // Controlled exception handling
                isEnabled = false;
            }

            // Checked is set for every node kind, but the tool is shown only for device and
            // hardware nodes.
            tool.Checked = isEnabled;

            ToolbarsManager.Tools["ActionEditHardware"].SharedProps.Visible = isHardware;

            // The password action is shown only when the DevicePasswordManagement feature is
            // licensed, and enabled only when the helper check above found it supported.
            ToolbarsManager.Tools["ActionChangeHardwarePassword"].SharedProps.Visible = isHardware && StaticApp.App.FeatureManager.IsFeatureLicensed("DevicePasswordManagement");
            ToolbarsManager.Tools["ActionChangeHardwarePassword"].SharedProps.Enabled = hardwarePasswordChangeAvailable;

            ToolbarsManager.Tools["ActionChangeHardwarePasswordRecorder"].SharedProps.Visible = isRecordingServer && StaticApp.App.FeatureManager.IsFeatureLicensed("DevicePasswordManagement");

            ToolbarsManager.Tools["ActionUpdateFirmware"].SharedProps.Visible = isHardware;
            ToolbarsManager.Tools["ActionUpdateFirmware"].SharedProps.Enabled = firmwareUpdateAvailable;

            ToolbarsManager.Tools["ActionRemoveHardware"].SharedProps.Visible = isHardware;
            ToolbarsManager.Tools["ActionRemoveHardware"].SharedProps.Enabled = isHardware;

            ToolbarsManager.Tools["ActionMoveHardwareHardware"].SharedProps.Visible = isHardware;
            ToolbarsManager.Tools["ActionMoveHardwareHardware"].SharedProps.Enabled = isHardware;

            // Replace is hidden for VPS products and disabled while the hardware hosts other
            // hardware. On non-hardware nodes hardwareHasHostedHardware stays false, so the tool
            // is enabled but hidden.
            ToolbarsManager.Tools["ActionReplaceHardware"].SharedProps.Visible = isHardware && !isVpsProduct;
            ToolbarsManager.Tools["ActionReplaceHardware"].SharedProps.Enabled = !hardwareHasHostedHardware;

            ToolbarsManager.Tools["ActionUpdateHardware"].SharedProps.Visible = isHardware;

            ToolbarsManager.Tools["ActionRenameHardware"].SharedProps.Visible = isHardware;
            ToolbarsManager.Tools["ActionRenameHardware"].SharedProps.Enabled = isHardware;

            // Detection, move, remove-all, restart and rename of a recorder need the recorder to
            // be enabled. Removing the recorder itself is enabled for disabled recorders as well.
            ToolbarsManager.Tools["ActionHardwareDetection"].SharedProps.Visible = isRecordingServer;
            ToolbarsManager.Tools["ActionHardwareDetection"].SharedProps.Enabled = isRecordingServer && isEnabled;

            ToolbarsManager.Tools["ActionMoveHardwareRecorder"].SharedProps.Visible = isRecordingServer;
            ToolbarsManager.Tools["ActionMoveHardwareRecorder"].SharedProps.Enabled = isRecordingServer && isEnabled;

            ToolbarsManager.Tools["ActionRemoveAll"].SharedProps.Visible = isRecordingServer;
            ToolbarsManager.Tools["ActionRemoveAll"].SharedProps.Enabled = isRecordingServer && isEnabled;

            ToolbarsManager.Tools["ActionRemoveRecorder"].SharedProps.Visible = isRecordingServer;
            ToolbarsManager.Tools["ActionRemoveRecorder"].SharedProps.Enabled = isRecordingServer;

            ToolbarsManager.Tools["ActionRestartRecorder"].SharedProps.Visible = isRecordingServer;
            ToolbarsManager.Tools["ActionRestartRecorder"].SharedProps.Enabled = isRecordingServer && isEnabled;

            ToolbarsManager.Tools["ActionRenameRecorder"].SharedProps.Visible = isRecordingServer;
            ToolbarsManager.Tools["ActionRenameRecorder"].SharedProps.Enabled = isRecordingServer && isEnabled;

            ToolbarsManager.Tools["ActionRenameDevice"].SharedProps.Visible = isDevice;
            ToolbarsManager.Tools["ActionRenameDevice"].SharedProps.Enabled = isDevice;

            ToolbarsManager.Tools["ActionEnabled"].SharedProps.Visible = isDevice | isHardware;

            // Expand is offered only while the tree has focus and the node is collapsed. Example:
            // a collapsed recorder with ChildrenLoaded false and no child nodes yet shows Expand,
            // because the (isRecordingServer && !childrenLoaded) part is true.
            ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Visible = (node != null && !node.Expanded && (isRecordingServer && !childrenLoaded || node.HasNodes) && recorderTreeAndFilter.Tree.Focused);
            // Collapse needs an expanded node that really has child nodes, and the tree must have
            // focus.
            ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Visible = (node != null && node.Expanded && node.HasNodes && recorderTreeAndFilter.Tree.Focused);

            // Lowered only on the normal path; the early return above never raised it.
            _codeMenuUpdate = false;
        }
        #endregion

        #region Private Get methods

        /// <summary>
        /// Get the node in treeview
        /// </summary>
        private UltraTreeNode GetNode()
        {
            // With the tree focused, the first selected node is returned and its icons and those
            // below it are refreshed. Otherwise the first top-level node stands in, so the menu
            // follows the root when focus is elsewhere. Returns null for an empty selection or an
            // empty tree.
            UltraTreeNode node = null;
            if (recorderTreeAndFilter.Tree.Focused)
            {
                if (recorderTreeAndFilter.Tree.SelectedNodes.Count > 0)
                {
                    node = recorderTreeAndFilter.Tree.SelectedNodes[0];
                    recorderTreeAndFilter.Tree.UpdateIconsOnNodeAndBelow(node);
                }
            }
            else
            {
                if (recorderTreeAndFilter.Tree.Nodes.Count > 0)
                {
                    node = recorderTreeAndFilter.Tree.Nodes[0];
                    // No update of icons in node and sub nodes here since this will be done by Filter change
                }
            }
            return node;
        }

        #endregion

        #region Private Treeview methods

        /// <summary>
        /// Runs the whole selection pipeline: toolbar refresh, selected IDs, preview devices, tab
        /// visibility, then tab deactivation and activation.
        /// </summary>
        private void treeRecorder_AfterSelect(object sender, SelectEventArgs e)
        {
            using (new WaitCursor())
            {
                if (recorderTreeAndFilter.Tree.SelectedNodes.Count > 0)
                {
                    // Runs before the tabs are touched, so the toolbar already matches the new
                    // node while the tab plugins are being asked.
                    UpdateActionMenu();
                    // At most one of these three arrays is filled, matching the node kind. The
                    // others stay null and reach AcceptControls as null, so each plugin sees which
                    // level was chosen.
                    Device[] includeDevices = null;
                    IPHardware[] includeHardwares = null;
                    Recorder[] includeRecorders = null;

                    if (recorderTreeAndFilter.Tree.SelectedNodes[0].Tag is RecorderInfoTree)
                    {
                        includeRecorders = new Recorder[1];
                        includeRecorders[0] = (recorderTreeAndFilter.Tree.SelectedNodes[0].Tag as RecorderInfoTree).Recorder;
                        // For use with browse images with RemoteManager window
                        _selectedRecorderID = includeRecorders[0].ID;
                        // A recorder selection clears the hardware and device IDs, so only the
                        // recorder level is stored.
                        _selectedHardwareID = Guid.Empty;
                        _selectedDeviceID = Guid.Empty;
                        // The preview for a recorder gets every device of every hardware on it,
                        // flattened into one list.
                        List<Device> previewList = new List<Device>();
                        foreach (var hw in includeRecorders[0].Hardware)
                        {
                            previewList.AddRange(hw.Devices);
                        }
                        SetPreviewDevices(previewList.ToArray());
                    }
                    else if (recorderTreeAndFilter.Tree.SelectedNodes[0].Tag is DeviceInfoTree)
                    {
                        Device device = ((DeviceInfoTree)recorderTreeAndFilter.Tree.SelectedNodes[0].Tag).Device;
                        includeDevices = new Device[1];
                        includeDevices[0] = device;

                        // For use with browse images with RemoteManager window
                        _selectedRecorderID = includeDevices[0].IPHardware.IDRecorder;
                        // A device selection stores all three levels, with the recorder and
                        // hardware taken from the device's own hardware.
                        _selectedHardwareID = includeDevices[0].IPHardwareID;
                        _selectedDeviceID = includeDevices[0].ID;
                        SetPreviewDevices(new Device[] { device });
                    }
                    else if (recorderTreeAndFilter.Tree.SelectedNodes[0].Tag is HardwareInfoTree)
                    {
                        includeHardwares = new IPHardware[1];
                        includeHardwares[0] = ((HardwareInfoTree)recorderTreeAndFilter.Tree.SelectedNodes[0].Tag).Hardware;
                        // For use with browse images with RemoteManager window
                        _selectedRecorderID = includeHardwares[0].IDRecorder;
                        _selectedHardwareID = includeHardwares[0].ID;
                        _selectedDeviceID = Guid.Empty;
                        SetPreviewDevices(includeHardwares[0].Devices.ToArray());
                    }
                    else
                    {
                        // Other node kinds empty the preview list instead of leaving the previous
                        // node's devices in it.
                        SetPreviewDevices(Array.Empty<Device>());
                    }

                    // Deactivate the old tab - middle tab and remember the new active tab

                    if (lastActivatedTab != null)
                    {
                        // The tab shown before the selection is deactivated, and lastActivatedTab
                        // is nulled. While it is null, TabControl_ActiveTabChanged does nothing,
                        // so selecting tabs below cannot trigger a second Activate or Deactivate.
                        ITabPluginUserControlRecorder tabPluginUserControl = lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControlRecorder;
                        tabPluginUserControl.Deactivate();
                        lastActivatedTab = null;
                    }

                    // Remember the selected tab
                    UltraTab selectedTabBefore = TabControl.SelectedTab;
                    // Filled either with the first tab that accepts the selection or with the tab
                    // that was already selected.
                    UltraTab selectedTabAfter = null;

                    // Check what tabs are allowed and show them
                    for (int i = 0; i < TabControl.Tabs.Count; i++)
                    {
                        // Example: tabs A, B, C with B selected before. If A and B accept, A is
                        // chosen first and then replaced by B when the loop reaches it. If only A
                        // and C accept, A is kept. Tabs without a plugin control keep their
                        // current visibility.
                        UltraTab tab = TabControl.Tabs[i];
                        ITabPluginUserControlRecorder tabPluginUserControl = tab.TabPage.Controls[0] as ITabPluginUserControlRecorder;
                        if (tabPluginUserControl != null)
                        {
                            bool show = tabPluginUserControl.AcceptControls(includeDevices, includeHardwares, includeRecorders, null);
                            // Select nicely - on property page if possible but as fallback first page that support current selection
                            if (selectedTabAfter == null && show)
                                selectedTabAfter = tab;
                            
                            tab.Visible = show;
                        }
                        // Verify that the previously selected tab still is present
                        if (tab == selectedTabBefore && tab.Visible)
                            selectedTabAfter = selectedTabBefore;
                    }

                    // When no tab accepts the selection and the previous tab is hidden, the
                    // selection is left to the tab control.
                    if (selectedTabAfter != null)
                        selectedTabAfter.Selected = true;

                    // Activate new  tab
                    lastActivatedTab = TabControl.ActiveTab;
                    // The active tab after the change is the one activated. Its first control is
                    // expected to implement the interface, because the result of the cast is used
                    // without a check.
                    if (TabControl.ActiveTab != null)
                    {
                        ITabPluginUserControlRecorder tabPluginUserControl = TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControlRecorder;
                        tabPluginUserControl.Activate();
                    }
                }
            }
        }

        /// <summary>
        /// Device nodes under the collapsed node get a status event with a null status, so their
        /// icons are reset. The re-registration then covers only devices that are still visible,
        /// which drops the collapsed ones.
        /// </summary>
        private void treeRecorder_AfterCollapse(object sender, NodeEventArgs e)
        {
            foreach (UltraTreeNode node in recorderTreeAndFilter.Tree.GetNodesAndSubNodesWithTagOfType(typeof(DeviceInfoTree), e.TreeNode.Nodes, true))
            {
                // Fake an event to get icon updated when no longer subscribing
                recorderTreeAndFilter.Tree.UpdateNodeIcon(node, new LiveStreamStatusEventArgs(((DeviceInfoTree)node.Tag).Device.ID, null));
            }

            // Registration is rebuilt from scratch after a collapse, an expand or a filter change,
            // so the subscription always matches the visible device nodes.
            RegisterDevicesForStatus(true);
        }

        private void treeRecorder_AfterExpand(object sender, NodeEventArgs e)
        {
            RegisterDevicesForStatus(true);
        }

        private void treeRecorder_FilterUpdated(object sender, EventArgs e)
        {
            RegisterDevicesForStatus(true);
        }

        /// <summary>
        /// With subscribe true, the devices of all visible device nodes are registered. With false,
        /// their icons are reset and an empty device list is registered. Every caller in this file
        /// passes true.
        /// </summary>
        private void RegisterDevicesForStatus(bool subscribe)
        {
            List<Device> includeDevices = new List<Device>();
            List<UltraTreeNode> visibleNodes = recorderTreeAndFilter.Tree.GetVisibleNodesWithTagOfType(typeof(DeviceInfoTree));
            if (subscribe)
            {
                foreach (UltraTreeNode node in visibleNodes)
                {
                    includeDevices.Add(((DeviceInfoTree)node.Tag).Device);
                }
            }
            else
            {
                foreach (UltraTreeNode node in visibleNodes)
                {
                    // Fake an event to get icon updated when no longer subscribing
                    recorderTreeAndFilter.Tree.UpdateNodeIcon(node, new LiveStreamStatusEventArgs(((DeviceInfoTree)node.Tag).Device.ID, null));
                }
            }
            // Reached in both branches; with subscribe false, includeDevices is still empty at
            // this point.
            _liveStream.Register(LiveStatusRegistration.GetRegistration(includeDevices.ToArray()));
        }

        #endregion

        #region Preview methods

        /// <summary>
        /// Clears both the saved list and the panel, whether or not the preview is running.
        /// </summary>
        private void ClearPreviewDevices()
        {
            savedPreviewDevices = Array.Empty<Device>();
            pnlPreview.Clear();
        }
        private void SetPreviewDevices(Device[] devices)
        {
            // Only devices that the tree's current filter shows are kept. The list is saved even
            // while the pane is closed, so opening the pane later shows the current selection.
            savedPreviewDevices = devices.Where(d => recorderTreeAndFilter.Tree.NodeFilter.ShowDevice(d.ID)).ToArray();
            if (previewRunning)
            {
                // The devices reach the panel only while the preview is running; otherwise they
                // wait in savedPreviewDevices.
                pnlPreview.SetDevices(savedPreviewDevices, true);
            }
        }
        private void StopCurrentPreview()
        {
            // Empties the saved list always, but clears the panel only when it is running.
            savedPreviewDevices = Array.Empty<Device>();
            if (previewRunning)
            {
                pnlPreview.Clear();
            }
        }

        /// <summary>
        /// Reacts only to real on/off transitions, judged against the previous previewRunning
        /// value. That value is updated last, after the comparisons.
        /// </summary>
        private void checkForPreviewStateChanged(bool newPreviewRunningState)
        {
            // Only when initial state detected
            if (!previewInitialStateFound)
                return;

            if (newPreviewRunningState)
            {
                // Off to on: the saved devices are shown and the PreviewWindow toolbar check is
                // set, with _codeMenuUpdate raised around that change.
                if (!previewRunning)
                {
                    // Preview pane just turned on
                    pnlPreview.SetDevices(savedPreviewDevices, true);
                    _codeMenuUpdate = true;
                    (ToolbarsManager.Tools["PreviewWindow"] as StateButtonTool).Checked = true;
                    _codeMenuUpdate = false;
                }
            }
            else if (previewRunning)
            {
                // Preview pane just turned off
                pnlPreview.Clear();
                _codeMenuUpdate = true;
                (ToolbarsManager.Tools["PreviewWindow"] as StateButtonTool).Checked = false;
                _codeMenuUpdate = false;
            }
            previewRunning = newPreviewRunningState;
        }
        #endregion

        #region Private Menu methods

        /// <summary>
        /// Toggle the preview window visibility
        /// </summary>
        private void PreviewMenuClicked()
        {
            // Nothing happens when no pane with the key "Preview" exists.
            DockablePaneBase pan = DockManager.PaneFromKey("Preview");
            if (pan != null)
            {
                // The pane is toggled first, so its new Closed state is what gets passed on to the
                // state check.
                pan.Closed = !pan.Closed;
                checkForPreviewStateChanged(!pan.Closed);
            }
        }

        private void ShowRecStreamsClicked()
        {
            // The one checked state of ShowRecStreams is copied to the preview panel, the presets
            // control and the privacy mask control alike.
            StateButtonTool tool = (ToolbarsManager.Tools["ShowRecStreams"] as StateButtonTool);
            pnlPreview.UseRecStreams = tool.Checked;
            userControlPresets.UseRecStreams = tool.Checked;
            userControlDevicePrivacyMask1.UseRecStreams = tool.Checked;
        }
        #endregion

        #region Initialization

        /// <summary>
        /// The first initialization of the Preview pane records its open or closed state in
        /// previewRunning and in the toolbar. The check at the end then sees no transition.
        /// Example: the pane starts open, previewRunning becomes true, and
        /// checkForPreviewStateChanged(true) finds it already true, so it does nothing.
        /// </summary>
        private void DockManager_InitializePane(object sender, InitializePaneEventArgs e)
        {
            if (e.Pane.Key == "Preview")
            {
                if (!previewInitialStateFound)
                {
                    // First time this is done - inform the preview menu item
                    previewInitialStateFound = true;
                    previewRunning = !e.Pane.Closed;
                    _codeMenuUpdate = true;
                    (ToolbarsManager.Tools["PreviewWindow"] as StateButtonTool).Checked = !e.Pane.Closed;
                    _codeMenuUpdate = false;
                }
                checkForPreviewStateChanged(!e.Pane.Closed);
            }
        }

        private void DockManager_AfterPaneButtonClick(object sender, PaneButtonEventArgs e)
        {
            if (e.Pane.Key == "Preview")
            {
                // A click on a pane button may close or reopen the preview pane, so its state is
                // checked again afterwards.
                checkForPreviewStateChanged(!e.Pane.Closed);
            }
        }

        /// <summary>
        /// Acts only while lastActivatedTab is set, so tab changes that treeRecorder_AfterSelect
        /// makes while it has nulled lastActivatedTab are left to that method.
        /// </summary>
        private void TabControl_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
        {
            if (lastActivatedTab != null)
            {
                if (e.PreviousActiveTab != null && e.PreviousActiveTab.TabPage.Controls[0] is ITabPluginUserControl)
                {
                    (e.PreviousActiveTab.TabPage.Controls[0] as ITabPluginUserControl).Deactivate();
                }
                if (e.Tab != null && e.Tab.TabPage.Controls[0] is ITabPluginUserControl)
                {
                    (e.Tab.TabPage.Controls[0] as ITabPluginUserControl).Activate();
                    // lastActivatedTab is updated only when the new tab holds a plugin control.
                    lastActivatedTab = e.Tab;
                }
            }
        }


        #endregion

        private void pnlPreview_PreviewClicked(object sender, EventArgs e)
        {
            // The panel's Tag is cast straight to Guid, so it must hold the device ID. Tree node
            // keys are IDs written as strings.
            DevicePreviewPanel previewPanel = sender as DevicePreviewPanel;
            if (previewPanel != null)
            {
                Guid deviceId = (Guid)previewPanel.Tag;
                var node = recorderTreeAndFilter.Tree.GetNodeByKey(deviceId.ToString());
                // If the device node is not found, the device's hardware is looked up in the saved
                // preview list and that hardware node is expanded. The lookup is then tried again,
                // in case expanding created the device nodes.
                if (node == null)
                {
                    var hardware = savedPreviewDevices.FirstOrDefault(savedPreviewDevices => savedPreviewDevices.ID == deviceId)?.IPHardware;
                    if (hardware != null)
                    {
                        // Select hardware
                        var hardwareNode = recorderTreeAndFilter.Tree.GetNodeByKey(hardware.ID.ToString());
                        if (hardwareNode != null)
                        {
                            // Expand node to be able to get device node
                            hardwareNode.Expanded = true;
                            // and try again for device node
                            node = recorderTreeAndFilter.Tree.GetNodeByKey(deviceId.ToString());
                        }
                    }
                }
                if (node != null)
                {
                    // Selection goes through SelectNodeAndClearFilterIfNeeded, so the node can be
                    // selected even when the current filter hides it.
                    SelectNodeAndClearFilterIfNeeded(node);
                }
            }
        }


        #region Save and Restore

        private void tabPlugin_TabPluginEvent(object sender, TabPluginInEventArgs e)
        {
            // A NameChanged event updates the tree text of the node whose ID matches the renamed
            // device, hardware or recorder. The three checks are independent, so data of any other
            // type changes nothing.
            if (e.EventType == BuiltInTabPluginEventTypes.NameChanged)
            {
                // Object name changed - update tree
                if (e.Data is Device)
                {
                    Device device = e.Data as Device;
                    recorderTreeAndFilter.Tree.UpdateNodeText(device.ID, device.Name);
                }
                if (e.Data is IPHardware)
                {
                    IPHardware hardware = e.Data as IPHardware;
                    recorderTreeAndFilter.Tree.UpdateNodeText(hardware.ID, hardware.Name);
                }
                if (e.Data is Recorder)
                {
                    Recorder recorder = e.Data as Recorder;
                    recorderTreeAndFilter.Tree.UpdateNodeText(recorder.ID, recorder.Name);
                }
            }
            else if (e.EventType == BuiltInTabPluginEventTypes.Navigate)
            {
                // Navigate data is passed on as NavigateFrameworkUserControlEventArgs; data of
                // another type arrives as null.
                OnNavigate(sender, e.Data as NavigateFrameworkUserControlEventArgs);
            }
        }

        /// <summary>
        /// Leaving a tab with unsaved changes raises the save prompt. Pressing Cancel cancels the
        /// tab change and keeps the current page.
        /// </summary>
        private void TabControl_ActiveTabChanging(object sender, ActiveTabChangingEventArgs e)
        {
            if (TabControl.ActiveTab == null)
                return;

            ITabPluginUserControl page = TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl;
            if (page.IsDirty)
            {
                // Ask to save changes
                SaveChangesEventArgs saveChangesEventArgs = new SaveChangesEventArgs(true, true);
                base.SaveChanges(page, saveChangesEventArgs);
                if (saveChangesEventArgs.ButtonPressed == DialogResult.Cancel)
                {
                    e.Cancel = true; // Stop changing active tab event
                }
            }
            // The wait cursor is set only when the change goes ahead; this handler never resets
            // it.
            if (!e.Cancel)
                Cursor = Cursors.WaitCursor;
        }

        private void UserControlRecorder_AfterSaveEvent(object sender, EventArgs e)
        {
            if (TabControl.ActiveTab == null)
                return;

            ITabPluginUserControl page = TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl;
            // The save notice goes only to the page on the active tab, and the cast result is used
            // unchecked.
            page.AfterSave();
        }

        #endregion
    }
}
