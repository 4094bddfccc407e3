/*
 * Lets an administrator edit a role's permissions on the Client, Device, PTZ, Speaker, Edge and
 * video wall tabs, and lists the role's user and group members. Each device-style tab works the
 * same way. A Fill…TabConfiguration method loads the tab's device tree with the device types it
 * shows. A Fill…TabSecurity method, or an AfterSelect handler, passes the selected node to
 * UpdateCheckMarksBasedOnDeviceSelection, which rebuilds that tab's settings tree and renders
 * check marks. Check and label edits in a settings tree add, change or delete rows in
 * SecurityManagerByRole's SecurityPermissionsDevice table, then clear _permCache, re-render and
 * call SetDirty. The flags _loadingClientTab, _inDeviceTreeUpdate and _machineChecking let the
 * handlers tell code-driven updates from user input.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Vms.Utilities;
using Device = VideoOS.Common.Integration.Configuration.Device;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlRoles : FrameworkUserControl
    {
        /// <summary>
        /// Update the check marks in the video wall tree, after a new video wall node has been selected.
        /// </summary>
        /// <param name="treeNode">Selected node</param>
        private void UpdateCheckMarksBasedOnVideoWallSelection(VideoWallTreeNodeBase treeNode, Role role)
        {
            // A hidden video wall tree gets no update, so the settings tree keeps whatever it last
            // showed.
            if (!treeVideoWalls.Visible)
            {
                return;
            }

            if (treeNode == null)
            {
                // No nodes were selected, so clear the tree of video wall settings
                treeVideoWallSettings.Nodes.Clear();
                // The Tag is cleared together with the nodes, so the settings tree keeps no
                // context from an earlier selection.
                treeVideoWallSettings.Tag = null;
                return;
            }

            // ReloadVmoPermissions fills this map, keyed by string, and RenderCheckMarks then
            // reads it to set the check state of each node.
            Dictionary<string, UltraTreeNode> vmoPermissions = new Dictionary<string, UltraTreeNode>();

            // The flag is raised before the reload and render and lowered after both, so
            // everything in between counts as a programmatic rebuild of the video wall tree.
            _inVideoWallTreeUpdate = true;
            ReloadVmoPermissions(treeVideoWallSettings, treeNode, vmoPermissions);

            // The root node renders against the management server object, while every other node
            // renders against its own VmoObject.
            if (treeNode is VideoWallTreeRootNode) {
                RenderCheckMarks(StaticApp.App.VmoClient.ManagementServer, vmoPermissions, _unsavedVideoWallData, CheckBoxActionType.Allow, role);
            } else {
                RenderCheckMarks(treeNode.VmoObject, vmoPermissions, _unsavedVideoWallData, CheckBoxActionType.Allow, role);
            }

            _inVideoWallTreeUpdate = false;
        }

        /// <summary>
        /// Client tab - fills checkboxes with info from configurationmanager by device type.
        /// </summary>
        private void FillClientTabSecurity()
        {
            // While this flag is set, the three CheckedChanged handlers return at once. Without
            // it, filling the boxes from stored values would mark the role as changed and dirty.
            _loadingClientTab = true;
            // Clearing the cached setting makes EnsureClientSettingLoaded read it again for the
            // role now selected, so the previous role's values are not reused.
            _roleClientSetting = null;
            EnsureClientSettingLoaded();

            chkLive.Checked = _roleClientSetting.Live;
            chkBrowse.Checked = _roleClientSetting.Playback;
            chkSetup.Checked = _roleClientSetting.Setup;

            _loadingClientTab = false;
        }

        /// <summary>
        /// The setting is loaded lazily, once per null _roleClientSetting, from the
        /// SmartClientSettings system setting. SelectedRole must be set when this runs.
        /// </summary>
        private void EnsureClientSettingLoaded()
        {
            if (_roleClientSetting == null)
            {
                string clientSettingString = _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmartClientSettings].Value;
                // A null setting string means no client settings are stored at all. The role then
                // gets Live, Playback and Setup all allowed.
                if (clientSettingString == null)
                {
                    _roleClientSetting = new ClientSetting(SelectedRole.Id);
                    _roleClientSetting.Live = true;
                    _roleClientSetting.Playback = true;
                    _roleClientSetting.Setup = true;
                }
                else
                {
                    ClientSettings clientSettings = ClientSettings.GetFromXml(clientSettingString);
                    // The entry is matched by role id. For example, if the stored XML holds
                    // entries for roles A and B and role C is selected, no entry matches and role
                    // C falls through to the all-true defaults below.
                    _roleClientSetting = clientSettings.FirstOrDefault(f => f.RoleId == SelectedRole.Id);
                    if (_roleClientSetting == null)
                    {
                        _roleClientSetting = new ClientSetting(SelectedRole.Id);
                        _roleClientSetting.Live = true;
                        _roleClientSetting.Playback = true;
                        _roleClientSetting.Setup = true;
                    }
                }
            }
        }

        private void chkLive_CheckedChanged(object sender, EventArgs e)
        {
            // While FillClientTabSecurity sets the boxes, the change is ignored. Otherwise the
            // setting is loaded if needed, so this handler still works if it fires before the tab
            // was filled.
            if (_loadingClientTab)
                return;
            EnsureClientSettingLoaded();
            _roleClientSetting.Live = chkLive.Checked;
            // _clientSettingsChanged marks the client setting and _roleChanged marks the role as
            // modified, and SetDirty flags the control as having unsaved changes.
            _clientSettingsChanged = true;
            _roleChanged = true;
            SetDirty();
        }

        private void chkBrowse_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern as chkLive: ignore changes during loading, then update Playback and
            // mark the role dirty.
            if (_loadingClientTab)
                return;
            EnsureClientSettingLoaded();
            _roleClientSetting.Playback = chkBrowse.Checked;
            _clientSettingsChanged = true;
            _roleChanged = true;
            SetDirty();
        }

        private void chkSetup_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern as chkLive: ignore changes during loading, then update Setup and mark
            // the role dirty.
            if (_loadingClientTab)
                return;
            EnsureClientSettingLoaded();
            _roleClientSetting.Setup = chkSetup.Checked;
            _clientSettingsChanged = true;
            _roleChanged = true;
            SetDirty();
        }

        /// <summary>
        /// Device tab - Fills checkboxes with info from configurationmanager by device type.
        /// </summary>
        private void FillDeviceTabConfiguration()
        {
            // The array is sized to the number of registered device types and filled in
            // ValuesBySortOrder order, so the tree receives the types in that order.
            string[] deviceTypes = new String[_configurationManager.RegisteredDeviceTypes.ValuesBySortOrder.Count];
            int index = 0;
            foreach (RegisteredDeviceType registeredDeviceType in _configurationManager.RegisteredDeviceTypes.ValuesBySortOrder)
            {
                deviceTypes[index] = registeredDeviceType.DeviceType;
                index++;
            }

            // The Device tab loads every registered device type with no device filter. The other
            // tabs narrow either the types or the filter.
            treeDevices.Load(_configurationManager, deviceTypes, DeviceFilters.None, false, true, false, false, true);
        }

        private void FillDeviceTabSecurity(Role role)
        {
            // The permission cache is emptied before rendering, so check marks are worked out
            // again for this role rather than taken from an earlier role or edit.
            _permCache.Clear();
            // Only the first selected node drives the settings tree. With no selection, null is
            // passed, which clears the settings tree.
            if (treeDevices.SelectedNodes.Count > 0)
            {
                lblNoDeviceOrGroupSelected.Visible = false;
                UpdateCheckMarksBasedOnDeviceSelection(treeDevices.SelectedNodes[0], treeDevices, treeDeviceSettings, role);
            }
            else
            {
                lblNoDeviceOrGroupSelected.Visible = true;
                UpdateCheckMarksBasedOnDeviceSelection(null, treeDevices, treeDeviceSettings, role);
            }
        }

        /// <summary>
        /// Update the check marks in the device permission tree, after a new device node has been selected.
        /// </summary>
        /// <param name="treeDevicesNode">Selected node</param>
        private void UpdateCheckMarksBasedOnDeviceSelection(UltraTreeNode treeDevicesNode, DevicesTree devicesTree, UltraTree treeDeviceSettingsNode, Role role)
        {
            // Nothing is done for a device tree that is not visible, for example one on an
            // inactive tab.
            if (!devicesTree.Visible)
            {
                return;
            }

            string type = null;
            if (treeDevicesNode != null)
            {
                // If the node yields no type, it is treated the same as having no selection.
                type = DevicesTree.GetType(treeDevicesNode);
            }

            if (type == null)
            {
                // No nodes were selected, so clear the tree of device security settings
                lblNoDeviceOrGroupSelected.Visible = true;
                lblNoDevicesInGroup.Visible = false;
                treeDeviceSettingsNode.Nodes.Clear();
                treeDeviceSettingsNode.Tag = null;
                return;
            }

            // A group node can hold no devices. In that case a different label is shown and the
            // settings tree is emptied.
            Device[] tempDevice = devicesTree.GetDeviceList(treeDevicesNode);
            if (tempDevice.Length == 0)
            {
                lblNoDeviceOrGroupSelected.Visible = false;
                lblNoDevicesInGroup.Visible = true;
                treeDeviceSettingsNode.Nodes.Clear();
                treeDeviceSettingsNode.Tag = null;
                return;
            }
            lblNoDeviceOrGroupSelected.Visible = false;
            lblNoDevicesInGroup.Visible = false;

            // While this flag is set, treeDeviceSettingsAfterCheck returns at once, so check
            // states set by ReloadDeviceSecurity and RenderCheckMarks are not written back as user
            // edits.
            _inDeviceTreeUpdate = true;

            // The tab decides which permission set is shown. PTZ and Speak replace the device type
            // outright. Edge prefixes it, so a camera selected on the Edge tab gives the type
            // "EdgeCamera".
            if (TabControl.SelectedTab == TabControl.Tabs["Ptz"])
            {
                type = "PTZ"; //Special case - add on top.
            }
            else if (TabControl.SelectedTab == TabControl.Tabs["Speak"])
            {
                type = "SPEAK"; //Special case - add on top.
            }
            else if (TabControl.SelectedTab == TabControl.Tabs["Edge"])
            {
                type = $"Edge{type}"; //Special case - add on top (we check for Edge capabilities based on device type.)
            }

            // The settings tree is rebuilt for the chosen type first, so RenderCheckMarks has that
            // type's permission nodes to set for the selected devices and the role's id string.
            ReloadDeviceSecurity(treeDeviceSettingsNode, type);
            RenderCheckMarks(tempDevice, role.Id.ToString());

            _inDeviceTreeUpdate = false;
        }

        /// <summary>
        /// Reload all security and update checkmarks.
        /// </summary>
        private void ReloadDeviceSecurity(UltraTree tree, string type)
        {
            // The active items are cleared before filling, so items from a previously shown type
            // are not carried over.
            _activeDeviceSecurityItems.Clear();
            FillSecurityAttributeTree(SecurityManagerByRole, tree, type, _activeDeviceSecurityItems);
            // The tree's Tag records the type it currently shows. The branches with no selection
            // or no devices set it back to null.
            tree.Tag = type;
        }

        private void treeDevices_AfterSelect(object sender, SelectEventArgs e)
        {
            // An empty selection leaves the settings tree showing what it showed before.
            if (e.NewSelections.Count == 0)
            {
                return;
            }

            UpdateCheckMarksBasedOnDeviceSelection(e.NewSelections[0], treeDevices, treeDeviceSettings, SelectedRole);
        }

        private void treeDeviceSettings_AfterActivate(object sender, NodeEventArgs e)
        {
            TreeSettingsAfterActivate(e.TreeNode);
        }

        /// <summary>
        /// Used by both the Device and PTZ settings trees after a label edit. It validates the new
        /// number, stores it on the node's tag and, if the owning permission is already granted,
        /// writes it into the existing permission rows of the selected devices.
        /// </summary>
        private void treeDeviceSettingsAfterLabelEdit(UltraTreeNode node, DevicesTree devicesTree)
        {
            if (node == null)
            {
                return;
            }

            if (node.Tag == null)
            {
                return;
            }

            // Nodes whose Tag is not a PtzPriorityTextBox are left alone. The tag is then accessed
            // as a GenericNumericValueTextBox to reach its range and stored value.
            if (!(node.Tag is PtzPriorityTextBox))
            {
                return;
            }

            if (node.Tag is GenericNumericValueTextBox tag)
            {

                // Should never happen - validated on the entry but, just in case.
                if (int.TryParse(node.Text, out int intValue) == false)
                {
                    // A value that cannot be parsed produces a warning quoting the allowed minimum
                    // and maximum. The node text is then put back to the tag's stored partial
                    // value.
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, String.Format(CultureInfo.CurrentCulture, Properties.Forms.InvalidValue, tag.GetMinValue(), tag.GetMaxValue()), this);
                    node.Text = tag.GetPartialValue().ToString(CultureInfo.CurrentCulture);
                    return;
                }

                // The loop walks up the ancestors to the first node whose Tag is a DataRowView
                // with a non-empty SecurityAttributeID. That node is the permission the edited
                // number belongs to.
                UltraTreeNode parentNode = tag.GetParentNode();
                while (parentNode != null)
                {
                    if (parentNode.Tag != null && parentNode.Tag is DataRowView && !string.IsNullOrEmpty((string)((DataRowView)parentNode.Tag)["SecurityAttributeID"]))
                    {
                        break;
                    }
                    parentNode = parentNode.Parent;
                }

                // If no ancestor carries a permission row, the edit is not tied to any attribute
                // and nothing is saved.
                if (parentNode == null)
                {
                    return;
                }

                // This is automatic saving logic - if the option permission has already been set - save changes automatically.
                if (parentNode.NodeStyleResolved != NodeStyle.CheckBox && parentNode.NodeStyleResolved != NodeStyle.CheckBoxTriState)
                    return;
                // When the owning permission is unchecked, the method returns before
                // SetPartialValue, so neither the tag nor any row takes the new number.
                if (parentNode.CheckedState == CheckState.Unchecked)
                    return;

                // This is the option actually being used
                if (!(parentNode.Tag is DataRowView))
                    return;

                // The rows to update belong to the devices under the first selected node of the
                // device tree that was passed in.
                if (devicesTree.SelectedNodes.Count <= 0)
                    return;

                Device[] tempDevice = devicesTree.GetDeviceList(devicesTree.SelectedNodes[0]);
                if (tempDevice.Length == 0)
                    return;

                // The range is checked only after parsing. For example, with a range of 1 to 100,
                // entering 150 shows the warning and reverts the text to the stored value.
                if (intValue < tag.GetMinValue() || intValue > tag.GetMaxValue())
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, String.Format(CultureInfo.CurrentCulture, Properties.Forms.InvalidValue, tag.GetMinValue(), tag.GetMaxValue()), this);
                    node.Text = tag.GetPartialValue().ToString(CultureInfo.CurrentCulture);
                    return;
                }

                // Update data
                tag.SetPartialValue(intValue);

                // Save changes
                string securityAttributeId = (string)((DataRowView)parentNode.Tag)["SecurityAttributeID"];
                string roleId = SelectedRole.Id.ToString();
                SecurityDataSet.SecurityPermissionsDeviceDataTable table = SecurityManagerByRole.DataSet.SecurityPermissionsDevice;

                bool isTimeProfileChange = false;
                string timeProfileId = null;
                bool isDefaultTimeProfile = false;
                bool isBacktrackChange = false;
                bool isPriorityChange = false;
                int backtrackTime = 0;
                bool isSpeakPriorityChange = false;
                int priority = _defaultPtzPriority;
                int speakPriority = DefaultSpeakPriority;
                // The first argument is true because the parent is known to be checked. Of the
                // values filled in through ref, only isPriorityChange and priority are used below.
                GetGenericComboNumericValue(true, parentNode, securityAttributeId, ref isTimeProfileChange, ref timeProfileId, ref isDefaultTimeProfile, ref isBacktrackChange, ref backtrackTime, ref isPriorityChange, ref priority, ref isSpeakPriorityChange, ref speakPriority);

                foreach (Device device in tempDevice)
                {
                    // Only devices that are in the cache, hold this permission and already have a
                    // row get the new value. New rows are added only in
                    // treeDeviceSettingsAfterCheck.
                    if (_permCache.AllDevices.TryGetValue(device.ID, out var permDevice))
                    {
                        if (permDevice.Permissions.Contains(securityAttributeId))
                        {
                            SecurityDataSet.SecurityPermissionsDeviceRow row = table.FindBySecurityAttributeIDIDRoleIDDevice(securityAttributeId, roleId, device.ID.ToString());
                            if (row != null)
                            {
                                if (isPriorityChange)
                                {
                                    // Invariant culture keeps the stored number independent of the
                                    // administrator's locale settings.
                                    row.Value = priority.ToString(CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                }
                // SetDirty is reached once the loop finishes, whether or not any row matched.
                SetDirty();
            }
        }

        private void treeDeviceSettings_AfterLabelEdit(object sender, NodeEventArgs e)
        {
            treeDeviceSettingsAfterLabelEdit(e.TreeNode, treeDevices);
        }

        private void treeDeviceSettings_BeforeCheck(object sender, BeforeCheckEventArgs e)
        {
            // Users cannot put a box into the tri-state Indeterminate state. A click that would do
            // so becomes Unchecked, while code that sets _machineChecking may still set
            // Indeterminate.
            if (!_machineChecking && e.NewValue == CheckState.Indeterminate)
            {
                e.NewValue = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Shared AfterCheck logic for the Device, PTZ, Speak and Edge settings trees. It turns a
        /// check or uncheck of a permission node into row changes for every device under the
        /// selected device-tree node.
        /// </summary>
        private void treeDeviceSettingsAfterCheck(UltraTreeNode node, DevicesTree devicesTree)
        {
            if (_inDeviceTreeUpdate)
            {
                return;
            }

            if (node.Tag is DataRowView)
            {
                // The permission key is the node's SecurityAttributeID. Together with the role id
                // and each device id, it addresses one row in the SecurityPermissionsDevice table.
                string securityAttributeId = (string)((DataRowView)node.Tag)["SecurityAttributeID"];
                string roleId = SelectedRole.Id.ToString();
                SecurityDataSet.SecurityPermissionsDeviceDataTable table = SecurityManagerByRole.DataSet.SecurityPermissionsDevice;

                if (devicesTree.SelectedNodes.Count > 0)
                {
                    Device[] tempDevice = devicesTree.GetDeviceList(devicesTree.SelectedNodes[0]);
                    if (tempDevice.Length == 0)
                    {
                        return;
                    }
                    // Check changes on disabled nodes are not saved.
                    if (!node.Enabled)
                    {
                        return;
                    }
                    // Whether the devices are outputs is taken from the first device and applied
                    // to every device in the list.
                    bool isOutput = RegisteredDeviceType.IsOutput(tempDevice[0].DeviceType);

                    bool isTimeProfileChange = false;
                    string timeProfileId = null;
                    bool isBacktrackChange = false;
                    bool isPriorityChange = false;
                    int backtrackTime = 0;
                    bool isSpeakPriorityChange = false;
                    int priority = _defaultPtzPriority;
                    int speakPriority = DefaultSpeakPriority;

                    bool isDefaultTimeProfile = false;
                    // The first argument is true only for a checked, enabled node. The call
                    // reports through the ref values which time profile, backtrack or priority
                    // settings apply to this permission.
                    GetGenericComboNumericValue((node.CheckedState == CheckState.Checked) && node.Enabled, node, securityAttributeId, ref isTimeProfileChange, ref timeProfileId, ref isDefaultTimeProfile, ref isBacktrackChange, ref backtrackTime, ref isPriorityChange, ref priority, ref isSpeakPriorityChange, ref speakPriority);

                    // Unchecking deletes the row for each device. For outputs, removing
                    // DEVICEOUTPUTVISIBLE also removes DEVICEACTIVEOUTPUT, so an output is never
                    // left active without being visible.
                    if (node.CheckedState == CheckState.Unchecked)
                    {
                        foreach (Device device in tempDevice)
                        {
                            // cleanup
                            DataRow row = table.FindBySecurityAttributeIDIDRoleIDDevice(securityAttributeId, roleId, device.ID.ToString());
                            if (row != null)
                            {
                                // DataRow.Delete removes a row added since the last AcceptChanges
                                // outright and marks any other row as Deleted, to be removed when
                                // changes are applied.
                                row.Delete();
                            }

                            if (isOutput && securityAttributeId == @"DEVICEOUTPUTVISIBLE")
                            {
                                row = table.FindBySecurityAttributeIDIDRoleIDDevice(@"DEVICEACTIVEOUTPUT", roleId, device.ID.ToString());
                                if (row != null)
                                {
                                    row.Delete();
                                }
                            }
                        }
                        // The cache is cleared before re-rendering, so the marks reflect the
                        // deleted rows, including any cascaded DEVICEACTIVEOUTPUT row.
                        _permCache.Clear();
                        RenderCheckMarks(tempDevice, roleId);
                        SetDirty();
                        return;
                    }

                    // Only Checked adds or updates rows. Any other state leaves the table
                    // unchanged.
                    if (node.CheckedState == CheckState.Checked)
                    {
                        foreach (Device device in tempDevice)
                        {
                            SecurityDataSet.SecurityPermissionsDeviceRow row = table.FindBySecurityAttributeIDIDRoleIDDevice(securityAttributeId, roleId, device.ID.ToString());
                            if (row == null)
                            {
                                // A new row's Value is chosen in this order: "True" for a time
                                // profile or backtrack change, then the PTZ priority, then the
                                // speak priority, and otherwise "True". For example, a PTZ
                                // priority of 50 with no time profile or backtrack change stores
                                // "50".
                                if (isTimeProfileChange | isBacktrackChange)
                                {
                                    table.AddSecurityPermissionsDeviceRow(DateTime.UtcNow, securityAttributeId, roleId, device.ID.ToString(), true.ToString(), timeProfileId, backtrackTime, isDefaultTimeProfile);
                                }
                                else if (isPriorityChange)
                                {
                                    table.AddSecurityPermissionsDeviceRow(DateTime.UtcNow, securityAttributeId, roleId, device.ID.ToString(), priority.ToString(CultureInfo.InvariantCulture), timeProfileId, backtrackTime, isDefaultTimeProfile);
                                }
                                else if (isSpeakPriorityChange)
                                {
                                    table.AddSecurityPermissionsDeviceRow(DateTime.UtcNow, securityAttributeId, roleId, device.ID.ToString(), speakPriority.ToString(CultureInfo.InvariantCulture), timeProfileId, backtrackTime, isDefaultTimeProfile);
                                }
                                else
                                {
                                    table.AddSecurityPermissionsDeviceRow(DateTime.UtcNow, securityAttributeId, roleId, device.ID.ToString(), true.ToString(), timeProfileId, backtrackTime, isDefaultTimeProfile);
                                }
                            }
                            else
                            {
                                // For an existing row, each flagged setting is updated on its own.
                                // If both priority flags were set, the speak priority is written
                                // last and ends up in Value.
                                if (isTimeProfileChange)
                                {
                                    row.IDTimeProfile = timeProfileId;
                                    row.IsDefaultTimeProfile = isDefaultTimeProfile;
                                }

                                if (isBacktrackChange)
                                {
                                    row.TimeBackward = backtrackTime;
                                }

                                if (isPriorityChange)
                                {
                                    row.Value = priority.ToString(CultureInfo.InvariantCulture);
                                }

                                if (isSpeakPriorityChange)
                                {
                                    row.Value = speakPriority.ToString(CultureInfo.InvariantCulture);
                                }
                            }

                            // Granting DEVICEACTIVEOUTPUT to an output also adds
                            // DEVICEOUTPUTVISIBLE when it is missing. This mirrors the cascade on
                            // uncheck.
                            if (isOutput && securityAttributeId == @"DEVICEACTIVEOUTPUT")
                            {
                                // Output devices must also have DEVICEOUTPUTVISIBLE
                                row = table.FindBySecurityAttributeIDIDRoleIDDevice(@"DEVICEOUTPUTVISIBLE", roleId, device.ID.ToString());
                                if (row == null)
                                {
                                    table.AddSecurityPermissionsDeviceRow(DateTime.UtcNow, @"DEVICEOUTPUTVISIBLE", roleId, device.ID.ToString(), true.ToString(), timeProfileId, backtrackTime, isDefaultTimeProfile);
                                }
                            }
                        }

                        // The cache is cleared and the marks re-rendered, so an added
                        // DEVICEOUTPUTVISIBLE row shows up as checked at once.
                        _permCache.Clear();
                        RenderCheckMarks(tempDevice, roleId);
                        SetDirty();
                    }
                }
            }
        }

        /// <summary>
        /// Event genereted when user checks or unchecks a checkbox
        /// </summary>
        private void treeDeviceSettings_AfterCheck(object sender, NodeEventArgs e)
        {
            treeDeviceSettingsAfterCheck(e.TreeNode, treeDevices);
        }

        /// <summary>
        /// Fills checkboxes with info from configurationmanager by device type.
        /// </summary>
        private void FillDevicePtzTabConfiguration()
        {
            // The PTZ tab lists cameras only and leaves out offline cameras.
            treeDevicesPtz.Load(_configurationManager, new string[] { "Camera" }, DeviceFilters.WithoutOfflineCameras, false, true, false, false, true);
        }

        private void FillDevicePtzTabSecurity(Role role)
        {
            // Same flow as the Device tab, but driven by the PTZ device tree and rendered into the
            // PTZ settings tree.
            _permCache.Clear();
            if (treeDevicesPtz.SelectedNodes.Count > 0)
            {
                lblNoDeviceOrGroupSelected.Visible = false;
                UpdateCheckMarksBasedOnDeviceSelection(treeDevicesPtz.SelectedNodes[0], treeDevicesPtz, treeDevicePtzSettings, role);
            }
            else
            {
                lblNoDeviceOrGroupSelected.Visible = true;
                UpdateCheckMarksBasedOnDeviceSelection(null, treeDevicesPtz, treeDevicePtzSettings, role);
            }
        }

        private void treeDevicePtzSettings_AfterActivate(object sender, NodeEventArgs e)
        {
            TreeSettingsAfterActivate(e.TreeNode);
        }

        private void treeDevicePtzSettings_AfterLabelEdit(object sender, NodeEventArgs e)
        {
            treeDeviceSettingsAfterLabelEdit(e.TreeNode, treeDevicesPtz);
        }

        private void treeDevicePtzSettings_BeforeCheck(object sender, BeforeCheckEventArgs e)
        {
            if (!_machineChecking && e.NewValue == CheckState.Indeterminate)
            {
                e.NewValue = CheckState.Unchecked;
            }
        }


        /// <summary>
        /// Event genereted when user checks or unchecks a checkbox
        /// </summary>
        private void treeDevicePtzSettings_AfterCheck(object sender, NodeEventArgs e)
        {
            treeDeviceSettingsAfterCheck(e.TreeNode, treeDevicesPtz);
        }

        /// <summary>
        /// Update the check marks in the device permission tree, after a new device node has been selected.
        /// </summary>
        private void treeDevicesPtz_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count == 0)
            {
                return;
            }

            UpdateCheckMarksBasedOnDeviceSelection(e.NewSelections[0], treeDevicesPtz, treeDevicePtzSettings, SelectedRole);
        }

        /// <summary>
        /// Fills checkboxes with info from configurationmanager by device type.
        /// </summary>
        private void FillDeviceSpeakerTabConfiguration()
        {
            // The Speaker tab lists audio output devices only, with no device filter.
            treeDevicesSpeak.Load(_configurationManager, new string[] { "AudioOutput" }, DeviceFilters.None, false, true, false, false, true);
        }

        private void FillDeviceSpeakerTabSecurity(Role role)
        {
            // Same flow as the Device tab, but driven by the speaker device tree and rendered into
            // the Speak settings tree.
            _permCache.Clear();
            if (treeDevicesSpeak.SelectedNodes.Count > 0)
            {
                lblNoDeviceOrGroupSelected.Visible = false;
                UpdateCheckMarksBasedOnDeviceSelection(treeDevicesSpeak.SelectedNodes[0], treeDevicesSpeak, treeDeviceSpeakSettings, role);
            }
            else
            {
                lblNoDeviceOrGroupSelected.Visible = true;
                UpdateCheckMarksBasedOnDeviceSelection(null, treeDevicesSpeak, treeDeviceSpeakSettings, role);
            }
        }

        private void treeDeviceSpeakSettings_AfterActivate(object sender, NodeEventArgs e)
        {
            TreeSettingsAfterActivate(e.TreeNode);
        }


        private void treeDeviceSpeakSettings_BeforeCheck(object sender, BeforeCheckEventArgs e)
        {
            // Same rule as on the Device tab: users cannot set the tri-state Indeterminate state
            // directly.
            if (!_machineChecking && e.NewValue == CheckState.Indeterminate)
            {
                e.NewValue = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Event genereted when user checks or unchecks a checkbox
        /// </summary>
        private void treeDeviceSpeakSettings_AfterCheck(object sender, NodeEventArgs e)
        {
            treeDeviceSettingsAfterCheck(e.TreeNode, treeDevicesSpeak);
        }

        /// <summary>
        /// Update the check marks in the device permission tree, after a new device node has been selected.
        /// </summary>
        private void treeDevicesSpeak_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count == 0)
            {
                return;
            }

            UpdateCheckMarksBasedOnDeviceSelection(e.NewSelections[0], treeDevicesSpeak, treeDeviceSpeakSettings, SelectedRole);
        }

        /// <summary>
        /// Fills checkboxes with info from configurationmanager by device type.
        /// </summary>
        private void FillEdgeTabConfiguration()
        {
            // The Edge tab lists cameras, audio inputs, audio outputs and metadata devices,
            // restricted to physical devices.
            string[] deviceTypes = new[] { "Camera", "AudioInput", "AudioOutput", "Metadata" };

            treeDevicesEdge.Load(_configurationManager, deviceTypes, DeviceFilters.PhysicalDeviceOnly, false, true, false, false, true);
        }

        private void FillEdgeTabSecurity(Role role)
        {
            // Unlike the other tabs, this method does not set lblNoDeviceOrGroupSelected itself.
            // That label is left to UpdateCheckMarksBasedOnDeviceSelection.
            _permCache.Clear();
            if (treeDevicesEdge.SelectedNodes.Count > 0)
            {
                UpdateCheckMarksBasedOnDeviceSelection(treeDevicesEdge.SelectedNodes[0], treeDevicesEdge, treeDeviceEdgeSettings, role);
            }
            else
            {
                UpdateCheckMarksBasedOnDeviceSelection(null, treeDevicesEdge, treeDeviceEdgeSettings, role);
            }
        }

        /// <summary>
        /// Update the check marks in the device permission tree, after a new device node has been selected.
        /// </summary>
        private void treeDevicesEdge_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count == 0)
            {
                return;
            }

            UpdateCheckMarksBasedOnDeviceSelection(e.NewSelections[0], treeDevicesEdge, treeDeviceEdgeSettings, SelectedRole);
        }

        private void treeDeviceEdgeSettings_AfterCheck(object sender, NodeEventArgs e)
        {
            treeDeviceSettingsAfterCheck(e.TreeNode, treeDevicesEdge);
        }

        private void treeDeviceEdgeSettings_BeforeCheck(object sender, BeforeCheckEventArgs e)
        {
            // Same rule as on the Device tab: users cannot set the tri-state Indeterminate state
            // directly.
            if (!_machineChecking && e.NewValue == CheckState.Indeterminate)
            {
                e.NewValue = CheckState.Unchecked;
            }
        }

        private void treeDeviceEdgeSettings_AfterActivate(object sender, NodeEventArgs e)
        {
            TreeSettingsAfterActivate(e.TreeNode);
        }

        private void FillUserGroupTabSecurity(Role role)
        {
            // identities stays null if enumeration throws one of the two caught exception types.
            // The error is then shown and the list ends up empty.
            Identity[] identities = null;
            listUserGroups.Items.Clear();
            List<UltraListViewItem> userListViewItems = new List<UltraListViewItem>();

            try
            {
                // Only direct members are enumerated, so members who reach the role through
                // another group are not listed.
                identities = role.EnumMembers(QueryMembership.Direct, false);
            }
            catch (InvalidOperationException exception)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, exception.Message, this);
            }
            catch (NotSupportedException exception)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, exception.Message, this);
            }

            if (identities != null)
            {
                foreach (Identity identity in identities)
                {
                    // Null entries and invalid identities are skipped without logging.
                    if (identity == null || identity.Type == IdentityType.InvalidIdentity)
                    {
                        continue;
                    }
                    UltraListViewItem item = null;
                    try
                    {
                        if (identity.Type == IdentityType.WindowsUser)
                        {
                            // Windows users and groups are shown as "Domain\Account" with the
                            // description as a sub-item, and their SID becomes the item key.
                            item = new UltraListViewItem(String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", identity.Domain, identity.AccountName), new object[] { identity.Description });
                            item.Key = identity.Sid;
                            // A display name ending in "$" marks a Windows machine account, which
                            // gets the computer icon instead of the user icon.
                            if (identity.DisplayName.EndsWith(@"$", StringComparison.OrdinalIgnoreCase))
                            {
                                item.Appearance.Image = ImageList.Images[IconIdComputer];
                            }
                            else
                            {
                                item.Appearance.Image = ImageList.Images[IconIdWindowsUser];
                            }
                            // A user item's Tag holds its SID, while a group item's Tag holds the
                            // identity's Members.
                            item.Tag = item.Key;
                        }
                        else if (identity.Type == IdentityType.WindowsGroup)
                        {
                            item = new UltraListViewItem(String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", identity.Domain, identity.AccountName), new object[] { identity.Description });
                            item.Key = identity.Sid;
                            item.Appearance.Image = ImageList.Images[IconIdWindowsUserGroup];
                            item.Tag = identity.Members;
                        }
                        else if (identity.Type == IdentityType.BasicUser)
                        {
                            item = CreateBasicUserRowFromIdentity(identity);
                        }
                        else
                        {
                            // An identity of any other type is logged as a warning with its type,
                            // account, SID and role, and no item is added for it.
                            Client.App.Logger.LogWarning(String.Format(CultureInfo.CurrentCulture, "Invalid identity type {0} for user {1} with SID={2} in Role {3} with IDRole={4}", identity.Type, identity.AccountName, identity.Sid, role.Name, role.Id));
                        }
                    }
                    catch
                    {
                        // A partly built item is disposed before the exception is rethrown, so its
                        // resources are released.
                        if (item != null)
                        {
                            item.Dispose();
                            item = null;
                        }
                        throw;
                    }

                    if (item != null)
                    {
                        userListViewItems.Add(item);
                    }
                }

            }
            // Items are collected first and added to the list in one AddRange call after the loop.
            listUserGroups.Items.AddRange(userListViewItems.ToArray());
        }

        private static BasicUser GetBasicUser(Identity identity)
        {
            // The SID comparison ignores case. SingleOrDefault returns null when no basic user
            // matches and throws if more than one does.
            return StaticApp.App.VmoClient.ManagementServer.SecuritySection.BasicUsers.SingleOrDefault<BasicUser>(u => u.Sid.Equals(identity.Sid, StringComparison.OrdinalIgnoreCase));
        }
    }
}
