/*
 * Sets up the roles page and drives its roles grid. On load it fills the labels with product names
 * and works out the PTZ priority limits. Init caches licence flags, assigns image lists and tab
 * captions, and registers which permission columns each tree node type shows, then fills the grid.
 * Grid selection first passes through SaveChangesOk and then through NewRoleSelected, which
 * prepares the tabs, obtains a security manager for the role and fills the current tab.
 * Configuration change notifications drop keys from _loadedTabs. Activate, Deactivate and
 * RefreshData clear the unsaved-change collections, and the per-role security manager is released
 * whenever the role changes or the page deactivates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.VmoClient;
using Keys = System.Windows.Forms.Keys;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlRoles : FrameworkUserControl
    {
        /// <summary>
        /// Swaps the product names from OemResources into the localized label formats, then derives
        /// the PTZ limits. The limits are read from the feature manager here rather than in Init.
        /// </summary>
        private void UserControlRoles_Load(object sender, EventArgs e)
        {
            lblInfoManagementClientProfile.Text = String.Format(CultureInfo.CurrentCulture, Properties.AddInResources.UserControlRolesLabelInfoDefaultManagementClientProfile, OemResources.Instance.Manager.ApplicationNameShort);
            lblInfoDefaultClientProfile.Text = String.Format(CultureInfo.CurrentCulture, Properties.AddInResources.UserControlRolesLabelInfoDefaultClientProfile, OemResources.Instance.SmartClient.ClientName);
            ultraLabel2.Text = String.Format(CultureInfo.CurrentCulture, Properties.AddInResources.UserControlRolesLabelInfoDefaultClientProfile, OemResources.Instance.SmartClient.ClientName);
            chkAllowSmartClientLogOn.Text = String.Format(CultureInfo.CurrentCulture, Properties.AddInResources.AllowClientLogOn, OemResources.Instance.SmartClient.ClientName);
            chkAllowMobileClientLogOn.Text = String.Format(CultureInfo.CurrentCulture, Properties.AddInResources.AllowClientLogOn, OemResources.Instance.MobileServer.MobileClientNameShort);
            chkAllowWebClientLogOn.Text = String.Format(CultureInfo.CurrentCulture, Properties.AddInResources.AllowClientLogOn, OemResources.Instance.MobileServer.WebClientNameShort);

            lblVideoWalls.Text = String.Format(CultureInfo.CurrentCulture, Properties.AddInResources.UserControlRolesLabelVideoWalls, OemResources.Instance.VideoWall.ApplicationNameShort);
            lblVideoWallSettings.Text = String.Format(CultureInfo.CurrentCulture, Properties.AddInResources.UserControlRolesLabelVideoWallSettings, OemResources.Instance.VideoWall.ApplicationNameShort);
            lblSelectSmartWallOrMonitor.Text = String.Format(CultureInfo.CurrentCulture, Properties.AddInResources.UserControlRolesLabelVideoWallOrMonitor, OemResources.Instance.VideoWall.ApplicationNameShort);
            lblRoleCanPerform.Text = String.Format(CultureInfo.CurrentCulture, Properties.AddInResources.UserControlRolesLabelRoleCanPerform, OemResources.Instance.VideoWall.ApplicationNameShort);

            // Max PTZ priority number.
            if (!StaticApp.App.FeatureManager.TryGetFeatureParameterValue<int>("PTZPriority", "PTZPriorityLimit", out _maxPtzPriority))
            {
                // When the PTZPriority feature has no PTZPriorityLimit parameter, the highest PTZ
                // priority falls back to 3.
                _maxPtzPriority = 3;
            }
            else
            {
                // A licensed limit above 32000 is capped. For example, 50000 becomes 32000, while
                // 10 stays 10.
                _maxPtzPriority = (_maxPtzPriority > 32000) ? 32000 : _maxPtzPriority;
            }

            // The default PTZ priority is the smaller of the maximum and DefaultSpeakPriority. For
            // example, with the fallback maximum of 3 and a larger DefaultSpeakPriority, the
            // default becomes 3.
            _defaultPtzPriority = _maxPtzPriority > DefaultSpeakPriority ? DefaultSpeakPriority : _maxPtzPriority;
        }

        /// <summary>
        /// Returns the first selected grid row. With no selection it returns the row of the active
        /// cell, and with neither it returns null.
        /// </summary>
        private UltraGridRow SelectedRow
        {
            get
            {
                if (GridRoles.Selected.Rows.Count > 0)
                    return GridRoles.Selected.Rows[0];
                else if (GridRoles.ActiveCell != null)
                    return GridRoles.ActiveCell.Row;
                else
                    return null;
            }
        }

        /// <summary>
        /// Resolves the role for SelectedRow. The result is cached in _selectedRole and fetched
        /// from the server role collection again only when the row's id text differs from the
        /// cached role's id. With no row it returns null but leaves the cache as it was.
        /// </summary>
        public Role SelectedRole
        {
            get
            {
                UltraGridRow row = SelectedRow;
                if (row != null)
                {
                    string idString = row.Cells[ColumnIdRole].Text;
                    if ((_selectedRole == null) || (idString != _selectedRole.Id.ToString()))
                    {
                        // The id cell holds the role Guid as text, as written by
                        // RefreshRolesDataGrid. new Guid throws if the text is not in Guid format.
                        _selectedRole = StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles[new Guid(idString)];
                    }
                    return _selectedRole;
                }
                return null;
            }
        }

        /// <summary>
        /// Exposes the toolbars manager to the framework base class as an untyped object.
        /// </summary>
        public override object ToolbarManager => ToolbarsManager;

        /// <summary>
        /// Exposes the dock manager to the framework base class as an untyped object.
        /// </summary>
        public override object DockMan => this.DockManager;

        /// <summary>
        /// Calls base.Init first, then reads App and ImageList for everything that follows. It ends
        /// by filling the grid, which selects the first role.
        /// </summary>
        public override void Init(App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);
            _configurationManager = App.ServerManager.OfflineConfigurationManager;
            // Licence checks are made once per Init and kept in fields, so licence changes are not
            // seen until Init runs again.
            _isEvidenceLockLicensed = App.FeatureManager.IsFeatureLicensed("EvidenceLock");
            _isBookmarkLicensed = App.FeatureManager.IsFeatureLicensed("Bookmarking");
            _isExtendedPtzLicensed = App.FeatureManager.IsFeatureLicensed("ExtendedPtz");
            _isRestrictedMediaLicensed = App.FeatureManager.IsFeatureLicensed("RestrictedMedia");

            GridRoles.ImageList = ImageList;
            listUserGroups.ViewSettingsDetails.ImageList = ImageList;
            treeDevices.ImageList = ImageList;
            treeDeviceSettings.ImageList = ImageList;
            treeVideoWalls.ImageList = ImageList;
            treeVideoWallSettings.ImageList = ImageList;
            treeDevicesPtz.ImageList = ImageList;
            treeDevicePtzSettings.ImageList = ImageList;
            treeDevicesSpeak.ImageList = ImageList;
            treeDeviceSpeakSettings.ImageList = ImageList;
            treeDevicesEdge.ImageList = ImageList;
            treeDeviceEdgeSettings.ImageList = ImageList;
            treeSitesAndEnterpriseServers.ImageList = ImageList;
            treeViewGroups.ImageList = ImageList;
            treeMatrix.ImageList = ImageList;
            treeUserDefinedEvents.ImageList = ImageList;

            TabControl.Tabs[@"EnterpriseServers"].Text = Properties.Forms.ServersTabName;
            TabControl.Tabs[@"EnterpriseServers"].Appearance.Image = ImageList.Images[72];
            TabControl.Tabs[@"Client"].Appearance.Image = ImageList.Images[75];
            TabControl.Tabs["Matrix"].Text = OemResources.Instance.Manager.MatrixApplicationName;
            TabControl.Tabs["VideoWall"].Text = OemResources.Instance.VideoWall.ApplicationNameShort;

            lblMatrixTop.Text = string.Format(CultureInfo.CurrentCulture, Properties.Forms.MatrixTopLabel,
                OemResources.Instance.Manager.MatrixApplicationName);
            lblMatrixMiddle.Text = string.Format(CultureInfo.CurrentCulture, Properties.Forms.MatrixMiddleLabel,
                OemResources.Instance.Manager.MatrixApplicationName);

            // This one licence decides how many permission columns the video wall and user-defined
            // event nodes offer. The two branches below differ only in that choice.
            var isDifferentiatedAdministratorSecurityAllowed =
                StaticApp.App.FeatureManager.IsFeatureLicensed("DifferentiatedAdministratorSecurity");

            // Settings groups are keyed by the full type name of the tree node class. Root nodes
            // get an empty group, and item nodes get the listed permission names.
            _vmoSettingsToDisplay.SettingsGroups.Add(typeof(VideoWallTreeRootNode).FullName, new VmoPermissionSettingGroup());
            string[] videoWallPermissionsArray;
            if (isDifferentiatedAdministratorSecurityAllowed)
            {
                // With differentiated administrator security there are five video wall
                // permissions. Without it there are three: Read, AdministrateSecurity and Operate.
                videoWallPermissionsArray = new[]
                {
                    VideoWallPermissionSetValue.Read.ToString(),
                    VideoWallPermissionSetValue.Edit.ToString(),
                    VideoWallPermissionSetValue.Delete.ToString(),
                    VideoWallPermissionSetValue.AdministrateSecurity.ToString(),
                    VideoWallPermissionSetValue.Operate.ToString(),
                };
            }
            else
            {
                videoWallPermissionsArray = new[]
                {
                    VideoWallPermissionSetValue.Read.ToString(),
                    VideoWallPermissionSetValue.AdministrateSecurity.ToString(),
                    VideoWallPermissionSetValue.Operate.ToString(),
                };
            }
            _vmoSettingsToDisplay.SettingsGroups.Add(typeof(VideoWallNode).FullName, new VmoPermissionSettingGroup(videoWallPermissionsArray));
            _vmoSettingsToDisplay.SettingsGroups.Add(typeof(ViewGroupsTreeRootNode).FullName, new VmoPermissionSettingGroup());
            // View groups always show the same four permissions, whatever the licence.
            _vmoSettingsToDisplay.SettingsGroups.Add(typeof(ViewGroupNode).FullName,
                new VmoPermissionSettingGroup(new[]
                {
                    PublicViewGroupPermissionSetValue.Read.ToString(),
                    PublicViewGroupPermissionSetValue.Edit.ToString(),
                    PublicViewGroupPermissionSetValue.Delete.ToString(),
                    PublicViewGroupPermissionSetValue.ManageHierarchy.ToString()
                }));

            string[] userDefinedEventsPermissionsArray;
            
            if (isDifferentiatedAdministratorSecurityAllowed)
            {
                // With differentiated administrator security there are four user-defined event
                // permissions. Without it only Read and AdministrateSecurity are shown.
                userDefinedEventsPermissionsArray = new[]
                {
                 UserDefinedEventPermissionSetValue.Read.ToString(),
                 UserDefinedEventPermissionSetValue.Edit.ToString(),
                 UserDefinedEventPermissionSetValue.Delete.ToString(),
                 UserDefinedEventPermissionSetValue.AdministrateSecurity.ToString()
                };
            }
            else
            {
                userDefinedEventsPermissionsArray= new[]
                {
                 UserDefinedEventPermissionSetValue.Read.ToString(),
                 UserDefinedEventPermissionSetValue.AdministrateSecurity.ToString()
                };
            }
           
            _vmoSettingsToDisplay.SettingsGroups.Add(typeof(UserDefinedEventNode).FullName,
                new VmoPermissionSettingGroup(userDefinedEventsPermissionsArray));
    
            // Passing null makes RefreshRolesDataGrid select the first role row.
            RefreshRolesDataGrid(null);
        }

        /// <summary>
        /// Removes the two toolbar handlers and tears down the external IDP tab after the base
        /// class has deinitialized.
        /// </summary>
        public override void Deinitialize()
        {
            base.Deinitialize();
            ToolbarsManager.BeforeShortcutKeyProcessed -= ToolbarsManager_BeforeShortcutKeyProcessed;
            ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;
            DeinitializeExternalIDPTab();
        }

        public override void ClearDirty()
        {
            base.ClearDirty();
        }

        public override string HelpTopic
        {
            get
            {
                // Maps the selected tab key to a help topic name. Three plugin keys map to topics
                // without their prefix: DRARIVELAccessControl, MIPLPR and DRARIVELIncidentManager.
                string tabKey = TabControl.SelectedTab.Key;
                string helpTopic = string.Empty;
                switch (tabKey)
                {
                    case @"Info":
                        helpTopic = @"Roles_Info";
                        break;
                    case @"UsersGroups":
                        helpTopic = @"Roles_UserGroups";
                        break;
                    case @"ExternalIDP":
                        helpTopic = @"Roles_ExternalIDP";
                        break;
                    case @"OverallSecurity":
                        helpTopic = @"Roles_OverallSecurity";
                        break;
                    case @"Device":
                        helpTopic = @"Roles_Device";
                        break;
                    case @"Ptz":
                        helpTopic = @"Roles_Ptz";
                        break;
                    case @"Speak":
                        helpTopic = @"Roles_Speak";
                        break;
                    case @"Edge":
                        helpTopic = @"Roles_Edge";
                        break;
                    case @"VideoWall":
                        helpTopic = @"Roles_VideoWall";
                        break;
                    case @"UserDefinedEvents":
                        helpTopic = @"Roles_UserDefinedEvents";
                        break;
                    case @"ViewGroups":
                        helpTopic = @"Roles_ViewGroups";
                        break;
                    case @"EnterpriseServers":
                        helpTopic = @"Roles_EnterpriseServers";
                        break;
                    case @"Matrix":
                        helpTopic = @"Roles_Matrix";
                        break;
                    case @"DRARIVELAlarm":
                        helpTopic = @"Roles_DRARIVELAlarm";
                        break;
                    case @"DRARIVELAccessControl":
                        helpTopic = @"Roles_AccessControl";
                        break;
                    case @"MIPLPR":
                        helpTopic = @"Roles_LPR";
                        break;
                    case @"DRARIVELIncidentManager":
                        helpTopic = @"Roles_IncidentManager";
                        break;
                    case @"DRARIVELHealthcare":
                        // The healthcare tab takes its topic from the HelpTopicHealthCare constant
                        // instead of a literal.
                        helpTopic = HelpTopicHealthCare;
                        break;
                    // Plugin tabs listed in _drarivelTabKeys share one help topic. Any other unknown
                    // tab falls back to the Info topic.
                    default:
                        if (_drarivelTabKeys.Contains(TabControl.SelectedTab.Key))
                        {
                            helpTopic = @"Roles_DRARIVEL";
                        }
                        else
                        {
                            helpTopic = @"Roles_Info";
                        }
                        break;
                }
                return helpTopic;
            }
        }

        /// <summary>
        /// Clears the unsaved video wall, view group and user-defined event edits before reloading.
        /// This keeps edits from an earlier visit from being applied to freshly loaded data.
        /// </summary>
        public override void Activate(NavigationItem item)
        {
            base.Activate(item);
            _unsavedUserDefinedEventData.Clear();
            _unsavedVideoWallData.Clear();
            _unsavedViewGroupData.Clear();
            // Reloads the tabs not backed by the configuration data set, then re-runs the role
            // selection so the current tab is filled again.
            RefreshNoneDataSetTabs();
            NewRoleSelected();
        }

        /// <summary>
        /// Returns the per-role security manager to the server manager and empties the permission
        /// cache. The next NewRoleSelected then obtains a fresh manager through
        /// EnsureSecurityManagerByRole.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            if (securityManagerByRole != null)
            {
                StaticApp.App.ServerManager.ReleaseSecurityManager(SecurityManagerByRole);
                securityManagerByRole = null;
            }
            _permCache.Clear();
            _unsavedUserDefinedEventData.Clear();
            _unsavedVideoWallData.Clear();
            _unsavedViewGroupData.Clear();
        }

        /// <summary>
        /// Lists exactly the seven table types that ServerManager_DataChangedEventHandler branches
        /// on. A table added to one list without the other would either not invalidate anything or
        /// never be reported.
        /// </summary>
        public override Type[] GetTablesOfInterest()
        {
            return new[]
                       {
                           ConfigurationManager.MatrixDataTable,
                           ConfigurationManager.DevicesDataTable,
                           ConfigurationManager.DeviceGroupsDataTable,
                           ConfigurationManager.DeviceGroupMembersDataTable,
                           ConfigurationManager.EventTypesDataTable,
                           ConfigurationManager.TimeProfileDataTable,
                           ConfigurationManager.SystemSettingsDataTable
                       };
        }

        /// <summary>
        /// Reacts to a changed configuration row by removing the affected tab keys from
        /// _loadedTabs, so those tabs are no longer marked as loaded. It then passes the event to
        /// the base handler.
        /// </summary>
        protected override void ServerManager_DataChangedEventHandler(object sender, DataRowChangeEventArgs e)
        {
            // A null argument throws ArgumentNullException instead of failing on e.Row.
            if (e == null) throw new ArgumentNullException("e");
            Type dataType = e.Row.Table.GetType();

            if (dataType == ConfigurationManager.MatrixDataTable)
                _loadedTabs.Remove("Matrix");
            else if (dataType == ConfigurationManager.DevicesDataTable
                || dataType == ConfigurationManager.DeviceGroupsDataTable
                || dataType == ConfigurationManager.DeviceGroupMembersDataTable)
            {
                // Device, device group and membership changes affect every tab that shows a device
                // tree.
                _loadedTabs.Remove("Device");
                _loadedTabs.Remove("Ptz");
                _loadedTabs.Remove("Speak");
                _loadedTabs.Remove("Edge");
            }
            else if (dataType == ConfigurationManager.EventTypesDataTable)
                _loadedTabs.Remove("UserDefinedEvents");
            else if (dataType == ConfigurationManager.TimeProfileDataTable)
            {
                // Time profiles can appear on the Info tab and on every permission tab, including
                // each plugin tab listed in _drarivelTabKeys, so all of them are invalidated.
                _loadedTabs.Remove("Info");
                _loadedTabs.Remove("Device");
                _loadedTabs.Remove("Ptz");
                _loadedTabs.Remove("Speak");
                _loadedTabs.Remove("VideoWall");
                _loadedTabs.Remove("UserDefinedEvents");
                _loadedTabs.Remove("DRARIVELAlarm");
                _loadedTabs.Remove("DRARIVELAccessControl");
                _loadedTabs.Remove("MIPLPR");
                _loadedTabs.Remove("DRARIVELIncidentManager");
                _loadedTabs.Remove("DRARIVELHealthcare");
                foreach (var drarivelTabKey in _drarivelTabKeys)
                {
                    _loadedTabs.Remove(drarivelTabKey);
                }
            }
            else if (dataType == ConfigurationManager.SystemSettingsDataTable)
                _loadedTabs.Remove("Info");

            base.ServerManager_DataChangedEventHandler(sender, e);
        }

        /// <summary>
        /// Drops every cached change and the loaded-tab marks, and undoes the selected role's
        /// edits. It then reloads the retention option relations and rebuilds the grid, selecting
        /// the same role again.
        /// </summary>
        public override void RefreshData()
        {
            if (_overallSecurityCache != null)
                _overallSecurityCache.ResetChangedElements();

            if (_unsavedUserDefinedEventData != null)
                _unsavedUserDefinedEventData.Clear();
            if (_unsavedVideoWallData != null)
                _unsavedVideoWallData.Clear();
            if (_unsavedViewGroupData != null)
                _unsavedViewGroupData.Clear();
            if (_changedSitesPermission != null)
                _changedSitesPermission.Clear();
            if (_loadedTabs != null)
                _loadedTabs.Clear();

            // When refreshing - undo any changes!
            SelectedRole.Undo();

            StaticApp.App.VmoClient.ManagementServer.RetentionOptionRoleRelations.Refresh(false);
            // The client retention collection is rebuilt from the management server after the
            // relations have been refreshed, so it wraps the reloaded data.
            _retentionOptionRoleRelationsClient = new ClientRetentionOptionRoleRelationCollection(StaticApp.App.VmoClient.ManagementServer);

            // SelectedRole is read before the grid is rebuilt. The same role is then found again
            // by its id.
            RefreshRolesDataGrid(SelectedRole);
        }

        /// <summary>
        /// Loads the selected role into the tabs in order: tab setup, then the Info tab if it is
        /// showing, then the security manager, then the current tab's configuration data, then its
        /// security data and the action menu. _roleChanged is reset first. With no selected role
        /// nothing happens.
        /// </summary>
        private void NewRoleSelected()
        {
            _roleChanged = false;

            if (SelectedRole != null) // if no role, do nothing
            {
                TabsSetup(SelectedRole);
                try
                {
                    if (TabControl.SelectedTab.Key.Equals(@"Info", StringComparison.OrdinalIgnoreCase))
                        ActivateInfoTab(SelectedRole);
                    
                    // The security manager must belong to this role before FillTabSecurityData
                    // runs.
                    EnsureSecurityManagerByRole(SelectedRole.Id);
                    FillTabConfigurationData(TabControl.SelectedTab.Key);
                    FillTabSecurityData(false, TabControl.SelectedTab.Key, SelectedRole);
                    UpdateActionMenu();
                }
                catch (Exception)
                {
                    // On any failure the tabs are disabled rather than left partly filled. The
                    // exception is then rethrown to the caller.
                    DisableTabs();
                    throw;
                }
            }
        }
        #region grid stuf

        /// <summary>
        /// Sets the localized captions for the id and name columns of the first band.
        /// </summary>
        private void GridRoles_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Bands[0].Columns[ColumnIdRole].Header.Caption = Properties.Forms.UserRolesIDRoleHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnName].Header.Caption = Properties.Forms.UserRolesNameHeaderCaption;
        }

        /// <summary>
        /// Ignored while _selectedRole is still null, that is, before SelectedRole has resolved any
        /// role.
        /// </summary>
        private void GridRoles_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            if (_selectedRole != null) NewRoleSelected();
        }

        /// <summary>
        /// A right-click first selects and activates the row under the pointer. The popup opens at
        /// the click point in screen coordinates, even if the click was not on a row.
        /// </summary>
        private void GridRoles_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point eLoc = new Point(e.X, e.Y);
                UIElement mouseUpUIElement = GridRoles.DisplayLayout.UIElement.ElementFromPoint(eLoc);
                if (mouseUpUIElement != null)
                {
                    // See if the row changed.
                    UltraGridRow mouseUpRow = (UltraGridRow)mouseUpUIElement.GetContext(typeof(UltraGridRow));
                    if (mouseUpRow != null)
                    {
                        mouseUpRow.Selected = true;
                        GridRoles.ActiveRow = mouseUpRow;
                    }
                }
                ShowPopupRoles(GridRoles.PointToScreen(eLoc));
            }
        }

        /// <summary>
        /// The Apps key opens the same popup under the bottom-left corner of the first selected
        /// row, but only when a row is selected.
        /// </summary>
        private void GridRoles_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Apps && GridRoles.Selected.Rows.Count > 0)
            {
                // popup menu for the selected row.
                UIElement uiElement = GridRoles.Selected.Rows[0].GetUIElement();
                ShowPopupRoles(GridRoles.PointToScreen(new Point(uiElement.Rect.Left, uiElement.Rect.Bottom)));
            }
        }

        /// <summary>
        /// On focus the selected row uses the system highlight colours. BeginUpdate and EndUpdate
        /// batch the two appearance changes into one repaint.
        /// </summary>
        private void GridRoles_Enter(object sender, EventArgs e)
        {
            UpdateActionMenu();
            UltraGrid grid = sender as UltraGrid;
            grid.BeginUpdate();
            grid.DisplayLayout.Override.SelectedRowAppearance.BackColor = Color.FromKnownColor(KnownColor.Highlight);
            grid.DisplayLayout.Override.SelectedRowAppearance.ForeColor = Color.FromKnownColor(KnownColor.HighlightText);
            grid.EndUpdate();
            grid.Refresh();
        }

        /// <summary>
        /// On losing focus the selected row switches to the inactive border and window text
        /// colours, so it stays visible but looks unfocused.
        /// </summary>
        private void GridRoles_Leave(object sender, EventArgs e)
        {
            UpdateActionMenu();
            UltraGrid grid = sender as UltraGrid;
            grid.BeginUpdate();
            grid.DisplayLayout.Override.SelectedRowAppearance.BackColor = Color.FromKnownColor(KnownColor.InactiveBorder);
            grid.DisplayLayout.Override.SelectedRowAppearance.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
            grid.EndUpdate();
            grid.Refresh();
        }

        /// <summary>
        /// Gives every role row the roles icon in its name cell.
        /// </summary>
        private void GridRoles_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            e.Row.Cells[ColumnName].Appearance.Image = ImageList.Images[IconIdRoles];
        }

        private void GridRoles_BeforeSelectChange(object sender, BeforeSelectChangeEventArgs e)
        {
            // Cancels the selection change when SaveChangesOk returns false, so the user stays on
            // the current role together with its unsaved edits.
            e.Cancel = !SaveChangesOk();
        }

        private void GridRoles_AfterRowActivate(object sender, EventArgs e)
        {
            // Keeps the selection in step with the active row, because SelectedRow prefers
            // selected rows over the active cell.
            if (GridRoles.Rows[GridRoles.ActiveRow.Index].Selected == false)
            {
                GridRoles.Rows[GridRoles.ActiveRow.Index].Selected = true;
            }
        }

        /// <summary>
        /// Reloads the roles from the server and rewrites the data source, skipping deleted roles.
        /// It then selects either the first row or the row of the given role and loads it through
        /// NewRoleSelected.
        /// </summary>
        private void RefreshRolesDataGrid(Role selectedRole)
        {
            int i = 0;
            StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles.Refresh(true);
            // The row count first includes deleted roles and is trimmed to i after the loop. Only
            // non-deleted roles are written, and i advances only for those, so the filled rows
            // stay contiguous from index 0.
            DataSourceRoles.Rows.SetCount(StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles.Count);
            foreach (Role role in StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles)
            {
                if (!role.IsDeleted)
                {
                    DataSourceRoles.Rows[i][ColumnIdRole] = role.Id.ToString();
                    string roleName = role.Name;
                    if (!string.IsNullOrEmpty(role.Description))
                    {
                        // A role with a description is shown as its name followed by the
                        // description in parentheses. An empty or null description leaves just the
                        // name.
                        roleName = roleName + " (" + role.Description + ")";
                    }
                    DataSourceRoles.Rows[i][ColumnName] = roleName;
                    i++;
                }
            }
            // Example: with 5 roles of which 1 is deleted, the count is first set to 5, rows 0 to
            // 3 are filled, and the count is then trimmed to 4.
            DataSourceRoles.Rows.SetCount(i);
            // Selection is skipped when the grid is empty or no tab is selected, because
            // NewRoleSelected reads the selected tab's key.
            if (GridRoles.Rows.Count > 0 && TabControl.SelectedTab != null)
            {
                if (selectedRole == null) // select first row
                {
                    GridRoles.Rows[0].Selected = true;
                    GridRoles.Rows[0].Activate();
                    NewRoleSelected();
                }
                else // select that row
                {
                    // If the role is no longer in the grid, for example because it was deleted, no
                    // row is selected and NewRoleSelected is not called.
                    foreach (UltraGridRow row in GridRoles.Rows)
                    {
                        if (row.Cells[ColumnIdRole].Text == selectedRole.Id.ToString())
                        {
                            row.Selected = true;
                            row.Activate();
                            NewRoleSelected();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the security manager for the selected role.
        /// </summary>
        public SecurityManager SecurityManagerByRole
        {
            [DebuggerStepThrough]
            get { return securityManagerByRole; }
        }

        /// <summary>
        /// Reuses the held manager when it already belongs to roleId. Otherwise it releases the
        /// manager held for another role before fetching one for roleId, so at most one manager is
        /// held at a time, and Deactivate releases that one.
        /// </summary>
        private void EnsureSecurityManagerByRole(Guid roleId)
        {
            if (securityManagerByRole != null && securityManagerByRole.RoleId != roleId)
            {
                StaticApp.App.ServerManager.ReleaseSecurityManager(securityManagerByRole);
                securityManagerByRole = null;
            }
            if (securityManagerByRole == null) securityManagerByRole = StaticApp.App.ServerManager.GetSecurityManagerByRole(roleId);
        }
        #endregion

    }

}
