/*
 * Backs the Info tab of the roles control, where a role's name, description, client profiles,
 * default time profile, evidence retention option and client log-on rights are edited.
 * ActivateInfoTab sets which controls show, based on licensed features and role type.
 * FillInfoTabConfiguration then fills the combos from server configuration. FillInfoTabSecurity
 * selects the role's current values, so the combos must already hold their items. The change
 * handlers either write straight to SelectedRole or store a pending id, then set _roleChanged and
 * call SetDirty. The Apply methods later copy the pending values into the security dataset or the
 * system settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

using VideoOS.Administration.Client;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Administration.Controls;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Security.SecurityDataSetTableAdapters;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

using VideoOS.Vms.Utilities;

using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.AddIn.Properties;
using ComboBox = System.Windows.Forms.ComboBox;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Administration Roles UserControl.
    /// <para>
    /// This control shows and manages Roles.
    /// </para>
    /// </summary>
    public partial class UserControlRoles : FrameworkUserControl
    {
        #region InternalCalss & Private methods and properties

        /// <summary>
        /// Sets control visibility from licensed features and the role type. The
        /// management-client-profile controls are set once by license and then set again in both
        /// branches below, so their final state depends on both. The smart client profile combo
        /// depends only on its license.
        /// </summary>
        private void ActivateInfoTab(Role role)
        {
            cboInfoManagementClientProfile.Visible = App.FeatureManager.IsFeatureLicensed("ManagementClientProfiles");
            lblInfoManagementClientProfile.Visible =
                App.FeatureManager.IsFeatureLicensed("ManagementClientProfiles");
            cboInfoDefaultClientProfile.Visible = App.FeatureManager.IsFeatureLicensed("SmartClientProfiles");
            lblInfoDefaultClientProfile.Visible = App.FeatureManager.IsFeatureLicensed("SmartClientProfiles");

            // Administrative roles hide the management client profile, both time profile combos
            // and the dual authorization box, whatever the license.
            if (role.RoleType == RoleType.Adminstrative)
            {
                lblInfoManagementClientProfile.Visible = false;
                cboInfoManagementClientProfile.Visible = false;
                cboInfoDefaultTimeProfile.Visible = false;
                lblInfoDefaultTimeProfile.Visible = false;
                lblSmartClientTimeProfile.Visible = false;
                cboSmartClientTimeProfile.Visible = false;
                chkDualAuthorizationRequired.Visible = false;
            }
            else
            {
                // Non-administrative roles show these controls according to their licenses.
                bool canSeeUIProfile = App.FeatureManager.IsFeatureLicensed("ManagementClientProfiles");

                lblInfoManagementClientProfile.Visible = canSeeUIProfile;
                cboInfoManagementClientProfile.Visible = canSeeUIProfile;
                var timeProfile = App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights");
                cboInfoDefaultTimeProfile.Visible = timeProfile;
                lblInfoDefaultTimeProfile.Visible = timeProfile;
                cboSmartClientTimeProfile.Visible = timeProfile;
                lblSmartClientTimeProfile.Visible = timeProfile;

                chkDualAuthorizationRequired.Visible = true;
            }

            chkShowReservedPtzAsAnonymous.Visible = App.FeatureManager.IsFeatureLicensed("ExtendedPtz");
            bool canSeeEvidenceLock = App.FeatureManager.IsFeatureLicensed("EvidenceLock");
            ultraLabelDefaultEvidenceOption.Visible = canSeeEvidenceLock;
            comboBoxEvidenceTimeOption.Visible = canSeeEvidenceLock;
            // Combines the role-type result with the license, so the box shows only when both
            // allow it. For example, a non-administrative role without a DualAuthorization license
            // gets true && false, so the box is hidden.
            chkDualAuthorizationRequired.Visible = chkDualAuthorizationRequired.Visible &&
                                                   App.FeatureManager.IsFeatureLicensed("DualAuthorization");
            // The mobile and web log-on boxes both follow the "MobileLogin" feature.
            chkAllowMobileClientLogOn.Visible = App.FeatureManager.IsFeatureLicensed("MobileLogin");
            chkAllowWebClientLogOn.Visible = App.FeatureManager.IsFeatureLicensed("MobileLogin");
            chkAllowSmartClientLogOn.Visible = App.FeatureManager.IsFeatureLicensed("SmartClientLogin");
        }

        /// <summary>
        /// Fills all five Info tab combos. Each fill method clears its items first, so calling this
        /// again does not duplicate entries. The evidence lock fill also sets
        /// _defaultRetentionOption, which FillInfoTabSecurity reads, so this must run before it.
        /// </summary>
        private void FillInfoTabConfiguration()
        {
            FillInfoTabUIProfiles();
            FillInfoTabSmartClientProfiles();
            FillInfoTabDefaultTimeProfile();
            FillInfoTabEvidenceLock();
            FillInfoTabSmartClientTimeProfile();
        }

        private void FillInfoTabUIProfiles()
        {
            // management client profiles combo
            cboInfoManagementClientProfile.DisplayMember = "Name";
            cboInfoManagementClientProfile.ValueMember = "This";
            // Clearing first keeps a refill from adding every profile a second time.
            cboInfoManagementClientProfile.Items.Clear();
            foreach (ManagementClientProfile p in App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles)
            {
                // Each entry shows the profile's display name and carries the profile Id, which
                // FillInfoTabSecurity and the selection handler match on.
                cboInfoManagementClientProfile.Items.Add(new ComboBoxItem(UIProfileTree.GetProfileName(p), p.Id));
            }
        }

        private void FillInfoTabSmartClientProfiles()
        {
            // default smart client profiles combo
            cboInfoDefaultClientProfile.DisplayMember = "Name";
            cboInfoDefaultClientProfile.ValueMember = "This";
            cboInfoDefaultClientProfile.Items.Clear();
            foreach (SmartClientProfile p in App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles)
            {
                cboInfoDefaultClientProfile.Items.Add(new ComboBoxItem(ClientProfileTree.GetProfileName(p), p.Id));
            }
        }

        private void FillInfoTabDefaultTimeProfile()
        {
            // default time profiles
            cboInfoDefaultTimeProfile.DisplayMember = "Name";
            cboInfoDefaultTimeProfile.ValueMember = "This";
            cboInfoDefaultTimeProfile.Items.Clear();
            // The Always entry is added first, at index 0, and the server's time profiles follow
            // in server order. When FillInfoTabSecurity finds no match for the role, its index-0
            // fallback therefore selects Always.
            cboInfoDefaultTimeProfile.Items.Add(new ComboBoxItem(AddInResources.UserRolesAlwaysTimeProfile,
                AlwaysTimeProfileId));

            foreach (var p in base.App.VmoClient.ManagementServer.TimeProfiles)
            {
                cboInfoDefaultTimeProfile.Items.Add(new ComboBoxItem(p.Name, p.Id));
            }
        }

        private void FillInfoTabEvidenceLock()
        {
            // When the feature is unlicensed, the combo and label are hidden and left unfilled.
            bool canSeeEvidenceLock = App.FeatureManager.IsFeatureLicensed("EvidenceLock");
            if (canSeeEvidenceLock)
            {
                comboBoxEvidenceTimeOption.DisplayMember = "Name";
                comboBoxEvidenceTimeOption.ValueMember = "This";
                comboBoxEvidenceTimeOption.Items.Clear();

                // The retention options come from an XML system setting, deserialized into a list
                // of RetentionTimeOption objects.
                RetentionOptionsXmlFormatter formatter =
                    RetentionOptionsXmlManager.Deserialize(
                        _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.RetentionOptions].Value);
                // Sorts by name with the current culture, so the combo is alphabetical and index
                // 0, the fallback in FillInfoTabSecurity, is the first name alphabetically.
                formatter.RetentionOptions.Sort(delegate(RetentionTimeOption rt1, RetentionTimeOption rt2)
                {
                    return string.Compare(rt1.Name, rt2.Name,
                        StringComparison.CurrentCulture);
                });
                foreach (RetentionTimeOption retentionTimeOption in formatter.RetentionOptions)
                {
                    comboBoxEvidenceTimeOption.Items.Add(new ComboBoxItem(retentionTimeOption.Name,
                        retentionTimeOption.Id));
                    // If several options are flagged Default, the last one in sorted order wins.
                    // If none is flagged, _defaultRetentionOption keeps its previous value.
                    if (retentionTimeOption.Default)
                    {
                        _defaultRetentionOption =
                            new KeyValuePair<Guid, string>(retentionTimeOption.Id, retentionTimeOption.Name);
                    }
                }
            }
            else
            {
                comboBoxEvidenceTimeOption.Hide();
                ultraLabelDefaultEvidenceOption.Hide();
            }
        }

        private void FillInfoTabSmartClientTimeProfile()
        {
            // Only a licensed TimeControlledAccessRights feature fills this combo. Otherwise the
            // combo and its label are hidden.
            bool timeProfileActive = App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights");
            if (timeProfileActive)
            {
                cboSmartClientTimeProfile.DisplayMember = "Name";
                cboSmartClientTimeProfile.ValueMember = "This";
                cboSmartClientTimeProfile.Items.Clear();

                // Default is added at index 0 and Always at index 1, followed by the server's time
                // profiles. OnSelectSmartClientTimeProfile turns these two fixed entries into the
                // row's IsDefaultTimeProfile flag and a null IDTimeProfile.
                cboSmartClientTimeProfile.Items.Add(new ComboBoxItem(AddInResources.UserRolesDefaultTimeProfile,
                    DefaultTimeProfileId));
                cboSmartClientTimeProfile.Items.Add(new ComboBoxItem(AddInResources.UserRolesAlwaysTimeProfile,
                    AlwaysTimeProfileId));

                foreach (var p in base.App.VmoClient.ManagementServer.TimeProfiles)
                {
                    cboSmartClientTimeProfile.Items.Add(new ComboBoxItem(p.Name, p.Id));
                }
            }
            else
            {
                lblSmartClientTimeProfile.Hide();
                cboSmartClientTimeProfile.Hide();
            }
        }

        /// <summary>
        /// Copies the role's current values into the Info tab controls. _fillingInfoTabSecurity is
        /// set for the whole method and cleared in finally, even if an exception occurs, so
        /// OnSelectSmartClientTimeProfile ignores the selections made here. The other handlers have
        /// no such guard. They compare the control with the role and return when the two are equal,
        /// which is what happens after this fill.
        /// </summary>
        private void FillInfoTabSecurity(Role role)
        {
            try
            {
                _fillingInfoTabSecurity = true;
                txtInfoName.Text = role.Name;
                txtInfoDescription.Text = role.Description;

                int selectedIndex;
                int i;

                // The management client profile is looked up only for non-administrative roles,
                // whose combo is visible.
                if (role.RoleType != RoleType.Adminstrative)
                {
                    // find management client profile
                    ManagementClientProfile newManagementClientProfile = role.AttachedManagementClientProfile;
                    // Defaults to index 0, so a profile id not found in the items selects the
                    // first profile. For example, if no item's Tag equals the attached profile's
                    // Id, the loop ends and index 0 is used.
                    selectedIndex = 0;
                    i = 0;
                    foreach (object o in cboInfoManagementClientProfile.Items)
                    {
                        if ((Guid)((ComboBoxItem)o).Tag == newManagementClientProfile.Id)
                        {
                            selectedIndex = i;
                            break;
                        }
                        i++;
                    }
                    cboInfoManagementClientProfile.SelectedIndex = selectedIndex;
                }

                // find default smart client profile
                SmartClientProfile newClientProfile = role.AttachedSmartClientProfile;
                // The smart client profile is looked up for every role type, using the same
                // first-match-or-zero scan.
                selectedIndex = 0;
                i = 0;
                foreach (object o in cboInfoDefaultClientProfile.Items)
                {
                    if ((Guid)((ComboBoxItem)o).Tag == newClientProfile.Id)
                    {
                        selectedIndex = i;
                        break;
                    }
                    i++;
                }
                cboInfoDefaultClientProfile.SelectedIndex = selectedIndex;

                if (role.RoleType != RoleType.Adminstrative)
                {
                    // find default time profile
                    Guid timeProfileId = GetRelatedTimeProfileId(role.Id);
                    // A time profile id that is not among the items falls back to index 0, which
                    // is the Always entry.
                    selectedIndex = 0;
                    i = 0;
                    foreach (object o in cboInfoDefaultTimeProfile.Items)
                    {
                        if ((Guid)((ComboBoxItem)o).Tag == timeProfileId)
                        {
                            selectedIndex = i;
                            break;
                        }
                        i++;
                    }
                    cboInfoDefaultTimeProfile.SelectedIndex = selectedIndex;
                }

                if (base.App.FeatureManager.IsFeatureLicensed("EvidenceLock"))
                {
                    // An empty result means the role has no retention change of its own. The
                    // default option's Guid string is used instead, and _isDefaultRetention
                    // records this for comboBoxEvidenceTimeOption_SelectedIndexChanged.
                    string retentionChanges = GetRetentionOptionChanges(_retentionOptionRoleRelationsClient);
                    if (string.IsNullOrEmpty(retentionChanges))
                    {
                        retentionChanges = _defaultRetentionOption.Key.ToString();
                        _isDefaultRetention = true;
                    }
                    else
                    {
                        _isDefaultRetention = false;
                    }

                    i = 0;
                    foreach (object timeProfiles in comboBoxEvidenceTimeOption.Items)
                    {
                        // The item's Guid is compared as a string, ignoring case, because the
                        // retention value is held as a string.
                        if (
                            string.Compare(((Guid)((ComboBoxItem)timeProfiles).Tag).ToString(),
                                retentionChanges, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            comboBoxEvidenceTimeOption.SelectedIndex = i;
                            break;
                        }

                        i++;
                    }

                    // -1 means no item is selected at all. In that case the first option in
                    // alphabetical order is chosen.
                    if (comboBoxEvidenceTimeOption.SelectedIndex == -1)
                    {
                        comboBoxEvidenceTimeOption.SelectedIndex = 0;
                    }
                }

                selectedIndex = 0;
                i = 0;

                // Looks up the permission row keyed by the role id string and the
                // "APPLICATIONACCESSCLIENTLOGIN" attribute. This row holds the smart client time
                // profile.
                SecurityDataSet.SecurityPermissionsDataTable securityPermissionsTable =
                    SecurityManagerByRole.DataSet.SecurityPermissions;
                SecurityDataSet.SecurityPermissionsRow securityPermissionRow =
                    securityPermissionsTable.FindByIDRoleSecurityAttributeID(role.Id.ToString(),
                        "APPLICATIONACCESSCLIENTLOGIN");

                if (securityPermissionRow != null)
                {
                    // There are three cases. If the row's default flag is set, Default is
                    // selected. If IDTimeProfile is null, Always is selected. Otherwise the stored
                    // id is selected. A missing row also selects Default. When SetSelectedItem
                    // finds no match, it leaves the current selection unchanged.
                    if ((bool)securityPermissionRow["IsDefaultTimeProfile"])
                    {
                        SetSelectedItem(cboSmartClientTimeProfile, DefaultTimeProfileId);
                    }
                    else if (securityPermissionRow.IsIDTimeProfileNull())
                    {
                        SetSelectedItem(cboSmartClientTimeProfile, AlwaysTimeProfileId);
                    }
                    else
                    {
                        SetSelectedItem(cboSmartClientTimeProfile,
                            new Guid((string)securityPermissionRow["IDTimeProfile"]));
                    }
                }
                else
                {
                    SetSelectedItem(cboSmartClientTimeProfile, DefaultTimeProfileId);
                }

                // When these boxes are set to the role's own values, their CheckedChanged handlers
                // see equal values and return without marking the role changed.
                chkDualAuthorizationRequired.Checked = role.DualAuthorizationRequired;
                chkShowReservedPtzAsAnonymous.Checked = role.ShowPtzReservedNameAsAnonymous;

                chkAllowMobileClientLogOn.Checked = role.AllowMobileClientLogOn;
                chkAllowWebClientLogOn.Checked = role.AllowWebClientLogOn;
                chkAllowSmartClientLogOn.Checked = role.AllowSmartClientLogOn;
            }
            finally
            {
                _fillingInfoTabSecurity = false;
            }
        }

        /// <summary>
        /// Writes the smart client time profile choice into the SecurityPermissions row for this
        /// role. The Default and Always entries are stored as IDTimeProfile null, and Default also
        /// sets IsDefaultTimeProfile. For example, choosing Always when no row exists adds a row
        /// with a null id and the flag false. Choosing Default when no row exists changes nothing.
        /// </summary>
        private void OnSelectSmartClientTimeProfile(object sender, EventArgs e)
        {
            if (_fillingInfoTabSecurity)
            {
                return;
            }

            // The sender is the smart client time profile combo. Every item's Tag is a Guid, so
            // the value is read with .Value below.
            Guid? timeProfileId = ((sender as ComboBox).SelectedItem as ComboBoxItem).Tag as Guid?;

            SecurityDataSet.SecurityPermissionsRow securityPermissionRow =
                SecurityManagerByRole.DataSet.SecurityPermissions.FindByIDRoleSecurityAttributeID(
                    SelectedRole.Id.ToString(), "APPLICATIONACCESSCLIENTLOGIN");

            if (securityPermissionRow == null)
            {
                // Is current value default top profile -> no change
                if (timeProfileId.Value.Equals(DefaultTimeProfileId))
                {
                    return;
                }

                // Create new row (the row itself grants the permission, as 064's own rows do)
                SecurityManagerByRole.DataSet.SecurityPermissions.AddSecurityPermissionsRow(
                    DateTime.UtcNow,
                    SelectedRole.Id.ToString(),
                    "APPLICATIONACCESSCLIENTLOGIN",
                    !(timeProfileId.Value.Equals(AlwaysTimeProfileId) | timeProfileId.Value.Equals(DefaultTimeProfileId))
                        ? timeProfileId.Value.ToString()
                        : null).IsDefaultTimeProfile = timeProfileId.Value.Equals(DefaultTimeProfileId);
            }
            else
            {
                // Is row's value default top profile -> no change
                if (securityPermissionRow.IsDefaultTimeProfile)
                {
                    // The row is already flagged as default and Default was chosen again, so there
                    // is nothing to change.
                    if (timeProfileId.Value.Equals(DefaultTimeProfileId))
                    {
                        return;
                    }
                }

                // Is row's value same as combobox value -> no change
                if (!securityPermissionRow.IsIDTimeProfileNull())
                {
                    if (timeProfileId.Value.Equals(new Guid(securityPermissionRow.IDTimeProfile)))
                    {
                        return;
                    }
                }

                // The flag and the id are updated together so the row matches the three cases
                // FillInfoTabSecurity reads back. LastModified is stamped in UTC.
                securityPermissionRow.IsDefaultTimeProfile = timeProfileId.Value.Equals(DefaultTimeProfileId);
                if (timeProfileId.Value.Equals(AlwaysTimeProfileId) || timeProfileId.Value.Equals(DefaultTimeProfileId))
                {
                    securityPermissionRow.SetIDTimeProfileNull();
                }
                else
                {
                    securityPermissionRow.IDTimeProfile = timeProfileId.Value.ToString();
                }

                securityPermissionRow.LastModified = DateTime.UtcNow;
            }

            // Marks the role as having unsaved changes, as every change handler here does.
            _roleChanged = true;
            SetDirty();
        }

        /// <summary>
        /// Scans the items in order and selects the first whose Tag is a Guid equal to value. Items
        /// with a non-Guid Tag are skipped but still counted, so the index matches the item's
        /// position. Returns false, without touching the selection, when nothing matches.
        /// </summary>
        private static bool SetSelectedItem(ComboBox comboBox, Guid value)
        {
            // Find index and select item
            int index = 0;
            foreach (ComboBoxItem comboBoxItem in comboBox.Items)
            {
                Guid? itemValue = comboBoxItem.Tag as Guid?;
                if (itemValue != null)
                {
                    if (itemValue.Value.Equals(value))
                    {
                        comboBox.SelectedIndex = index;
                        return true;
                    }
                }

                index++;
            }

            return false;
        }

        /// <summary>
        /// Writes the name straight to SelectedRole. The equality check keeps the role clean when
        /// FillInfoTabSecurity sets the box to the role's own name.
        /// </summary>
        private void txtInfoName_ValueChanged(object sender, EventArgs e)
        {
            if (SelectedRole.Name == txtInfoName.Text)
            {
                return;
            }

            SelectedRole.Name = txtInfoName.Text;

            _roleChanged = true;
            SetDirty();
        }

        /// <summary>
        /// Same pattern as the name: it writes through to SelectedRole and ignores values equal to
        /// the current description.
        /// </summary>
        private void txtInfoDescription_ValueChanged(object sender, EventArgs e)
        {
            if (SelectedRole.Description == txtInfoDescription.Text)
            {
                return;
            }

            SelectedRole.Description = txtInfoDescription.Text;

            _roleChanged = true;
            SetDirty();
        }

        /// <summary>
        /// Administrative roles are skipped even if the box changes, so their
        /// DualAuthorizationRequired is never changed from here.
        /// </summary>
        private void chkDualAuthorizationRequired_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedRole.DualAuthorizationRequired == chkDualAuthorizationRequired.Checked ||
                SelectedRole.RoleType == RoleType.Adminstrative)
            {
                return;
            }

            SelectedRole.DualAuthorizationRequired = chkDualAuthorizationRequired.Checked;

            _roleChanged = true;
            SetDirty();
        }

        /// <summary>
        /// Same write-through pattern for the anonymous PTZ reservation flag.
        /// </summary>
        private void chkShowReservedPtzAsAnonymous_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedRole.ShowPtzReservedNameAsAnonymous == chkShowReservedPtzAsAnonymous.Checked)
            {
                return;
            }

            SelectedRole.ShowPtzReservedNameAsAnonymous = chkShowReservedPtzAsAnonymous.Checked;

            _roleChanged = true;
            SetDirty();
        }

        /// <summary>
        /// This handler and the web and smart client log-on handlers below each copy one checkbox
        /// to the matching role flag, and do nothing when the flag already matches.
        /// </summary>
        private void chkAllowMobileClientLogOn_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedRole.AllowMobileClientLogOn == chkAllowMobileClientLogOn.Checked)
            {
                return;
            }

            SelectedRole.AllowMobileClientLogOn = chkAllowMobileClientLogOn.Checked;

            _roleChanged = true;
            SetDirty();
        }

        private void chkAllowWebClientLogOn_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedRole.AllowWebClientLogOn == chkAllowWebClientLogOn.Checked)
            {
                return;
            }

            SelectedRole.AllowWebClientLogOn = chkAllowWebClientLogOn.Checked;

            _roleChanged = true;
            SetDirty();
        }

        private void chkAllowSmartClientLogOn_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedRole.AllowSmartClientLogOn == chkAllowSmartClientLogOn.Checked)
            {
                return;
            }

            SelectedRole.AllowSmartClientLogOn = chkAllowSmartClientLogOn.Checked;

            _roleChanged = true;
            SetDirty();
        }

        /// <summary>
        /// Stores the chosen management client profile id as pending in
        /// _newManagementClientProfileRelationId, without changing the role's attached profile.
        /// Selecting the attached profile itself is not treated as a change.
        /// </summary>
        private void cboInfoManagementClientProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            Guid? selectedProfile = (cboInfoManagementClientProfile.Items[cboInfoManagementClientProfile.SelectedIndex] as ComboBoxItem).Tag as Guid?;
            if (selectedProfile == null || selectedProfile == SelectedRole.AttachedManagementClientProfile.Id)
            {
                return;
            }

            _newManagementClientProfileRelationId = (Guid)selectedProfile;

            _roleChanged = true;
            SetDirty();
        }

        /// <summary>
        /// Same pending-id pattern for the smart client profile, stored in
        /// _newClientProfileRelationId.
        /// </summary>
        private void cboInfoDefaultClientProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            Guid? selectedProfile = (cboInfoDefaultClientProfile.Items[cboInfoDefaultClientProfile.SelectedIndex] as ComboBoxItem).Tag as Guid?;
            if (selectedProfile == null || selectedProfile == SelectedRole.AttachedSmartClientProfile.Id)
            {
                return;
            }

            _newClientProfileRelationId = (Guid)selectedProfile;
            _roleChanged = true;
            SetDirty();
        }

        /// <summary>
        /// Merges the role's pending smart client settings into the SmartClientSettings XML system
        /// setting, then writes it back. An existing entry for the role gets its Live, Playback and
        /// Setup copied. Otherwise _roleClientSetting itself is added. The method reads
        /// _roleClientSetting.RoleId, so it expects that field to be set, and it clears the field
        /// when done.
        /// </summary>
        private void ApplyClientSettingsChangesToDataset()
        {
            ClientSettings clientSettings;
            try
            {
                clientSettings =
                    ClientSettings.GetFromXml(_configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmartClientSettings].Value);

                ClientSetting clientSetting = clientSettings.FirstOrDefault(f => f.RoleId == _roleClientSetting.RoleId);

                if (clientSetting == null)
                {
                    clientSettings.Add(_roleClientSetting);
                }
                else
                {
                    clientSetting.Live = _roleClientSetting.Live;
                    clientSetting.Playback = _roleClientSetting.Playback;
                    clientSetting.Setup = _roleClientSetting.Setup;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                clientSettings = new ClientSettings();
                clientSettings.Add(_roleClientSetting);
            }
            _configurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.SmartClientSettings].Value =
                ClientSettings.GetAsXml(clientSettings);
            _roleClientSetting = null;
        }

        /// <summary>
        /// Records a new default time profile as pending in _newTimeProfileRelationId. For example,
        /// if the current profile is Always and Always is chosen, nothing happens. If the current
        /// profile is X and X is chosen, nothing happens. Choosing Always while the current profile
        /// is X, or X while it is Always, is recorded.
        /// </summary>
        private void cboInfoDefaultTimeProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBoxItem selectedTimeProfile = cboInfoDefaultTimeProfile.Items[cboInfoDefaultTimeProfile.SelectedIndex] as ComboBoxItem;
            if (selectedTimeProfile == null)
            {
                return;
            }

            Guid newDefaultTimeProfileId = (Guid)selectedTimeProfile.Tag;
            bool isDefaultAlwaysTimeProfile = newDefaultTimeProfileId == AlwaysTimeProfileId;

            Guid currentRelatedTimeProfile = GetRelatedTimeProfileId(SelectedRole.Id);

            // special case: when changing selection from Always profile to Always profile then skip any change as 
            // it is not possible to determine what user wants to change. Change of record should not occur
            // in the relation table.
            if ((currentRelatedTimeProfile == AlwaysTimeProfileId) && isDefaultAlwaysTimeProfile)
            {
                return;
            }

            // skip if both profiles are equal and they are not always profiles
            if (!isDefaultAlwaysTimeProfile && (currentRelatedTimeProfile == newDefaultTimeProfileId))
            {
                return;
            }

            _newTimeProfileRelationId = (Guid)selectedTimeProfile.Tag;

            _roleChanged = true;
            SetDirty();
        }

        /// <summary>
        /// Records a new evidence retention option as pending in _newRetentionOption, as its id and
        /// name. Nothing is recorded when the role already has a relation to the chosen option.
        /// Nothing is recorded either when the chosen option is the default, the role was shown
        /// with the default, and the role has no relation at all.
        /// </summary>
        private void comboBoxEvidenceTimeOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBoxItem selectedTimeProfile = comboBoxEvidenceTimeOption.Items[comboBoxEvidenceTimeOption.SelectedIndex] as ComboBoxItem;
            if (selectedTimeProfile == null)
            {
                return;
            }

            Guid newDefaultTimeProfileId = (Guid)selectedTimeProfile.Tag;
            if (_retentionOptionRoleRelationsClient.ContainsRelation(SelectedRole.Id, newDefaultTimeProfileId) ||
                (newDefaultTimeProfileId == _defaultRetentionOption.Key && _isDefaultRetention &&
                 !_retentionOptionRoleRelationsClient.Contains(SelectedRole.Id)))
            {
                return;
            }

            _newRetentionOption = new KeyValuePair<Guid, string>((Guid)selectedTimeProfile.Tag,
                selectedTimeProfile.Name);

            _roleChanged = true;
            SetDirty();
        }

        /// <summary>
        /// Applies a pending default time profile to the relation table. Guid.Empty means nothing
        /// is pending. With no existing row, a row is added even for Always. With an existing row,
        /// Always deletes it and any other id overwrites IDTimeProfile. For example, a row holding
        /// X plus a pending Always results in the row being deleted.
        /// </summary>
        private void ApplyTimeProfileRelationChangesToDataset(Guid timeProfileId)
        {
            if (timeProfileId == Guid.Empty)
                return;

            bool isAlways = timeProfileId == AlwaysTimeProfileId;

            SecurityDataSet.TimeProfileDefaultRoleRelationRow row =
                GetDefaultTimeProfileRow(SelectedRole.Id);

            if (row == null)
                securityManagerByRole.DataSet.TimeProfileDefaultRoleRelation.AddTimeProfileDefaultRoleRelationRow(
                    timeProfileId.ToString(), SelectedRole.Id.ToString());
            else
            {
                if (isAlways)
                {
                    row.Delete();
                }
                else
                {
                    row.IDTimeProfile = timeProfileId.ToString();
                }
            }
        }

        #endregion

        /// <summary>
        /// Blocks the tab switch when SaveChangesOk returns false, so the user cannot leave a tab
        /// with unsaved edits. A null active tab means the control is still loading, and the switch
        /// is allowed.
        /// </summary>
        private void TabControl_ActiveTabChanging(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangingEventArgs e)
        {
            if (TabControl.ActiveTab == null)
            {
                // when control is in the load process, then there is nothing to check if existing data has been changed, etc. 
                return;
            }

            // prevent active tab changing before current data has been saved. 
            e.Cancel = !SaveChangesOk();
        }

        /// <summary>
        /// Refreshes the newly selected tab only when a role row is selected in the grid. The Info
        /// tab first resets control visibility, and then configuration and role data are filled for
        /// the tab's key.
        /// </summary>
        private void TabControl_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            if (GridRoles.Selected.Rows.Count > 0)
            {
                try
                {
                    if (TabControl.SelectedTab.Key.Equals("Info", StringComparison.OrdinalIgnoreCase))
                    {
                        ActivateInfoTab(SelectedRole);
                    }

                    FillTabConfigurationData(TabControl.SelectedTab.Key);
                    FillTabSecurityData(false, TabControl.SelectedTab.Key, SelectedRole);
                }
                catch (GetServerConfigurationException)
                {
                    TabControl.Tabs[0].Selected = true;
                    throw;
                }
                catch (NullReferenceException)
                {
                    TabControl.Tabs[0].Selected = true;
                    throw new GetServerConfigurationException();
                }
            }
        }
    }
}
