/*
 * Shows and edits the external identity provider claims assigned to a role, and prepares the
 * healthcare and plugin security tabs of the roles view. PostInitializeExternalIdpTab must run
 * first: it wires the grid events and builds the DataTable that UpdateClaimsInGrid refills from
 * the server for each role. The add and delete buttons change the role's claims on the server.
 * After an add, the grid is reloaded from the server; after a delete, the row is removed from the
 * grid. The selection and focus handlers keep the delete button enabled only while grid rows are
 * selected. AddDrarivelTabs adds one security tab for each qualifying plugin, inside a suspended
 * layout and update batch of the tab control.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.PlatformAddIn;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;


namespace VideoOS.Administration.AddIn
{
    public partial class UserControlRoles : FrameworkUserControl
    {
        private const string HelpTopicHealthCare = "Roles_Healthcare";
        /// <summary>
        /// Security panel for the healthcare tab; it is set up once with an internal content key
        /// and activated, then told which role to show through SetRole.
        /// </summary>
        private VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup securitySetupHealthCare;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControlHealthcare;
        private VideoOS.Administration.WpfControls.SecurityCache _overallSecurityCache;
        private bool _loading;
        private bool _loadingClientTab;
        private bool _clientSettingsChanged;
        private VideoOS.Management.Common.ClientSetting _roleClientSetting;
        private bool _fillingInfoTabSecurity;
        private VideoOS.Common.Integration.Configuration.ConfigurationManager _configurationManager;
        private bool _inDeviceTreeUpdate;
        private bool _inVideoWallTreeUpdate;
        private bool _inViewGroupTreeUpdate;
        private bool _inUserDefinedEventTreeUpdate;
        private bool _inMatrixTreeUpdate;
        private bool _inSiteTreeUpdate;
        private bool _isDefaultRetention;
        private bool _machineChecking;
        private VideoOS.Management.VmoClient.Role _selectedRole;
        private bool _roleChanged;
        private Infragistics.Win.EditorWithCombo _currentEditorWithCombo;
        private int _maxPtzPriority;
        private int _defaultPtzPriority;
        /// <summary>
        /// Row model for the external claims grid; it is null until PostInitializeExternalIdpTab
        /// creates it, so UpdateClaimsInGrid and DeinitializeExternalIDPTab depend on that call
        /// having run.
        /// </summary>
        private System.Data.DataTable _externalClaimsTable;
        private const string ColumnIdRole = "XIDRole";
        private const string ColumnName = "XName";
        private const int DefaultTimeBackward = 0;
        private const int DefaultSpeakPriority = 3000;
        private const int IconIdComputer = 103;
        private const int IconIdWindowsUser = 16;
        private const int IconIdBasicUser = 139;
        private const int IconIdBasicUserExternal = 168;
        private const int IconIdWindowsUserGroup = 17;
        private const int IconIdRoles = 18;
        private bool _isEvidenceLockLicensed;
        private bool _isBookmarkLicensed;
        private bool _isExtendedPtzLicensed;
        private bool _isRestrictedMediaLicensed;
        private VideoOS.Common.Integration.Security.SecurityManager securityManagerByRole;
        private System.ComponentModel.IContainer components;
        private VideoOS.Administration.Controls.UserDefinedEventTreeVmo treeUserDefinedEvents;
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
        private VideoOS.Administration.Controls.BasicGridList GridRoles;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl TabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlUserGroup;
        private Infragistics.Win.Misc.UltraButton cmdRemove;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlDevices;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlEnterpriseServers;
        private VideoOS.Administration.Controls.SitesAndEnterpriseServersTree treeSitesAndEnterpriseServers;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlViewGroup;
        private System.Windows.Forms.SplitContainer splitContainerViewGroup;
        private System.Windows.Forms.Panel panel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private VideoOS.Administration.Controls.ViewGroupsTree treeViewGroups;
        private System.Windows.Forms.Panel panel4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.UltraWinTree.UltraTree treeViewGroupSettings;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource DataSourceRoles;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlRoles_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlRoles_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlRoles_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlRoles_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinListView.UltraListView listUserGroups;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlPtz;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree1;
        private System.Windows.Forms.SplitContainer splitContainerDevice;
        private VideoOS.Administration.Controls.DevicesTree treeDevices;
        private System.Windows.Forms.Label lblNoDeviceOrGroupSelected;
        private System.Windows.Forms.Label lblNoDevicesInGroup;
        private Infragistics.Win.UltraWinTree.UltraTree treeDeviceSettings;
        private Infragistics.Win.Misc.UltraLabel lblDeviceSettings;
        private Infragistics.Win.Misc.UltraLabel lblDevices;
        private System.Windows.Forms.SplitContainer splitContainerPtz;
        private VideoOS.Administration.Controls.DevicesTree treeDevicesPtz;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private VideoOS.Administration.Controls.MatrixTree treeMatrix;
        private Infragistics.Win.Misc.UltraLabel lblMatrixTop;
        private Infragistics.Win.UltraWinTree.UltraTree treeMatrixSettings;
        private Infragistics.Win.Misc.UltraLabel lblMatrixMiddle;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private System.Windows.Forms.SplitContainer talkSplitContainer;
        private VideoOS.Administration.Controls.DevicesTree treeDevicesSpeak;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private System.Windows.Forms.SplitContainer splitContainerUserDefinedEvents;
        private Infragistics.Win.Misc.UltraLabel lblUserDefinedEvent;
        private Infragistics.Win.Misc.UltraLabel lblUserDefinedEventPermissions;
        private Infragistics.Win.UltraWinTree.UltraTree treeUserDefinedEventPermissions;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private System.Windows.Forms.SplitContainer splitContainerVideoWall;
        private Infragistics.Win.Misc.UltraLabel lblVideoWalls;
        private Infragistics.Win.Misc.UltraLabel lblVideoWallSettings;
        private VideoOS.Administration.Controls.VideoWallTree treeVideoWalls;
        private Infragistics.Win.UltraWinTree.UltraTree treeVideoWallSettings;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControlDRARIVELAlarm;
        private VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup userControlPlatformSecuritySetup1;
        private VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup userControlPlatformSecuritySetupDRARIVELAlarm;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private Infragistics.Win.Misc.UltraGroupBox grpRolesInfo;
        private Infragistics.Win.Misc.UltraLabel lblInfoDefaultTimeProfile;
        private Infragistics.Win.Misc.UltraLabel lblInfoDefaultClientProfile;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtInfoDescription;
        private Infragistics.Win.Misc.UltraLabel lblInfoDescription;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtInfoName;
        private Infragistics.Win.Misc.UltraLabel lblInfoName;
        private System.Windows.Forms.ComboBox cboInfoDefaultTimeProfile;
        private System.Windows.Forms.ComboBox cboInfoDefaultClientProfile;
        private Infragistics.Win.UltraWinTree.UltraTree treeDevicePtzSettings;
        private Infragistics.Win.UltraWinTree.UltraTree treeDeviceSpeakSettings;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
        private System.Windows.Forms.CheckBox chkSetup;
        private System.Windows.Forms.CheckBox chkBrowse;
        private System.Windows.Forms.CheckBox chkLive;
        private Infragistics.Win.Misc.UltraLabel lblClientSettings;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageControlEdge;
        private System.Windows.Forms.SplitContainer splitContainerEdge;
        private VideoOS.Administration.Controls.DevicesTree treeDevicesEdge;
        private Infragistics.Win.Misc.UltraLabel lblDevicesEdge;
        private Infragistics.Win.UltraWinTree.UltraTree treeDeviceEdgeSettings;
        private Infragistics.Win.Misc.UltraLabel lblDeviceSettingsEdge;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl8;
        private Infragistics.Win.UltraWinListView.UltraListView ultraListView1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl9;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ComboBox comboBox2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl10;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private VideoOS.Administration.Controls.DevicesTree devicesTree1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl11;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private VideoOS.Administration.Controls.DevicesTree devicesTree2;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl12;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private VideoOS.Administration.Controls.DevicesTree devicesTree3;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree4;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl13;
        private System.Windows.Forms.SplitContainer splitContainer5;
        private VideoOS.Administration.Controls.VideoWallTree videoWallTree1;
        private Infragistics.Win.Misc.UltraLabel lblSelectSmartWallOrMonitor;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree5;
        private Infragistics.Win.Misc.UltraLabel lblRoleCanPerform;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl14;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree6;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl15;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl16;
        private System.Windows.Forms.SplitContainer splitContainer6;
        private VideoOS.Administration.Controls.UserDefinedEventTreeVmo userDefinedEventTreeVmo1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree7;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl17;
        private System.Windows.Forms.SplitContainer splitContainer7;
        private VideoOS.Administration.Controls.ViewGroupsTree viewGroupsTree1;
        private System.Windows.Forms.Panel panel5;
        private Infragistics.Win.Misc.UltraLabel ultraLabel14;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree8;
        private System.Windows.Forms.Panel panel6;
        private Infragistics.Win.Misc.UltraLabel ultraLabel15;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl18;
        private System.Windows.Forms.SplitContainer splitContainer8;
        private System.Windows.Forms.Panel panel7;
        private VideoOS.Administration.Controls.SitesAndEnterpriseServersTree sitesAndEnterpriseServersTree1;
        private System.Windows.Forms.Panel panel8;
        private Infragistics.Win.Misc.UltraLabel ultraLabel16;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl19;
        private System.Windows.Forms.SplitContainer splitContainer9;
        private VideoOS.Administration.Controls.MatrixTree matrixTree1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel17;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree9;
        private Infragistics.Win.Misc.UltraLabel ultraLabel18;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl20;
        private VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup userControlPlatformSecuritySetup2;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private System.Windows.Forms.ContextMenuStrip SplitButtonDropDown;
        private System.Windows.Forms.ToolStripMenuItem windowsUserItem;
        private System.Windows.Forms.ToolStripMenuItem basicUserItem;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl21;
        private VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup userControlPlatformSecuritySetupDRARIVELAccessControl;
        private System.Windows.Forms.ComboBox comboBoxEvidenceTimeOption;
        private Infragistics.Win.Misc.UltraLabel ultraLabelDefaultEvidenceOption;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl22;
        private System.Windows.Forms.Integration.ElementHost permissionElementHost;
        private VideoOS.Administration.WpfControls.PermissionControl permissionControl;
        private System.Windows.Forms.ComboBox cboInfoManagementClientProfile;
        private Infragistics.Win.Misc.UltraLabel lblInfoManagementClientProfile;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblSmartClientTimeProfile;
        private System.Windows.Forms.ComboBox cboSmartClientTimeProfile;
        private System.Windows.Forms.CheckBox chkDualAuthorizationRequired;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl23;
        private VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup userControlPlatformSecuritySetupMIPLPR;
        private System.Windows.Forms.CheckBox chkShowReservedPtzAsAnonymous;
        private System.Windows.Forms.CheckBox chkAllowSmartClientLogOn;
        private System.Windows.Forms.CheckBox chkAllowMobileClientLogOn;
        private System.Windows.Forms.CheckBox chkAllowWebClientLogOn;
        private System.Windows.Forms.Label lblSitesTop;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageExternalIDP;
        private Infragistics.Win.Misc.UltraButton btnExternalIdpAdd;
        private Infragistics.Win.Misc.UltraButton btnExternalIdpDelete;
        private System.Windows.Forms.DataGridView dtGridViewExternalIdp;
        private System.Windows.Forms.Label externalUsersTitleLabel;
        private SplitButton cmdAdd;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProviderIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProviderDisplayNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClaimNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClaimdisplayNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClaimValueColumn;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl25;
        private VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup userControlPlatformSecuritySetupDRARIVELIncidentManager;

        /// <summary>
        /// Fills the external identity provider tab for the given role by reloading its claims into
        /// the grid.
        /// </summary>
        private void FillExternalIdpTabSecurity(Role role)
        {
            UpdateClaimsInGrid(role);
        }

        /// <summary>
        /// Clears the grid selection when focus leaves the grid, which through SelectionChanged
        /// disables the delete button.
        /// </summary>
        private void dtGridViewExternalIdp_LostFocus(object sender, EventArgs e)
        {
            // Focus moves to the delete button when it is clicked, so the selection is kept in
            // that case; otherwise cmdDeleteExternal_Click would find no selected rows to delete.
            if (btnExternalIdpDelete.Focused)
                return;
            dtGridViewExternalIdp.ClearSelection();
        }

        /// <summary>
        /// Wires the three grid handlers that DeinitializeExternalIDPTab later removes, and creates
        /// the table that later loads bind to.
        /// </summary>
        private void PostInitializeExternalIdpTab()
        {
            dtGridViewExternalIdp.LostFocus += dtGridViewExternalIdp_LostFocus;
            dtGridViewExternalIdp.MouseClick += dtGridViewExternalIdp_MouseClick;
            dtGridViewExternalIdp.SelectionChanged += dtGridViewExternalUsers_SelectionChanged;
            dtGridViewExternalIdp.Visible = true;
            //Create model for dtGridViewExternalIdp:
            _externalClaimsTable = MakeExternalClaimsTable();
        }

        /// <summary>
        /// Handles clicks on the claims grid: a click that hits no data row clears the selection
        /// instead of being passed on.
        /// </summary>
        private void dtGridViewExternalIdp_MouseClick(object sender, MouseEventArgs e)
        {
            //No message should be sent to the grid when no data is displayed
            if (dtGridViewExternalIdp.RowCount == 0)
                return;

            // HitTest takes client coordinates, which the mouse event already supplies; RowIndex
            // is -1 for the column header and for the empty area below the last row.
            var hitTestInfo = dtGridViewExternalIdp.HitTest(e.X, e.Y);
            if (hitTestInfo.RowIndex == -1)
            {
                // Clearing here raises SelectionChanged, so the delete button is disabled as well.
                dtGridViewExternalIdp.ClearSelection();
                return;
            }

            base.OnMouseClick(e);
        }


        /// <summary>
        /// Undoes PostInitializeExternalIdpTab by detaching the same three handlers; it relies on
        /// the table having been created there.
        /// </summary>
        private void DeinitializeExternalIDPTab()
        {
            dtGridViewExternalIdp.LostFocus -= dtGridViewExternalIdp_LostFocus;
            dtGridViewExternalIdp.MouseClick -= dtGridViewExternalIdp_MouseClick;
            dtGridViewExternalIdp.SelectionChanged -= dtGridViewExternalUsers_SelectionChanged;

            //Clear any data model:
            _externalClaimsTable.Rows.Clear();
        }

        /// <summary>
        /// The delete button is enabled only while at least one whole row is selected; with a null
        /// or empty SelectedRows it is disabled.
        /// </summary>
        private void dtGridViewExternalUsers_SelectionChanged(object sender, EventArgs e)
        {
            if (dtGridViewExternalIdp.SelectedRows != null)
                btnExternalIdpDelete.Enabled = dtGridViewExternalIdp.SelectedRows.Count > 0;
            else
                btnExternalIdpDelete.Enabled = false;
        }

        /// <summary>
        /// Builds the grid model with five string columns. Their order must match the positional
        /// object array that UpdateClaimsInGrid passes to Rows.Add: provider id, provider display
        /// name, claim name, claim display name, claim value.
        /// </summary>
        private static DataTable MakeExternalClaimsTable()
        {
            // The current culture is set as the table's locale, so string comparisons inside the
            // DataTable follow the user's culture.
            var dataTable = new DataTable("ExternalClaimsTable")
            {
                Locale = CultureInfo.CurrentCulture,
                Columns =
                {
                    new DataColumn("ProviderIdColumn", typeof(string)),
                    new DataColumn("ProviderDisplayNameColumn", typeof(string)),
                    new DataColumn("ClaimNameColumn", typeof(string)),
                    new DataColumn("ClaimDisplayNameColumn", typeof(string)),
                    new DataColumn("ClaimValueColumn", typeof(string))
                }
            };
            return dataTable;
        }

        /// <summary>
        /// Fetch the assigned claims for this role and update the grid
        /// </summary>
        private void UpdateClaimsInGrid(Role role)
        {
            // Add stays disabled unless the whole load below succeeds, so a claim cannot be added
            // to a role whose claims failed to load.
            btnExternalIdpAdd.Enabled = false;
            // Old rows are removed first, so a role switch never shows the previous role's claims.
            _externalClaimsTable.Rows.Clear();
            
            // Declared outside the try so that FindRegisteredClaim, called from the query,
            // receives the array built just below.
            RegisteredClaim[] registeredClaims = null;
            try
            {
                // Reads the claims stored on the role; each carries a login provider id, a claim
                // name and a value.
                var claims = role.EnumClaims();
            
                //Fetch all claims for all login providers:
                registeredClaims = VideoOS.Administration.Client.StaticApp.App.VmoClient
                    .ManagementServer.SecuritySection.LoginProviders
                    .SelectMany(l => l.Claims)
                    .ToArray();

                //Fill grid table with role claims enhanced with display name from loginproviders
                var claimsWithDisplayNames =
                    from claim in claims
                    let registeredClaim = FindRegisteredClaim(registeredClaims, claim.LoginProviderId, claim.Name,
                                                              claim.Value)
                    select new
                            {
                                // Each row joins a role claim with its registered claim, if one
                                // exists, to get readable names. For example, a claim with
                                // provider id "p1" and name "grp" becomes ("p1", provider name,
                                // "grp", registered display name, value). If nothing matches, the
                                // display columns fall back to "p1" and "grp". Rows are sorted by
                                // provider display name, then claim display name, then value.
                                claim.LoginProviderId,
                                LoginProviderDisplayName = registeredClaim != null
                                    ? registeredClaim.LoginProvider.Name
                                    : claim.LoginProviderId,
                                ClaimName = claim.Name,
                                ClaimDisplayName = registeredClaim != null
                                    ? registeredClaim.DisplayName
                                    : claim.Name,
                                ClaimValue = claim.Value
                            }
                    into claimWithDisplayName
                    orderby
                        claimWithDisplayName.LoginProviderDisplayName,
                        claimWithDisplayName.ClaimDisplayName,
                        claimWithDisplayName.ClaimValue
                    select claimWithDisplayName;

                
                // The query runs only when it is enumerated here, so a VmoException from it is
                // still caught below.
                foreach (var claimRow in claimsWithDisplayNames)
                {
                    // Values are passed by position and must follow the column order set in
                    // MakeExternalClaimsTable.
                    _externalClaimsTable.Rows.Add(new object[]
                                            {
                                                claimRow.LoginProviderId, 
                                                claimRow.LoginProviderDisplayName, 
                                                claimRow.ClaimName,
                                                claimRow.ClaimDisplayName,
                                                claimRow.ClaimValue
                                            });
                }

                btnExternalIdpAdd.Enabled = true;
            }
            catch (VmoException ex)
            {
                // When the app handler shows the exception and returns false, the error is
                // absorbed. Add stays disabled, and the grid is bound to whatever rows the table
                // holds, possibly none.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
            }

            // The same table instance is bound again on every load; its rows were cleared and
            // refilled above.
            dtGridViewExternalIdp.DataSource = _externalClaimsTable;            
        }

        /// <summary>
        /// Collects the registered claims of all login providers and lets the dialog add one to the
        /// selected role. The grid is refreshed from the server only when the dialog returns OK.
        /// </summary>
        private void cmdAddExternal_Click(object sender, EventArgs e)
        {
            // Unlike UpdateClaimsInGrid, this fetch is not wrapped in a VmoException handler.
            var registeredClaims = VideoOS.Administration.Client.StaticApp.App.VmoClient.ManagementServer
                .SecuritySection.LoginProviders
                .SelectMany(l => l.Claims)
                .ToList();

            // The using block disposes the dialog after it closes, whatever the result.
            using (var dialog = new DialogAddNewClaim(SelectedRole, registeredClaims))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateClaimsInGrid(SelectedRole);                    
                }
            }
        }

        /// <summary>
        /// The registered claim of the login provider with the claim's name (compared as the registered
        /// claim says: with or without case); null when the provider registers none. A registered claim
        /// has no value of its own, so the claim's value does not take part.
        /// </summary>
        private static RegisteredClaim FindRegisteredClaim(RegisteredClaim[] registeredClaims, string loginProviderId, string claimName, string claimValue)
        {
            // Provider ids always match without regard to case, while the claim name uses the
            // registered claim's own setting. For example, with CaseSensitive false, "Group" finds
            // "group"; with CaseSensitive true, it does not.
            return registeredClaims?.FirstOrDefault(r => string.Equals(r.LoginProviderId, loginProviderId, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(r.Name, claimName, r.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Asks the user to confirm removing one claim. Only an explicit No declines; any other
        /// dialog result counts as yes.
        /// </summary>
        private bool ShouldDeleteClaim(string claimName, string loginProviderId)
        {
            // The resource format receives the two arguments in this order. The delete handler
            // passes the claim display name and the provider display name here, not the raw ids.
            var message = string.Format(CultureInfo.CurrentCulture, UserControlRolesTabExternalIdp.ConfirmRemoveClaimFromRole, claimName, loginProviderId);

            // Button2 is the default button, so pressing Enter declines the removal.
            var dialogResult = VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName,
                                                                                                 message, MessageBoxDefaultButton.Button2, this);
            if (dialogResult == DialogResult.No)
                return false;

            return true;
        }

        /// <summary>
        /// Removes the selected claims from the role one at a time. Each row gets its own
        /// confirmation, and declining one skips only that row.
        /// </summary>
        private void cmdDeleteExternal_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dtGridViewExternalIdp.SelectedRows)
            {
                // The raw ids and value are read for the server call, and the display names are
                // read for the confirmation text.
                var loginProviderId = row.Cells["ProviderIdColumn"].Value.ToString();
                var loginProviderDisplayName = row.Cells["ProviderDisplayNameColumn"].Value.ToString();
                var claimName = row.Cells["ClaimNameColumn"].Value.ToString();
                var claimDisplayName = row.Cells["ClaimDisplayNameColumn"].Value.ToString();
                var claimValue = row.Cells["ClaimValueColumn"].Value.ToString();

                if (ShouldDeleteClaim(claimDisplayName, loginProviderDisplayName))
                {
                    try
                    {
                        //Delete claim from VMO
                        SelectedRole.RemoveClaim(loginProviderId, claimName, claimValue);

                        //Remove the selected claim from the grid:
                        dtGridViewExternalIdp.Rows.Remove(row);
                    }
                    catch (VmoException ex)
                    {
                        // The error is shown and the loop goes on with the next selected row.
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                    }
                }
            }
        }

        /// <summary>
        /// Points the healthcare security panel at its content key and activates it; the key is set
        /// before Activate is called.
        /// </summary>
        private void FillMIPsHealthcareVerticalTabsConfiguration()
        {
            securitySetupHealthCare.InternalContent = "DRARIVELHealthcare";
            securitySetupHealthCare.Activate();
        }

        /// <summary>
        /// Shows the given role's permissions in the healthcare security panel.
        /// </summary>
        private void FillMIPsHealthcareVerticalTabsSecurity(Role role)
        {
            securitySetupHealthCare.SetRole(role);
        }

        /// <summary>
        /// Adds a security tab for each plugin that has something to secure, while layout and
        /// painting of the tab control are suspended.
        /// </summary>
        private void AddDrarivelTabs()
        {
            // Layout, initialization and updates are suspended for all additions at once, rather
            // than once per tab.
            SuspendLayout();
            TabControl.BeginInit();
            TabControl.SuspendLayout();
            TabControl.BeginUpdate();

            // With no environment manager, no plugin tabs are added, but the suspend and resume
            // calls below still pair up.
            if (EnvironmentManager.Instance != null)
            {
                foreach (var plugin in EnvironmentManager.Instance.AllPluginDefinitions)
                {
                    // Plugins on the configured exclusion list never get a tab here, even when
                    // they define security items.
                    if (!XPCOConfiguration.PluginToExcludeFromRoleDRARIVELTab.Contains(plugin.Id))
                    {
                        // A plugin qualifies if its item nodes yield any authorization item or it
                        // declares security actions. The ?. with ==true treats null
                        // SecurityActions as having none.
                        if (UserControlPlatformSecuritySetup.AuthorizationItems(plugin.ItemNodes).Any() || (plugin.SecurityActions?.Any()==true))
                        {
                            AddDrarivelTab(plugin);
                        }
                    }
                }
            }

            // Ends the batch opened above; ResumeLayout(false) resumes layout without forcing an
            // immediate layout pass.
            TabControl.EndInit();
            TabControl.EndUpdate();
            TabControl.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
