using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.Controls;
using System.Linq.Expressions;
using VideoOS.Platform;


namespace VideoOS.Administration.AddIn
{
    public partial class UserControlRoles : VideoOS.Administration.Client.FrameworkUserControl
    {
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlRoles));
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn1 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("Description");
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override2 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override3 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer2 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTree.Override _override4 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.UltraWinTree.Override _override5 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer3 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTree.Override _override6 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.UltraWinTree.Override _override7 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer4 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override8 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override9 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer5 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override10 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer6 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override11 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer7 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override12 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override13 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer8 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTree.Override _override14 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer9 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override15 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand _DataSourceRoles_Band_0 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn _DataSourceRoles_Band_0_Column_0 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnIdRole);
            Infragistics.Win.UltraWinGrid.UltraGridColumn _DataSourceRoles_Band_0_Column_1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(ColumnName);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn _DataSourceRoles_Band_0_Column_4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnIdRole);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn _DataSourceRoles_Band_0_Column_5 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(ColumnName);
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_0_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_0_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_1_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_1_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_2_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_2_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_3_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_3_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_4_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_4_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_5_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_5_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_6_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_6_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_7_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_7_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_8_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_8_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_9_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_10_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_10_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_11_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_11_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_12_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_12_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_13_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_13_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_14_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_14_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_15_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_15_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_16_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_16_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_17_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab _TabControlUserControlAdminRoles_Page_18_Tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_18_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance _TabControlUserControlAdminRoles_Page_17_Tab_Appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane _UnpinnedTabAreaLeft_Pane = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("26137346-30b1-4615-b0ed-362b06b76064"));
            Infragistics.Win.UltraWinDock.DockableControlPane _DockableControlPaneUserIit = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("396c3e1a-7bff-44a3-81b2-743bf144e38e"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("26137346-30b1-4615-b0ed-362b06b76064"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane _UnpinnedTabAreaRight_Pane = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("8890cd8c-e444-4d05-a9a9-7f902c2c6df9"));
            Infragistics.Win.UltraWinDock.DockableControlPane _DockableControlPaneMainCanvas = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("5f84cb82-6f90-4e0c-a780-f2975e083226"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("8890cd8c-e444-4d05-a9a9-7f902c2c6df9"), -1);
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar _UserControlRoles_Toolbars_Dock_Area_Top_Toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Standard");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool _UserControlRoles_Toolbars_Dock_Area_Top_Toolbar_Toolbars_0_PopupMenuTool = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool _UserControlRoles_Toolbars_Dock_Area_Left_Toolbar_Main_Toolbar_0_PopupMenuTool = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_AddNew = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRoleAddNew");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_Delete = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRoleDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_Security = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRoleSecurity");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_Rename = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRoleRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_Copy = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRoleCopy");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_AddNew_Main_Toolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRoleAddNew");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_Delete_Main_Toolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRoleDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_Rename_Main_Toolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRoleRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_Security_Main_Toolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRoleSecurity");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_AddMember_Main_Toolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddMember");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_RemoveMember_Main_Toolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("RemoveMember");
            Infragistics.Win.UltraWinToolbars.ButtonTool _UserControlRoles_Toolbars_Tool_Copy_Main_Toolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRoleCopy");
            Infragistics.Win.UltraWinTree.Override _override16 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer10 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override17 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override18 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer11 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTree.Override _override19 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.UltraWinTree.Override _override20 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer12 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTree.Override _override21 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.UltraWinTree.Override _override22 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer13 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override23 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override24 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer14 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override25 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer15 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override26 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override27 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer16 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTree.Override _override28 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer17 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override29 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grpRolesInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cboInfoManagementClientProfile = new System.Windows.Forms.ComboBox();
            this.lblInfoManagementClientProfile = new Infragistics.Win.Misc.UltraLabel();
            this.lblInfoDefaultClientProfile = new Infragistics.Win.Misc.UltraLabel();
            this.comboBoxEvidenceTimeOption = new System.Windows.Forms.ComboBox();
            this.cboInfoDefaultClientProfile = new System.Windows.Forms.ComboBox();
            this.lblInfoDefaultTimeProfile = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabelDefaultEvidenceOption = new Infragistics.Win.Misc.UltraLabel();
            this.cboInfoDefaultTimeProfile = new System.Windows.Forms.ComboBox();
            this.lblSmartClientTimeProfile = new System.Windows.Forms.Label();
            this.cboSmartClientTimeProfile = new System.Windows.Forms.ComboBox();
            this.chkAllowSmartClientLogOn = new System.Windows.Forms.CheckBox();
            this.chkAllowMobileClientLogOn = new System.Windows.Forms.CheckBox();
            this.chkAllowWebClientLogOn = new System.Windows.Forms.CheckBox();
            this.chkDualAuthorizationRequired = new System.Windows.Forms.CheckBox();
            this.chkShowReservedPtzAsAnonymous = new System.Windows.Forms.CheckBox();
            this.txtInfoDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblInfoDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtInfoName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblInfoName = new Infragistics.Win.Misc.UltraLabel();
            this.TabPageControlUserGroup = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.cmdAdd = new SplitButton();
            this.SplitButtonDropDown = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.windowsUserItem = new System.Windows.Forms.ToolStripMenuItem();
            this.basicUserItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listUserGroups = new Infragistics.Win.UltraWinListView.UltraListView();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            this.TabPageExternalIDP = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.dtGridViewExternalIdp = new System.Windows.Forms.DataGridView();
            this.ProviderIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProviderDisplayNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClaimNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClaimdisplayNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClaimValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.externalUsersTitleLabel = new System.Windows.Forms.Label();
            this.btnExternalIdpAdd = new Infragistics.Win.Misc.UltraButton();
            this.btnExternalIdpDelete = new Infragistics.Win.Misc.UltraButton();
            this.ultraTabPageControl22 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.permissionElementHost = new System.Windows.Forms.Integration.ElementHost();
            this.permissionControl = new VideoOS.Administration.WpfControls.PermissionControl();
            this.TabPageControlDevices = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainerDevice = new System.Windows.Forms.SplitContainer();
            this.treeDevices = new VideoOS.Administration.Controls.DevicesTree();
            this.lblDevices = new Infragistics.Win.Misc.UltraLabel();
            this.treeDeviceSettings = new Infragistics.Win.UltraWinTree.UltraTree();
            this.lblDeviceSettings = new Infragistics.Win.Misc.UltraLabel();
            this.lblNoDevicesInGroup = new System.Windows.Forms.Label();
            this.lblNoDeviceOrGroupSelected = new System.Windows.Forms.Label();
            this.TabPageControlPtz = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainerPtz = new System.Windows.Forms.SplitContainer();
            this.treeDevicesPtz = new VideoOS.Administration.Controls.DevicesTree();
            this.treeDevicePtzSettings = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.talkSplitContainer = new System.Windows.Forms.SplitContainer();
            this.treeDevicesSpeak = new VideoOS.Administration.Controls.DevicesTree();
            this.treeDeviceSpeakSettings = new Infragistics.Win.UltraWinTree.UltraTree();
            this.TabPageControlEdge = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainerEdge = new System.Windows.Forms.SplitContainer();
            this.treeDevicesEdge = new VideoOS.Administration.Controls.DevicesTree();
            this.lblDevicesEdge = new Infragistics.Win.Misc.UltraLabel();
            this.treeDeviceEdgeSettings = new Infragistics.Win.UltraWinTree.UltraTree();
            this.lblDeviceSettingsEdge = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainerVideoWall = new System.Windows.Forms.SplitContainer();
            this.treeVideoWalls = new VideoOS.Administration.Controls.VideoWallTree();
            this.lblVideoWalls = new Infragistics.Win.Misc.UltraLabel();
            this.treeVideoWallSettings = new Infragistics.Win.UltraWinTree.UltraTree();
            this.lblVideoWallSettings = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.lblClientSettings = new Infragistics.Win.Misc.UltraLabel();
            this.chkSetup = new System.Windows.Forms.CheckBox();
            this.chkBrowse = new System.Windows.Forms.CheckBox();
            this.chkLive = new System.Windows.Forms.CheckBox();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainerUserDefinedEvents = new System.Windows.Forms.SplitContainer();
            this.treeUserDefinedEvents = new VideoOS.Administration.Controls.UserDefinedEventTreeVmo();
            this.lblUserDefinedEvent = new Infragistics.Win.Misc.UltraLabel();
            this.treeUserDefinedEventPermissions = new Infragistics.Win.UltraWinTree.UltraTree();
            this.lblUserDefinedEventPermissions = new Infragistics.Win.Misc.UltraLabel();
            this.TabPageControlViewGroup = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainerViewGroup = new System.Windows.Forms.SplitContainer();
            this.treeViewGroups = new VideoOS.Administration.Controls.ViewGroupsTree();
            this.panel3 = new System.Windows.Forms.Panel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.treeViewGroupSettings = new Infragistics.Win.UltraWinTree.UltraTree();
            this.panel4 = new System.Windows.Forms.Panel();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.TabPageControlEnterpriseServers = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.treeSitesAndEnterpriseServers = new VideoOS.Administration.Controls.SitesAndEnterpriseServersTree();
            this.lblSitesTop = new System.Windows.Forms.Label();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeMatrix = new VideoOS.Administration.Controls.MatrixTree();
            this.lblMatrixTop = new Infragistics.Win.Misc.UltraLabel();
            this.treeMatrixSettings = new Infragistics.Win.UltraWinTree.UltraTree();
            this.lblMatrixMiddle = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControlDRARIVELAlarm = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlPlatformSecuritySetupDRARIVELAlarm = new VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup();
            this.ultraTabPageControl21 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlPlatformSecuritySetupDRARIVELAccessControl = new VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup();
            this.ultraTabPageControl23 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlPlatformSecuritySetupMIPLPR = new VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup();
            this.ultraTabPageControl25 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlPlatformSecuritySetupDRARIVELIncidentManager = new VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup();
            this.ultraTabPageControlHealthcare = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.securitySetupHealthCare = new VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup();
            this.userControlPlatformSecuritySetup1 = new VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup();
            this.GridRoles = new BasicGridList();
            this.DataSourceRoles = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.TabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._UserControlRoles_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserControlRoles_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserControlRoles_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserControlRoles_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraTree1 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraListView1 = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTextEditor1 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTextEditor2 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl10 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.devicesTree1 = new VideoOS.Administration.Controls.DevicesTree();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTree2 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ultraTabPageControl11 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.devicesTree2 = new VideoOS.Administration.Controls.DevicesTree();
            this.ultraTree3 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraTabPageControl12 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.devicesTree3 = new VideoOS.Administration.Controls.DevicesTree();
            this.ultraTree4 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraTabPageControl13 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.videoWallTree1 = new VideoOS.Administration.Controls.VideoWallTree();
            this.lblSelectSmartWallOrMonitor = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTree5 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.lblRoleCanPerform = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl14 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTree6 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraTabPageControl15 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.ultraTabPageControl16 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainer6 = new System.Windows.Forms.SplitContainer();
            this.userDefinedEventTreeVmo1 = new VideoOS.Administration.Controls.UserDefinedEventTreeVmo();
            this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTree7 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl17 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainer7 = new System.Windows.Forms.SplitContainer();
            this.viewGroupsTree1 = new VideoOS.Administration.Controls.ViewGroupsTree();
            this.panel5 = new System.Windows.Forms.Panel();
            this.ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTree8 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.panel6 = new System.Windows.Forms.Panel();
            this.ultraLabel15 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl18 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainer8 = new System.Windows.Forms.SplitContainer();
            this.panel7 = new System.Windows.Forms.Panel();
            this.sitesAndEnterpriseServersTree1 = new VideoOS.Administration.Controls.SitesAndEnterpriseServersTree();
            this.panel8 = new System.Windows.Forms.Panel();
            this.ultraLabel16 = new Infragistics.Win.Misc.UltraLabel();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.ultraTabPageControl19 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainer9 = new System.Windows.Forms.SplitContainer();
            this.matrixTree1 = new VideoOS.Administration.Controls.MatrixTree();
            this.ultraLabel17 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTree9 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraLabel18 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl20 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlPlatformSecuritySetup2 = new VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSecuritySetup();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabPageControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpRolesInfo)).BeginInit();
            this.grpRolesInfo.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtInfoDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInfoName)).BeginInit();
            this.TabPageControlUserGroup.SuspendLayout();
            this.SplitButtonDropDown.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listUserGroups)).BeginInit();
            this.TabPageExternalIDP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridViewExternalIdp)).BeginInit();
            this.ultraTabPageControl22.SuspendLayout();
            this.TabPageControlDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerDevice)).BeginInit();
            this.splitContainerDevice.Panel1.SuspendLayout();
            this.splitContainerDevice.Panel2.SuspendLayout();
            this.splitContainerDevice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeDeviceSettings)).BeginInit();
            this.TabPageControlPtz.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPtz)).BeginInit();
            this.splitContainerPtz.Panel1.SuspendLayout();
            this.splitContainerPtz.Panel2.SuspendLayout();
            this.splitContainerPtz.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeDevicesPtz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeDevicePtzSettings)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.talkSplitContainer)).BeginInit();
            this.talkSplitContainer.Panel1.SuspendLayout();
            this.talkSplitContainer.Panel2.SuspendLayout();
            this.talkSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeDevicesSpeak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeDeviceSpeakSettings)).BeginInit();
            this.TabPageControlEdge.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerEdge)).BeginInit();
            this.splitContainerEdge.Panel1.SuspendLayout();
            this.splitContainerEdge.Panel2.SuspendLayout();
            this.splitContainerEdge.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeDevicesEdge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeDeviceEdgeSettings)).BeginInit();
            this.ultraTabPageControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerVideoWall)).BeginInit();
            this.splitContainerVideoWall.Panel1.SuspendLayout();
            this.splitContainerVideoWall.Panel2.SuspendLayout();
            this.splitContainerVideoWall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeVideoWalls)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeVideoWallSettings)).BeginInit();
            this.ultraTabPageControl7.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerUserDefinedEvents)).BeginInit();
            this.splitContainerUserDefinedEvents.Panel1.SuspendLayout();
            this.splitContainerUserDefinedEvents.Panel2.SuspendLayout();
            this.splitContainerUserDefinedEvents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeUserDefinedEvents)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeUserDefinedEventPermissions)).BeginInit();
            this.TabPageControlViewGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerViewGroup)).BeginInit();
            this.splitContainerViewGroup.Panel1.SuspendLayout();
            this.splitContainerViewGroup.Panel2.SuspendLayout();
            this.splitContainerViewGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeViewGroups)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeViewGroupSettings)).BeginInit();
            this.panel4.SuspendLayout();
            this.TabPageControlEnterpriseServers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeSitesAndEnterpriseServers)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeMatrix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeMatrixSettings)).BeginInit();
            this.ultraTabPageControlDRARIVELAlarm.SuspendLayout();
            this.ultraTabPageControl21.SuspendLayout();
            this.ultraTabPageControl23.SuspendLayout();
            this.ultraTabPageControl25.SuspendLayout();
            this.ultraTabPageControlHealthcare.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridRoles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSourceRoles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).BeginInit();
            this.TabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.dockableWindow1.SuspendLayout();
            this.windowDockingArea2.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.windowDockingArea1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraListView1)).BeginInit();
            this.ultraTabPageControl9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor2)).BeginInit();
            this.ultraTabPageControl10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.devicesTree1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree2)).BeginInit();
            this.ultraTabPageControl11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.devicesTree2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree3)).BeginInit();
            this.ultraTabPageControl12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.devicesTree3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree4)).BeginInit();
            this.ultraTabPageControl13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.videoWallTree1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree5)).BeginInit();
            this.ultraTabPageControl14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree6)).BeginInit();
            this.ultraTabPageControl15.SuspendLayout();
            this.ultraTabPageControl16.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).BeginInit();
            this.splitContainer6.Panel1.SuspendLayout();
            this.splitContainer6.Panel2.SuspendLayout();
            this.splitContainer6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.userDefinedEventTreeVmo1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree7)).BeginInit();
            this.ultraTabPageControl17.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer7)).BeginInit();
            this.splitContainer7.Panel1.SuspendLayout();
            this.splitContainer7.Panel2.SuspendLayout();
            this.splitContainer7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.viewGroupsTree1)).BeginInit();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree8)).BeginInit();
            this.panel6.SuspendLayout();
            this.ultraTabPageControl18.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer8)).BeginInit();
            this.splitContainer8.Panel1.SuspendLayout();
            this.splitContainer8.Panel2.SuspendLayout();
            this.splitContainer8.SuspendLayout();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sitesAndEnterpriseServersTree1)).BeginInit();
            this.panel8.SuspendLayout();
            this.ultraTabPageControl19.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer9)).BeginInit();
            this.splitContainer9.Panel1.SuspendLayout();
            this.splitContainer9.Panel2.SuspendLayout();
            this.splitContainer9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.matrixTree1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree9)).BeginInit();
            this.ultraTabPageControl20.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.grpRolesInfo);
            resources.ApplyResources(this.ultraTabPageControl6, "ultraTabPageControl6");
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            // 
            // grpRolesInfo
            // 
            this.grpRolesInfo.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpRolesInfo.Controls.Add(this.tableLayoutPanel1);
            this.grpRolesInfo.Controls.Add(this.txtInfoDescription);
            this.grpRolesInfo.Controls.Add(this.lblInfoDescription);
            this.grpRolesInfo.Controls.Add(this.txtInfoName);
            this.grpRolesInfo.Controls.Add(this.lblInfoName);
            resources.ApplyResources(this.grpRolesInfo, "grpRolesInfo");
            this.grpRolesInfo.Name = "grpRolesInfo";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.cboInfoManagementClientProfile, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblInfoManagementClientProfile, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblInfoDefaultClientProfile, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxEvidenceTimeOption, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.cboInfoDefaultClientProfile, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblInfoDefaultTimeProfile, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.ultraLabelDefaultEvidenceOption, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.cboInfoDefaultTimeProfile, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblSmartClientTimeProfile, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.cboSmartClientTimeProfile, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.chkAllowSmartClientLogOn, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.chkAllowMobileClientLogOn, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.chkAllowWebClientLogOn, 0, 12);
            this.tableLayoutPanel1.Controls.Add(this.chkDualAuthorizationRequired, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.chkShowReservedPtzAsAnonymous, 0, 14);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // cboInfoManagementClientProfile
            // 
            resources.ApplyResources(this.cboInfoManagementClientProfile, "cboInfoManagementClientProfile");
            this.cboInfoManagementClientProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInfoManagementClientProfile.FormattingEnabled = true;
            this.cboInfoManagementClientProfile.Name = "cboInfoManagementClientProfile";
            this.cboInfoManagementClientProfile.SelectedIndexChanged += new System.EventHandler(this.cboInfoManagementClientProfile_SelectedIndexChanged);
            // 
            // lblInfoManagementClientProfile
            // 
            resources.ApplyResources(this.lblInfoManagementClientProfile, "lblInfoManagementClientProfile");
            this.lblInfoManagementClientProfile.Name = "lblInfoManagementClientProfile";
            // 
            // lblInfoDefaultClientProfile
            // 
            resources.ApplyResources(this.lblInfoDefaultClientProfile, "lblInfoDefaultClientProfile");
            this.lblInfoDefaultClientProfile.Name = "lblInfoDefaultClientProfile";
            // 
            // comboBoxEvidenceTimeOption
            // 
            resources.ApplyResources(this.comboBoxEvidenceTimeOption, "comboBoxEvidenceTimeOption");
            this.comboBoxEvidenceTimeOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEvidenceTimeOption.FormattingEnabled = true;
            this.comboBoxEvidenceTimeOption.Name = "comboBoxEvidenceTimeOption";
            this.comboBoxEvidenceTimeOption.SelectedIndexChanged += new System.EventHandler(this.comboBoxEvidenceTimeOption_SelectedIndexChanged);
            // 
            // cboInfoDefaultClientProfile
            // 
            resources.ApplyResources(this.cboInfoDefaultClientProfile, "cboInfoDefaultClientProfile");
            this.cboInfoDefaultClientProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInfoDefaultClientProfile.FormattingEnabled = true;
            this.cboInfoDefaultClientProfile.Name = "cboInfoDefaultClientProfile";
            this.cboInfoDefaultClientProfile.SelectedIndexChanged += new System.EventHandler(this.cboInfoDefaultClientProfile_SelectedIndexChanged);
            // 
            // lblInfoDefaultTimeProfile
            // 
            resources.ApplyResources(this.lblInfoDefaultTimeProfile, "lblInfoDefaultTimeProfile");
            this.lblInfoDefaultTimeProfile.Name = "lblInfoDefaultTimeProfile";
            // 
            // ultraLabelDefaultEvidenceOption
            // 
            resources.ApplyResources(this.ultraLabelDefaultEvidenceOption, "ultraLabelDefaultEvidenceOption");
            this.ultraLabelDefaultEvidenceOption.Name = "ultraLabelDefaultEvidenceOption";
            // 
            // cboInfoDefaultTimeProfile
            // 
            resources.ApplyResources(this.cboInfoDefaultTimeProfile, "cboInfoDefaultTimeProfile");
            this.cboInfoDefaultTimeProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInfoDefaultTimeProfile.FormattingEnabled = true;
            this.cboInfoDefaultTimeProfile.Name = "cboInfoDefaultTimeProfile";
            this.cboInfoDefaultTimeProfile.SelectedIndexChanged += new System.EventHandler(this.cboInfoDefaultTimeProfile_SelectedIndexChanged);
            // 
            // lblSmartClientTimeProfile
            // 
            resources.ApplyResources(this.lblSmartClientTimeProfile, "lblSmartClientTimeProfile");
            this.lblSmartClientTimeProfile.Name = "lblSmartClientTimeProfile";
            // 
            // cboSmartClientTimeProfile
            // 
            resources.ApplyResources(this.cboSmartClientTimeProfile, "cboSmartClientTimeProfile");
            this.cboSmartClientTimeProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSmartClientTimeProfile.FormattingEnabled = true;
            this.cboSmartClientTimeProfile.Name = "cboSmartClientTimeProfile";
            this.cboSmartClientTimeProfile.SelectedIndexChanged += new System.EventHandler(this.OnSelectSmartClientTimeProfile);
            // 
            // chkAllowSmartClientLogOn
            // 
            resources.ApplyResources(this.chkAllowSmartClientLogOn, "chkAllowSmartClientLogOn");
            this.chkAllowSmartClientLogOn.Name = "chkAllowSmartClientLogOn";
            this.chkAllowSmartClientLogOn.UseVisualStyleBackColor = true;
            this.chkAllowSmartClientLogOn.CheckedChanged += new System.EventHandler(this.chkAllowSmartClientLogOn_CheckedChanged);
            // 
            // chkAllowMobileClientLogOn
            // 
            resources.ApplyResources(this.chkAllowMobileClientLogOn, "chkAllowMobileClientLogOn");
            this.chkAllowMobileClientLogOn.Name = "chkAllowMobileClientLogOn";
            this.chkAllowMobileClientLogOn.UseVisualStyleBackColor = false;
            this.chkAllowMobileClientLogOn.CheckedChanged += new System.EventHandler(this.chkAllowMobileClientLogOn_CheckedChanged);
            // 
            // chkAllowWebClientLogOn
            // 
            resources.ApplyResources(this.chkAllowWebClientLogOn, "chkAllowWebClientLogOn");
            this.chkAllowWebClientLogOn.Name = "chkAllowWebClientLogOn";
            this.chkAllowWebClientLogOn.UseVisualStyleBackColor = false;
            this.chkAllowWebClientLogOn.CheckedChanged += new System.EventHandler(this.chkAllowWebClientLogOn_CheckedChanged);
            // 
            // chkDualAuthorizationRequired
            // 
            resources.ApplyResources(this.chkDualAuthorizationRequired, "chkDualAuthorizationRequired");
            this.chkDualAuthorizationRequired.Name = "chkDualAuthorizationRequired";
            this.chkDualAuthorizationRequired.UseVisualStyleBackColor = true;
            this.chkDualAuthorizationRequired.CheckedChanged += new System.EventHandler(this.chkDualAuthorizationRequired_CheckedChanged);
            // 
            // chkShowReservedPtzAsAnonymous
            // 
            resources.ApplyResources(this.chkShowReservedPtzAsAnonymous, "chkShowReservedPtzAsAnonymous");
            this.chkShowReservedPtzAsAnonymous.Name = "chkShowReservedPtzAsAnonymous";
            this.chkShowReservedPtzAsAnonymous.UseVisualStyleBackColor = true;
            this.chkShowReservedPtzAsAnonymous.CheckedChanged += new System.EventHandler(this.chkShowReservedPtzAsAnonymous_CheckedChanged);
            // 
            // txtInfoDescription
            // 
            resources.ApplyResources(this.txtInfoDescription, "txtInfoDescription");
            this.txtInfoDescription.Name = "txtInfoDescription";
            this.txtInfoDescription.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfoDescription.ValueChanged += new System.EventHandler(this.txtInfoDescription_ValueChanged);
            // 
            // lblInfoDescription
            // 
            resources.ApplyResources(this.lblInfoDescription, "lblInfoDescription");
            this.lblInfoDescription.Name = "lblInfoDescription";
            // 
            // txtInfoName
            // 
            resources.ApplyResources(this.txtInfoName, "txtInfoName");
            this.txtInfoName.MaxLength = 256;
            this.txtInfoName.Name = "txtInfoName";
            this.txtInfoName.ValueChanged += new System.EventHandler(this.txtInfoName_ValueChanged);
            // 
            // lblInfoName
            // 
            resources.ApplyResources(this.lblInfoName, "lblInfoName");
            this.lblInfoName.Name = "lblInfoName";
            // 
            // TabPageControlUserGroup
            // 
            resources.ApplyResources(this.TabPageControlUserGroup, "TabPageControlUserGroup");
            this.TabPageControlUserGroup.Controls.Add(this.cmdAdd);
            this.TabPageControlUserGroup.Controls.Add(this.listUserGroups);
            this.TabPageControlUserGroup.Controls.Add(this.cmdRemove);
            this.TabPageControlUserGroup.Name = "TabPageControlUserGroup";
            // 
            // cmdAdd
            // 
            this.cmdAdd.AlwaysDropDown = true;
            resources.ApplyResources(this.cmdAdd, "cmdAdd");
            this.cmdAdd.ContextMenuStrip = this.SplitButtonDropDown;
            this.cmdAdd.Name = "cmdAdd";
            // 
            // SplitButtonDropDown
            // 
            this.SplitButtonDropDown.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.SplitButtonDropDown.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.windowsUserItem,
            this.basicUserItem});
            this.SplitButtonDropDown.Name = "SplitButtonContextMenuStrip";
            resources.ApplyResources(this.SplitButtonDropDown, "SplitButtonDropDown");
            this.SplitButtonDropDown.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.SplitButtonDropDown_ItemClicked);
            // 
            // windowsUserItem
            // 
            this.windowsUserItem.Image = global::VideoOS.Administration.AddIn.Properties.Resources.User_3_16_n_i8;
            this.windowsUserItem.Name = "windowsUserItem";
            resources.ApplyResources(this.windowsUserItem, "windowsUserItem");
            // 
            // basicUserItem
            // 
            this.basicUserItem.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Basic_User;
            this.basicUserItem.Name = "basicUserItem";
            resources.ApplyResources(this.basicUserItem, "basicUserItem");
            // 
            // listUserGroups
            // 
            resources.ApplyResources(this.listUserGroups, "listUserGroups");
            this.listUserGroups.ItemSettings.HideSelection = false;
            this.listUserGroups.MainColumn.ShowSortIndicators = Infragistics.Win.DefaultableBoolean.True;
            this.listUserGroups.MainColumn.Sorting = Infragistics.Win.UltraWinListView.Sorting.Ascending;
            this.listUserGroups.MainColumn.Text = resources.GetString("listUserGroups.MainColumn.Text");
            this.listUserGroups.MainColumn.VisiblePositionInDetailsView = 1;
            this.listUserGroups.MainColumn.Width = 200;
            this.listUserGroups.Name = "listUserGroups";
            ultraListViewSubItemColumn1.Key = "Description";
            resources.ApplyResources(ultraListViewSubItemColumn1, "ultraListViewSubItemColumn1");
            ultraListViewSubItemColumn1.VisiblePositionInDetailsView = 2;
            ultraListViewSubItemColumn1.Width = 400;
            this.listUserGroups.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn1});
            this.listUserGroups.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.listUserGroups.ViewSettingsDetails.ColumnHeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.listUserGroups.ViewSettingsDetails.FullRowSelect = true;
            this.listUserGroups.ItemSelectionChanged += new Infragistics.Win.UltraWinListView.ItemSelectionChangedEventHandler(this.listUserGroups_ItemSelectionChanged);
            this.listUserGroups.LostFocus += new System.EventHandler(this.listUserGroups_LostFocus);
            this.listUserGroups.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listUserGroups_MouseClick);
            // 
            // cmdRemove
            // 
            resources.ApplyResources(this.cmdRemove, "cmdRemove");
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // TabPageExternalIDP
            // 
            resources.ApplyResources(this.TabPageExternalIDP, "TabPageExternalIDP");
            this.TabPageExternalIDP.Controls.Add(this.dtGridViewExternalIdp);
            this.TabPageExternalIDP.Controls.Add(this.externalUsersTitleLabel);
            this.TabPageExternalIDP.Controls.Add(this.btnExternalIdpAdd);
            this.TabPageExternalIDP.Controls.Add(this.btnExternalIdpDelete);
            this.TabPageExternalIDP.Name = "TabPageExternalIDP";
            // 
            // dtGridViewExternalIdp
            // 
            this.dtGridViewExternalIdp.AllowUserToAddRows = false;
            this.dtGridViewExternalIdp.AllowUserToDeleteRows = false;
            this.dtGridViewExternalIdp.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dtGridViewExternalIdp, "dtGridViewExternalIdp");
            this.dtGridViewExternalIdp.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtGridViewExternalIdp.BackgroundColor = System.Drawing.Color.White;
            this.dtGridViewExternalIdp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dtGridViewExternalIdp.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtGridViewExternalIdp.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ProviderIdColumn,
            this.ProviderDisplayNameColumn,
            this.ClaimNameColumn,
            this.ClaimdisplayNameColumn,
            this.ClaimValueColumn});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtGridViewExternalIdp.DefaultCellStyle = dataGridViewCellStyle1;
            this.dtGridViewExternalIdp.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dtGridViewExternalIdp.EnableHeadersVisualStyles = false;
            this.dtGridViewExternalIdp.GridColor = System.Drawing.Color.White;
            this.dtGridViewExternalIdp.Name = "dtGridViewExternalIdp";
            this.dtGridViewExternalIdp.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.InactiveBorder;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtGridViewExternalIdp.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dtGridViewExternalIdp.RowHeadersVisible = false;
            this.dtGridViewExternalIdp.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.White;
            this.dtGridViewExternalIdp.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            this.dtGridViewExternalIdp.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.dtGridViewExternalIdp.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.dtGridViewExternalIdp.RowTemplate.ReadOnly = true;
            this.dtGridViewExternalIdp.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGridViewExternalIdp.TabStop = false;
            // 
            // ProviderIdColumn
            // 
            this.ProviderIdColumn.DataPropertyName = "ProviderIdColumn";
            resources.ApplyResources(this.ProviderIdColumn, "ProviderIdColumn");
            this.ProviderIdColumn.Name = "ProviderIdColumn";
            this.ProviderIdColumn.ReadOnly = true;
            // 
            // ProviderDisplayNameColumn
            // 
            this.ProviderDisplayNameColumn.DataPropertyName = "ProviderDisplayNameColumn";
            resources.ApplyResources(this.ProviderDisplayNameColumn, "ProviderDisplayNameColumn");
            this.ProviderDisplayNameColumn.Name = "ProviderDisplayNameColumn";
            this.ProviderDisplayNameColumn.ReadOnly = true;
            // 
            // ClaimNameColumn
            // 
            this.ClaimNameColumn.DataPropertyName = "ClaimNameColumn";
            resources.ApplyResources(this.ClaimNameColumn, "ClaimNameColumn");
            this.ClaimNameColumn.Name = "ClaimNameColumn";
            this.ClaimNameColumn.ReadOnly = true;
            // 
            // ClaimdisplayNameColumn
            // 
            this.ClaimdisplayNameColumn.DataPropertyName = "ClaimDisplayNameColumn";
            resources.ApplyResources(this.ClaimdisplayNameColumn, "ClaimdisplayNameColumn");
            this.ClaimdisplayNameColumn.Name = "ClaimdisplayNameColumn";
            this.ClaimdisplayNameColumn.ReadOnly = true;
            // 
            // ClaimValueColumn
            // 
            this.ClaimValueColumn.DataPropertyName = "ClaimValueColumn";
            resources.ApplyResources(this.ClaimValueColumn, "ClaimValueColumn");
            this.ClaimValueColumn.Name = "ClaimValueColumn";
            this.ClaimValueColumn.ReadOnly = true;
            // 
            // externalUsersTitleLabel
            // 
            resources.ApplyResources(this.externalUsersTitleLabel, "externalUsersTitleLabel");
            this.externalUsersTitleLabel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.externalUsersTitleLabel.Name = "externalUsersTitleLabel";
            // 
            // btnExternalIdpAdd
            // 
            resources.ApplyResources(this.btnExternalIdpAdd, "btnExternalIdpAdd");
            this.btnExternalIdpAdd.Name = "btnExternalIdpAdd";
            this.btnExternalIdpAdd.Click += new System.EventHandler(this.cmdAddExternal_Click);
            // 
            // btnExternalIdpDelete
            // 
            resources.ApplyResources(this.btnExternalIdpDelete, "btnExternalIdpDelete");
            this.btnExternalIdpDelete.Name = "btnExternalIdpDelete";
            this.btnExternalIdpDelete.Click += new System.EventHandler(this.cmdDeleteExternal_Click);
            // 
            // ultraTabPageControl22
            // 
            this.ultraTabPageControl22.Controls.Add(this.permissionElementHost);
            resources.ApplyResources(this.ultraTabPageControl22, "ultraTabPageControl22");
            this.ultraTabPageControl22.Name = "ultraTabPageControl22";
            // 
            // permissionElementHost
            // 
            resources.ApplyResources(this.permissionElementHost, "permissionElementHost");
            this.permissionElementHost.Name = "permissionElementHost";
            this.permissionElementHost.Child = this.permissionControl;
            // 
            // TabPageControlDevices
            // 
            this.TabPageControlDevices.Controls.Add(this.splitContainerDevice);
            resources.ApplyResources(this.TabPageControlDevices, "TabPageControlDevices");
            this.TabPageControlDevices.Name = "TabPageControlDevices";
            // 
            // splitContainerDevice
            // 
            resources.ApplyResources(this.splitContainerDevice, "splitContainerDevice");
            this.splitContainerDevice.Name = "splitContainerDevice";
            // 
            // splitContainerDevice.Panel1
            // 
            this.splitContainerDevice.Panel1.Controls.Add(this.treeDevices);
            this.splitContainerDevice.Panel1.Controls.Add(this.lblDevices);
            // 
            // splitContainerDevice.Panel2
            // 
            this.splitContainerDevice.Panel2.Controls.Add(this.treeDeviceSettings);
            this.splitContainerDevice.Panel2.Controls.Add(this.lblDeviceSettings);
            this.splitContainerDevice.Panel2.Controls.Add(this.lblNoDevicesInGroup);
            this.splitContainerDevice.Panel2.Controls.Add(this.lblNoDeviceOrGroupSelected);
            // 
            // treeDevices
            // 
            resources.ApplyResources(this.treeDevices, "treeDevices");
            this.treeDevices.HideSelection = false;
            this.treeDevices.Name = "treeDevices";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            _override1.SelectedNodeAppearance = appearance1;
            _override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override1.SortComparer = treeSortComparer1;
            this.treeDevices.Override = _override1;
            this.treeDevices.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeDevices.SettingsKey = "UserControlRoles.treeDevices";
            this.treeDevices.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeDevices_AfterSelect);
            // 
            // lblDevices
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            appearance2.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "";
            this.lblDevices.Appearance = appearance2;
            resources.ApplyResources(this.lblDevices, "lblDevices");
            this.lblDevices.Name = "lblDevices";
            // 
            // treeDeviceSettings
            // 
            resources.ApplyResources(this.treeDeviceSettings, "treeDeviceSettings");
            this.treeDeviceSettings.Name = "treeDeviceSettings";
            _override2.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            _override2.Sort = Infragistics.Win.UltraWinTree.SortType.DisplayOrder;
            this.treeDeviceSettings.Override = _override2;
            this.treeDeviceSettings.SettingsKey = "UserControlRoles.treeDeviceSettings";
            this.treeDeviceSettings.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceSettings_AfterActivate);
            this.treeDeviceSettings.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceSettings_AfterCheck);
            this.treeDeviceSettings.AfterLabelEdit += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceSettings_AfterLabelEdit);
            this.treeDeviceSettings.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.treeDeviceSettings_BeforeCheck);
            // 
            // lblDeviceSettings
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            appearance3.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "";
            this.lblDeviceSettings.Appearance = appearance3;
            resources.ApplyResources(this.lblDeviceSettings, "lblDeviceSettings");
            this.lblDeviceSettings.Name = "lblDeviceSettings";
            // 
            // lblNoDevicesInGroup
            // 
            this.lblNoDevicesInGroup.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.lblNoDevicesInGroup, "lblNoDevicesInGroup");
            this.lblNoDevicesInGroup.Name = "lblNoDevicesInGroup";
            // 
            // lblNoDeviceOrGroupSelected
            // 
            this.lblNoDeviceOrGroupSelected.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.lblNoDeviceOrGroupSelected, "lblNoDeviceOrGroupSelected");
            this.lblNoDeviceOrGroupSelected.Name = "lblNoDeviceOrGroupSelected";
            // 
            // TabPageControlPtz
            // 
            this.TabPageControlPtz.Controls.Add(this.splitContainerPtz);
            resources.ApplyResources(this.TabPageControlPtz, "TabPageControlPtz");
            this.TabPageControlPtz.Name = "TabPageControlPtz";
            // 
            // splitContainerPtz
            // 
            resources.ApplyResources(this.splitContainerPtz, "splitContainerPtz");
            this.splitContainerPtz.Name = "splitContainerPtz";
            // 
            // splitContainerPtz.Panel1
            // 
            this.splitContainerPtz.Panel1.Controls.Add(this.treeDevicesPtz);
            // 
            // splitContainerPtz.Panel2
            // 
            this.splitContainerPtz.Panel2.Controls.Add(this.treeDevicePtzSettings);
            // 
            // treeDevicesPtz
            // 
            resources.ApplyResources(this.treeDevicesPtz, "treeDevicesPtz");
            this.treeDevicesPtz.HideSelection = false;
            this.treeDevicesPtz.Name = "treeDevicesPtz";
            appearance4.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance4.ForeColor = System.Drawing.SystemColors.WindowText;
            _override3.SelectedNodeAppearance = appearance4;
            _override3.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override3.SortComparer = treeSortComparer2;
            this.treeDevicesPtz.Override = _override3;
            this.treeDevicesPtz.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeDevicesPtz.SettingsKey = "UserControlRoles.treeDevicesPtz";
            this.treeDevicesPtz.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeDevicesPtz_AfterSelect);
            // 
            // treeDevicePtzSettings
            // 
            resources.ApplyResources(this.treeDevicePtzSettings, "treeDevicePtzSettings");
            this.treeDevicePtzSettings.Name = "treeDevicePtzSettings";
            _override4.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            _override4.Sort = Infragistics.Win.UltraWinTree.SortType.DisplayOrder;
            this.treeDevicePtzSettings.Override = _override4;
            this.treeDevicePtzSettings.SettingsKey = "UserControlRoles.treeDevicePtzSettings";
            this.treeDevicePtzSettings.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDevicePtzSettings_AfterActivate);
            this.treeDevicePtzSettings.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDevicePtzSettings_AfterCheck);
            this.treeDevicePtzSettings.AfterLabelEdit += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDevicePtzSettings_AfterLabelEdit);
            this.treeDevicePtzSettings.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.treeDevicePtzSettings_BeforeCheck);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.talkSplitContainer);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // talkSplitContainer
            // 
            resources.ApplyResources(this.talkSplitContainer, "talkSplitContainer");
            this.talkSplitContainer.Name = "talkSplitContainer";
            // 
            // talkSplitContainer.Panel1
            // 
            this.talkSplitContainer.Panel1.Controls.Add(this.treeDevicesSpeak);
            // 
            // talkSplitContainer.Panel2
            // 
            this.talkSplitContainer.Panel2.Controls.Add(this.treeDeviceSpeakSettings);
            // 
            // treeDevicesSpeak
            // 
            resources.ApplyResources(this.treeDevicesSpeak, "treeDevicesSpeak");
            this.treeDevicesSpeak.HideSelection = false;
            this.treeDevicesSpeak.Name = "treeDevicesSpeak";
            appearance5.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance5.ForeColor = System.Drawing.SystemColors.WindowText;
            _override5.SelectedNodeAppearance = appearance5;
            _override5.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override5.SortComparer = treeSortComparer3;
            this.treeDevicesSpeak.Override = _override5;
            this.treeDevicesSpeak.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeDevicesSpeak.SettingsKey = "UserControlRoles.treeDevicesPtz";
            this.treeDevicesSpeak.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeDevicesSpeak_AfterSelect);
            // 
            // treeDeviceSpeakSettings
            // 
            resources.ApplyResources(this.treeDeviceSpeakSettings, "treeDeviceSpeakSettings");
            this.treeDeviceSpeakSettings.Name = "treeDeviceSpeakSettings";
            _override6.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            _override6.Sort = Infragistics.Win.UltraWinTree.SortType.DisplayOrder;
            this.treeDeviceSpeakSettings.Override = _override6;
            this.treeDeviceSpeakSettings.SettingsKey = "UserControlRoles.treeDeviceSpeakSettings";
            this.treeDeviceSpeakSettings.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceSpeakSettings_AfterActivate);
            this.treeDeviceSpeakSettings.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceSpeakSettings_AfterCheck);
            this.treeDeviceSpeakSettings.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.treeDeviceSpeakSettings_BeforeCheck);
            // 
            // TabPageControlEdge
            // 
            this.TabPageControlEdge.Controls.Add(this.splitContainerEdge);
            resources.ApplyResources(this.TabPageControlEdge, "TabPageControlEdge");
            this.TabPageControlEdge.Name = "TabPageControlEdge";
            // 
            // splitContainerEdge
            // 
            resources.ApplyResources(this.splitContainerEdge, "splitContainerEdge");
            this.splitContainerEdge.Name = "splitContainerEdge";
            // 
            // splitContainerEdge.Panel1
            // 
            this.splitContainerEdge.Panel1.Controls.Add(this.treeDevicesEdge);
            this.splitContainerEdge.Panel1.Controls.Add(this.lblDevicesEdge);
            // 
            // splitContainerEdge.Panel2
            // 
            this.splitContainerEdge.Panel2.Controls.Add(this.treeDeviceEdgeSettings);
            this.splitContainerEdge.Panel2.Controls.Add(this.lblDeviceSettingsEdge);
            // 
            // treeDevicesEdge
            // 
            resources.ApplyResources(this.treeDevicesEdge, "treeDevicesEdge");
            this.treeDevicesEdge.HideSelection = false;
            this.treeDevicesEdge.Name = "treeDevicesEdge";
            appearance6.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance6.ForeColor = System.Drawing.SystemColors.WindowText;
            _override7.SelectedNodeAppearance = appearance6;
            _override7.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override7.SortComparer = treeSortComparer4;
            this.treeDevicesEdge.Override = _override7;
            this.treeDevicesEdge.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeDevicesEdge.SettingsKey = "UserControlRoles.treeDevices";
            this.treeDevicesEdge.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeDevicesEdge_AfterSelect);
            // 
            // lblDevicesEdge
            // 
            appearance7.BackColor = System.Drawing.Color.Transparent;
            appearance7.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance7, "appearance7");
            appearance7.ForceApplyResources = "";
            this.lblDevicesEdge.Appearance = appearance7;
            resources.ApplyResources(this.lblDevicesEdge, "lblDevicesEdge");
            this.lblDevicesEdge.Name = "lblDevicesEdge";
            // 
            // treeDeviceEdgeSettings
            // 
            resources.ApplyResources(this.treeDeviceEdgeSettings, "treeDeviceEdgeSettings");
            this.treeDeviceEdgeSettings.Name = "treeDeviceEdgeSettings";
            _override8.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            _override8.Sort = Infragistics.Win.UltraWinTree.SortType.DisplayOrder;
            this.treeDeviceEdgeSettings.Override = _override8;
            this.treeDeviceEdgeSettings.SettingsKey = "UserControlRoles.treeDeviceSettings";
            this.treeDeviceEdgeSettings.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceEdgeSettings_AfterActivate);
            this.treeDeviceEdgeSettings.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceEdgeSettings_AfterCheck);
            this.treeDeviceEdgeSettings.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.treeDeviceEdgeSettings_BeforeCheck);
            // 
            // lblDeviceSettingsEdge
            // 
            appearance8.BackColor = System.Drawing.Color.Transparent;
            appearance8.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.ForceApplyResources = "";
            this.lblDeviceSettingsEdge.Appearance = appearance8;
            resources.ApplyResources(this.lblDeviceSettingsEdge, "lblDeviceSettingsEdge");
            this.lblDeviceSettingsEdge.Name = "lblDeviceSettingsEdge";
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.splitContainerVideoWall);
            resources.ApplyResources(this.ultraTabPageControl4, "ultraTabPageControl4");
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            // 
            // splitContainerVideoWall
            // 
            resources.ApplyResources(this.splitContainerVideoWall, "splitContainerVideoWall");
            this.splitContainerVideoWall.Name = "splitContainerVideoWall";
            // 
            // splitContainerVideoWall.Panel1
            // 
            this.splitContainerVideoWall.Panel1.Controls.Add(this.treeVideoWalls);
            this.splitContainerVideoWall.Panel1.Controls.Add(this.lblVideoWalls);
            // 
            // splitContainerVideoWall.Panel2
            // 
            this.splitContainerVideoWall.Panel2.Controls.Add(this.treeVideoWallSettings);
            this.splitContainerVideoWall.Panel2.Controls.Add(this.lblVideoWallSettings);
            // 
            // treeVideoWalls
            // 
            resources.ApplyResources(this.treeVideoWalls, "treeVideoWalls");
            this.treeVideoWalls.HideSelection = false;
            this.treeVideoWalls.Name = "treeVideoWalls";
            _override9.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override9.SortComparer = treeSortComparer5;
            this.treeVideoWalls.Override = _override9;
            this.treeVideoWalls.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeVideoWalls.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeVideoWalls_AfterSelect);
            // 
            // lblVideoWalls
            // 
            appearance9.BackColor = System.Drawing.Color.Transparent;
            appearance9.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance9, "appearance9");
            appearance9.ForceApplyResources = "";
            this.lblVideoWalls.Appearance = appearance9;
            resources.ApplyResources(this.lblVideoWalls, "lblVideoWalls");
            this.lblVideoWalls.Name = "lblVideoWalls";
            // 
            // treeVideoWallSettings
            // 
            resources.ApplyResources(this.treeVideoWallSettings, "treeVideoWallSettings");
            this.treeVideoWallSettings.Name = "treeVideoWallSettings";
            this.treeVideoWallSettings.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeVideoWallSettings_AfterActivate);
            this.treeVideoWallSettings.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeVideoWallSettings_AfterCheck);
            // 
            // lblVideoWallSettings
            // 
            appearance10.BackColor = System.Drawing.Color.Transparent;
            appearance10.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance10, "appearance10");
            appearance10.ForceApplyResources = "";
            this.lblVideoWallSettings.Appearance = appearance10;
            resources.ApplyResources(this.lblVideoWallSettings, "lblVideoWallSettings");
            this.lblVideoWallSettings.Name = "lblVideoWallSettings";
            // 
            // ultraTabPageControl7
            // 
            this.ultraTabPageControl7.Controls.Add(this.lblClientSettings);
            this.ultraTabPageControl7.Controls.Add(this.chkSetup);
            this.ultraTabPageControl7.Controls.Add(this.chkBrowse);
            this.ultraTabPageControl7.Controls.Add(this.chkLive);
            resources.ApplyResources(this.ultraTabPageControl7, "ultraTabPageControl7");
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            // 
            // lblClientSettings
            // 
            appearance11.BackColor = System.Drawing.SystemColors.Control;
            appearance11.BackColor2 = System.Drawing.SystemColors.Control;
            resources.ApplyResources(appearance11, "appearance11");
            appearance11.ForceApplyResources = "";
            this.lblClientSettings.Appearance = appearance11;
            resources.ApplyResources(this.lblClientSettings, "lblClientSettings");
            this.lblClientSettings.Name = "lblClientSettings";
            // 
            // chkSetup
            // 
            resources.ApplyResources(this.chkSetup, "chkSetup");
            this.chkSetup.BackColor = System.Drawing.Color.Transparent;
            this.chkSetup.Name = "chkSetup";
            this.chkSetup.UseVisualStyleBackColor = false;
            this.chkSetup.CheckedChanged += new System.EventHandler(this.chkSetup_CheckedChanged);
            // 
            // chkBrowse
            // 
            resources.ApplyResources(this.chkBrowse, "chkBrowse");
            this.chkBrowse.BackColor = System.Drawing.Color.Transparent;
            this.chkBrowse.Name = "chkBrowse";
            this.chkBrowse.UseVisualStyleBackColor = false;
            this.chkBrowse.CheckedChanged += new System.EventHandler(this.chkBrowse_CheckedChanged);
            // 
            // chkLive
            // 
            resources.ApplyResources(this.chkLive, "chkLive");
            this.chkLive.BackColor = System.Drawing.Color.Transparent;
            this.chkLive.Name = "chkLive";
            this.chkLive.UseVisualStyleBackColor = false;
            this.chkLive.CheckedChanged += new System.EventHandler(this.chkLive_CheckedChanged);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.splitContainerUserDefinedEvents);
            resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // splitContainerUserDefinedEvents
            // 
            resources.ApplyResources(this.splitContainerUserDefinedEvents, "splitContainerUserDefinedEvents");
            this.splitContainerUserDefinedEvents.Name = "splitContainerUserDefinedEvents";
            // 
            // splitContainerUserDefinedEvents.Panel1
            // 
            this.splitContainerUserDefinedEvents.Panel1.Controls.Add(this.treeUserDefinedEvents);
            this.splitContainerUserDefinedEvents.Panel1.Controls.Add(this.lblUserDefinedEvent);
            // 
            // splitContainerUserDefinedEvents.Panel2
            // 
            this.splitContainerUserDefinedEvents.Panel2.Controls.Add(this.treeUserDefinedEventPermissions);
            this.splitContainerUserDefinedEvents.Panel2.Controls.Add(this.lblUserDefinedEventPermissions);
            // 
            // treeUserDefinedEvents
            // 
            resources.ApplyResources(this.treeUserDefinedEvents, "treeUserDefinedEvents");
            this.treeUserDefinedEvents.Name = "treeUserDefinedEvents";
            _override10.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override10.SortComparer = treeSortComparer6;
            this.treeUserDefinedEvents.Override = _override10;
            this.treeUserDefinedEvents.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeUserDefinedEvents.ShowGenericEvents = false;
            this.treeUserDefinedEvents.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeUserDefinedEvents_AfterSelect);
            // 
            // lblUserDefinedEvent
            // 
            appearance12.BackColor = System.Drawing.Color.Transparent;
            appearance12.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance12, "appearance12");
            appearance12.ForceApplyResources = "";
            this.lblUserDefinedEvent.Appearance = appearance12;
            resources.ApplyResources(this.lblUserDefinedEvent, "lblUserDefinedEvent");
            this.lblUserDefinedEvent.Name = "lblUserDefinedEvent";
            // 
            // treeUserDefinedEventPermissions
            // 
            resources.ApplyResources(this.treeUserDefinedEventPermissions, "treeUserDefinedEventPermissions");
            this.treeUserDefinedEventPermissions.HideSelection = false;
            this.treeUserDefinedEventPermissions.Name = "treeUserDefinedEventPermissions";
            this.treeUserDefinedEventPermissions.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeUserDefinedEventPermissions_AfterActivate);
            this.treeUserDefinedEventPermissions.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeUserDefinedEventPermissions_AfterCheck);
            // 
            // lblUserDefinedEventPermissions
            // 
            appearance13.BackColor = System.Drawing.Color.Transparent;
            appearance13.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "";
            this.lblUserDefinedEventPermissions.Appearance = appearance13;
            resources.ApplyResources(this.lblUserDefinedEventPermissions, "lblUserDefinedEventPermissions");
            this.lblUserDefinedEventPermissions.Name = "lblUserDefinedEventPermissions";
            // 
            // TabPageControlViewGroup
            // 
            this.TabPageControlViewGroup.Controls.Add(this.splitContainerViewGroup);
            resources.ApplyResources(this.TabPageControlViewGroup, "TabPageControlViewGroup");
            this.TabPageControlViewGroup.Name = "TabPageControlViewGroup";
            // 
            // splitContainerViewGroup
            // 
            resources.ApplyResources(this.splitContainerViewGroup, "splitContainerViewGroup");
            this.splitContainerViewGroup.Name = "splitContainerViewGroup";
            // 
            // splitContainerViewGroup.Panel1
            // 
            this.splitContainerViewGroup.Panel1.Controls.Add(this.treeViewGroups);
            this.splitContainerViewGroup.Panel1.Controls.Add(this.panel3);
            // 
            // splitContainerViewGroup.Panel2
            // 
            this.splitContainerViewGroup.Panel2.Controls.Add(this.treeViewGroupSettings);
            this.splitContainerViewGroup.Panel2.Controls.Add(this.panel4);
            // 
            // treeViewGroups
            // 
            resources.ApplyResources(this.treeViewGroups, "treeViewGroups");
            this.treeViewGroups.HideSelection = false;
            this.treeViewGroups.Name = "treeViewGroups";
            _override11.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override11.SortComparer = treeSortComparer7;
            this.treeViewGroups.Override = _override11;
            this.treeViewGroups.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeViewGroups.SettingsKey = "UserControlRoles.treeViewGroups";
            this.treeViewGroups.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeViewGroups_AfterSelect);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.ultraLabel3);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            resources.ApplyResources(appearance14, "appearance14");
            appearance14.ForceApplyResources = "";
            this.ultraLabel3.Appearance = appearance14;
            this.ultraLabel3.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // treeViewGroupSettings
            // 
            resources.ApplyResources(this.treeViewGroupSettings, "treeViewGroupSettings");
            this.treeViewGroupSettings.Name = "treeViewGroupSettings";
            _override12.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.treeViewGroupSettings.Override = _override12;
            this.treeViewGroupSettings.SettingsKey = "UserControlRoles.treeViewGroupSettings";
            this.treeViewGroupSettings.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeViewGroupSettings_AfterCheck);
            this.treeViewGroupSettings.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.treeViewGroupSettings_BeforeCheck);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.ultraLabel4);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "";
            this.ultraLabel4.Appearance = appearance15;
            this.ultraLabel4.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            this.ultraLabel4.Name = "ultraLabel4";
            // 
            // TabPageControlEnterpriseServers
            // 
            this.TabPageControlEnterpriseServers.Controls.Add(this.treeSitesAndEnterpriseServers);
            this.TabPageControlEnterpriseServers.Controls.Add(this.lblSitesTop);
            resources.ApplyResources(this.TabPageControlEnterpriseServers, "TabPageControlEnterpriseServers");
            this.TabPageControlEnterpriseServers.Name = "TabPageControlEnterpriseServers";
            // 
            // treeSitesAndEnterpriseServers
            // 
            resources.ApplyResources(this.treeSitesAndEnterpriseServers, "treeSitesAndEnterpriseServers");
            this.treeSitesAndEnterpriseServers.HideSelection = false;
            this.treeSitesAndEnterpriseServers.Name = "treeSitesAndEnterpriseServers";
            appearance16.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance16.ForeColor = System.Drawing.SystemColors.WindowText;
            _override13.SelectedNodeAppearance = appearance16;
            _override13.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override13.SortComparer = treeSortComparer8;
            this.treeSitesAndEnterpriseServers.Override = _override13;
            this.treeSitesAndEnterpriseServers.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeSitesAndEnterpriseServers.SettingsKey = "UserControlRoles.treeEnterpriseServers";
            this.treeSitesAndEnterpriseServers.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeSitesAndEnterpriseServers_AfterCheck);
            this.treeSitesAndEnterpriseServers.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeSitesAndEnterpriseServers_AfterSelect);
            // 
            // lblSitesTop
            // 
            resources.ApplyResources(this.lblSitesTop, "lblSitesTop");
            this.lblSitesTop.Name = "lblSitesTop";
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeMatrix);
            this.splitContainer1.Panel1.Controls.Add(this.lblMatrixTop);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.treeMatrixSettings);
            this.splitContainer1.Panel2.Controls.Add(this.lblMatrixMiddle);
            // 
            // treeMatrix
            // 
            resources.ApplyResources(this.treeMatrix, "treeMatrix");
            this.treeMatrix.HideSelection = false;
            this.treeMatrix.Name = "treeMatrix";
            _override14.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override14.SortComparer = treeSortComparer9;
            this.treeMatrix.Override = _override14;
            this.treeMatrix.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeMatrix.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeMatrix_AfterSelect);
            // 
            // lblMatrixTop
            // 
            resources.ApplyResources(appearance17, "appearance17");
            appearance17.ForceApplyResources = "";
            this.lblMatrixTop.Appearance = appearance17;
            resources.ApplyResources(this.lblMatrixTop, "lblMatrixTop");
            this.lblMatrixTop.Name = "lblMatrixTop";
            // 
            // treeMatrixSettings
            // 
            resources.ApplyResources(this.treeMatrixSettings, "treeMatrixSettings");
            this.treeMatrixSettings.Name = "treeMatrixSettings";
            _override15.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.treeMatrixSettings.Override = _override15;
            this.treeMatrixSettings.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeMatrixSettings_AfterCheck);
            this.treeMatrixSettings.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.treeMatrixSettings_BeforeCheck);
            // 
            // lblMatrixMiddle
            // 
            resources.ApplyResources(appearance18, "appearance18");
            appearance18.ForceApplyResources = "";
            this.lblMatrixMiddle.Appearance = appearance18;
            resources.ApplyResources(this.lblMatrixMiddle, "lblMatrixMiddle");
            this.lblMatrixMiddle.Name = "lblMatrixMiddle";
            // 
            // ultraTabPageControlDRARIVELAlarm
            // 
            this.ultraTabPageControlDRARIVELAlarm.Controls.Add(this.userControlPlatformSecuritySetupDRARIVELAlarm);
            resources.ApplyResources(this.ultraTabPageControlDRARIVELAlarm, "ultraTabPageControlDRARIVELAlarm");
            this.ultraTabPageControlDRARIVELAlarm.Name = "ultraTabPageControlDRARIVELAlarm";
            // 
            // userControlPlatformSecuritySetupDRARIVELAlarm
            // 
            this.userControlPlatformSecuritySetupDRARIVELAlarm.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.userControlPlatformSecuritySetupDRARIVELAlarm, "userControlPlatformSecuritySetupDRARIVELAlarm");
            this.userControlPlatformSecuritySetupDRARIVELAlarm.Name = "userControlPlatformSecuritySetupDRARIVELAlarm";
            // 
            // ultraTabPageControl21
            // 
            this.ultraTabPageControl21.Controls.Add(this.userControlPlatformSecuritySetupDRARIVELAccessControl);
            resources.ApplyResources(this.ultraTabPageControl21, "ultraTabPageControl21");
            this.ultraTabPageControl21.Name = "ultraTabPageControl21";
            // 
            // userControlPlatformSecuritySetupDRARIVELAccessControl
            // 
            this.userControlPlatformSecuritySetupDRARIVELAccessControl.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.userControlPlatformSecuritySetupDRARIVELAccessControl, "userControlPlatformSecuritySetupDRARIVELAccessControl");
            this.userControlPlatformSecuritySetupDRARIVELAccessControl.Name = "userControlPlatformSecuritySetupDRARIVELAccessControl";
            // 
            // ultraTabPageControl23
            // 
            this.ultraTabPageControl23.Controls.Add(this.userControlPlatformSecuritySetupMIPLPR);
            resources.ApplyResources(this.ultraTabPageControl23, "ultraTabPageControl23");
            this.ultraTabPageControl23.Name = "ultraTabPageControl23";
            // 
            // userControlPlatformSecuritySetupMIPLPR
            // 
            this.userControlPlatformSecuritySetupMIPLPR.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.userControlPlatformSecuritySetupMIPLPR, "userControlPlatformSecuritySetupMIPLPR");
            this.userControlPlatformSecuritySetupMIPLPR.Name = "userControlPlatformSecuritySetupMIPLPR";
            // 
            // ultraTabPageControl25
            // 
            this.ultraTabPageControl25.Controls.Add(this.userControlPlatformSecuritySetupDRARIVELIncidentManager);
            resources.ApplyResources(this.ultraTabPageControl25, "ultraTabPageControl25");
            this.ultraTabPageControl25.Name = "ultraTabPageControl25";
            // 
            // userControlPlatformSecuritySetupDRARIVELIncidentManager
            // 
            this.userControlPlatformSecuritySetupDRARIVELIncidentManager.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.userControlPlatformSecuritySetupDRARIVELIncidentManager, "userControlPlatformSecuritySetupDRARIVELIncidentManager");
            this.userControlPlatformSecuritySetupDRARIVELIncidentManager.Name = "userControlPlatformSecuritySetupDRARIVELIncidentManager";
            // 
            // ultraTabPageControlHealthcare
            // 
            this.ultraTabPageControlHealthcare.Controls.Add(this.securitySetupHealthCare);
            resources.ApplyResources(this.ultraTabPageControlHealthcare, healthcareTabName);
            this.ultraTabPageControlHealthcare.Name = healthcareTabName;
            // 
            // securitySetupHealthCare
            // 
            this.securitySetupHealthCare.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.securitySetupHealthCare, "securitySetupHealthCare");
            this.securitySetupHealthCare.Name = "securitySetupHealthCare";
            // 
            // userControlPlatformSecuritySetup1
            // 
            this.userControlPlatformSecuritySetup1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.userControlPlatformSecuritySetup1, "userControlPlatformSecuritySetup1");
            this.userControlPlatformSecuritySetup1.Name = "userControlPlatformSecuritySetup1";
            // 
            // GridRoles
            // 
            this.GridRoles.Cursor = System.Windows.Forms.Cursors.Hand;
            this.GridRoles.DataMember = null;
            this.GridRoles.DataSource = this.DataSourceRoles;
            this.GridRoles.DisplayLayout.AddNewBox.Prompt = resources.GetString("GridRoles.DisplayLayout.AddNewBox.Prompt");
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            appearance19.BorderColor = System.Drawing.SystemColors.Window;
            this.GridRoles.DisplayLayout.Appearance = appearance19;
            this.GridRoles.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            _DataSourceRoles_Band_0_Column_0.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            _DataSourceRoles_Band_0_Column_0.Header.VisiblePosition = 0;
            _DataSourceRoles_Band_0_Column_0.Hidden = true;
            _DataSourceRoles_Band_0_Column_0.Width = 38;
            _DataSourceRoles_Band_0_Column_1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            _DataSourceRoles_Band_0_Column_1.Header.VisiblePosition = 1;
            _DataSourceRoles_Band_0_Column_1.Width = 225;
            _DataSourceRoles_Band_0.Columns.AddRange(new object[] {
            _DataSourceRoles_Band_0_Column_0,
            _DataSourceRoles_Band_0_Column_1});
            this.GridRoles.DisplayLayout.BandsSerializer.Add(_DataSourceRoles_Band_0);
            this.GridRoles.DisplayLayout.GroupByBox.Prompt = resources.GetString("GridRoles.DisplayLayout.GroupByBox.Prompt");
            this.GridRoles.DisplayLayout.MaxRowScrollRegions = 1;
            this.GridRoles.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.GridRoles.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.GridRoles.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.GridRoles.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.GridRoles.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.GridRoles.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.GridRoles.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.GridRoles.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.GridRoles.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.GridRoles.DisplayLayout.Override.RowSizingArea = Infragistics.Win.UltraWinGrid.RowSizingArea.EntireRow;
            this.GridRoles.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.GridRoles.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.GridRoles.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.GridRoles.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.GridRoles.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.GridRoles.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.GridRoles.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            resources.ApplyResources(this.GridRoles, "GridRoles");
            this.GridRoles.Name = "GridRoles";
            this.GridRoles.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.GridRoles_InitializeLayout);
            this.GridRoles.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.GridRoles_InitializeRow);
            this.GridRoles.AfterRowActivate += new System.EventHandler(this.GridRoles_AfterRowActivate);
            this.GridRoles.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.GridRoles_AfterSelectChange);
            this.GridRoles.BeforeSelectChange += new Infragistics.Win.UltraWinGrid.BeforeSelectChangeEventHandler(this.GridRoles_BeforeSelectChange);
            this.GridRoles.Enter += new System.EventHandler(this.GridRoles_Enter);
            this.GridRoles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridRoles_KeyUp);
            this.GridRoles.Leave += new System.EventHandler(this.GridRoles_Leave);
            this.GridRoles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridRoles_MouseUp);
            // 
            // DataSourceRoles
            // 
            this.DataSourceRoles.Band.Columns.AddRange(new object[] {
            _DataSourceRoles_Band_0_Column_4,
            _DataSourceRoles_Band_0_Column_5});
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.TabControl.Controls.Add(this.TabPageControlEdge);
            this.TabControl.Controls.Add(this.TabPageControlUserGroup);
            this.TabControl.Controls.Add(this.TabPageControlDevices);
            this.TabControl.Controls.Add(this.TabPageControlPtz);
            this.TabControl.Controls.Add(this.TabPageControlEnterpriseServers);
            this.TabControl.Controls.Add(this.TabPageControlViewGroup);
            this.TabControl.Controls.Add(this.ultraTabPageControl1);
            this.TabControl.Controls.Add(this.ultraTabPageControl2);
            this.TabControl.Controls.Add(this.ultraTabPageControl3);
            this.TabControl.Controls.Add(this.ultraTabPageControl4);
            this.TabControl.Controls.Add(this.ultraTabPageControlDRARIVELAlarm);
            this.TabControl.Controls.Add(this.ultraTabPageControl6);
            this.TabControl.Controls.Add(this.ultraTabPageControl7);
            this.TabControl.Controls.Add(this.ultraTabPageControl21);
            this.TabControl.Controls.Add(this.ultraTabPageControl22);
            this.TabControl.Controls.Add(this.ultraTabPageControl23);
            this.TabControl.Controls.Add(this.TabPageExternalIDP);
            this.TabControl.Controls.Add(this.ultraTabPageControl25);
            this.TabControl.Controls.Add(this.ultraTabPageControlHealthcare);
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.Name = "TabControl";
            this.TabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.TabControl.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;
            _TabControlUserControlAdminRoles_Page_0_Tab_Appearance.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Info_Round_Blue_16_n_i8;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_0_Tab_Appearance.FontData, "appearance20.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_0_Tab_Appearance, "appearance20");
            _TabControlUserControlAdminRoles_Page_0_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_0_Tab.Appearance = _TabControlUserControlAdminRoles_Page_0_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_0_Tab.Key = "Info";
            _TabControlUserControlAdminRoles_Page_0_Tab.TabPage = this.ultraTabPageControl6;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_0_Tab, "ultraTab1");
            _TabControlUserControlAdminRoles_Page_0_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_1_Tab_Appearance.Image = ((object)(resources.GetObject("appearance21.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_1_Tab_Appearance.FontData, "appearance21.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_1_Tab_Appearance, "appearance21");
            _TabControlUserControlAdminRoles_Page_1_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_1_Tab.Appearance = _TabControlUserControlAdminRoles_Page_1_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_1_Tab.Key = "UsersGroups";
            _TabControlUserControlAdminRoles_Page_1_Tab.TabPage = this.TabPageControlUserGroup;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_1_Tab, "ultraTab2");
            _TabControlUserControlAdminRoles_Page_1_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_2_Tab_Appearance.Image = global::VideoOS.Administration.AddIn.Properties.Resources.User_External_SSO_16x16;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_2_Tab_Appearance.FontData, "appearance53.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_2_Tab_Appearance, "appearance53");
            _TabControlUserControlAdminRoles_Page_2_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_2_Tab.Appearance = _TabControlUserControlAdminRoles_Page_2_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_2_Tab.Key = "ExternalIDP";
            _TabControlUserControlAdminRoles_Page_2_Tab.TabPage = this.TabPageExternalIDP;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_2_Tab, "ultraTab3");
            _TabControlUserControlAdminRoles_Page_2_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_3_Tab_Appearance.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Security_lock_16x16;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_3_Tab_Appearance.FontData, "appearance22.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_3_Tab_Appearance, "appearance22");
            _TabControlUserControlAdminRoles_Page_3_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_3_Tab.Appearance = _TabControlUserControlAdminRoles_Page_3_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_3_Tab.Key = "OverallSecurity";
            _TabControlUserControlAdminRoles_Page_3_Tab.TabPage = this.ultraTabPageControl22;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_3_Tab, "ultraTab4");
            _TabControlUserControlAdminRoles_Page_3_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_4_Tab_Appearance.Image = ((object)(resources.GetObject("appearance23.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_4_Tab_Appearance.FontData, "appearance23.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_4_Tab_Appearance, "appearance23");
            _TabControlUserControlAdminRoles_Page_4_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_4_Tab.Appearance = _TabControlUserControlAdminRoles_Page_4_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_4_Tab.Key = "Device";
            _TabControlUserControlAdminRoles_Page_4_Tab.TabPage = this.TabPageControlDevices;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_4_Tab, "ultraTab5");
            _TabControlUserControlAdminRoles_Page_4_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_5_Tab_Appearance.Image = ((object)(resources.GetObject("appearance24.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_5_Tab_Appearance.FontData, "appearance24.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_5_Tab_Appearance, "appearance24");
            _TabControlUserControlAdminRoles_Page_5_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_5_Tab.Appearance = _TabControlUserControlAdminRoles_Page_5_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_5_Tab.Key = "Ptz";
            _TabControlUserControlAdminRoles_Page_5_Tab.TabPage = this.TabPageControlPtz;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_5_Tab, "ultraTab6");
            _TabControlUserControlAdminRoles_Page_5_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_6_Tab_Appearance.Image = ((object)(resources.GetObject("appearance25.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_6_Tab_Appearance.FontData, "appearance25.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_6_Tab_Appearance, "appearance25");
            _TabControlUserControlAdminRoles_Page_6_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_6_Tab.Appearance = _TabControlUserControlAdminRoles_Page_6_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_6_Tab.Key = "Speak";
            _TabControlUserControlAdminRoles_Page_6_Tab.TabPage = this.ultraTabPageControl2;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_6_Tab, "ultraTab7");
            _TabControlUserControlAdminRoles_Page_6_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_7_Tab_Appearance.Image = ((object)(resources.GetObject("appearance26.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_7_Tab_Appearance.FontData, "appearance26.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_7_Tab_Appearance, "appearance26");
            _TabControlUserControlAdminRoles_Page_7_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_7_Tab.Appearance = _TabControlUserControlAdminRoles_Page_7_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_7_Tab.Key = "Edge";
            _TabControlUserControlAdminRoles_Page_7_Tab.TabPage = this.TabPageControlEdge;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_7_Tab, "ultraTab8");
            _TabControlUserControlAdminRoles_Page_7_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_8_Tab_Appearance.Image = ((object)(resources.GetObject("appearance27.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_8_Tab_Appearance.FontData, "appearance27.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_8_Tab_Appearance, "appearance27");
            _TabControlUserControlAdminRoles_Page_8_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_8_Tab.Appearance = _TabControlUserControlAdminRoles_Page_8_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_8_Tab.Key = "VideoWall";
            _TabControlUserControlAdminRoles_Page_8_Tab.TabPage = this.ultraTabPageControl4;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_8_Tab, "ultraTab9");
            _TabControlUserControlAdminRoles_Page_8_Tab.Visible = false;
            _TabControlUserControlAdminRoles_Page_8_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_9_Tab.Key = "Client";
            _TabControlUserControlAdminRoles_Page_9_Tab.TabPage = this.ultraTabPageControl7;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_9_Tab, "ultraTab10");
            _TabControlUserControlAdminRoles_Page_9_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_10_Tab_Appearance.Image = ((object)(resources.GetObject("appearance28.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_10_Tab_Appearance.FontData, "appearance28.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_10_Tab_Appearance, "appearance28");
            _TabControlUserControlAdminRoles_Page_10_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_10_Tab.Appearance = _TabControlUserControlAdminRoles_Page_10_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_10_Tab.Key = "UserDefinedEvents";
            _TabControlUserControlAdminRoles_Page_10_Tab.TabPage = this.ultraTabPageControl3;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_10_Tab, "ultraTab11");
            _TabControlUserControlAdminRoles_Page_10_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_11_Tab_Appearance.Image = ((object)(resources.GetObject("appearance29.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_11_Tab_Appearance.FontData, "appearance29.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_11_Tab_Appearance, "appearance29");
            _TabControlUserControlAdminRoles_Page_11_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_11_Tab.Appearance = _TabControlUserControlAdminRoles_Page_11_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_11_Tab.Key = "ViewGroups";
            _TabControlUserControlAdminRoles_Page_11_Tab.TabPage = this.TabPageControlViewGroup;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_11_Tab, "ultraTab12");
            _TabControlUserControlAdminRoles_Page_11_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_12_Tab_Appearance.Image = ((object)(resources.GetObject("appearance30.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_12_Tab_Appearance.FontData, "appearance30.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_12_Tab_Appearance, "appearance30");
            _TabControlUserControlAdminRoles_Page_12_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_12_Tab.Appearance = _TabControlUserControlAdminRoles_Page_12_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_12_Tab.Key = "EnterpriseServers";
            _TabControlUserControlAdminRoles_Page_12_Tab.TabPage = this.TabPageControlEnterpriseServers;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_12_Tab, "ultraTab13");
            _TabControlUserControlAdminRoles_Page_12_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_13_Tab_Appearance.Image = ((object)(resources.GetObject("appearance31.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_13_Tab_Appearance.FontData, "appearance31.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_13_Tab_Appearance, "appearance31");
            _TabControlUserControlAdminRoles_Page_13_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_13_Tab.Appearance = _TabControlUserControlAdminRoles_Page_13_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_13_Tab.Key = "Matrix";
            _TabControlUserControlAdminRoles_Page_13_Tab.TabPage = this.ultraTabPageControl1;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_13_Tab, "ultraTab14");
            _TabControlUserControlAdminRoles_Page_13_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_14_Tab_Appearance.Image = ((object)(resources.GetObject("appearance32.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_14_Tab_Appearance.FontData, "appearance32.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_14_Tab_Appearance, "appearance32");
            _TabControlUserControlAdminRoles_Page_14_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_14_Tab.Appearance = _TabControlUserControlAdminRoles_Page_14_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_14_Tab.Key = "DRARIVELAlarm";
            _TabControlUserControlAdminRoles_Page_14_Tab.TabPage = this.ultraTabPageControlDRARIVELAlarm;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_14_Tab, "ultraTab15");
            _TabControlUserControlAdminRoles_Page_14_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_15_Tab_Appearance.Image = ((object)(resources.GetObject("appearance33.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_15_Tab_Appearance.FontData, "appearance33.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_15_Tab_Appearance, "appearance33");
            _TabControlUserControlAdminRoles_Page_15_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_15_Tab.Appearance = _TabControlUserControlAdminRoles_Page_15_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_15_Tab.Key = "DRARIVELAccessControl";
            _TabControlUserControlAdminRoles_Page_15_Tab.TabPage = this.ultraTabPageControl21;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_15_Tab, "ultraTab16");
            _TabControlUserControlAdminRoles_Page_15_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_16_Tab_Appearance.Image = ((object)(resources.GetObject("appearance34.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_16_Tab_Appearance.FontData, "appearance34.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_16_Tab_Appearance, "appearance34");
            _TabControlUserControlAdminRoles_Page_16_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_16_Tab.Appearance = _TabControlUserControlAdminRoles_Page_16_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_16_Tab.Key = "MIPLPR";
            _TabControlUserControlAdminRoles_Page_16_Tab.TabPage = this.ultraTabPageControl23;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_16_Tab, "ultraTab17");
            _TabControlUserControlAdminRoles_Page_16_Tab.ForceApplyResources = "";
            _TabControlUserControlAdminRoles_Page_17_Tab_Appearance.Image = ((object)(resources.GetObject("appearance54.Image")));
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_17_Tab_Appearance.FontData, "appearance54.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_17_Tab_Appearance, "appearance54");
            _TabControlUserControlAdminRoles_Page_17_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_17_Tab.Appearance = _TabControlUserControlAdminRoles_Page_17_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_17_Tab.Key = "DRARIVELIncidentManager";
            _TabControlUserControlAdminRoles_Page_17_Tab.TabPage = this.ultraTabPageControl25;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_17_Tab, "ultraTab19");
            _TabControlUserControlAdminRoles_Page_17_Tab.ForceApplyResources = "";
            PluginDefinition pluginDefinition = VideoOS.Platform.EnvironmentManager.Instance.AllPluginDefinitions
                .Find(x => x.Id.Equals(PlatformPluginLoad.HealthcarePluginId));
            _TabControlUserControlAdminRoles_Page_18_Tab_Appearance.Image = pluginDefinition?.Icon;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_18_Tab_Appearance.FontData, "appearanceHealthcare.FontData");
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_18_Tab_Appearance, "appearanceHealthcare");
            _TabControlUserControlAdminRoles_Page_18_Tab_Appearance.ForceApplyResources = "FontData|";
            _TabControlUserControlAdminRoles_Page_18_Tab.Appearance = _TabControlUserControlAdminRoles_Page_18_Tab_Appearance;
            _TabControlUserControlAdminRoles_Page_18_Tab.Key = "DRARIVELHealthcare";
            _TabControlUserControlAdminRoles_Page_18_Tab.TabPage = this.ultraTabPageControlHealthcare;
            resources.ApplyResources(_TabControlUserControlAdminRoles_Page_18_Tab, "ultraTab20");
            _TabControlUserControlAdminRoles_Page_18_Tab.ForceApplyResources = "";
            this.TabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            _TabControlUserControlAdminRoles_Page_0_Tab,
            _TabControlUserControlAdminRoles_Page_1_Tab,
            _TabControlUserControlAdminRoles_Page_2_Tab,
            _TabControlUserControlAdminRoles_Page_3_Tab,
            _TabControlUserControlAdminRoles_Page_4_Tab,
            _TabControlUserControlAdminRoles_Page_5_Tab,
            _TabControlUserControlAdminRoles_Page_6_Tab,
            _TabControlUserControlAdminRoles_Page_7_Tab,
            _TabControlUserControlAdminRoles_Page_8_Tab,
            _TabControlUserControlAdminRoles_Page_9_Tab,
            _TabControlUserControlAdminRoles_Page_10_Tab,
            _TabControlUserControlAdminRoles_Page_11_Tab,
            _TabControlUserControlAdminRoles_Page_12_Tab,
            _TabControlUserControlAdminRoles_Page_13_Tab,
            _TabControlUserControlAdminRoles_Page_14_Tab,
            _TabControlUserControlAdminRoles_Page_15_Tab,
            _TabControlUserControlAdminRoles_Page_16_Tab,
            _TabControlUserControlAdminRoles_Page_17_Tab,
            _TabControlUserControlAdminRoles_Page_18_Tab});
            this.TabControl.ActiveTabChanging += new Infragistics.Win.UltraWinTabControl.ActiveTabChangingEventHandler(this.TabControl_ActiveTabChanging);
            this.TabControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.TabControl_SelectedTabChanged);
            this.TabControl.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.TabControl_HelpRequested);
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // DockManager
            // 
            _UnpinnedTabAreaLeft_Pane.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            _UnpinnedTabAreaLeft_Pane.DockedBefore = new System.Guid("8890cd8c-e444-4d05-a9a9-7f902c2c6df9");
            _DockableControlPaneUserIit.Control = this.GridRoles;
            _DockableControlPaneUserIit.OriginalControlBounds = new System.Drawing.Rectangle(16, 24, 240, 288);
            _DockableControlPaneUserIit.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            _DockableControlPaneUserIit.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(_DockableControlPaneUserIit, "dockableControlPane1");
            _UnpinnedTabAreaLeft_Pane.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            _DockableControlPaneUserIit});
            _UnpinnedTabAreaLeft_Pane.Size = new System.Drawing.Size(227, 596);
            _UnpinnedTabAreaRight_Pane.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            _DockableControlPaneMainCanvas.Control = this.TabControl;
            _DockableControlPaneMainCanvas.FlyoutSize = new System.Drawing.Size(779, -1);
            _DockableControlPaneMainCanvas.OriginalControlBounds = new System.Drawing.Rectangle(112, 112, 200, 100);
            _DockableControlPaneMainCanvas.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            _DockableControlPaneMainCanvas.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(_DockableControlPaneMainCanvas, "dockableControlPane2");
            _UnpinnedTabAreaRight_Pane.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            _DockableControlPaneMainCanvas});
            _UnpinnedTabAreaRight_Pane.Size = new System.Drawing.Size(801, 596);
            _UnpinnedTabAreaRight_Pane.UnfilledSize = new System.Drawing.Size(796, 596);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            _UnpinnedTabAreaLeft_Pane,
            _UnpinnedTabAreaRight_Pane});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.DockManager.HostControl = this;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.DockManager.ShowDisabledButtons = false;
            appearance20.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance20.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            this.DockManager.SplitterBarAppearance = appearance20;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2005;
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
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.GridRoles);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;
            // 
            // windowDockingArea2
            // 
            this.windowDockingArea2.Controls.Add(this.dockableWindow1);
            resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.DockManager;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.TabControl);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.DockManager;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow2);
            resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.DockManager;
            // 
            // ToolbarsManager
            // 
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            _UserControlRoles_Toolbars_Dock_Area_Top_Toolbar.DockedColumn = 0;
            _UserControlRoles_Toolbars_Dock_Area_Top_Toolbar.DockedRow = 0;
            _UserControlRoles_Toolbars_Dock_Area_Top_Toolbar.IsMainMenuBar = true;
            resources.ApplyResources(_UserControlRoles_Toolbars_Dock_Area_Top_Toolbar_Toolbars_0_PopupMenuTool.SharedProps, "popupMenuTool1.SharedProps");
            _UserControlRoles_Toolbars_Dock_Area_Top_Toolbar_Toolbars_0_PopupMenuTool.ForceApplyResources = "SharedProps";
            _UserControlRoles_Toolbars_Dock_Area_Top_Toolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _UserControlRoles_Toolbars_Dock_Area_Top_Toolbar_Toolbars_0_PopupMenuTool});
            _UserControlRoles_Toolbars_Dock_Area_Top_Toolbar.Visible = false;
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            _UserControlRoles_Toolbars_Dock_Area_Top_Toolbar});
            resources.ApplyResources(_UserControlRoles_Toolbars_Tool_AddNew.SharedProps, "buttonTool15.SharedProps");
            _UserControlRoles_Toolbars_Tool_AddNew.ForceApplyResources = "SharedProps";
            resources.ApplyResources(_UserControlRoles_Toolbars_Tool_Delete.SharedProps, "buttonTool17.SharedProps");
            _UserControlRoles_Toolbars_Tool_Delete.ForceApplyResources = "SharedProps";
            resources.ApplyResources(_UserControlRoles_Toolbars_Tool_Security.SharedProps, "buttonTool16.SharedProps");
            _UserControlRoles_Toolbars_Tool_Security.ForceApplyResources = "SharedProps";
            resources.ApplyResources(_UserControlRoles_Toolbars_Tool_Rename.SharedProps, "buttonTool18.SharedProps");
            _UserControlRoles_Toolbars_Tool_Rename.ForceApplyResources = "SharedProps";
            _UserControlRoles_Toolbars_Dock_Area_Left_Toolbar_Main_Toolbar_0_PopupMenuTool.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _UserControlRoles_Toolbars_Tool_AddNew,
            _UserControlRoles_Toolbars_Tool_Delete,
            _UserControlRoles_Toolbars_Tool_Security,
            _UserControlRoles_Toolbars_Tool_Rename,
            _UserControlRoles_Toolbars_Tool_Copy});
            resources.ApplyResources(_UserControlRoles_Toolbars_Tool_AddNew_Main_Toolbar.SharedPropsInternal, "buttonTool7.SharedPropsInternal");
            _UserControlRoles_Toolbars_Tool_AddNew_Main_Toolbar.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(_UserControlRoles_Toolbars_Tool_Delete_Main_Toolbar.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
            _UserControlRoles_Toolbars_Tool_Delete_Main_Toolbar.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.Del;
            _UserControlRoles_Toolbars_Tool_Delete_Main_Toolbar.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(_UserControlRoles_Toolbars_Tool_Rename_Main_Toolbar.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
            _UserControlRoles_Toolbars_Tool_Rename_Main_Toolbar.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
            _UserControlRoles_Toolbars_Tool_Rename_Main_Toolbar.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(_UserControlRoles_Toolbars_Tool_Security_Main_Toolbar.SharedPropsInternal, "buttonTool10.SharedPropsInternal");
            _UserControlRoles_Toolbars_Tool_Security_Main_Toolbar.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(_UserControlRoles_Toolbars_Tool_AddMember_Main_Toolbar.SharedPropsInternal, "buttonTool11.SharedPropsInternal");
            _UserControlRoles_Toolbars_Tool_AddMember_Main_Toolbar.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(_UserControlRoles_Toolbars_Tool_RemoveMember_Main_Toolbar.SharedPropsInternal, "buttonTool12.SharedPropsInternal");
            _UserControlRoles_Toolbars_Tool_RemoveMember_Main_Toolbar.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            _UserControlRoles_Toolbars_Tool_RemoveMember_Main_Toolbar.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(_UserControlRoles_Toolbars_Tool_Copy_Main_Toolbar.SharedPropsInternal, "buttonTool1.SharedPropsInternal");
            _UserControlRoles_Toolbars_Tool_Copy_Main_Toolbar.ForceApplyResources = "SharedPropsInternal";
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _UserControlRoles_Toolbars_Dock_Area_Left_Toolbar_Main_Toolbar_0_PopupMenuTool,
            _UserControlRoles_Toolbars_Tool_AddNew_Main_Toolbar,
            _UserControlRoles_Toolbars_Tool_Delete_Main_Toolbar,
            _UserControlRoles_Toolbars_Tool_Rename_Main_Toolbar,
            _UserControlRoles_Toolbars_Tool_Security_Main_Toolbar,
            _UserControlRoles_Toolbars_Tool_AddMember_Main_Toolbar,
            _UserControlRoles_Toolbars_Tool_RemoveMember_Main_Toolbar,
            _UserControlRoles_Toolbars_Tool_Copy_Main_Toolbar});
            this.ToolbarsManager.BeforeShortcutKeyProcessed += new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
            this.ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            // 
            // _UserControlRoles_Toolbars_Dock_Area_Left
            // 
            this._UserControlRoles_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlRoles_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlRoles_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._UserControlRoles_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlRoles_Toolbars_Dock_Area_Left, "_UserControlRoles_Toolbars_Dock_Area_Left");
            this._UserControlRoles_Toolbars_Dock_Area_Left.Name = "_UserControlRoles_Toolbars_Dock_Area_Left";
            this._UserControlRoles_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
            // 
            // _UserControlRoles_Toolbars_Dock_Area_Right
            // 
            this._UserControlRoles_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlRoles_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlRoles_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._UserControlRoles_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlRoles_Toolbars_Dock_Area_Right, "_UserControlRoles_Toolbars_Dock_Area_Right");
            this._UserControlRoles_Toolbars_Dock_Area_Right.Name = "_UserControlRoles_Toolbars_Dock_Area_Right";
            this._UserControlRoles_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
            // 
            // _UserControlRoles_Toolbars_Dock_Area_Top
            // 
            this._UserControlRoles_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlRoles_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlRoles_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._UserControlRoles_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlRoles_Toolbars_Dock_Area_Top, "_UserControlRoles_Toolbars_Dock_Area_Top");
            this._UserControlRoles_Toolbars_Dock_Area_Top.Name = "_UserControlRoles_Toolbars_Dock_Area_Top";
            this._UserControlRoles_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
            // 
            // _UserControlRoles_Toolbars_Dock_Area_Bottom
            // 
            this._UserControlRoles_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlRoles_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlRoles_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._UserControlRoles_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlRoles_Toolbars_Dock_Area_Bottom, "_UserControlRoles_Toolbars_Dock_Area_Bottom");
            this._UserControlRoles_Toolbars_Dock_Area_Bottom.Name = "_UserControlRoles_Toolbars_Dock_Area_Bottom";
            this._UserControlRoles_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
            // 
            // ultraTree1
            // 
            resources.ApplyResources(this.ultraTree1, "ultraTree1");
            this.ultraTree1.Name = "ultraTree1";
            this.ultraTree1.SettingsKey = "UserControlRoles.ultraTree1";
            // 
            // ultraTabSharedControlsPage2
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage2, "ultraTabSharedControlsPage2");
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            // 
            // ultraTabPageControl8
            // 
            resources.ApplyResources(this.ultraTabPageControl8, "ultraTabPageControl8");
            this.ultraTabPageControl8.Name = "ultraTabPageControl8";
            // 
            // ultraListView1
            // 
            resources.ApplyResources(this.ultraListView1, "ultraListView1");
            this.ultraListView1.ItemSettings.HideSelection = false;
            this.ultraListView1.MainColumn.ShowSortIndicators = Infragistics.Win.DefaultableBoolean.True;
            this.ultraListView1.MainColumn.Sorting = Infragistics.Win.UltraWinListView.Sorting.Ascending;
            this.ultraListView1.MainColumn.Text = resources.GetString("ultraListView1.MainColumn.Text");
            this.ultraListView1.MainColumn.VisiblePositionInDetailsView = 1;
            this.ultraListView1.MainColumn.Width = 200;
            this.ultraListView1.Name = "ultraListView1";
            // 
            // ultraTabPageControl9
            // 
            this.ultraTabPageControl9.Controls.Add(this.ultraGroupBox1);
            resources.ApplyResources(this.ultraTabPageControl9, "ultraTabPageControl9");
            this.ultraTabPageControl9.Name = "ultraTabPageControl9";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BackColorInternal = System.Drawing.SystemColors.Control;
            this.ultraGroupBox1.Controls.Add(this.comboBox1);
            this.ultraGroupBox1.Controls.Add(this.comboBox2);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Controls.Add(this.ultraTextEditor1);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel5);
            this.ultraGroupBox1.Controls.Add(this.ultraTextEditor2);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel6);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // comboBox1
            // 
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.cboInfoDefaultTimeProfile_SelectedIndexChanged);
            // 
            // comboBox2
            // 
            resources.ApplyResources(this.comboBox2, "comboBox2");
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.cboInfoDefaultClientProfile_SelectedIndexChanged);
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // ultraTextEditor1
            // 
            resources.ApplyResources(this.ultraTextEditor1, "ultraTextEditor1");
            this.ultraTextEditor1.Name = "ultraTextEditor1";
            this.ultraTextEditor1.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.ultraTextEditor1.ValueChanged += new System.EventHandler(this.txtInfoDescription_ValueChanged);
            // 
            // ultraLabel5
            // 
            resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
            this.ultraLabel5.Name = "ultraLabel5";
            // 
            // ultraTextEditor2
            // 
            resources.ApplyResources(this.ultraTextEditor2, "ultraTextEditor2");
            this.ultraTextEditor2.MaxLength = 256;
            this.ultraTextEditor2.Name = "ultraTextEditor2";
            this.ultraTextEditor2.ValueChanged += new System.EventHandler(this.txtInfoName_ValueChanged);
            // 
            // ultraLabel6
            // 
            resources.ApplyResources(this.ultraLabel6, "ultraLabel6");
            this.ultraLabel6.Name = "ultraLabel6";
            // 
            // ultraTabPageControl10
            // 
            this.ultraTabPageControl10.Controls.Add(this.splitContainer2);
            resources.ApplyResources(this.ultraTabPageControl10, "ultraTabPageControl10");
            this.ultraTabPageControl10.Name = "ultraTabPageControl10";
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.devicesTree1);
            this.splitContainer2.Panel1.Controls.Add(this.ultraLabel7);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.ultraTree2);
            this.splitContainer2.Panel2.Controls.Add(this.ultraLabel8);
            this.splitContainer2.Panel2.Controls.Add(this.label1);
            this.splitContainer2.Panel2.Controls.Add(this.label2);
            // 
            // devicesTree1
            // 
            resources.ApplyResources(this.devicesTree1, "devicesTree1");
            this.devicesTree1.HideSelection = false;
            this.devicesTree1.Name = "devicesTree1";
            appearance21.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance21.ForeColor = System.Drawing.SystemColors.WindowText;
            _override16.SelectedNodeAppearance = appearance21;
            _override16.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override16.SortComparer = treeSortComparer10;
            this.devicesTree1.Override = _override16;
            this.devicesTree1.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.devicesTree1.SettingsKey = "UserControlRoles.treeDevices";
            this.devicesTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeDevices_AfterSelect);
            // 
            // ultraLabel7
            // 
            appearance22.BackColor = System.Drawing.Color.Transparent;
            appearance22.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance22, "appearance38");
            appearance22.ForceApplyResources = "";
            this.ultraLabel7.Appearance = appearance22;
            resources.ApplyResources(this.ultraLabel7, "ultraLabel7");
            this.ultraLabel7.Name = "ultraLabel7";
            // 
            // ultraTree2
            // 
            resources.ApplyResources(this.ultraTree2, "ultraTree2");
            this.ultraTree2.Name = "ultraTree2";
            _override17.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            _override17.Sort = Infragistics.Win.UltraWinTree.SortType.DisplayOrder;
            this.ultraTree2.Override = _override17;
            this.ultraTree2.SettingsKey = "UserControlRoles.treeDeviceSettings";
            this.ultraTree2.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceSettings_AfterActivate);
            this.ultraTree2.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceSettings_AfterCheck);
            this.ultraTree2.AfterLabelEdit += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceSettings_AfterLabelEdit);
            this.ultraTree2.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.treeDeviceSettings_BeforeCheck);
            // 
            // ultraLabel8
            // 
            appearance23.BackColor = System.Drawing.Color.Transparent;
            appearance23.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance23, "appearance39");
            appearance23.ForceApplyResources = "";
            this.ultraLabel8.Appearance = appearance23;
            resources.ApplyResources(this.ultraLabel8, "ultraLabel8");
            this.ultraLabel8.Name = "ultraLabel8";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ultraTabPageControl11
            // 
            this.ultraTabPageControl11.Controls.Add(this.splitContainer3);
            resources.ApplyResources(this.ultraTabPageControl11, "ultraTabPageControl11");
            this.ultraTabPageControl11.Name = "ultraTabPageControl11";
            // 
            // splitContainer3
            // 
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.devicesTree2);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.ultraTree3);
            // 
            // devicesTree2
            // 
            resources.ApplyResources(this.devicesTree2, "devicesTree2");
            this.devicesTree2.HideSelection = false;
            this.devicesTree2.Name = "devicesTree2";
            appearance24.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance24.ForeColor = System.Drawing.SystemColors.WindowText;
            _override18.SelectedNodeAppearance = appearance24;
            _override18.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override18.SortComparer = treeSortComparer11;
            this.devicesTree2.Override = _override18;
            this.devicesTree2.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.devicesTree2.SettingsKey = "UserControlRoles.treeDevicesPtz";
            this.devicesTree2.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeDevicesPtz_AfterSelect);
            // 
            // ultraTree3
            // 
            resources.ApplyResources(this.ultraTree3, "ultraTree3");
            this.ultraTree3.Name = "ultraTree3";
            _override19.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            _override19.Sort = Infragistics.Win.UltraWinTree.SortType.DisplayOrder;
            this.ultraTree3.Override = _override19;
            this.ultraTree3.SettingsKey = "UserControlRoles.treeDevicePtzSettings";
            this.ultraTree3.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDevicePtzSettings_AfterActivate);
            this.ultraTree3.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDevicePtzSettings_AfterCheck);
            this.ultraTree3.AfterLabelEdit += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDevicePtzSettings_AfterLabelEdit);
            this.ultraTree3.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.treeDevicePtzSettings_BeforeCheck);
            // 
            // ultraTabPageControl12
            // 
            this.ultraTabPageControl12.Controls.Add(this.splitContainer4);
            resources.ApplyResources(this.ultraTabPageControl12, "ultraTabPageControl12");
            this.ultraTabPageControl12.Name = "ultraTabPageControl12";
            // 
            // splitContainer4
            // 
            resources.ApplyResources(this.splitContainer4, "splitContainer4");
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.devicesTree3);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.ultraTree4);
            // 
            // devicesTree3
            // 
            resources.ApplyResources(this.devicesTree3, "devicesTree3");
            this.devicesTree3.HideSelection = false;
            this.devicesTree3.Name = "devicesTree3";
            appearance25.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance25.ForeColor = System.Drawing.SystemColors.WindowText;
            _override20.SelectedNodeAppearance = appearance25;
            _override20.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override20.SortComparer = treeSortComparer12;
            this.devicesTree3.Override = _override20;
            this.devicesTree3.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.devicesTree3.SettingsKey = "UserControlRoles.treeDevicesPtz";
            this.devicesTree3.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeDevicesSpeak_AfterSelect);
            // 
            // ultraTree4
            // 
            resources.ApplyResources(this.ultraTree4, "ultraTree4");
            this.ultraTree4.Name = "ultraTree4";
            _override21.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            _override21.Sort = Infragistics.Win.UltraWinTree.SortType.DisplayOrder;
            this.ultraTree4.Override = _override21;
            this.ultraTree4.SettingsKey = "UserControlRoles.treeDeviceSpeakSettings";
            this.ultraTree4.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceSpeakSettings_AfterActivate);
            this.ultraTree4.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDeviceSpeakSettings_AfterCheck);
            this.ultraTree4.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.treeDeviceSpeakSettings_BeforeCheck);
            // 
            // ultraTabPageControl13
            // 
            this.ultraTabPageControl13.Controls.Add(this.splitContainer5);
            resources.ApplyResources(this.ultraTabPageControl13, "ultraTabPageControl13");
            this.ultraTabPageControl13.Name = "ultraTabPageControl13";
            // 
            // splitContainer5
            // 
            resources.ApplyResources(this.splitContainer5, "splitContainer5");
            this.splitContainer5.Name = "splitContainer5";
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.Controls.Add(this.videoWallTree1);
            this.splitContainer5.Panel1.Controls.Add(this.lblSelectSmartWallOrMonitor);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.ultraTree5);
            this.splitContainer5.Panel2.Controls.Add(this.lblRoleCanPerform);
            // 
            // videoWallTree1
            // 
            resources.ApplyResources(this.videoWallTree1, "videoWallTree1");
            this.videoWallTree1.HideSelection = false;
            this.videoWallTree1.Name = "videoWallTree1";
            _override22.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override22.SortComparer = treeSortComparer13;
            this.videoWallTree1.Override = _override22;
            this.videoWallTree1.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.videoWallTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeVideoWalls_AfterSelect);
            // 
            // lblSelectSmartWallOrMonitor
            // 
            appearance26.BackColor = System.Drawing.Color.Transparent;
            appearance26.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance26, "appearance42");
            appearance26.ForceApplyResources = "";
            this.lblSelectSmartWallOrMonitor.Appearance = appearance26;
            resources.ApplyResources(this.lblSelectSmartWallOrMonitor, "lblSelectSmartWallOrMonitor");
            this.lblSelectSmartWallOrMonitor.Name = "lblSelectSmartWallOrMonitor";
            // 
            // ultraTree5
            // 
            resources.ApplyResources(this.ultraTree5, "ultraTree5");
            this.ultraTree5.Name = "ultraTree5";
            this.ultraTree5.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeVideoWallSettings_AfterActivate);
            this.ultraTree5.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeVideoWallSettings_AfterCheck);
            // 
            // lblRoleCanPerform
            // 
            appearance27.BackColor = System.Drawing.Color.Transparent;
            appearance27.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance27, "appearance43");
            appearance27.ForceApplyResources = "";
            this.lblRoleCanPerform.Appearance = appearance27;
            resources.ApplyResources(this.lblRoleCanPerform, "lblRoleCanPerform");
            this.lblRoleCanPerform.Name = "lblRoleCanPerform";
            // 
            // ultraTabPageControl14
            // 
            resources.ApplyResources(this.ultraTabPageControl14, "ultraTabPageControl14");
            this.ultraTabPageControl14.Controls.Add(this.ultraTree6);
            this.ultraTabPageControl14.Name = "ultraTabPageControl14";
            // 
            // ultraTree6
            // 
            resources.ApplyResources(this.ultraTree6, "ultraTree6");
            this.ultraTree6.Name = "ultraTree6";
            _override23.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.Standard;
            _override23.Sort = Infragistics.Win.UltraWinTree.SortType.DisplayOrder;
            this.ultraTree6.Override = _override23;
            // 
            // ultraTabPageControl15
            // 
            this.ultraTabPageControl15.Controls.Add(this.ultraLabel11);
            this.ultraTabPageControl15.Controls.Add(this.checkBox1);
            this.ultraTabPageControl15.Controls.Add(this.checkBox2);
            this.ultraTabPageControl15.Controls.Add(this.checkBox3);
            resources.ApplyResources(this.ultraTabPageControl15, "ultraTabPageControl15");
            this.ultraTabPageControl15.Name = "ultraTabPageControl15";
            // 
            // ultraLabel11
            // 
            appearance28.BackColor = System.Drawing.SystemColors.Control;
            appearance28.BackColor2 = System.Drawing.SystemColors.Control;
            resources.ApplyResources(appearance28, "appearance44");
            appearance28.ForceApplyResources = "";
            this.ultraLabel11.Appearance = appearance28;
            resources.ApplyResources(this.ultraLabel11, "ultraLabel11");
            this.ultraLabel11.Name = "ultraLabel11";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.BackColor = System.Drawing.Color.Transparent;
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = false;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.chkSetup_CheckedChanged);
            // 
            // checkBox2
            // 
            resources.ApplyResources(this.checkBox2, "checkBox2");
            this.checkBox2.BackColor = System.Drawing.Color.Transparent;
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = false;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.chkBrowse_CheckedChanged);
            // 
            // checkBox3
            // 
            resources.ApplyResources(this.checkBox3, "checkBox3");
            this.checkBox3.BackColor = System.Drawing.Color.Transparent;
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.UseVisualStyleBackColor = false;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.chkLive_CheckedChanged);
            // 
            // ultraTabPageControl16
            // 
            this.ultraTabPageControl16.Controls.Add(this.splitContainer6);
            resources.ApplyResources(this.ultraTabPageControl16, "ultraTabPageControl16");
            this.ultraTabPageControl16.Name = "ultraTabPageControl16";
            // 
            // splitContainer6
            // 
            resources.ApplyResources(this.splitContainer6, "splitContainer6");
            this.splitContainer6.Name = "splitContainer6";
            // 
            // splitContainer6.Panel1
            // 
            this.splitContainer6.Panel1.Controls.Add(this.userDefinedEventTreeVmo1);
            this.splitContainer6.Panel1.Controls.Add(this.ultraLabel12);
            // 
            // splitContainer6.Panel2
            // 
            this.splitContainer6.Panel2.Controls.Add(this.ultraTree7);
            this.splitContainer6.Panel2.Controls.Add(this.ultraLabel13);
            // 
            // userDefinedEventTreeVmo1
            // 
            resources.ApplyResources(this.userDefinedEventTreeVmo1, "userDefinedEventTreeVmo1");
            this.userDefinedEventTreeVmo1.Name = "userDefinedEventTreeVmo1";
            _override24.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override24.SortComparer = treeSortComparer14;
            this.userDefinedEventTreeVmo1.Override = _override24;
            this.userDefinedEventTreeVmo1.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.userDefinedEventTreeVmo1.ShowGenericEvents = false;
            this.userDefinedEventTreeVmo1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeUserDefinedEvents_AfterSelect);
            // 
            // ultraLabel12
            // 
            appearance29.BackColor = System.Drawing.Color.Transparent;
            appearance29.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance29, "appearance45");
            appearance29.ForceApplyResources = "";
            this.ultraLabel12.Appearance = appearance29;
            resources.ApplyResources(this.ultraLabel12, "ultraLabel12");
            this.ultraLabel12.Name = "ultraLabel12";
            // 
            // ultraTree7
            // 
            resources.ApplyResources(this.ultraTree7, "ultraTree7");
            this.ultraTree7.HideSelection = false;
            this.ultraTree7.Name = "ultraTree7";
            this.ultraTree7.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeUserDefinedEventPermissions_AfterActivate);
            this.ultraTree7.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeUserDefinedEventPermissions_AfterCheck);
            // 
            // ultraLabel13
            // 
            appearance30.BackColor = System.Drawing.Color.Transparent;
            appearance30.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance30, "appearance46");
            appearance30.ForceApplyResources = "";
            this.ultraLabel13.Appearance = appearance30;
            resources.ApplyResources(this.ultraLabel13, "ultraLabel13");
            this.ultraLabel13.Name = "ultraLabel13";
            // 
            // ultraTabPageControl17
            // 
            this.ultraTabPageControl17.Controls.Add(this.splitContainer7);
            resources.ApplyResources(this.ultraTabPageControl17, "ultraTabPageControl17");
            this.ultraTabPageControl17.Name = "ultraTabPageControl17";
            // 
            // splitContainer7
            // 
            resources.ApplyResources(this.splitContainer7, "splitContainer7");
            this.splitContainer7.Name = "splitContainer7";
            // 
            // splitContainer7.Panel1
            // 
            this.splitContainer7.Panel1.Controls.Add(this.viewGroupsTree1);
            this.splitContainer7.Panel1.Controls.Add(this.panel5);
            // 
            // splitContainer7.Panel2
            // 
            this.splitContainer7.Panel2.Controls.Add(this.ultraTree8);
            this.splitContainer7.Panel2.Controls.Add(this.panel6);
            // 
            // viewGroupsTree1
            // 
            resources.ApplyResources(this.viewGroupsTree1, "viewGroupsTree1");
            this.viewGroupsTree1.HideSelection = false;
            this.viewGroupsTree1.Name = "viewGroupsTree1";
            _override25.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override25.SortComparer = treeSortComparer15;
            this.viewGroupsTree1.Override = _override25;
            this.viewGroupsTree1.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.viewGroupsTree1.SettingsKey = "UserControlRoles.treeViewGroups";
            this.viewGroupsTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeViewGroups_AfterSelect);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.ultraLabel14);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            resources.ApplyResources(appearance31, "appearance47");
            appearance31.ForceApplyResources = "";
            this.ultraLabel14.Appearance = appearance31;
            this.ultraLabel14.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel14, "ultraLabel14");
            this.ultraLabel14.Name = "ultraLabel14";
            // 
            // ultraTree8
            // 
            resources.ApplyResources(this.ultraTree8, "ultraTree8");
            this.ultraTree8.Name = "ultraTree8";
            _override26.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.ultraTree8.Override = _override26;
            this.ultraTree8.SettingsKey = "UserControlRoles.treeViewGroupSettings";
            this.ultraTree8.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeViewGroupSettings_AfterCheck);
            this.ultraTree8.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.treeViewGroupSettings_BeforeCheck);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.ultraLabel15);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            resources.ApplyResources(appearance32, "appearance48");
            appearance32.ForceApplyResources = "";
            this.ultraLabel15.Appearance = appearance32;
            this.ultraLabel15.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel15, "ultraLabel15");
            this.ultraLabel15.Name = "ultraLabel15";
            // 
            // ultraTabPageControl18
            // 
            this.ultraTabPageControl18.Controls.Add(this.splitContainer8);
            resources.ApplyResources(this.ultraTabPageControl18, "ultraTabPageControl18");
            this.ultraTabPageControl18.Name = "ultraTabPageControl18";
            // 
            // splitContainer8
            // 
            resources.ApplyResources(this.splitContainer8, "splitContainer8");
            this.splitContainer8.Name = "splitContainer8";
            // 
            // splitContainer8.Panel1
            // 
            this.splitContainer8.Panel1.Controls.Add(this.panel7);
            this.splitContainer8.Panel1.Controls.Add(this.panel8);
            // 
            // splitContainer8.Panel2
            // 
            this.splitContainer8.Panel2.Controls.Add(this.propertyGrid1);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.sitesAndEnterpriseServersTree1);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // sitesAndEnterpriseServersTree1
            // 
            resources.ApplyResources(this.sitesAndEnterpriseServersTree1, "sitesAndEnterpriseServersTree1");
            this.sitesAndEnterpriseServersTree1.HideSelection = false;
            this.sitesAndEnterpriseServersTree1.Name = "sitesAndEnterpriseServersTree1";
            appearance33.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance33.ForeColor = System.Drawing.SystemColors.WindowText;
            _override27.SelectedNodeAppearance = appearance33;
            _override27.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override27.SortComparer = treeSortComparer16;
            this.sitesAndEnterpriseServersTree1.Override = _override27;
            this.sitesAndEnterpriseServersTree1.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.sitesAndEnterpriseServersTree1.SettingsKey = "UserControlRoles.treeEnterpriseServers";
            this.sitesAndEnterpriseServersTree1.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeSitesAndEnterpriseServers_AfterCheck);
            this.sitesAndEnterpriseServersTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeSitesAndEnterpriseServers_AfterSelect);
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.ultraLabel16);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            resources.ApplyResources(appearance34, "appearance50");
            appearance34.ForceApplyResources = "";
            this.ultraLabel16.Appearance = appearance34;
            this.ultraLabel16.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ultraLabel16, "ultraLabel16");
            this.ultraLabel16.Name = "ultraLabel16";
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.BackColor = System.Drawing.SystemColors.Control;
            this.propertyGrid1.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            resources.ApplyResources(this.propertyGrid1, "propertyGrid1");
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid1.ToolbarVisible = false;
            this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.enterpriseServerPropertyGrid_PropertyValueChanged);
            // 
            // ultraTabPageControl19
            // 
            this.ultraTabPageControl19.Controls.Add(this.splitContainer9);
            resources.ApplyResources(this.ultraTabPageControl19, "ultraTabPageControl19");
            this.ultraTabPageControl19.Name = "ultraTabPageControl19";
            // 
            // splitContainer9
            // 
            resources.ApplyResources(this.splitContainer9, "splitContainer9");
            this.splitContainer9.Name = "splitContainer9";
            // 
            // splitContainer9.Panel1
            // 
            this.splitContainer9.Panel1.Controls.Add(this.matrixTree1);
            this.splitContainer9.Panel1.Controls.Add(this.ultraLabel17);
            // 
            // splitContainer9.Panel2
            // 
            this.splitContainer9.Panel2.Controls.Add(this.ultraTree9);
            this.splitContainer9.Panel2.Controls.Add(this.ultraLabel18);
            // 
            // matrixTree1
            // 
            resources.ApplyResources(this.matrixTree1, "matrixTree1");
            this.matrixTree1.HideSelection = false;
            this.matrixTree1.Name = "matrixTree1";
            _override28.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override28.SortComparer = treeSortComparer17;
            this.matrixTree1.Override = _override28;
            this.matrixTree1.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.matrixTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeMatrix_AfterSelect);
            // 
            // ultraLabel17
            // 
            resources.ApplyResources(appearance35, "appearance51");
            appearance35.ForceApplyResources = "";
            this.ultraLabel17.Appearance = appearance35;
            resources.ApplyResources(this.ultraLabel17, "ultraLabel17");
            this.ultraLabel17.Name = "ultraLabel17";
            // 
            // ultraTree9
            // 
            resources.ApplyResources(this.ultraTree9, "ultraTree9");
            this.ultraTree9.Name = "ultraTree9";
            _override29.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.ultraTree9.Override = _override29;
            this.ultraTree9.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeMatrixSettings_AfterCheck);
            this.ultraTree9.BeforeCheck += new Infragistics.Win.UltraWinTree.BeforeCheckEventHandler(this.treeMatrixSettings_BeforeCheck);
            // 
            // ultraLabel18
            // 
            resources.ApplyResources(appearance36, "appearance52");
            appearance36.ForceApplyResources = "";
            this.ultraLabel18.Appearance = appearance36;
            resources.ApplyResources(this.ultraLabel18, "ultraLabel18");
            this.ultraLabel18.Name = "ultraLabel18";
            // 
            // ultraTabPageControl20
            // 
            this.ultraTabPageControl20.Controls.Add(this.userControlPlatformSecuritySetup2);
            resources.ApplyResources(this.ultraTabPageControl20, "ultraTabPageControl20");
            this.ultraTabPageControl20.Name = "ultraTabPageControl20";
            // 
            // userControlPlatformSecuritySetup2
            // 
            this.userControlPlatformSecuritySetup2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.userControlPlatformSecuritySetup2, "userControlPlatformSecuritySetup2");
            this.userControlPlatformSecuritySetup2.Name = "userControlPlatformSecuritySetup2";
            // 
            // ultraTabControl1
            // 
            resources.ApplyResources(this.ultraTabControl1, "ultraTabControl1");
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage2;
            // 
            // UserControlRoles
            // 
            this.Controls.Add(this._FrameworkUserControlAutoHideControl);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
            this.Controls.Add(this._UserControlRoles_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._UserControlRoles_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._UserControlRoles_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._UserControlRoles_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlRoles";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.UserControlRoles_Load);
            this.ultraTabPageControl6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpRolesInfo)).EndInit();
            this.grpRolesInfo.ResumeLayout(false);
            this.grpRolesInfo.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtInfoDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInfoName)).EndInit();
            this.TabPageControlUserGroup.ResumeLayout(false);
            this.SplitButtonDropDown.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listUserGroups)).EndInit();
            this.TabPageExternalIDP.ResumeLayout(false);
            this.TabPageExternalIDP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridViewExternalIdp)).EndInit();
            this.ultraTabPageControl22.ResumeLayout(false);
            this.TabPageControlDevices.ResumeLayout(false);
            this.splitContainerDevice.Panel1.ResumeLayout(false);
            this.splitContainerDevice.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerDevice)).EndInit();
            this.splitContainerDevice.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeDeviceSettings)).EndInit();
            this.TabPageControlPtz.ResumeLayout(false);
            this.splitContainerPtz.Panel1.ResumeLayout(false);
            this.splitContainerPtz.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPtz)).EndInit();
            this.splitContainerPtz.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeDevicesPtz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeDevicePtzSettings)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.talkSplitContainer.Panel1.ResumeLayout(false);
            this.talkSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.talkSplitContainer)).EndInit();
            this.talkSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeDevicesSpeak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeDeviceSpeakSettings)).EndInit();
            this.TabPageControlEdge.ResumeLayout(false);
            this.splitContainerEdge.Panel1.ResumeLayout(false);
            this.splitContainerEdge.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerEdge)).EndInit();
            this.splitContainerEdge.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeDevicesEdge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeDeviceEdgeSettings)).EndInit();
            this.ultraTabPageControl4.ResumeLayout(false);
            this.splitContainerVideoWall.Panel1.ResumeLayout(false);
            this.splitContainerVideoWall.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerVideoWall)).EndInit();
            this.splitContainerVideoWall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeVideoWalls)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeVideoWallSettings)).EndInit();
            this.ultraTabPageControl7.ResumeLayout(false);
            this.ultraTabPageControl7.PerformLayout();
            this.ultraTabPageControl3.ResumeLayout(false);
            this.splitContainerUserDefinedEvents.Panel1.ResumeLayout(false);
            this.splitContainerUserDefinedEvents.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerUserDefinedEvents)).EndInit();
            this.splitContainerUserDefinedEvents.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeUserDefinedEvents)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeUserDefinedEventPermissions)).EndInit();
            this.TabPageControlViewGroup.ResumeLayout(false);
            this.splitContainerViewGroup.Panel1.ResumeLayout(false);
            this.splitContainerViewGroup.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerViewGroup)).EndInit();
            this.splitContainerViewGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeViewGroups)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeViewGroupSettings)).EndInit();
            this.panel4.ResumeLayout(false);
            this.TabPageControlEnterpriseServers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeSitesAndEnterpriseServers)).EndInit();
            this.ultraTabPageControl1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeMatrix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeMatrixSettings)).EndInit();
            this.ultraTabPageControlDRARIVELAlarm.ResumeLayout(false);
            this.ultraTabPageControl21.ResumeLayout(false);
            this.ultraTabPageControl23.ResumeLayout(false);
            this.ultraTabPageControl25.ResumeLayout(false);
            this.ultraTabPageControlHealthcare.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GridRoles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSourceRoles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).EndInit();
            this.TabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.dockableWindow1.ResumeLayout(false);
            this.windowDockingArea2.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.windowDockingArea1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraListView1)).EndInit();
            this.ultraTabPageControl9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor2)).EndInit();
            this.ultraTabPageControl10.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.devicesTree1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree2)).EndInit();
            this.ultraTabPageControl11.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.devicesTree2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree3)).EndInit();
            this.ultraTabPageControl12.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.devicesTree3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree4)).EndInit();
            this.ultraTabPageControl13.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
            this.splitContainer5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.videoWallTree1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree5)).EndInit();
            this.ultraTabPageControl14.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree6)).EndInit();
            this.ultraTabPageControl15.ResumeLayout(false);
            this.ultraTabPageControl15.PerformLayout();
            this.ultraTabPageControl16.ResumeLayout(false);
            this.splitContainer6.Panel1.ResumeLayout(false);
            this.splitContainer6.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).EndInit();
            this.splitContainer6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.userDefinedEventTreeVmo1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree7)).EndInit();
            this.ultraTabPageControl17.ResumeLayout(false);
            this.splitContainer7.Panel1.ResumeLayout(false);
            this.splitContainer7.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer7)).EndInit();
            this.splitContainer7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.viewGroupsTree1)).EndInit();
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree8)).EndInit();
            this.panel6.ResumeLayout(false);
            this.ultraTabPageControl18.ResumeLayout(false);
            this.splitContainer8.Panel1.ResumeLayout(false);
            this.splitContainer8.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer8)).EndInit();
            this.splitContainer8.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sitesAndEnterpriseServersTree1)).EndInit();
            this.panel8.ResumeLayout(false);
            this.ultraTabPageControl19.ResumeLayout(false);
            this.splitContainer9.Panel1.ResumeLayout(false);
            this.splitContainer9.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer9)).EndInit();
            this.splitContainer9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.matrixTree1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree9)).EndInit();
            this.ultraTabPageControl20.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
