/*
 * Lets a user edit where the monitors of a video wall sit and how large they are, then saves or
 * discards those edits. Init hands the wall to the embedded layout control and listens for its
 * rectangle selection. A selection fills the size and aspect-ratio editors, and their edits write
 * to that monitor and may enlarge the wall canvas. Arrow buttons shift the layout and mark every
 * monitor for saving. OK copies the layout into the monitor objects, updates the wall and then the
 * monitors that are both listed in dirtyMonitors and dirty; Cancel and failures undo pending
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Summary description for DialogVideoLayoutSetup.
    /// </summary>
    public class DialogVideoLayoutSetup : VideoOS.Common.Controls.HelpForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Infragistics.Win.Misc.UltraButton cmdOK;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        /// <summary>
        /// Set by Init; every handler except Load dereferences it, so Init must run before the
        /// dialog is shown.
        /// </summary>
        private VideoOS.Management.VmoClient.VideoWall _videoWall;
        /// <summary>
        /// Stays null until the layout control raises its first selection, and is reset to null
        /// when the canvas is rebuilt.
        /// </summary>
        private MonitorRectangle _selectedRectangle;

        private UserControlMonitorLayoutSetup userControlMonitorLayoutSetup1;
        private Infragistics.Win.Misc.UltraButton cmdZoomOut;
        private Infragistics.Win.Misc.UltraButton cmdZoomIn;
        private Infragistics.Win.Misc.UltraButton cmdDownRight;
        private Infragistics.Win.Misc.UltraButton cmdDown;
        private Infragistics.Win.Misc.UltraButton cmdDownLeft;
        private Infragistics.Win.Misc.UltraButton cmdRight;
        private Infragistics.Win.Misc.UltraButton cmdLeft;
        private Infragistics.Win.Misc.UltraButton cmdUpRight;
        private Infragistics.Win.Misc.UltraButton cmdUp;
        private Infragistics.Win.Misc.UltraButton cmdUpLeft;
        private System.Windows.Forms.ImageList imageList;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraGroupBox gboMonitorInfo;
        private Infragistics.Win.Misc.UltraLabel lblSize;
        private Infragistics.Win.Misc.UltraLabel lblAR;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboAspectRatio;
        private Infragistics.Win.Misc.UltraLabel lblMonitor;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtMonitor;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboSize;
        private Infragistics.Win.Misc.UltraGroupBox gboMovement;
        /// <summary>
        /// Starts true so the editor ValueChanged handlers ignore changes while no rectangle is
        /// selected, which keeps them from dereferencing a null _selectedRectangle.
        /// </summary>
        private bool _loading = true;
        /// <summary>
        /// Ids of monitors that OK may save; a listed monitor is only updated if it also reports
        /// IsDirty. Contains checks keep ids from being added twice.
        /// </summary>
        private List<System.Guid> dirtyMonitors = new List<Guid>();

        /// <summary>
        /// Initializes a new instance of the DialogVideoLayoutSetup class.
        /// </summary>
        public DialogVideoLayoutSetup()
        {
            InitializeComponent();
        }

        private void DialogVideoLayoutSetup_Load(object sender, EventArgs e)
        {
            // The designer title is used as a format string, and the short application name fills
            // its placeholder.
            this.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, this.Text, OemResources.Instance.VideoWall.ApplicationNameShort);
            // The items carry AspectRatio enum values, which lets cboAspectRatio_ValueChanged cast
            // Value straight back to AspectRatio.
            cboAspectRatio.Items.Add(new Infragistics.Win.ValueListItem(AspectRatio.Aspect4x3, AddInResources.VideoMonitorAspectRatio4by3));
            cboAspectRatio.Items.Add(new Infragistics.Win.ValueListItem(AspectRatio.Aspect16x9, AddInResources.VideoMonitorAspectRatio16by9));
        }


        /// <summary>
        ///  Initializes the dialog
        /// </summary>
        /// <param name="videoWall">VideoWall object to use</param>
        public void Init(VideoOS.Management.VmoClient.VideoWall videoWall)
        {
            if (videoWall == null)
                throw new ArgumentNullException("videoWall");

            // Monitors with X at or below zero are listed up front, so OK saves them when dirty
            // even if the user never selects them.
            foreach (Monitor monitor in videoWall.Monitors)
                if (monitor.Location.X <= 0)
                    dirtyMonitors.Add(monitor.Id);

            // The control is initialised before the handler is attached, and the wall is stored
            // last.
            userControlMonitorLayoutSetup1.Init(videoWall);
            userControlMonitorLayoutSetup1.RectangleSelected += new EventHandler(userControlMonitorLayoutSetup1_RectangleSelected);
            _videoWall = videoWall;
        }

        private void userControlMonitorLayoutSetup1_RectangleSelected(object sender, EventArgs e)
        {
            // The guard is raised while the editors are filled, so their ValueChanged handlers
            // don't write the just-loaded values back to the monitor.
            _loading = true;
            _selectedRectangle = (MonitorRectangle)sender;
            txtMonitor.Text = _selectedRectangle.VideoMonitor.Name;
            cboSize.Enabled = true;
            // Formatting with the invariant culture gives a dot as decimal separator, so a size of
            // 15.6 shows as "15.6".
            cboSize.Value = _selectedRectangle.VideoMonitor.MonitorSize.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.');
            cboAspectRatio.Enabled = true;
            cboAspectRatio.Value = _selectedRectangle.VideoMonitor.AspectRatio;
            _loading = false;

            // Selecting a monitor lists it for saving even if nothing is edited; OK still skips it
            // unless it reports IsDirty.
            if (!dirtyMonitors.Contains(_selectedRectangle.VideoMonitor.Id))
                dirtyMonitors.Add(_selectedRectangle.VideoMonitor.Id);
        }

        /// <summary>
        /// Moves can change the position of every monitor, so every monitor on the wall is listed
        /// for saving.
        /// </summary>
        private void SetAllMonitorsDirty()
        {
            foreach (Monitor mon in _videoWall.Monitors)
                if (!dirtyMonitors.Contains(mon.Id))
                    dirtyMonitors.Add(mon.Id);
        }

        /// <summary>
        /// Steps run in a fixed order: permission check, layout copied into the monitor objects,
        /// wall update, then monitor updates. Without the copy, position changes would never reach
        /// the objects being saved.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Check server permissions
            Client.StaticApp.App.CheckServerGenericReadPermission(this);

            try
            {
                // The wait cursor shows only while the updates run and is removed when the using
                // block ends, even on an exception.
                using (new Common.Controls.WaitCursor())
                {
                    userControlMonitorLayoutSetup1.ApplyLayoutChangesToMonitors();
                    if (_videoWall.IsDirty)
                        _videoWall.Update();
                    foreach (Monitor monitor in _videoWall.Monitors)
                    {
                        if (monitor.IsDirty && dirtyMonitors.Contains(monitor.Id))
                        {
                            // The id leaves the list as the monitor is saved, so the list holds
                            // only monitors still waiting to be saved.
                            dirtyMonitors.Remove(monitor.Id);
                            monitor.Update();
                        }
                    }
                }
                this.DialogResult = DialogResult.OK;
            }
            catch (VideoWallRenameException ve)
            {
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ve.Message, this);
                // DialogResult None keeps the dialog open with all edits intact, so the user can
                // correct the name and press OK again.
                this.DialogResult = DialogResult.None;
            }
            catch (MonitorRenameException me)
            {
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, me.Message, this);
                this.DialogResult = DialogResult.None;
            }
            catch (VideoWallUpdateException ve)
            {
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ve.Message, this);
                // An update failure reverts every pending edit and closes the dialog with Cancel.
                UndoIfDirty();
                this.DialogResult = DialogResult.Cancel;
            }
            catch (MonitorUpdateException me)
            {
                Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, me.Message, this);
                UndoIfDirty();
                this.DialogResult = DialogResult.Cancel;
            }
            catch (VmoException vme)
            {
                // When this call returns true, the exception is rethrown unchanged and nothing is
                // undone.
                if (App.ShowExceptionCheck4Rethrow(vme))
                    throw;
                UndoIfDirty();
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // The button's DialogResult closes the dialog; this handler only reverts the pending
            // edits.
            UndoIfDirty();
        }

        /// <summary>
        /// Reverts the wall and every monitor that reports IsDirty, whether or not it is listed,
        /// then empties the list.
        /// </summary>
        private void UndoIfDirty()
        {
            if (_videoWall.IsDirty)
            {
                _videoWall.Undo();
            }
            foreach (Monitor monitor in _videoWall.Monitors)
            {
                if (monitor.IsDirty)
                {
                    monitor.Undo();
                }
            }
            dirtyMonitors.Clear();
        }

        private void cboAspectRatio_ValueChanged(object sender, System.EventArgs e)
        {
            // Also skips changes raised while no rectangle is selected.
            if (_loading) return;
            _selectedRectangle.VideoMonitor.AspectRatio = (AspectRatio)cboAspectRatio.Value;
            CalculateCanvasChanges();
        }

        private void cboSize_ValueChanged(object sender, System.EventArgs e)
        {
            if (_loading) return;
            float newSize;
            // Text that fails to parse in the current culture, or a size below 2.0, is ignored
            // without a message; typing 1.5 leaves the monitor unchanged.
            if (float.TryParse(cboSize.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out newSize) && newSize >= 2.0)
            {
                // Skipping an unchanged value avoids a needless layout copy and a possible canvas
                // rebuild.
                if (newSize != _selectedRectangle.VideoMonitor.MonitorSize)
                {
                    _selectedRectangle.VideoMonitor.MonitorSize = newSize;
                    CalculateCanvasChanges();
                }
            }
        }

        private void cmdUpLeft_Click(object sender, EventArgs e)
        {
            userControlMonitorLayoutSetup1.MoveUpLeft();
            SetAllMonitorsDirty();
        }

        /// <summary>
        /// Zooming changes only the view and marks no monitor for saving.
        /// </summary>
        private void cmdZoomIn_Click(object sender, EventArgs e)
        {
            userControlMonitorLayoutSetup1.ZoomIn();
        }

        private void cmdZoomOut_Click(object sender, EventArgs e)
        {
            userControlMonitorLayoutSetup1.ZoomOut();
        }

        private void cmdUp_Click(object sender, EventArgs e)
        {
            userControlMonitorLayoutSetup1.MoveUp();
            SetAllMonitorsDirty();
        }

        private void cmdUpRight_Click(object sender, EventArgs e)
        {
            userControlMonitorLayoutSetup1.MoveUpRight();
            SetAllMonitorsDirty();
        }

        private void cmdRight_Click(object sender, EventArgs e)
        {
            userControlMonitorLayoutSetup1.MoveRight();
            SetAllMonitorsDirty();
        }

        private void cmdDownRight_Click(object sender, EventArgs e)
        {
            userControlMonitorLayoutSetup1.MoveDownRight();
            SetAllMonitorsDirty();
        }

        private void cmdDown_Click(object sender, EventArgs e)
        {
            userControlMonitorLayoutSetup1.MoveDown();
            SetAllMonitorsDirty();
        }

        private void cmdDownLeft_Click(object sender, EventArgs e)
        {
            userControlMonitorLayoutSetup1.MoveDownLeft();
            SetAllMonitorsDirty();
        }

        private void cmdLeft_Click(object sender, EventArgs e)
        {
            userControlMonitorLayoutSetup1.MoveLeft();
            SetAllMonitorsDirty();
        }

        /// <summary>
        /// Resizes the selected rectangle, copies the layout into the monitor objects, and then
        /// grows the wall if the rectangle reaches past the canvas. Positions are in percent units
        /// where 1.0 is the full width or height.
        /// </summary>
        private void CalculateCanvasChanges()
        {
            // updates Width and height on the rect
            _selectedRectangle.ApplyNewMonitorSizeToRectangle();

            // prepare for Calculations
            userControlMonitorLayoutSetup1.ApplyLayoutChangesToMonitors();

            // check boundries of canvas
            double extraBorder = 1.0d;
            // extraBorder ends as the largest of 1.0, the right edge and the bottom edge; for X
            // 0.7 and width 0.5 it becomes 1.2.
            if (_selectedRectangle.XInPercent + _selectedRectangle.WidthInPercent > extraBorder)
                extraBorder = _selectedRectangle.XInPercent + _selectedRectangle.WidthInPercent;
            if (_selectedRectangle.YInPercent + _selectedRectangle.HeightInPercent > extraBorder)
                extraBorder = _selectedRectangle.YInPercent + _selectedRectangle.HeightInPercent;
            if (extraBorder > 1.0d)
            {
                // Both dimensions grow by the same factor plus a 0.02 margin, so the example of
                // 1.2 multiplies height and width by 1.22 and keeps the wall's proportions.
                _videoWall.Height = _videoWall.Height * (extraBorder + 0.02);
                _videoWall.Width = _videoWall.Width * (extraBorder + 0.02);

                Guid selectedMonitorId = _selectedRectangle.VideoMonitor.Id;
                // Init rebuilds the rectangles, so the old reference is dropped and the editors
                // are disabled until a rectangle is selected again; the monitor id restores that
                // selection.
                _selectedRectangle = null;
                cboAspectRatio.Enabled = false;
                cboSize.Enabled = false;

                userControlMonitorLayoutSetup1.Init(_videoWall);
                userControlMonitorLayoutSetup1.SelectMonitorRectangle(selectedMonitorId);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the container of designer components is disposed here, and only on an explicit
            // Dispose call.
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogVideoLayoutSetup));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem24 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem26 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem27 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem28 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem29 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem30 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem31 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem32 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem33 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem34 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem35 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem36 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem37 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem38 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem39 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem40 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem41 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem42 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem43 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem44 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem45 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem46 = new Infragistics.Win.ValueListItem();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.cmdZoomOut = new Infragistics.Win.Misc.UltraButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.cmdZoomIn = new Infragistics.Win.Misc.UltraButton();
            this.cmdDownRight = new Infragistics.Win.Misc.UltraButton();
            this.cmdDown = new Infragistics.Win.Misc.UltraButton();
            this.cmdDownLeft = new Infragistics.Win.Misc.UltraButton();
            this.cmdRight = new Infragistics.Win.Misc.UltraButton();
            this.cmdLeft = new Infragistics.Win.Misc.UltraButton();
            this.cmdUpRight = new Infragistics.Win.Misc.UltraButton();
            this.cmdUp = new Infragistics.Win.Misc.UltraButton();
            this.cmdUpLeft = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.gboMovement = new Infragistics.Win.Misc.UltraGroupBox();
            this.gboMonitorInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.cboSize = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.txtMonitor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblMonitor = new Infragistics.Win.Misc.UltraLabel();
            this.cboAspectRatio = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblAR = new Infragistics.Win.Misc.UltraLabel();
            this.lblSize = new Infragistics.Win.Misc.UltraLabel();
            this.userControlMonitorLayoutSetup1 = new VideoOS.Administration.AddIn.UserControlMonitorLayoutSetup();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gboMovement)).BeginInit();
            this.gboMovement.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gboMonitorInfo)).BeginInit();
            this.gboMonitorInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMonitor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboAspectRatio)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdZoomOut
            // 
            resources.ApplyResources(this.cmdZoomOut, "cmdZoomOut");
            appearance1.Image = 0;
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "|FontData";
            this.cmdZoomOut.Appearance = appearance1;
            this.cmdZoomOut.ImageList = this.imageList;
            this.cmdZoomOut.Name = "cmdZoomOut";
            this.cmdZoomOut.Tag = "ZoomOut";
            this.cmdZoomOut.Click += new System.EventHandler(this.cmdZoomOut_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Zoom Out 16 n i8.ico");
            this.imageList.Images.SetKeyName(1, "Zoom In 16 n i8.ico");
            this.imageList.Images.SetKeyName(2, "Home 3 16 n i8.ico");
            this.imageList.Images.SetKeyName(3, "Blue Arrow Left 16 n i8.ico");
            this.imageList.Images.SetKeyName(4, "Blue Arrow Right 16 n i8.ico");
            this.imageList.Images.SetKeyName(5, "Blue Arrow Up 16 n i8.ico");
            this.imageList.Images.SetKeyName(6, "Blue Arrow Down 16 n i8.ico");
            this.imageList.Images.SetKeyName(7, "Blue Arrow NW 16 n i8.ico");
            this.imageList.Images.SetKeyName(8, "Blue Arrow NE 16 n i8.ico");
            this.imageList.Images.SetKeyName(9, "Blue Arrow  SW 16 n i8.ico");
            this.imageList.Images.SetKeyName(10, "Blue Arrow SE 16 n i8.ico");
            // 
            // cmdZoomIn
            // 
            resources.ApplyResources(this.cmdZoomIn, "cmdZoomIn");
            appearance2.Image = 1;
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "|FontData";
            this.cmdZoomIn.Appearance = appearance2;
            this.cmdZoomIn.ImageList = this.imageList;
            this.cmdZoomIn.Name = "cmdZoomIn";
            this.cmdZoomIn.Tag = "ZoomIn";
            this.cmdZoomIn.Click += new System.EventHandler(this.cmdZoomIn_Click);
            // 
            // cmdDownRight
            // 
            resources.ApplyResources(this.cmdDownRight, "cmdDownRight");
            appearance3.Image = 10;
            resources.ApplyResources(appearance3, "appearance3");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.ForceApplyResources = "|FontData";
            this.cmdDownRight.Appearance = appearance3;
            this.cmdDownRight.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDownRight.ImageList = this.imageList;
            this.cmdDownRight.Name = "cmdDownRight";
            this.cmdDownRight.Tag = "DownRight";
            this.cmdDownRight.Click += new System.EventHandler(this.cmdDownRight_Click);
            // 
            // cmdDown
            // 
            resources.ApplyResources(this.cmdDown, "cmdDown");
            appearance4.Image = 6;
            resources.ApplyResources(appearance4, "appearance4");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            appearance4.ForceApplyResources = "|FontData";
            this.cmdDown.Appearance = appearance4;
            this.cmdDown.ImageList = this.imageList;
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Tag = "Down";
            this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
            // 
            // cmdDownLeft
            // 
            resources.ApplyResources(this.cmdDownLeft, "cmdDownLeft");
            appearance5.Image = 9;
            resources.ApplyResources(appearance5, "appearance5");
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            appearance5.ForceApplyResources = "|FontData";
            this.cmdDownLeft.Appearance = appearance5;
            this.cmdDownLeft.ImageList = this.imageList;
            this.cmdDownLeft.Name = "cmdDownLeft";
            this.cmdDownLeft.Tag = "DownLeft";
            this.cmdDownLeft.Click += new System.EventHandler(this.cmdDownLeft_Click);
            // 
            // cmdRight
            // 
            resources.ApplyResources(this.cmdRight, "cmdRight");
            appearance6.Image = 4;
            resources.ApplyResources(appearance6, "appearance6");
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
            appearance6.ForceApplyResources = "|FontData";
            this.cmdRight.Appearance = appearance6;
            this.cmdRight.ImageList = this.imageList;
            this.cmdRight.Name = "cmdRight";
            this.cmdRight.Tag = "Right";
            this.cmdRight.Click += new System.EventHandler(this.cmdRight_Click);
            // 
            // cmdLeft
            // 
            resources.ApplyResources(this.cmdLeft, "cmdLeft");
            appearance8.Image = 3;
            resources.ApplyResources(appearance8, "appearance8");
            resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
            appearance8.ForceApplyResources = "|FontData";
            this.cmdLeft.Appearance = appearance8;
            this.cmdLeft.ImageList = this.imageList;
            this.cmdLeft.Name = "cmdLeft";
            this.cmdLeft.Tag = "Left";
            this.cmdLeft.Click += new System.EventHandler(this.cmdLeft_Click);
            // 
            // cmdUpRight
            // 
            resources.ApplyResources(this.cmdUpRight, "cmdUpRight");
            appearance12.Image = 8;
            resources.ApplyResources(appearance12, "appearance12");
            resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
            appearance12.ForceApplyResources = "|FontData";
            this.cmdUpRight.Appearance = appearance12;
            this.cmdUpRight.ImageList = this.imageList;
            this.cmdUpRight.Name = "cmdUpRight";
            this.cmdUpRight.Tag = "UpRight";
            this.cmdUpRight.Click += new System.EventHandler(this.cmdUpRight_Click);
            // 
            // cmdUp
            // 
            resources.ApplyResources(this.cmdUp, "cmdUp");
            appearance10.Image = 5;
            resources.ApplyResources(appearance10, "appearance10");
            resources.ApplyResources(appearance10.FontData, "appearance10.FontData");
            appearance10.ForceApplyResources = "|FontData";
            this.cmdUp.Appearance = appearance10;
            this.cmdUp.ImageList = this.imageList;
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Tag = "Up";
            this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
            // 
            // cmdUpLeft
            // 
            resources.ApplyResources(this.cmdUpLeft, "cmdUpLeft");
            appearance11.Image = 7;
            resources.ApplyResources(appearance11, "appearance11");
            resources.ApplyResources(appearance11.FontData, "appearance11.FontData");
            appearance11.ForceApplyResources = "|FontData";
            this.cmdUpLeft.Appearance = appearance11;
            this.cmdUpLeft.ImageList = this.imageList;
            this.cmdUpLeft.Name = "cmdUpLeft";
            this.cmdUpLeft.Tag = "UpLeft";
            this.cmdUpLeft.Click += new System.EventHandler(this.cmdUpLeft_Click);
            // 
            // ultraGroupBox1
            // 
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Controls.Add(this.gboMovement);
            this.ultraGroupBox1.Controls.Add(this.gboMonitorInfo);
            this.ultraGroupBox1.Controls.Add(this.userControlMonitorLayoutSetup1);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // gboMovement
            // 
            resources.ApplyResources(this.gboMovement, "gboMovement");
            this.gboMovement.Controls.Add(this.cmdUp);
            this.gboMovement.Controls.Add(this.cmdUpLeft);
            this.gboMovement.Controls.Add(this.cmdZoomIn);
            this.gboMovement.Controls.Add(this.cmdLeft);
            this.gboMovement.Controls.Add(this.cmdDownRight);
            this.gboMovement.Controls.Add(this.cmdDownLeft);
            this.gboMovement.Controls.Add(this.cmdZoomOut);
            this.gboMovement.Controls.Add(this.cmdUpRight);
            this.gboMovement.Controls.Add(this.cmdRight);
            this.gboMovement.Controls.Add(this.cmdDown);
            this.gboMovement.Name = "gboMovement";
            // 
            // gboMonitorInfo
            // 
            resources.ApplyResources(this.gboMonitorInfo, "gboMonitorInfo");
            this.gboMonitorInfo.Controls.Add(this.cboSize);
            this.gboMonitorInfo.Controls.Add(this.txtMonitor);
            this.gboMonitorInfo.Controls.Add(this.lblMonitor);
            this.gboMonitorInfo.Controls.Add(this.cboAspectRatio);
            this.gboMonitorInfo.Controls.Add(this.lblAR);
            this.gboMonitorInfo.Controls.Add(this.lblSize);
            this.gboMonitorInfo.Name = "gboMonitorInfo";
            // 
            // cboSize
            // 
            resources.ApplyResources(this.cboSize, "cboSize");
            valueListItem24.DataValue = "7";
            resources.ApplyResources(valueListItem24, "valueListItem24");
            valueListItem24.ForceApplyResources = "";
            valueListItem26.DataValue = "12,1";
            resources.ApplyResources(valueListItem26, "valueListItem26");
            valueListItem26.ForceApplyResources = "";
            valueListItem27.DataValue = "15";
            resources.ApplyResources(valueListItem27, "valueListItem27");
            valueListItem27.ForceApplyResources = "";
            valueListItem28.DataValue = "15,6";
            resources.ApplyResources(valueListItem28, "valueListItem28");
            valueListItem28.ForceApplyResources = "";
            valueListItem29.DataValue = "17";
            resources.ApplyResources(valueListItem29, "valueListItem29");
            valueListItem29.ForceApplyResources = "";
            valueListItem30.DataValue = "18,5";
            resources.ApplyResources(valueListItem30, "valueListItem30");
            valueListItem30.ForceApplyResources = "";
            valueListItem31.DataValue = "19";
            resources.ApplyResources(valueListItem31, "valueListItem31");
            valueListItem31.ForceApplyResources = "";
            valueListItem32.DataValue = "20";
            resources.ApplyResources(valueListItem32, "valueListItem32");
            valueListItem32.ForceApplyResources = "";
            valueListItem33.DataValue = "21";
            resources.ApplyResources(valueListItem33, "valueListItem33");
            valueListItem33.ForceApplyResources = "";
            valueListItem34.DataValue = "22";
            resources.ApplyResources(valueListItem34, "valueListItem34");
            valueListItem34.ForceApplyResources = "";
            valueListItem35.DataValue = "23";
            resources.ApplyResources(valueListItem35, "valueListItem35");
            valueListItem35.ForceApplyResources = "";
            valueListItem36.DataValue = "24";
            resources.ApplyResources(valueListItem36, "valueListItem36");
            valueListItem36.ForceApplyResources = "";
            valueListItem37.DataValue = "26";
            resources.ApplyResources(valueListItem37, "valueListItem37");
            valueListItem37.ForceApplyResources = "";
            valueListItem38.DataValue = "32";
            resources.ApplyResources(valueListItem38, "valueListItem38");
            valueListItem38.ForceApplyResources = "";
            valueListItem39.DataValue = "37";
            resources.ApplyResources(valueListItem39, "valueListItem39");
            valueListItem39.ForceApplyResources = "";
            valueListItem40.DataValue = "40";
            resources.ApplyResources(valueListItem40, "valueListItem40");
            valueListItem40.ForceApplyResources = "";
            valueListItem41.DataValue = "42";
            resources.ApplyResources(valueListItem41, "valueListItem41");
            valueListItem41.ForceApplyResources = "";
            valueListItem42.DataValue = "46";
            resources.ApplyResources(valueListItem42, "valueListItem42");
            valueListItem42.ForceApplyResources = "";
            valueListItem43.DataValue = "47";
            resources.ApplyResources(valueListItem43, "valueListItem43");
            valueListItem43.ForceApplyResources = "";
            valueListItem44.DataValue = "50";
            resources.ApplyResources(valueListItem44, "valueListItem44");
            valueListItem44.ForceApplyResources = "";
            valueListItem45.DataValue = "52";
            resources.ApplyResources(valueListItem45, "valueListItem45");
            valueListItem45.ForceApplyResources = "";
            valueListItem46.DataValue = "65";
            resources.ApplyResources(valueListItem46, "valueListItem46");
            valueListItem46.ForceApplyResources = "";
            this.cboSize.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem24,
            valueListItem26,
            valueListItem27,
            valueListItem28,
            valueListItem29,
            valueListItem30,
            valueListItem31,
            valueListItem32,
            valueListItem33,
            valueListItem34,
            valueListItem35,
            valueListItem36,
            valueListItem37,
            valueListItem38,
            valueListItem39,
            valueListItem40,
            valueListItem41,
            valueListItem42,
            valueListItem43,
            valueListItem44,
            valueListItem45,
            valueListItem46});
            this.cboSize.Name = "cboSize";
            this.cboSize.ValueChanged += new System.EventHandler(this.cboSize_ValueChanged);
            // 
            // txtMonitor
            // 
            resources.ApplyResources(this.txtMonitor, "txtMonitor");
            this.txtMonitor.Name = "txtMonitor";
            this.txtMonitor.TabStop = false;
            // 
            // lblMonitor
            // 
            resources.ApplyResources(this.lblMonitor, "lblMonitor");
            this.lblMonitor.Name = "lblMonitor";
            // 
            // cboAspectRatio
            // 
            this.cboAspectRatio.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cboAspectRatio, "cboAspectRatio");
            this.cboAspectRatio.Name = "cboAspectRatio";
            this.cboAspectRatio.ValueChanged += new System.EventHandler(this.cboAspectRatio_ValueChanged);
            // 
            // lblAR
            // 
            resources.ApplyResources(this.lblAR, "lblAR");
            this.lblAR.Name = "lblAR";
            // 
            // lblSize
            // 
            resources.ApplyResources(this.lblSize, "lblSize");
            this.lblSize.Name = "lblSize";
            // 
            // userControlMonitorLayoutSetup1
            // 
            resources.ApplyResources(this.userControlMonitorLayoutSetup1, "userControlMonitorLayoutSetup1");
            this.userControlMonitorLayoutSetup1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlMonitorLayoutSetup1.EditMode = true;
            this.userControlMonitorLayoutSetup1.Name = "userControlMonitorLayoutSetup1";
            this.userControlMonitorLayoutSetup1.TabStop = false;
            // 
            // DialogVideoLayoutSetup
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.MinimizeBox = false;
            this.Name = "DialogVideoLayoutSetup";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogVideoLayoutSetup_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gboMovement)).EndInit();
            this.gboMovement.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gboMonitorInfo)).EndInit();
            this.gboMonitorInfo.ResumeLayout(false);
            this.gboMonitorInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMonitor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboAspectRatio)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
