using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Controls;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Interfaces;
using VideoOS.Common.State;
using VideoOS.IdentityServer.Common;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Vms.Utilities;
using Device = VideoOS.Common.Integration.Configuration.Device;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlRoles : FrameworkUserControl
    {
        private void ToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (!SaveChangesOk())
            {
                return;
            }

            switch (e.Tool.Key)
            {
                case "ActionRoleAddNew":
                    using (var dialog = new DialogAddNewRenameRole())
                    {
                        dialog.DialogMode = DialogModeRole.Add;
                        if (DialogResult.OK == dialog.ShowDialog())
                        {
                            var newRole = dialog.ExistingRole;
                            CreateNewViewGroup(newRole.Name);
                            EnsureSecurityManagerByRole(newRole.Id);
                            SaveChanges(false);
                            RefreshRolesDataGrid(newRole);
                        }
                    }
                    break;
                case "ActionRoleRename":
                    using (var dialog = new DialogAddNewRenameRole())
                    {
                        dialog.DialogMode = DialogModeRole.Edit;
                        dialog.ExistingRole = SelectedRole;
                        if (DialogResult.OK == dialog.ShowDialog())
                        {
                            txtInfoName.Text = dialog.ExistingRole.Name;
                            txtInfoDescription.Text = dialog.ExistingRole.Description;
                            RefreshRolesDataGrid(SelectedRole);
                        }
                    }
                    break;
                case "ActionRoleDelete":
                    string message = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxRoleDeleteText, SelectedRole.Name);
                    if (DialogResult.Yes == Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, message, MessageBoxDefaultButton.Button2, this))
                    {
                        try
                        {
                            SelectedRole.Delete();
                            DeleteRetentionOptionRoleRelation();
                            RemoveClientSettingsFromChangeToDataSet();
                            SaveChanges(false);
                        }
                        catch (RemoveNonExistingRoleException)
                        {
                            // Another user removed in background for both Role & Response -> ignore
                        }
                        catch (VmoException vmoException)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, vmoException.Message, this);
                            return;
                        }
                        RefreshRolesDataGrid(null);
                    }
                    break;
                case "ActionRoleSecurity":
                    using (DialogRoleSecurity dialog = new DialogRoleSecurity())
                    {
                        dialog.ShowDialog();
                    }
                    break;
                case "ActionRoleCopy":
                    using (var dialog = new DialogAddNewRenameRole())
                    {
                        dialog.DialogMode = DialogModeRole.Copy;
                        dialog.ExistingRole = SelectedRole;
                     
                        dialog.NewName =
                            CopyName.GetCopyName(SelectedRole.Name,
                                StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles);

                        if (DialogResult.OK == dialog.ShowDialog())
                        {
                            var newRole = dialog.ExistingRole;
                            CreateNewViewGroup(newRole.Name);
                            RefreshRolesDataGrid(newRole);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Remove client setting that is related to deleted role since it will otherwise be
        /// restored to server when doing next save.
        /// </summary>
        private void RemoveClientSettingsFromChangeToDataSet()
        {
            ClientSettings clientSettings;
            try
            {
                clientSettings = ClientSettings.GetFromXml(_configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmartClientSettings].Value);
                var clientSettingToRemove = clientSettings.FirstOrDefault(f => f.RoleId == SelectedRole.Id);
                if (clientSettingToRemove == null)
                {
                    return;
                }

                clientSettings.Remove(clientSettingToRemove);
            }
            catch (ArgumentOutOfRangeException)
            {
                // ClientSettings setting does not exist or is wrongly formatted - do nothing
                return;
            }

            _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmartClientSettings].Value = ClientSettings.GetAsXml(clientSettings);
        }

        private void CreateNewViewGroup(string roleName)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                if (!StaticApp.App.VmoClient.ManagementServer.PublicViewGroups.Any(f => f.Name == roleName))
                {
                    var group = new PublicViewGroup(StaticApp.App.VmoClient.ManagementServer) {Name = roleName};
                    group.Create();
                    FillViewGroupTabConfiguration();
                }
            }
            catch (GroupCreationException)
            {
                Cursor = Cursors.Default;
            }
            catch (VmoException)
            {
                Cursor = Cursors.Default;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventArgs e)
        {
            if (!Visible)
            {
                e.Cancel = true;
                return;
            }

            // F2 eller delete måste även fungera i role usercontrolen

            if (!GridRoles.Focused)
            {
                if (e.Tool.SharedProps.Shortcut == Shortcut.Del || e.Tool.SharedProps.Shortcut == Shortcut.F2)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Update the action menu with available commands
        /// </summary>
        public override void UpdateActionMenu()
        {
            bool foundActionableItem = false;

            if (GridRoles.Focused && GridRoles.Selected.Rows.Count > 0)
            {
                foundActionableItem = SelectedRole != null && SelectedRole.RoleType == RoleType.UserDefined;
            }

            ToolbarsManager.Tools["ActionRoleRename"].SharedProps.Enabled = foundActionableItem;
            ToolbarsManager.Tools["ActionRoleDelete"].SharedProps.Enabled = foundActionableItem;
            ToolbarsManager.Tools["ActionRoleCopy"].SharedProps.Enabled = foundActionableItem;
        }

        private void ShowPopupRoles(Point point)
        {
            GridRoles.Focus();
            ToolbarsManager.ShowPopup("Action", point);
        }

        /// <summary>
        /// To avoid DRARIVEL verifications - store latest selected index into proper xVmo object.
        /// For TimeProfileComboBox we have bufferred it already in TimeProfileComboBox internally,
        /// for others TimeBackwardComboBox & SpeakPriorityComboBox, we only hook to OnSelectChange, and sync them to xVmo objects for some security cases.
        /// </summary>
        private void TreeSettingsAfterActivate(UltraTreeNode node)
        {
            if (node == null)
                return;

            if (node.Tag == null)
                return;
            if (!(node.Tag is TimeProfileComboBox) && !(node.Tag is TimeBackwardComboBox) && !(node.Tag is SpeakPriorityComboBox))
                return;

            EditorWithCombo newEditorWithCombo = node.EditorResolved as EditorWithCombo;
            //do nothing if subscription is same for these 2 combos
            if (_currentEditorWithCombo == newEditorWithCombo)
                return;

            //To be safer, make sure the old one is unsubscribed from OnSelectedChange
            if (_currentEditorWithCombo != null)
            {
                HookNewEditorWithComboSelectionChangedEvent(_currentEditorWithCombo, false);
                _currentEditorWithCombo = null;
            }

            _currentEditorWithCombo = newEditorWithCombo;

            if (_currentEditorWithCombo != null)
                HookNewEditorWithComboSelectionChangedEvent(_currentEditorWithCombo, true);
        }

        /// <summary>
        /// Hook to any Editor that is used in one of the above 3 kind of combos.
        /// These 3 combos are used Device tab, Ptz tab, Speak tab, Videowall tab and UserDefined Event tab
        /// </summary>
        private void HookNewEditorWithComboSelectionChangedEvent(EditorWithCombo editor, bool hook)
        {
            if (hook)
                editor.SelectionChanged += EditorWithCombo_SelectionChanged;
            else
                editor.SelectionChanged -= EditorWithCombo_SelectionChanged;
        }

        /// <summary>
        /// Handle OnSelectionChanged event for editors that are used in the above mentioned 3 kind of combos.
        /// </summary>
        private void EditorWithCombo_SelectionChanged(object sender, EventArgs e)
        {
            var editor = sender as EditorWithCombo;
            if (TabControl.SelectedTab == TabControl.Tabs["Device"])
                EditorWithComboSelectionChanged(editor, treeDevices);
            else if (TabControl.SelectedTab == TabControl.Tabs["Ptz"])
                EditorWithComboSelectionChanged(editor, treeDevicesPtz);
            else if (TabControl.SelectedTab == TabControl.Tabs["Speak"])
                EditorWithComboSelectionChanged(editor, treeDevicesSpeak);
            else if (TabControl.SelectedTab == TabControl.Tabs["VideoWall"] || TabControl.SelectedTab == TabControl.Tabs["UserDefinedEvents"])
                EditorWithComboSelectionChanged(editor, null);
        }

        private void EditorWithComboSelectionChanged(EditorWithCombo editor, DevicesTree devicesTree)
        {
            var editingControl2 = editor.DefaultOwner as GenericComboBox;
            if (editingControl2 != null)
            {
                editingControl2.SetSelectedIndex(editor.SelectedIndex);

                // Update DataTable with selected value
                var node = editingControl2.GetParentNode();
                if (devicesTree != null)
                {
                    while (node != null)
                    {
                        if (node.Tag != null && node.Tag is DataRowView && !string.IsNullOrEmpty((string)((DataRowView)node.Tag)["SecurityAttributeID"]))
                        {
                            break;
                        }
                        node = node.Parent;
                    }
                }
                if (node == null) return;

                if (node.Tag is DataRowView)
                {
                    string attributeId = (string)((DataRowView) node.Tag)["SecurityAttributeID"];
                    string aoRoleId = SelectedRole.Id.ToString();

                    if (attributeId != "APPLICATIONACCESSCLIENTLOGIN")
                    {
                        if (!(node.NodeStyleResolved == NodeStyle.CheckBox || node.NodeStyleResolved == NodeStyle.CheckBoxTriState))
                        {
                            return;
                        }
                        if (node.CheckedState == CheckState.Unchecked)
                        {
                            return;
                        }
                    }

                    // for numericals
                    bool timeProfileChanged = false;
                    string newTimeProfileId = null;
                    bool newTimeProfileIsDefault = false;
                    bool timeBackwardChanged = false;
                    int newTimeBackward = 0;
                    bool ptzPriorityChanged = false;
                    int ptzPriority = _defaultPtzPriority;
                    bool speakPriorityChanged = false;
                    int speakPriority = DefaultSpeakPriority;

                    GetGenericComboNumericValue(true, node, attributeId, ref timeProfileChanged, ref newTimeProfileId, ref newTimeProfileIsDefault, 
                        ref timeBackwardChanged, ref newTimeBackward, ref ptzPriorityChanged, ref ptzPriority,
                        ref speakPriorityChanged, ref speakPriority);

                    if (devicesTree.SelectedNodes.Count <= 0)
                        return;

                    Device[] deviceList = devicesTree.GetDeviceList(devicesTree.SelectedNodes[0]);
                    if (deviceList.Length == 0)
                    {
                        return;
                    }

                    SecurityDataSet.SecurityPermissionsDeviceDataTable workTable = SecurityManagerByRole.DataSet.SecurityPermissionsDevice;
                    bool isOutput = RegisteredDeviceType.IsOutput(deviceList[0].DeviceType);
                    foreach (Device device in deviceList)
                    {
                        PermDevice permDevice;
                        if (_permCache.AllDevices.TryGetValue(device.ID, out permDevice) &&
                            permDevice.Permissions.Contains(attributeId))
                        {
                            SecurityDataSet.SecurityPermissionsDeviceRow newRow = workTable.FindBySecurityAttributeIDIDRoleIDDevice(attributeId, aoRoleId, device.ID.ToString());
                            if (newRow != null)
                            {
                                if (timeProfileChanged)
                                {
                                    newRow.IDTimeProfile = newTimeProfileId;
                                    newRow.IsDefaultTimeProfile = newTimeProfileIsDefault;                                
                                }

                                if (timeBackwardChanged)
                                {
                                    newRow.TimeBackward = newTimeBackward;
                                }

                                if (ptzPriorityChanged)
                                {
                                    newRow.Value = ptzPriority.ToString(CultureInfo.InvariantCulture);
                                }

                                if (speakPriorityChanged)
                                {
                                    newRow.Value = speakPriority.ToString(CultureInfo.InvariantCulture);
                                }
                            }

                            if (isOutput && attributeId == "DEVICEACTIVEOUTPUT")
                            {
                                newRow = workTable.FindBySecurityAttributeIDIDRoleIDDevice("DEVICEOUTPUTVISIBLE", aoRoleId, device.ID.ToString() );
                            }
                        }
                    }
                }
                else if (node.Key == "Operate" || node.Key == "Playback")
                {
                    if (!(node.NodeStyleResolved == NodeStyle.CheckBox || node.NodeStyleResolved == NodeStyle.CheckBoxTriState))
                    {
                        return;
                    }
                    if (node.CheckedState == CheckState.Unchecked)
                    {
                        return;
                    }

                    var newTimeProfileId = (Guid)editingControl2.GetValue(null);
                    SetVmoTimeBasedPermissionToLocalBuffer(
                        (treeVideoWalls.SelectedNodes[0] as VideoWallTreeNodeBase).VmoObject,
                        _unsavedVideoWallData, 
                        node, 
                        newTimeProfileId);
                }
                else if (node.Key == "Trigger")
                {

                    if (!(node.NodeStyleResolved == NodeStyle.CheckBox || node.NodeStyleResolved == NodeStyle.CheckBoxTriState))
                    {
                        return;
                    }
                    if (node.CheckedState == CheckState.Unchecked)
                    {
                        return;
                    }

                    var newTimeProfileId = (Guid)editingControl2.GetValue(null);
                    SetVmoTimeBasedPermissionToLocalBuffer(
                        (treeUserDefinedEvents.SelectedNodes[0] as UserDefinedEventTreeNodeBase).VmoObject,
                        _unsavedUserDefinedEventData,
                        node,
                        newTimeProfileId);
                }

                SetDirty();
            }
        }

        private void SplitButtonDropDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (string.Equals(e.ClickedItem.Name, "basicUserItem"))
            {
                SplitButtonDropDown.Close();
                AddBasicUser(sender, e);
            }
            else
            {
                SplitButtonDropDown.Close();
                AddWindowsUser(sender, e);
            }
        }

        private void TabControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (HelpTopic == null)
            {
                CorporateHelp.Instance.ShowHelpTopic("");
                return;
            }
            CorporateHelp.Instance.ShowHelpTopic(HelpTopic);
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
