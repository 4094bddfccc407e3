/*
 * Shows one management client profile in a tab: its name, description, attached roles and its
 * place in the priority order. AcceptControls stores the profile, and Activate or RefreshData
 * copies it into the controls while _loading is set. Edits to the two text editors go back through
 * control_ValueChanged into ValidateAndSave. The priority buttons reorder the server's client
 * profile list and raise a tree refresh. The default profile is shown read-only and cannot be
 * moved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class UserControlUIProfileInfo : TabPluginUserControlUIProfile
    {
        /// <summary>
        /// True while RefreshData fills the controls, so control_ValueChanged does not write those
        /// values back or mark the tab dirty.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// These keys name the columns in both the grid band and the data source built in
        /// InitializeComponent, and RefreshData writes through them, so all three must keep
        /// matching.
        /// </summary>
        private const string COLUMN_IDROLE = "XIDRole";
        private const string COLUMN_NAME = "XName";

        private IContainer components;
        private UltraLabel lblDescription;
        private UltraTextEditor txtName;
        private UltraLabel lblName;
        private UltraGroupBox grpUIProfileInfo;
        private UltraLabel lblPriority;
        private UltraButton cmdPriorityDown;
        private UltraButton cmdPriorityUp;
        private Label lblRelatedRoles;
        private UltraGrid GridRoles;
        private UltraDataSource DataSourceRoles;
        private UltraFormattedTextEditor txtDescription;

        /// <summary>
        /// Index into the shared application image list, giving the icon shown on every role row.
        /// </summary>
        private readonly int _imageRoleNode = 18;

        public UserControlUIProfileInfo()
        {
            InitializeComponent();

            // Runs after InitializeComponent has set Single selection, so these None settings win
            // and rows in the role list cannot be selected.
            GridRoles.DisplayLayout.Override.SelectTypeCell = SelectType.None;
            GridRoles.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            GridRoles.DisplayLayout.Override.SelectTypeRow = SelectType.None;

            // The resource text works as a composite format string, with the application's short
            // name as its argument.
            grpUIProfileInfo.Text = string.Format(CultureInfo.CurrentCulture, grpUIProfileInfo.Text,
                OemResources.Instance.Manager.ApplicationNameShort);
            lblRelatedRoles.Text = string.Format(CultureInfo.CurrentCulture, lblRelatedRoles.Text,
                OemResources.Instance.Manager.ApplicationNameShort);
        }

        /// <summary>
        /// Always accepts and only stores the profile; nothing is shown until RefreshData runs.
        /// </summary>
        public override bool AcceptControls(ManagementClientProfile managementClientProfile)
        {
            ManagementClientProfile = managementClientProfile;
            return true;
        }

        public override void Activate()
        {
            _loading = true;
            // GridRoles_InitializeRow takes its icon from this list, so it is assigned before
            // RefreshData creates rows.
            GridRoles.ImageList = StaticApp.App.ImageList;
            RefreshData();
            _loading = false;
        }

        public override void Deactivate()
        {
        }

        /// <summary>
        /// Writes only changed, trimmed values; "  Ops  " becomes "Ops". A blank name is ignored
        /// and the old name kept, but a blank description is written. It never reports failure.
        /// </summary>
        public override bool ValidateAndSave()
        {
            if (ManagementClientProfile != null)
            {
                if (ManagementClientProfile.Name != txtName.Text.Trim() && txtName.Text.Trim().Length > 0)
                {
                    ManagementClientProfile.Name = txtName.Text.Trim();
                }

                if (ManagementClientProfile.Description != txtDescription.Text.Trim())
                {
                    ManagementClientProfile.Description = txtDescription.Text.Trim();
                }
            }

            return true;
        }

        public override void RefreshData()
        {
            _loading = true;
            try
            {
                if (ManagementClientProfile != null)
                {
                    txtName.Text = UIProfileTree.GetProfileName(ManagementClientProfile);
                    txtDescription.Text = ManagementClientProfile.Description;

                    // The default profile gets both buttons disabled; other profiles lose only the
                    // button at their end of the order.
                    cmdPriorityDown.Enabled = !ManagementClientProfile.IsDefaultProfile && !IsLowestPriority();
                    cmdPriorityUp.Enabled = !ManagementClientProfile.IsDefaultProfile && !IsTopPriority();

                    txtName.Enabled = !ManagementClientProfile.IsDefaultProfile;
                    txtDescription.Enabled = !ManagementClientProfile.IsDefaultProfile;

                    GridRoles.Enabled = true;
                    var row = 0;
                    // The attached-role collection is refreshed before its Count sizes the data
                    // source.
                    ManagementClientProfile.AttachedRoles.Refresh(true);
                    DataSourceRoles.Rows.SetCount(ManagementClientProfile.AttachedRoles.Count);
                    // row advances only for non-null roles, so each role fills the next free row
                    // in order.
                    foreach (var role in ManagementClientProfile.AttachedRoles)
                    {
                        if (role != null)
                        {
                            DataSourceRoles.Rows[row][COLUMN_IDROLE] = role.Id.ToString();
                            if (!string.IsNullOrEmpty(role.Description))
                            {
                                // For example, a Name of "Operators" with a Description of "Night
                                // shift" displays as "Operators (Night shift)".
                                DataSourceRoles.Rows[row][COLUMN_NAME] = role.Name + " (" + role.Description + ")";
                            }
                            else
                            {
                                DataSourceRoles.Rows[row][COLUMN_NAME] = role.Name;
                            }

                            row++;
                        }
                    }
                }
                else
                {
                    // With no profile, every field is cleared and disabled and the role list is
                    // emptied.
                    txtName.Text = "";
                    txtDescription.Text = "";

                    txtName.Enabled = false;
                    txtDescription.Enabled = false;
                    cmdPriorityDown.Enabled = false;
                    cmdPriorityUp.Enabled = false;

                    GridRoles.Enabled = false;
                    DataSourceRoles.Rows.SetCount(0);
                }
            }
            finally
            {
                // Clears the flag even if loading throws, so later user edits are still saved.
                _loading = false;
            }
        }

        private void GridRoles_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            e.Row.Cells[COLUMN_NAME].Appearance.Image = GridRoles.ImageList.Images[_imageRoleNode];
        }


        /// <summary>
        /// Handles ValueChanged for both text editors. It saves and marks the tab dirty only for
        /// user edits. It raises NameChanged every time, including during loading.
        /// </summary>
        private void control_ValueChanged(object sender, EventArgs e)
        {
            if (!_loading)
            {
                ValidateAndSave();
                SetDirty();
            }

            OnTabPluginEvent(this,
                new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, ManagementClientProfile));
        }

        public override string HelpTopic
        {
            get { return "UIProfile_Info"; }
        }

        #region Priority

        /// <summary>
        /// Looks only at the last profile in the server list, because the loop returns on its first
        /// pass. For a list [Default, A, B], only B is top. An empty list gives false.
        /// </summary>
        private bool IsTopPriority()
        {
// ReSharper disable once LoopCanBeConvertedToQuery
            foreach (var managementClientProfile in StaticApp.App.VmoClient.ManagementServer.ClientProfileSection
                .ManagementClientProfiles.Reverse())
            {
                if (ManagementClientProfile.Id == managementClientProfile.Id)
                {
                    return true;
                }

                return false;
            }

            return false; // Should not be possible
        }

        /// <summary>
        /// The default profile always counts as lowest. Otherwise the first non-default profile in
        /// list order is lowest, so in [Default, A, B] that is A.
        /// </summary>
        private bool IsLowestPriority()
        {
            if (ManagementClientProfile.IsDefaultProfile)
            {
                return true;
            }

// ReSharper disable once LoopCanBeConvertedToQuery
            foreach (var managementClientProfile in StaticApp.App.VmoClient.ManagementServer.ClientProfileSection
                .ManagementClientProfiles)
            {
                if (!managementClientProfile.IsDefaultProfile)
                {
                    if (ManagementClientProfile.Id == managementClientProfile.Id)
                    {
                        return true;
                    }

                    return false;
                }
            }

            return false; // Should not be possible
        }

        /// <summary>
        /// After the move, the tree is refreshed and both buttons are recomputed from the new
        /// order.
        /// </summary>
        private void cmdPriorityUp_Click(object sender, EventArgs e)
        {
            ManagementClientProfile.MovePriorityUp();

            OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.RefreshTree, null));

            cmdPriorityDown.Enabled = !IsLowestPriority();
            cmdPriorityUp.Enabled = !IsTopPriority();
        }

        private void cmdPriorityDown_Click(object sender, EventArgs e)
        {
            ManagementClientProfile.MovePriorityDown();

            OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.RefreshTree, null));

            cmdPriorityDown.Enabled = !IsLowestPriority();
            cmdPriorityUp.Enabled = !IsTopPriority();
        }

        #endregion

        /// <summary>
        /// The components container owns DataSourceRoles, which was created with it, so disposing
        /// the container frees the data source too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from resources. The role grid has a hidden ID column and a name column
        /// sorted ascending. Adding, editing and deleting rows are all switched off. The text
        /// editors' ValueChanged events and the buttons' Click events are wired here.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(UserControlUIProfileInfo));
            var appearance3 = new Infragistics.Win.Appearance();
            var ultraGridBand1 = new UltraGridBand("Band 0", -1);
            var ultraGridColumn3 = new UltraGridColumn(COLUMN_IDROLE);
            var ultraGridColumn4 = new UltraGridColumn(COLUMN_NAME, -1, null, 0, SortIndicator.Ascending, false);
            var ultraDataColumn1 = new UltraDataColumn(COLUMN_IDROLE);
            var ultraDataColumn2 = new UltraDataColumn(COLUMN_NAME);
            var appearance1 = new Infragistics.Win.Appearance();
            var appearance2 = new Infragistics.Win.Appearance();
            lblDescription = new UltraLabel();
            txtName = new UltraTextEditor();
            lblName = new UltraLabel();
            grpUIProfileInfo = new UltraGroupBox();
            txtDescription = new UltraFormattedTextEditor();
            lblRelatedRoles = new Label();
            GridRoles = new UltraGrid();
            DataSourceRoles = new UltraDataSource(components);
            cmdPriorityDown = new UltraButton();
            cmdPriorityUp = new UltraButton();
            lblPriority = new UltraLabel();
            ((ISupportInitialize)txtName).BeginInit();
            ((ISupportInitialize)grpUIProfileInfo).BeginInit();
            grpUIProfileInfo.SuspendLayout();
            ((ISupportInitialize)GridRoles).BeginInit();
            ((ISupportInitialize)DataSourceRoles).BeginInit();
            SuspendLayout();
            // lblDescription
            resources.ApplyResources(lblDescription, "lblDescription");
            lblDescription.Name = "lblDescription";
            // txtName
            resources.ApplyResources(txtName, "txtName");
            txtName.MaxLength = 256;
            txtName.Name = "txtName";
            txtName.ValueChanged += control_ValueChanged;
            // lblName
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            // grpUIProfileInfo
            resources.ApplyResources(grpUIProfileInfo, "grpUIProfileInfo");
            grpUIProfileInfo.BackColorInternal = SystemColors.Control;
            grpUIProfileInfo.Controls.Add(txtDescription);
            grpUIProfileInfo.Controls.Add(lblRelatedRoles);
            grpUIProfileInfo.Controls.Add(GridRoles);
            grpUIProfileInfo.Controls.Add(cmdPriorityDown);
            grpUIProfileInfo.Controls.Add(cmdPriorityUp);
            grpUIProfileInfo.Controls.Add(lblPriority);
            grpUIProfileInfo.Controls.Add(lblDescription);
            grpUIProfileInfo.Controls.Add(txtName);
            grpUIProfileInfo.Controls.Add(lblName);
            grpUIProfileInfo.Name = "grpUIProfileInfo";
            // txtDescription
            resources.ApplyResources(txtDescription, "txtDescription");
            txtDescription.Name = "txtDescription";
            txtDescription.Value = Forms.DialogDetectHardwareInfoStatusColumnHeader;
            txtDescription.ValueChanged += control_ValueChanged;
            // lblRelatedRoles
            resources.ApplyResources(lblRelatedRoles, "lblRelatedRoles");
            lblRelatedRoles.Name = "lblRelatedRoles";
            // GridRoles
            resources.ApplyResources(GridRoles, "GridRoles");
            GridRoles.Cursor = Cursors.Hand;
            GridRoles.DataSource = DataSourceRoles;
            GridRoles.DisplayLayout.AddNewBox.Prompt = resources.GetString("GridRoles.DisplayLayout.AddNewBox.Prompt");
            appearance3.BackColor = SystemColors.Window;
            appearance3.BorderColor = SystemColors.Window;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            GridRoles.DisplayLayout.Appearance = appearance3;
            GridRoles.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            ultraGridColumn3.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            resources.ApplyResources(ultraGridColumn3.Header, "ultraGridColumn3.Header");
            ultraGridColumn3.Header.VisiblePosition = 0;
            ultraGridColumn3.Hidden = true;
            ultraGridColumn3.Width = 38;
            ultraGridColumn3.ForceApplyResources = "Header";
            ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            resources.ApplyResources(ultraGridColumn4.Header, "ultraGridColumn4.Header");
            ultraGridColumn4.Header.VisiblePosition = 1;
            ultraGridColumn4.Width = 430;
            ultraGridColumn4.ForceApplyResources = "Header";
            ultraGridBand1.Columns.AddRange(new object[] { ultraGridColumn3, ultraGridColumn4 });
            GridRoles.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            GridRoles.DisplayLayout.GroupByBox.Prompt = resources.GetString("GridRoles.DisplayLayout.GroupByBox.Prompt");
            GridRoles.DisplayLayout.MaxRowScrollRegions = 1;
            GridRoles.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            GridRoles.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
            GridRoles.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.NotAllowed;
            GridRoles.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            GridRoles.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            GridRoles.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            GridRoles.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.Select;
            GridRoles.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            GridRoles.DisplayLayout.Override.RowSizing = RowSizing.AutoFixed;
            GridRoles.DisplayLayout.Override.RowSizingArea = RowSizingArea.EntireRow;
            GridRoles.DisplayLayout.Override.SelectTypeCell = SelectType.Single;
            GridRoles.DisplayLayout.Override.SelectTypeCol = SelectType.Single;
            GridRoles.DisplayLayout.Override.SelectTypeRow = SelectType.Single;
            GridRoles.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            GridRoles.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            GridRoles.DisplayLayout.TabNavigation = TabNavigation.NextControl;
            GridRoles.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
            GridRoles.Name = "GridRoles";
            GridRoles.InitializeRow += GridRoles_InitializeRow;
            // DataSourceRoles
            DataSourceRoles.Band.Columns.AddRange(new object[] { ultraDataColumn1, ultraDataColumn2 });
            // cmdPriorityDown
            appearance1.Image = resources.GetObject("appearance1.Image");
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "|FontData";
            cmdPriorityDown.Appearance = appearance1;
            resources.ApplyResources(cmdPriorityDown, "cmdPriorityDown");
            cmdPriorityDown.Name = "cmdPriorityDown";
            cmdPriorityDown.Click += cmdPriorityDown_Click;
            // cmdPriorityUp
            appearance2.Image = resources.GetObject("appearance2.Image");
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "|FontData";
            cmdPriorityUp.Appearance = appearance2;
            resources.ApplyResources(cmdPriorityUp, "cmdPriorityUp");
            cmdPriorityUp.Name = "cmdPriorityUp";
            cmdPriorityUp.Click += cmdPriorityUp_Click;
            // lblPriority
            resources.ApplyResources(lblPriority, "lblPriority");
            lblPriority.Name = "lblPriority";
            // UserControlUIProfileInfo
            resources.ApplyResources(this, "$this");
            BackColor = SystemColors.Control;
            Controls.Add(grpUIProfileInfo);
            Name = "UserControlUIProfileInfo";
            ((ISupportInitialize)txtName).EndInit();
            ((ISupportInitialize)grpUIProfileInfo).EndInit();
            grpUIProfileInfo.ResumeLayout(false);
            grpUIProfileInfo.PerformLayout();
            ((ISupportInitialize)GridRoles).EndInit();
            ((ISupportInitialize)DataSourceRoles).EndInit();
            ResumeLayout(false);
        }
    }
}
