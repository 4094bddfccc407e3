/*
 * Shows one smart client profile on a tab: its name and description as editable text, its attached
 * roles in a read-only grid, and two buttons that move its priority. AcceptControls stores the
 * profile. Activate then assigns the grid's image list and calls RefreshData, which copies profile
 * values into the controls while _loading is set, so the ValueChanged events this causes don't
 * mark the tab dirty. control_ValueChanged writes text edits back to the profile at once, and
 * ValidateAndSave writes them again. The priority buttons move the profile in the server's profile
 * list, raise RefreshTree, and recompute which buttons stay enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    public class UserControlClientProfileInfo : TabPluginUserControlClientProfile
    {
        /// <summary>
        /// Column keys shared by the designer grid, the data source and RefreshData; XIDRole holds
        /// the role id as text in a hidden column, and XName is the visible label, sorted
        /// ascending.
        /// </summary>
        private const string COLUMN_IDROLE = "XIDRole";
        private const string COLUMN_NAME = "XName";
        /// <summary>
        /// Index into the application image list; GridRoles_InitializeRow draws this image beside
        /// every role name.
        /// </summary>
        private readonly int _imageRoleNode = 18;

        /// <summary>
        /// Set while Activate or RefreshData write into the controls, so control_ValueChanged skips
        /// SetDirty for those programmatic changes.
        /// </summary>
        private bool _loading; // indicating data loading

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtName;
        private Infragistics.Win.Misc.UltraLabel lblName;
        private Infragistics.Win.Misc.UltraGroupBox grpClientProfileInfo;
        private Infragistics.Win.Misc.UltraLabel lblPriority;
        private Infragistics.Win.Misc.UltraButton cmdPriorityDown;
        private Infragistics.Win.Misc.UltraButton cmdPriorityUp;
        private System.Windows.Forms.Label lblRelatedRoles;
        private Infragistics.Win.UltraWinGrid.UltraGrid GridRoles;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource DataSourceRoles;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;

        /// <summary>
        /// Initialize the UserControlClientProfileInfo control
        /// </summary>
        public UserControlClientProfileInfo()
        {
            InitializeComponent();

            // The designer sets single selection; setting all three to None here leaves the roles
            // grid as a display-only list.
            GridRoles.DisplayLayout.Override.SelectTypeCell = SelectType.None;
            GridRoles.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            GridRoles.DisplayLayout.Override.SelectTypeRow = SelectType.None;

            // Both captions are resource format strings filled with the client name from the OEM
            // resources.
            grpClientProfileInfo.Text = string.Format(CultureInfo.CurrentCulture,
                Properties.ClientProfileResources.ClientProfileInfoGrpText,
                OemResources.Instance.SmartClient.ClientName);
            lblRelatedRoles.Text = string.Format(CultureInfo.CurrentCulture,
                Properties.ClientProfileResources.ClientProfileInfoLblRelatedRolesText,
                OemResources.Instance.SmartClient.ClientName);
        }

        /// <summary>
        /// Even though this is a user control (a control in .net terms), it fits the general idea of an OnAccept method, where
        /// the returned value determines if the caller is allowed to release all controls.
        /// </summary>
        public override bool AcceptControls(SmartClientProfile clientProfile)
        {
            // Only stores the profile and does no validation, so release is never refused.
            SmartClientProfile = clientProfile;
            return true;
        }

        /// <summary>
        /// Called when the UserControl becomes visible
        /// </summary>
        public override void Activate()
        {
            _loading = true;
            // Must come before RefreshData, because filling rows raises InitializeRow, which reads
            // an image from GridRoles.ImageList.
            GridRoles.ImageList = StaticApp.App.ImageList;
            
            RefreshData();

            _loading = false;
        }

        /// <summary>
        /// Called when the UserControl is hidden
        /// </summary>
        public override void Deactivate()
        {
        }

        public override bool ValidateAndSave()
        {
            if (SmartClientProfile != null)
            {
                // A blank or whitespace-only name is ignored, so the profile keeps its previous
                // name, while the description may be cleared to empty. Returns true whether or not
                // anything changed, and also when no profile is set.
                if (SmartClientProfile.Name != txtName.Text.Trim() &&
                    txtName.Text.Trim().Length > 0)
                {
                    SmartClientProfile.Name = txtName.Text.Trim();
                }

                if (SmartClientProfile.Description != txtDescription.Text.Trim())
                {
                    SmartClientProfile.Description = txtDescription.Text.Trim();
                }
            }

            return true;
        }

        /// <summary>
        /// Called after the UserControl is loaded and when changes to data
        /// are made/requested.
        /// </summary>
        public override void RefreshData()
        {
            // Set for the whole refresh and cleared in finally, so an exception while loading
            // roles cannot leave later edits unable to mark the tab dirty.
            _loading = true;

            try
            {
                if (SmartClientProfile != null)
                {
                    txtName.Text = ClientProfileTree.GetProfileName(SmartClientProfile);
                    txtDescription.Text = SmartClientProfile.Description;
                    // For the default profile the name, description and both priority buttons are
                    // disabled. A non-default profile loses only the button at the end of the
                    // order it already sits at.
                    cmdPriorityDown.Enabled = (!SmartClientProfile.IsDefaultProfile && !IsLowestPriority());
                    cmdPriorityUp.Enabled = (!SmartClientProfile.IsDefaultProfile && !IsTopPriority());
                    txtName.Enabled = !SmartClientProfile.IsDefaultProfile;
                    txtDescription.Enabled = !SmartClientProfile.IsDefaultProfile;
                    GridRoles.Enabled = true;

                    // Fill the grid with attached roles
                    int count = 0;
                    // Reloads the attached roles before the data source is sized, so the row count
                    // matches the fresh collection.
                    SmartClientProfile.AttachedRoles.Refresh(true);
                    // Rows are preallocated for every entry, null ones included, but count
                    // advances only for non-null roles. With three entries of which one is null,
                    // rows 0 and 1 are filled and row 2 stays blank.
                    DataSourceRoles.Rows.SetCount(SmartClientProfile.AttachedRoles.Count);
                    foreach (Role role in SmartClientProfile.AttachedRoles)
                    {
                        if (role != null)
                        {
                            DataSourceRoles.Rows[count][COLUMN_IDROLE] = role.Id.ToString();
                            
                            if (!string.IsNullOrEmpty(role.Description))
                            {
                                // A role named Operators with description Night shift is shown as
                                // "Operators (Night shift)"; without a description only the name
                                // appears.
                                DataSourceRoles.Rows[count][COLUMN_NAME] = role.Name + " (" + role.Description + ")";
                            }
                            else
                            {
                                DataSourceRoles.Rows[count][COLUMN_NAME] = role.Name;
                            }
                            count++;
                        }
                    }
                }
                else
                {
                    // With no profile, every editor is cleared and disabled and the grid is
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
                _loading = false;
            }
        }

        private void GridRoles_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Runs as each row is initialized and relies on the ImageList assigned in Activate.
            e.Row.Cells[COLUMN_NAME].Appearance.Image = GridRoles.ImageList.Images[_imageRoleNode];
        }

        private void control_ValueChanged(object sender, EventArgs e)
        {
            // Only SetDirty depends on _loading. The profile writes and the NameChanged event
            // below also run when RefreshData fills the editors.
            if (!_loading)
            {
                SetDirty();
            }
            if (SmartClientProfile != null && sender is UltraTextEditor)
            {
                // Same trimming rule as ValidateAndSave: a blank name is not copied.
                if (sender == txtName && SmartClientProfile.Name != txtName.Text.Trim() &&
                    txtName.Text.Trim().Length > 0)
                {
                    SmartClientProfile.Name = txtName.Text.Trim();
                }
                if (sender == txtDescription && SmartClientProfile.Description != txtDescription.Text.Trim())
                {
                    SmartClientProfile.Description = txtDescription.Text.Trim();
                }
                // NameChanged is raised after a change in either editor, description edits
                // included, and carries the profile itself.
                OnTabPluginEvent(this,
                    new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, SmartClientProfile));
            }
        }

        /// <summary>
        /// Gets the help topic name for the F1 link
        /// </summary>
        public override string HelpTopic
        {
            get { return "ClientProfile_Info"; }
        }

        private bool IsTopPriority()
        {
            // Only the first item of the reversed list, which is the last profile in server order,
            // is compared. For profiles [A, B, C], only C is top priority; an empty list gives
            // false.
            foreach (SmartClientProfile smartClientProfile in StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles.Reverse())
            {
                if (SmartClientProfile.Id == smartClientProfile.Id)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        private bool IsLowestPriority()
        {
            // The default profile always counts as lowest, which keeps the Down button disabled
            // for it after a priority move.
            if (SmartClientProfile.IsDefaultProfile)
            {
                return true;
            }

            // Default profiles are skipped and only the first non-default profile is compared. For
            // [A, B, C] with none of them default, A is lowest, and B or C returns false as soon
            // as A is reached.
            foreach (SmartClientProfile smartClientProfile in StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles)
            {
                if (smartClientProfile.IsDefaultProfile == false)
                {
                    if (SmartClientProfile.Id == smartClientProfile.Id)
                    {
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        private void cmdPriorityUp_Click(object sender, EventArgs e)
        {
            SmartClientProfile.MovePriorityUp();
            // The tree refresh event carries no profile. The button states are then recomputed
            // from the server's profile list.
            OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.RefreshTree, null));

            cmdPriorityDown.Enabled = !IsLowestPriority();
            cmdPriorityUp.Enabled = !IsTopPriority();
        }

        private void cmdPriorityDown_Click(object sender, EventArgs e)
        {
            // Neither click handler checks IsDefaultProfile; RefreshData disables both buttons for
            // the default profile.
            SmartClientProfile.MovePriorityDown();
            OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.RefreshTree, null));

            cmdPriorityDown.Enabled = !IsLowestPriority();
            cmdPriorityUp.Enabled = !IsTopPriority();
        }

        private void GridRoles_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
        }

        //*******************************************
        // Code below is not related to functionality
        //*******************************************
        #region Autogenerated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // DataSourceRoles was created with the components container and is released along with
            // it; child controls are disposed through base.Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Designer layout. It binds GridRoles to DataSourceRoles with add-new allowed but update
        /// and delete off, and hides the id column. It limits both text editors to 256 characters
        /// and wires their ValueChanged to control_ValueChanged and each button's Click to its
        /// handler.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlClientProfileInfo));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_IDROLE);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_NAME, -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_IDROLE);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_NAME);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.grpClientProfileInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblRelatedRoles = new System.Windows.Forms.Label();
            this.GridRoles = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.DataSourceRoles = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.cmdPriorityDown = new Infragistics.Win.Misc.UltraButton();
            this.cmdPriorityUp = new Infragistics.Win.Misc.UltraButton();
            this.lblPriority = new Infragistics.Win.Misc.UltraLabel();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpClientProfileInfo)).BeginInit();
            this.grpClientProfileInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridRoles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSourceRoles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 256;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // grpClientProfileInfo
            // 
            resources.ApplyResources(this.grpClientProfileInfo, "grpClientProfileInfo");
            this.grpClientProfileInfo.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpClientProfileInfo.Controls.Add(this.txtDescription);
            this.grpClientProfileInfo.Controls.Add(this.lblRelatedRoles);
            this.grpClientProfileInfo.Controls.Add(this.GridRoles);
            this.grpClientProfileInfo.Controls.Add(this.cmdPriorityDown);
            this.grpClientProfileInfo.Controls.Add(this.cmdPriorityUp);
            this.grpClientProfileInfo.Controls.Add(this.lblPriority);
            this.grpClientProfileInfo.Controls.Add(this.lblDescription);
            this.grpClientProfileInfo.Controls.Add(this.txtName);
            this.grpClientProfileInfo.Controls.Add(this.lblName);
            this.grpClientProfileInfo.Name = "grpClientProfileInfo";
            // 
            // lblRelatedRoles
            // 
            resources.ApplyResources(this.lblRelatedRoles, "lblRelatedRoles");
            this.lblRelatedRoles.Name = "lblRelatedRoles";
            // 
            // GridRoles
            // 
            resources.ApplyResources(this.GridRoles, "GridRoles");
            this.GridRoles.Cursor = System.Windows.Forms.Cursors.Hand;
            this.GridRoles.DataMember = null;
            this.GridRoles.DataSource = this.DataSourceRoles;
            this.GridRoles.DisplayLayout.AddNewBox.Prompt = resources.GetString("GridRoles.DisplayLayout.AddNewBox.Prompt");
            appearance3.BackColor = System.Drawing.SystemColors.Window;
            appearance3.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            this.GridRoles.DisplayLayout.Appearance = appearance3;
            this.GridRoles.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            resources.ApplyResources(ultraGridColumn1.Header, "ultraGridColumn1.Header");
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn1.Width = 38;
            ultraGridColumn1.ForceApplyResources = "Header";
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            resources.ApplyResources(ultraGridColumn2.Header, "ultraGridColumn2.Header");
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 430;
            ultraGridColumn2.ForceApplyResources = "Header";
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2});
            this.GridRoles.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.GridRoles.DisplayLayout.GroupByBox.Prompt = resources.GetString("GridRoles.DisplayLayout.GroupByBox.Prompt");
            this.GridRoles.DisplayLayout.MaxRowScrollRegions = 1;
            this.GridRoles.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.GridRoles.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.GridRoles.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.GridRoles.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.GridRoles.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.GridRoles.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.GridRoles.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            this.GridRoles.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.GridRoles.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            this.GridRoles.DisplayLayout.Override.RowSizingArea = Infragistics.Win.UltraWinGrid.RowSizingArea.EntireRow;
            this.GridRoles.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.GridRoles.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.GridRoles.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.GridRoles.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.GridRoles.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.GridRoles.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.GridRoles.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.GridRoles.Name = "GridRoles";
            this.GridRoles.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.GridRoles_InitializeLayout);
            this.GridRoles.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.GridRoles_InitializeRow);
            // 
            // DataSourceRoles
            // 
            this.DataSourceRoles.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2});
            // 
            // cmdPriorityDown
            // 
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "|FontData";
            this.cmdPriorityDown.Appearance = appearance1;
            resources.ApplyResources(this.cmdPriorityDown, "cmdPriorityDown");
            this.cmdPriorityDown.Name = "cmdPriorityDown";
            this.cmdPriorityDown.Click += new System.EventHandler(this.cmdPriorityDown_Click);
            // 
            // cmdPriorityUp
            // 
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "|FontData";
            this.cmdPriorityUp.Appearance = appearance2;
            resources.ApplyResources(this.cmdPriorityUp, "cmdPriorityUp");
            this.cmdPriorityUp.Name = "cmdPriorityUp";
            this.cmdPriorityUp.Click += new System.EventHandler(this.cmdPriorityUp_Click);
            // 
            // lblPriority
            // 
            resources.ApplyResources(this.lblPriority, "lblPriority");
            this.lblPriority.Name = "lblPriority";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.MaxLength = 256;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // UserControlClientProfileInfo
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpClientProfileInfo);
            this.Name = "UserControlClientProfileInfo";
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpClientProfileInfo)).EndInit();
            this.grpClientProfileInfo.ResumeLayout(false);
            this.grpClientProfileInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridRoles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSourceRoles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
