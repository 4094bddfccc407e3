using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Management.VmoClient;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Example of a VideoWall Details User Control. Standard controls for name and description is used along side custom control for more complex operation
    /// </summary>
    public class UserControlVideoWallInfo : TabPluginUserControlVideoWall
    {
        /// <summary>
        /// Guards control_ValueChanged while the code itself fills the controls, so loading data
        /// neither marks the panel dirty nor raises NameChanged.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlVideoWallInfo()
        {
            // InitializeComponent sets oSetTitleBar.CheckedIndex to 0 after the ValueChanged
            // handlers are attached, so the flag must already be true here.
            _loading = true;
            InitializeComponent();
            _loading = false;

            ((UltraGroupBox)grbVideoWallInfo).Text = string.Format(CultureInfo.InvariantCulture, ((UltraGroupBox)grbVideoWallInfo).Text, OemResources.Instance.VideoWall.ApplicationNameShort);
        }

        #region Public methods

        /// <summary>
        /// Initializes the UserControl. Is called when the owner of the plugin has been set.
        /// </summary>
        public override void Init()
        {
            base.Init();
            ((UltraGroupBox)grbVideoWallInfo).Text = string.Format(CultureInfo.InvariantCulture, ((UltraGroupBox)grbVideoWallInfo).Text, OemResources.Instance.VideoWall.ApplicationNameShort);
        }

        /// <summary>
        /// Accepts the specified VideoWall or VideoMonitor. The interface contains only VideoWall support. VideoMonitor is obsolete and can be discarded if the caller supplies a VideoWall control.
        /// </summary>
        /// <param name="videoWall">The VideoWall casted as a VideoWall. If the caller supplied a VideoMonitor.VideoWall is empty</param>
        /// <param name="videoMonitor">The VideoWall casted as a VideoMonitor. If the caller supplied a VideoWall the VideoMonitor is empty.</param>
        /// <returns>True: UserControl accepts the selected resource
        /// False: UserControl do not accept the selected resource</returns>
        public override bool AcceptControls(VideoOS.Management.VmoClient.VideoWall videoWall, VideoOS.Management.VmoClient.Monitor videoMonitor)
        {
            base.AcceptControls(videoWall, videoMonitor);
            // Returns false only when a monitor is supplied without a video wall. The result is
            // true when a wall is given or when both arguments are null.
            return (videoWall != null || videoMonitor == null);
        }

        /// <summary>
        /// Activates the user control. Populates data into controls.
        /// </summary>
        /// <param name="chosenPreset">Indicate if a View Item Template is chosen to seleceted from the tree</param>
        public override void Activate(string chosenPreset)
        {
            base.Activate(chosenPreset);
            // Reloads the controls from the current video wall every time the panel is shown.
            RefreshData();
        }


        /// <summary>
        /// Deactivates this instance.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
        }


        /// <summary>
        /// Method that will be called by the framework, when an update of visual data is required
        /// This may occur from double clicking on another item.
        /// The method is also called of the user has requested a cancel of changes.
        /// </summary>
        public override void RefreshData()
        {
            // Set before any control is touched and cleared only at the end, so every programmatic
            // change below is ignored by control_ValueChanged.
            _loading = true;

            if (VideoWall == null)
            {
                txtName.Enabled = false;
                txtDescription.Enabled = false;
                txtName.Clear();
                txtDescription.Clear();
                gbViewItemSetup.Enabled = false;
                cbViewItemStatusText.Checked = false;
                // -1 leaves neither title bar option selected while there is no video wall.
                oSetTitleBar.CheckedIndex = -1;
            }
            else
            {
                txtName.Enabled = true;
                txtDescription.Enabled = true;
                txtName.Text = VideoWall.Name;
                txtDescription.Text = VideoWall.Description;
                gbViewItemSetup.Enabled = true;
                cbViewItemStatusText.Checked = VideoWall.StatusText;	
                // Index 0 is the "No title bar" item and index 1 is "Title bar", matching the
                // order the items are added in InitializeComponent. Any other value leaves no
                // option selected.
                switch (VideoWall.TitleBar)
                {
                    case TitleBar.None:
                        oSetTitleBar.CheckedIndex = 0;
                        break;
                    case TitleBar.Caption:
                        oSetTitleBar.CheckedIndex = 1;
                        break;
                    default:
                        oSetTitleBar.CheckedIndex = -1;
                        break;
                }
            }
            _loading = false;
        }

        /// <summary>
        /// Method that will be called by the framework, when the user wants to save changes made.
        /// Method will be called for all plugins, also those that the user have not made changes too - these plugins must return true.
        /// On errors, the UserControl can display a message to the user via UI, and return false - a focus control will also be set.
        /// </summary>
        /// <returns>True: Save was succesfull - or plugin have had no user changes
        /// False: Plugin is not saved - focus will be called on the returned control</returns>
        public override bool ValidateAndSave()
        {
            // With no video wall there is nothing to save. Returning true lets the save of the
            // other plugins go on.
            if (VideoWall == null)
            {
                return true;
            }

            // Trimming is used only for the checks, so a name made only of spaces, such as "   ",
            // counts as empty and is rejected.
            string trimmedName = txtName.Text.Trim();

            if (string.IsNullOrEmpty(trimmedName))
            {
                // The message text is a format string that gets the short application name
                // inserted into it.
                VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.InvariantCulture, AddInResources.MsgBoxInvalidVideoWallNameToShort, OemResources.Instance.VideoWall.ApplicationNameShort), this);
                // Returning false together with focus on the name field tells the framework which
                // control to show the user.
                txtName.Focus();
                return false;
            }
            else if (trimmedName.Length > 256)
            {
                VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.InvariantCulture, AddInResources.MsgBoxInvalidVideoWallNameToLong, OemResources.Instance.VideoWall.ApplicationNameShort), this);
                txtName.Focus();
                return false;
            }

            // Client assignment.
            VideoWall.Name = txtName.Text;
            VideoWall.Description = txtDescription.Text;
            
            //ViewItem Setup
            VideoWall.StatusText = cbViewItemStatusText.Checked;  

            // Only indexes 0 and 1 map to a value. With -1 (nothing selected) the existing
            // TitleBar setting is kept.
            switch (oSetTitleBar.CheckedIndex)
            {
                case 0:
                    VideoWall.TitleBar = TitleBar.None;
                    break;
                case 1:
                    VideoWall.TitleBar = TitleBar.Caption;
                    break;
            }

            return true;
        }

        //Triggers when the control changed 
        private void control_ValueChanged(object sender, EventArgs e)
        {
            if (!_loading)
            {
                // Any user edit, including the status text and title bar options, marks the panel
                // dirty before the wall is updated.
                SetDirty();
                // Every edit is pushed to the wall right away, so reloading the controls in
                // Activate keeps it. Only name and description raise NameChanged.
                if (sender == txtName || sender == txtDescription)
                {
                    // Ensure that name and description is updated in the pluginWorkspace
                    VideoWall.Name = txtName.Text;
                    VideoWall.Description = txtDescription.Text;
                    // Raised for description edits as well as name edits, so the workspace always
                    // sees the current text of both.
                    OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, VideoWall));
                }
                else
                {
                    VideoWall.StatusText = cbViewItemStatusText.Checked;
                    if (oSetTitleBar.CheckedIndex == 0)
                        VideoWall.TitleBar = TitleBar.None;
                    else if (oSetTitleBar.CheckedIndex == 1)
                        VideoWall.TitleBar = TitleBar.Caption;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// This property enables the UserControl to hook into the standard help system.
        /// If you enter the name of an HTML file there, this file will be show in the right side of the general client help system.
        /// Furthermore, in the properties window (right hand side) you will see a link via the F1 key back to the main entry
        /// to the general help system.
        /// </summary>
        /// <value>The help topic.</value>
        public override string HelpTopic
        {
            // Key used by the help system to find this panel's topic.
            get { return "VideoWall_Info"; }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Indicates if dispose is called from <code>Dispose()</code> or from destructor<br></br>Valid values: None</param>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region UserControl component designer code

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraLabel lblName;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtName;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
        private Infragistics.Win.Misc.UltraGroupBox grbVideoWallInfo;
        private Infragistics.Win.Misc.UltraGroupBox gbViewItemSetup;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbViewItemStatusText;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet oSetTitleBar;

        [SuppressMessage("ReSharper", "RedundantNameQualifier")]
        [SuppressMessage("ReSharper", "TooWideLocalVariableScope")]
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        [SuppressMessage("ReSharper", "RedundantThisQualifier")]
        [SuppressMessage("ReSharper", "PartialTypeWithSinglePart")]
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlVideoWallInfo));
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.grbVideoWallInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.gbViewItemSetup = new Infragistics.Win.Misc.UltraGroupBox();
            this.oSetTitleBar = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.cbViewItemStatusText = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grbVideoWallInfo)).BeginInit();
            this.grbVideoWallInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbViewItemSetup)).BeginInit();
            this.gbViewItemSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oSetTitleBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbViewItemStatusText)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 256;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // grbVideoWallInfo
            // 
            resources.ApplyResources(this.grbVideoWallInfo, "grbVideoWallInfo");
            this.grbVideoWallInfo.Controls.Add(this.gbViewItemSetup);
            this.grbVideoWallInfo.Controls.Add(this.txtDescription);
            this.grbVideoWallInfo.Controls.Add(this.lblName);
            this.grbVideoWallInfo.Controls.Add(this.txtName);
            this.grbVideoWallInfo.Controls.Add(this.lblDescription);
            this.grbVideoWallInfo.Name = "grbVideoWallInfo";
            // 
            // gbViewItemSetup
            // 
            this.gbViewItemSetup.Controls.Add(this.oSetTitleBar);
            this.gbViewItemSetup.Controls.Add(this.cbViewItemStatusText);
            resources.ApplyResources(this.gbViewItemSetup, "gbViewItemSetup");
            this.gbViewItemSetup.Name = "gbViewItemSetup";
            // 
            // oSetTitleBar
            // 
            resources.ApplyResources(this.oSetTitleBar, "oSetTitleBar");
            this.oSetTitleBar.BorderStyle = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.oSetTitleBar.CheckedIndex = 0;
            valueListItem2.DataValue = "No title bar";
            resources.ApplyResources(valueListItem2, "valueListItem2");
            valueListItem2.ForceApplyResources = "";
            valueListItem3.DataValue = "Title bar";
            resources.ApplyResources(valueListItem3, "valueListItem3");
            valueListItem3.ForceApplyResources = "";
            this.oSetTitleBar.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem2,
            valueListItem3});
            this.oSetTitleBar.ItemSpacingVertical = 2;
            this.oSetTitleBar.Name = "oSetTitleBar";
            this.oSetTitleBar.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // cbViewItemStatusText
            // 
            resources.ApplyResources(this.cbViewItemStatusText, "cbViewItemStatusText");
            this.cbViewItemStatusText.Name = "cbViewItemStatusText";
            this.cbViewItemStatusText.CheckedChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // UserControlVideoWallInfo
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grbVideoWallInfo);
            this.Name = "UserControlVideoWallInfo";
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grbVideoWallInfo)).EndInit();
            this.grbVideoWallInfo.ResumeLayout(false);
            this.grbVideoWallInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbViewItemSetup)).EndInit();
            this.gbViewItemSetup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.oSetTitleBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbViewItemStatusText)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion UserControl component designer code

    }
}
