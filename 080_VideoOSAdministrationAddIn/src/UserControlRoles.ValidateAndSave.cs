/*
 * Saves pending edits for the selected role and builds and reads the permission trees used to edit
 * it. ValidateAndSave first writes role fields, client profile links, client settings and a
 * retention option when a role change is flagged. It stops there for basic roles; otherwise it
 * saves the pending VMO, site and overall permissions and a time profile relation. Each pending
 * value is a member field that holds Guid.Empty or an empty pair when nothing is pending, and it
 * is reset after being applied. The overall-security helpers map a legacy attribute id to a
 * namespace and action, then use a cached allow or deny to lock a tree node.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinTree;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Administration.Controls;
using VideoOS.UI.Common;
using VideoOS.UI.Common.WPF;
using VideoOS.Common.Controls;
using System.Linq;
using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Control used to create/configure roles.
    /// </summary>
    public partial class UserControlRoles : FrameworkUserControl
    {
        /// <summary>
        /// Both ids come from Guid.NewGuid at type initialization, so they differ on every run and
        /// only tell the two fixed time profile list entries apart within one process.
        /// </summary>
        private static readonly Guid DefaultTimeProfileId = Guid.NewGuid();
        private static readonly Guid AlwaysTimeProfileId = Guid.NewGuid();

        #region Member and helper variables.
        /// <summary>
        /// These ids are random per process, like the ones above, and serve only as in-memory keys
        /// for the fixed speak priority choices.
        /// </summary>
        private static readonly Guid DeviceSpeakPriorityVeryLowId = Guid.NewGuid();
        private static readonly Guid DeviceSpeakPriorityLowId = Guid.NewGuid();
        private static readonly Guid DeviceSpeakPriorityMediumId = Guid.NewGuid();
        private static readonly Guid DeviceSpeakPriorityHighId = Guid.NewGuid();
        private static readonly Guid DeviceSpeakPriorityVeryHighId = Guid.NewGuid();

        /// <summary>
        /// Random per-process keys for the fixed backward time restriction choices, ranging from no
        /// restriction up to 180 days.
        /// </summary>
        private static readonly Guid TimeBackwardNoRestrictionId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast5MinutesId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast10MinutesId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast15MinutesId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast30MinutesId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast1HourId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast2HoursId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast4HoursId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast8HoursId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast1DayId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast2DaysId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast1WeekId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast2WeeksId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast30DaysId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast60DaysId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast90DaysId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast120DaysId = Guid.NewGuid();
        private static readonly Guid TimeBackwardLast180DaysId = Guid.NewGuid();

        private static HashSet<(Guid roleId, string param1, string param2)> _permissionCheckedInDatabase = new HashSet<(Guid roleId, string param1, string param2)>();

        /// <summary>
        /// Per-role cache of device permissions: AllDevices maps a device id to its permission
        /// names, and filled marks that the cache has been loaded.
        /// </summary>
        private class PermCache
        {
            public string RoleID { get; set; }

            public Dictionary<Guid, PermDevice> AllDevices = new Dictionary<Guid, PermDevice>();
            public bool filled;

            /// <summary>
            /// Empties the device map and clears filled, so the next reader sees an unloaded cache;
            /// RoleID is left unchanged.
            /// </summary>
            public void Clear()
            {
                AllDevices.Clear();
                filled = false;
            }
        }

        private class PermDevice
        {
            public Guid Id { get; set; }
            /// <summary>
            /// This is a set, so adding a permission name that is already present has no effect.
            /// </summary>
            public HashSet<string> Permissions = new HashSet<string>();

            public PermDevice(Guid newId)
            {
                Id = newId;
            }
        }
        #endregion

        #region Public overrides
        /// <summary>
        /// Validate the current content and save it.
        /// User controls should be capable of saving at any time without asking the user about it.
        /// The user controls should always check validity, never assume valid data.
        /// Returns true if validate and save went well.
        /// </summary>
        /// <returns>True, if data is valid and saving succeeded.</returns>
        public override bool ValidateAndSave()
        {
            try
            {
                // Role-level fields are written only when a change has been flagged. The finally
                // block below clears the flag on every exit path, including the early return for
                // basic roles and exceptions.
                if (_roleChanged)
                {
                    if (SelectedRole.IsDirty)
                    {
                        SelectedRole.Update();
                        // Updates the grid row whose id column matches the saved role so its text
                        // reflects the new values. For example, name Operators with description
                        // Night shift becomes "Operators (Night shift)", and with no description
                        // it is just "Operators".
                        foreach (UltraDataRow row in DataSourceRoles.Rows)
                        {
                            if (row[ColumnIdRole].ToString() == SelectedRole.Id.ToString())
                            {
                                if (!String.IsNullOrEmpty(SelectedRole.Description))
                                {
                                    row[ColumnName] = SelectedRole.Name + " (" + SelectedRole.Description + ")";
                                }
                                else
                                {
                                    row[ColumnName] = SelectedRole.Name;
                                }
                            }
                        }
                    }
                    // Pending management client and smart client profile links are attached before
                    // the client settings and retention option are applied.
                    AttachManagementClientProfileToRole();
                    SaveClientProfileChanges();
                    if (_clientSettingsChanged)
                    {
                        ApplyClientSettingsChangesToDataset();
                        _clientSettingsChanged = false;
                    }
                    
                    if(_newRetentionOption.Key != Guid.Empty)
                    {
                        ApplyRetentionOptionChanges();
                        _newRetentionOption = new KeyValuePair<Guid, string>(Guid.Empty, string.Empty);
                    }
                }
                // Basic roles stop here with success, so the permission saves and the time profile
                // relation below are skipped for them.
                if (SelectedRole.RoleType == RoleType.Basic)
                {
                    return true;
                }

                // Each pending VMO permission set is saved separately, in this order: user-defined
                // events, video walls, then view groups.
                SaveVmoPermissions(_unsavedUserDefinedEventData);
                SaveVmoPermissions(_unsavedVideoWallData);
                SaveVmoPermissions(_unsavedViewGroupData);

                SaveSitesPermissions();

                SaveOverallSecurity();

                // A pending time profile relation is written into the dataset only after all
                // permissions are saved, and is then cleared.
                if (_newTimeProfileRelationId != Guid.Empty)
                {
                    ApplyTimeProfileRelationChangesToDataset(_newTimeProfileRelationId);
                    _newTimeProfileRelationId = Guid.Empty;
                }
          
                return true;
            }
            catch (IdentityNotFoundException)
            {
                // The role or identity no longer exists on the server; the user is asked to
                // refresh, and the save reports failure.
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxMustRefresh, this);
                return false;
            }
            catch (VmoException ex)
            {
                // Rethrows when the application decides to. Otherwise execution continues after
                // the try, where unsaved role edits are undone and data is reloaded, and the
                // method still returns true.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
            }
            finally
            {
                _roleChanged = false;
            }

            if (SelectedRole.IsDirty)
                SelectedRole.Undo();

            RefreshData();
            return true;
        }
        #endregion

        #region Private methods

        private void AttachManagementClientProfileToRole()
        {
            // The pending id is consumed once. FirstOrDefault yields null when no management
            // client profile has that id; in that case nothing is attached, but the pending id is
            // still cleared.
            if (_newManagementClientProfileRelationId != Guid.Empty)
            {
                var vmoManagementClientProfile = StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles.FirstOrDefault((f) => f.Id == _newManagementClientProfileRelationId);
                vmoManagementClientProfile?.AttachToRole(SelectedRole.Id);

                _newManagementClientProfileRelationId = Guid.Empty;
            }

            // Special case, always ensure that the administrator role is attached to this fixed management client profile.
            if ((_newManagementClientProfileRelationId == Guid.Empty) && (SelectedRole.Id == SecurityManager.AdministratorRoleId))
            {
                // The pending id is always Empty by this point, so for the administrator role this
                // attachment runs on every save, whether or not another profile was just attached.
                var vmoManagementClientProfile = StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles.FirstOrDefault((f) => f.Id == new Guid("EE8861E1-B6D5-4AFC-B30B-CA63B2D99F3C"));
                vmoManagementClientProfile?.AttachToRole(SelectedRole.Id);
            }
        }

        /// <summary>
        /// Attaches the newly selected smart client profile to the selected role.
        /// </summary>
        private void SaveClientProfileChanges()
        {
            // Follows the same pattern as the management profile: attach if a smart client profile
            // with the pending id exists, then clear the pending id either way.
            if (_newClientProfileRelationId != Guid.Empty)
            {
                var vmoSmartClientProfile = StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles.FirstOrDefault((f) => f.Id == _newClientProfileRelationId);
                vmoSmartClientProfile?.AttachToRole(SelectedRole.Id);

                _newClientProfileRelationId = Guid.Empty;
            }
            
        }

        private void ApplyRetentionOptionChanges()
        {
            ApplyRetentionOptionChanges(SelectedRole.Id);
        }
        /// <summary>
        /// Updates the role's existing retention relation with both the option id and its text.
        /// When the role has no relation, it creates one from the option id alone. It does nothing
        /// when no option is pending.
        /// </summary>
        private void ApplyRetentionOptionChanges(Guid roleId)
        {
            if (_newRetentionOption.Key != Guid.Empty)
            {
                if (_retentionOptionRoleRelationsClient.Contains(roleId))
                {
                    _retentionOptionRoleRelationsClient[roleId].Update(_newRetentionOption.Key, _newRetentionOption.Value);
                }
                else
                {
                    _retentionOptionRoleRelationsClient.CreateRetentionOptionRoleRelation(roleId, _newRetentionOption.Key);
                }
            }
        }
        private string GetRetentionOptionChanges(ClientRetentionOptionRoleRelationCollection relations)
        {
            // Returns the selected role's retention option id from the given collection, or an
            // empty string when the role has no relation there.
            if (relations.Contains(SelectedRole.Id))
            {
                return relations[SelectedRole.Id].IdRetentionOption;
            }
            return String.Empty;
        }
        private void DeleteRetentionOptionRoleRelation()
        {
            // Deletes only when a relation exists, so calling it for a role without one does
            // nothing.
            if(_retentionOptionRoleRelationsClient.Contains(SelectedRole.Id))
                _retentionOptionRoleRelationsClient[SelectedRole.Id].Delete();
        }

        private void ReloadVmoPermissions(UltraTree settingsTree, UltraTreeNode vmoObjectNode, Dictionary<string, UltraTreeNode> permissionNodes)
        {
            // The tree and the name-to-node map are cleared together so they stay in step; callers
            // look up nodes by permission name.
            settingsTree.BeginUpdate();
            settingsTree.Nodes.Clear();
            permissionNodes.Clear();

            string[] settings;
            // Permission names are chosen by the node's runtime type name; an unknown node type
            // throws rather than showing an empty list.
            if (_vmoSettingsToDisplay.SettingsGroups.ContainsKey(vmoObjectNode.GetType().FullName))
            {
                settings = _vmoSettingsToDisplay.SettingsGroups[vmoObjectNode.GetType().FullName].PermissionNames.ToArray();
            }
            else
            {
                throw new Exception("Unexpected node type in VMO security tree.");
            }

            foreach (string setting in settings)
            {
                UltraTreeNode settingNode = new UltraTreeNode(setting);
                settingNode.Override.NodeStyle = NodeStyle.CheckBox;
                settingNode.Enabled = true;
                settingsTree.Nodes.Add(settingNode);

                // Dictionary.Add throws if the same permission name appears twice in one settings
                // group.
                permissionNodes.Add(setting, settingNode);
            
                // && binds tighter than ||, so this reads ((Operate or Playback) on a video wall
                // node) or Trigger. Trigger gets a time profile editor on every node type, while
                // Operate and Playback get one only on video walls.
                if ((setting == "Operate" || setting == "Playback") && vmoObjectNode.GetType().FullName.Equals(typeof(VideoWallNode).FullName, StringComparison.OrdinalIgnoreCase) ||
                    (setting == "Trigger"))
                {
                    List<ValueListItem> timeProfiles = new List<ValueListItem>();
                    // The two fixed choices always come first, followed by every time profile on
                    // the server in collection order.
                    timeProfiles.Add(new ValueListItem(DefaultTimeProfileId, AddInResources.UserRolesDefaultTimeProfile));
                    timeProfiles.Add(new ValueListItem(AlwaysTimeProfileId, AddInResources.UserRolesAlwaysTimeProfile));

                    // Populate the available time profiles with whatever is available on the server...
                    foreach (TimeProfile curTimeProfile in base.App.VmoClient.ManagementServer.TimeProfiles)
                        timeProfiles.Add(new ValueListItem(curTimeProfile.Id, curTimeProfile.Name));
                    TimeProfileComboBox timeProfileComboBox = new TimeProfileComboBox(timeProfiles, settingNode);

                    // A fresh Guid string is used as the node key so each editor node has a unique
                    // key; the label text comes from the combo box.
                    UltraTreeNode editorNode = new UltraTreeNode(Guid.NewGuid().ToString(), timeProfileComboBox.GetDisplayText());
                    editorNode.Override.UseEditor = DefaultableBoolean.True;
                    editorNode.Override.ShowEditorButtons = ShowEditorButtons.Always;
                    editorNode.Override.LabelEdit = DefaultableBoolean.True;
                    editorNode.Override.Editor = new EditorWithCombo(timeProfileComboBox);
                    editorNode.Override.NodeStyle = NodeStyle.Standard;
                    editorNode.Tag = timeProfileComboBox;
                    settingNode.Nodes.Add(editorNode);
                    editorNode.Enabled = false;
                    // The editor starts disabled and is shown only when the
                    // TimeControlledAccessRights feature is licensed; the setting node is created
                    // either way.
                    editorNode.Visible = StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights");
                }
            }
            settingsTree.ExpandAll();

            settingsTree.EndUpdate();
            settingsTree.Update();
        }

        private void SetOverallSecurity(UltraTreeNode node, string legacySecurityAttributeId)
        {
            // Legacy attribute ids without a mapping leave the node untouched. Mapped ids keep the
            // node's existing text, because setName is false.
            var securityActionInformation = new LegacySecurityAttributeMapper().GetSecurityActionInformation(legacySecurityAttributeId);
            if (securityActionInformation != null)
                SetOverallSecurity(node, securityActionInformation.NamespaceId, securityActionInformation.SecurityAction, false);
        }

        private void SetOverallSecurity(UltraTreeNode node, Guid namespaceId, string actionId, bool setName)
        {
            var overallPermissions = OverallSecurityCache.GetOverallSecurityPermissions(namespaceId.ToString());

            // The previous flag value is saved and restored at the end rather than reset to false.
            // A call made while an outer update has set the flag therefore leaves it set.
            var inDeviceTreeUpdate = _inDeviceTreeUpdate;
            _inDeviceTreeUpdate = true;
            // When no cached permissions exist for the namespace, or no entry matches the action,
            // the node's check state and enabled flag are left unchanged.
            if (overallPermissions != null)
            {
                var overallPermission = overallPermissions.FirstOrDefault(f => f.ActionId.Equals(actionId));
                if (overallPermission != null)
                {
                    if (setName)
                    {
                        node.Text = overallPermission.DisplayName;
                    }

                    // Allowed forces the node checked and denied forces it unchecked. Both call
                    // UpdateTimeBasedNodes with null and false and then disable the node; only an
                    // entry that is neither re-enables it.
                    if (overallPermission.IsAllowed)
                    {
                        // This has an overall security value, only set state if has changed
                        if (node.CheckedState != CheckState.Checked)
                        {
                            node.CheckedState = CheckState.Checked;
                        }

                        UpdateTimeBasedNodes(node, null, false);
                        node.Enabled = false;
                    }
                    else if (overallPermission.IsDenied)
                    {
                        // This has an overall security value, only set state if has changed
                        if (node.CheckedState != CheckState.Unchecked)
                        {
                            node.CheckedState = CheckState.Unchecked;
                        }

                        UpdateTimeBasedNodes(node, null, false);
                        node.Enabled = false;
                    }
                    else
                    {
                        node.Enabled = true;
                    }
                }
            }
            _inDeviceTreeUpdate = inDeviceTreeUpdate;
        }

        private bool OverallSecurityHasValue(string legacySecurityAttributeId)
        {
            var securityActionInformation = new LegacySecurityAttributeMapper().GetSecurityActionInformation(legacySecurityAttributeId);
            // Returns false when the legacy id has no mapping, so unmapped attributes never count
            // as having an overall value.
            return securityActionInformation != null && OverallSecurityHasValue(securityActionInformation.NamespaceId, securityActionInformation.SecurityAction);
        }

        private bool OverallSecurityHasValue(Guid namespaceId, string actionId)
        {
            var overallPermissions = OverallSecurityCache.GetOverallSecurityPermissions(namespaceId.ToString());

            if (overallPermissions != null)
            {
                var overallPermission = overallPermissions.FirstOrDefault(f => f.ActionId.Equals(actionId));
                if (overallPermission != null)
                {
                    // A matching entry counts only when it is explicitly allowed or denied. A
                    // neutral entry, a missing entry or no cached list all return false.
                    if (overallPermission.IsAllowed || overallPermission.IsDenied)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// String keys that identify the columns of the role claim grid.
        /// </summary>
        private static class RoleClaimColumnNames
        {
            public const string ProviderId = "ProviderIdColumn";
            public const string ProviderDisplayName = "ProviderDisplayNameColumn";
            public const string ClaimValue = "ClaimValueColumn";
            public const string ClaimDisplayName = "ClaimDisplayNameColumn";
            public const string ClaimName = "ClaimNameColumn";
        }
        #endregion
    }
}
