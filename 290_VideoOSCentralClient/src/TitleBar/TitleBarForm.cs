/*
 * A custom window title bar built from embedded GIF images that turns clicks and drags into events
 * for a host window to handle. The static constructor loads every image once from the assembly's
 * manifest resources, and each instance assigns the plain backgrounds plus a 24x24 copy of the
 * image read from EnvContainer.Instance.appImage. The minimize, maximize and close buttons are
 * transparent PictureBoxes laid over one panel, and that panel's background is a single composite
 * image of the whole button strip in one state. The mouse enter, leave, down and up handlers swap
 * that image, picking the "restore" variant while the parent form is maximized; the login and menu
 * buttons work the same way on their own panel. The handlers here only change images or raise the
 * public events; moving, resizing or closing the window is left to subscribers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using VideoOS.Central.ClientControl.Shared;

namespace VideoOS.Central.Client.TitleBar
{
	/// <summary>
	/// This class implements a custom TitleBar.
	/// </summary>
	internal class TitleBarForm : UIComponentFormBase
	{
		/// <summary>
		/// Owns the ToolTip, which is created with this container, so disposing it in Dispose also
		/// disposes the tooltip.
		/// </summary>
		private IContainer components;

		private Panel _titleLeftPanel;
		private Panel _titleRightPanel;
		private Panel _titleCenterPanel;
		private Label _productNameLabel;
		private Panel _controlsPanel;
		private PictureBox _minimizePictureBox;
		private PictureBox _maximizePictureBox;
		private PictureBox _closePictureBox;
		private ToolTip _toolTip;

	    static TitleBarForm()
	    {
            // Resource names are the assembly name plus ".TitleBar.Resources." plus the file name,
            // so renaming the assembly or moving the GIFs breaks every lookup. A missing name
            // makes GetManifestResourceStream return null and Image.FromStream throw. Inside a
            // static constructor that becomes a TypeInitializationException, which makes the whole
            // type unusable for the rest of the process.
            Assembly assem = Assembly.GetExecutingAssembly();
            string strAssemName = assem.GetName().Name;
            _staticBackgroundCenterImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle.gif"));
            _staticBackgroundLeftImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_left.gif"));
	        // Read once, at type initialization; instances created later keep using this same
	        // reference for their logo.
	        _staticLeftImage = EnvContainer.Instance.appImage;
            _staticBackgroundRightImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_right.gif"));
            _staticControlsPlainImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_plain.gif"));
            _staticControlsCloseActiveImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_close_active.gif"));
            _staticControlsCloseMouseoverImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_close_mouseover.gif"));
            _staticControlsMaximizeActiveImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_maximize_active.gif"));
            _staticControlsMaximizeMouseoverImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_maximize_mouseover.gif"));
            _staticControlsRestoreActiveImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_restore_active.gif"));
            _staticControlsRestoreMouseoverImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_restore_mouseover.gif"));
            _staticControlsMinimizeActiveImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_minimize_active.gif"));
            _staticControlsMinimizeMouseoverImage =
                Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_minimize_mouseover.gif"));
            // The "_restore" variants draw the strip with a restore icon in place of maximize, and
            // are chosen whenever the parent form is maximized.
            _staticControlsPlainRestoreImage =
	               Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_plain_restore.gif"));
	        _staticControlsCloseActiveRestoreImage =
	            Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_close_active_restore.gif"));
	        _staticControlsCloseMouseoverRestoreImage =
	            Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_close_mouseover_restore.gif"));
	        _staticControlsMinimizeActiveRestoreImage =
	            Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_minimize_active_restore.gif"));
	        _staticControlsMinimizeMouseoverRestoreImage =
	            Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_controls_minimize_mouseover_restore.gif"));
	        // Images for the second strip, which holds the login and application-menu buttons;
	        // these have no window-state variants.
	        _staticMoreControlsPlainImage =
	        	Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_more_controls_plain.gif"));
	        _staticMoreControlsLoginMouseoverImage =
	            Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_more_controls_login_mouseover.gif"));
	        _staticMoreControlsLoginActiveImage =
	            Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_more_controls_login_active.gif"));
	        _staticMoreControlsMenuMouseoverImage =
	            Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_more_controls_menu_mouseover.gif"));
	        _staticMoreControlsMenuActiveImage =
	            Image.FromStream(assem.GetManifestResourceStream(strAssemName + ".TitleBar.Resources.toptitle_more_controls_menu_active.gif"));
	    }

	    /// <summary>
	    /// The static images are shared by every instance, so each assignment to BackgroundImage
	    /// points at the same Image object rather than a copy made here.
	    /// </summary>
	    private static Image _staticBackgroundCenterImage;
		private static Image _staticBackgroundLeftImage;
		private static Image _staticBackgroundRightImage;
		private static Image _staticControlsPlainImage;
		private static Image _staticControlsCloseActiveImage;
		private static Image _staticControlsCloseMouseoverImage;
		private static Image _staticControlsMaximizeActiveImage;
		private static Image _staticControlsMaximizeMouseoverImage;
		private static Image _staticControlsRestoreActiveImage;
		private static Image _staticControlsRestoreMouseoverImage;
		private static Image _staticControlsMinimizeActiveImage;
		private static Image _staticControlsMinimizeMouseoverImage;
		private static Image _staticControlsPlainRestoreImage;
		private static Image _staticControlsCloseActiveRestoreImage;
		private static Image _staticControlsCloseMouseoverRestoreImage;
		private static Image _staticControlsMinimizeActiveRestoreImage;
		private static Image _staticControlsMinimizeMouseoverRestoreImage;
		private static Image _staticMoreControlsPlainImage;
		private static Image _staticMoreControlsLoginMouseoverImage;
		private static Image _staticMoreControlsLoginActiveImage;
		private static Image _staticMoreControlsMenuMouseoverImage;
		private Panel _moreControlsPanel;
		private PictureBox _appMenuPictureBox;
		private PictureBox _loginPictureBox;
		private static Image _staticMoreControlsMenuActiveImage;
        private PictureBox pictureBoxLogo;
        private static Image _staticLeftImage;
		
        /// <summary>
        /// InitializeComponent must run first, because it creates the panels and the picture box
        /// that the following lines assign images to.
        /// </summary>
        public TitleBarForm() : base(null)
		{
			InitializeComponent();
            
			_titleLeftPanel.BackgroundImage = _staticBackgroundLeftImage;
			_titleCenterPanel.BackgroundImage = _staticBackgroundCenterImage;
			_titleRightPanel.BackgroundImage = _staticBackgroundRightImage;
			// Starts in the non-maximized look; TitleBarForm_Resize switches it later if the
			// parent is maximized.
			_controlsPanel.BackgroundImage = _staticControlsPlainImage;
			_moreControlsPanel.BackgroundImage = _staticMoreControlsPlainImage;

            // Scales the application image to a new 24x24 bitmap so the logo fits the
            // 38-pixel-high bar whatever the source size is.
            System.Drawing.Bitmap small = new Bitmap(_staticLeftImage, 24, 24);
		
            pictureBoxLogo.BackColor = Color.Transparent;
            pictureBoxLogo.Image = small;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the explicit Dispose path (disposing true) releases components; the base class
			// runs in both paths.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TitleBarForm));
            this._titleLeftPanel = new System.Windows.Forms.Panel();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this._titleRightPanel = new System.Windows.Forms.Panel();
            this._moreControlsPanel = new System.Windows.Forms.Panel();
            this._appMenuPictureBox = new System.Windows.Forms.PictureBox();
            this._loginPictureBox = new System.Windows.Forms.PictureBox();
            this._controlsPanel = new System.Windows.Forms.Panel();
            this._closePictureBox = new System.Windows.Forms.PictureBox();
            this._maximizePictureBox = new System.Windows.Forms.PictureBox();
            this._minimizePictureBox = new System.Windows.Forms.PictureBox();
            this._titleCenterPanel = new System.Windows.Forms.Panel();
            this._productNameLabel = new System.Windows.Forms.Label();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._titleLeftPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this._titleRightPanel.SuspendLayout();
            this._moreControlsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._appMenuPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._loginPictureBox)).BeginInit();
            this._controlsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._closePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._maximizePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._minimizePictureBox)).BeginInit();
            this._titleCenterPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _titleLeftPanel
            // 
            resources.ApplyResources(this._titleLeftPanel, "_titleLeftPanel");
            this._titleLeftPanel.Controls.Add(this.pictureBoxLogo);
            this._titleLeftPanel.Name = "_titleLeftPanel";
            this._titleLeftPanel.DoubleClick += new System.EventHandler(this._titleBar_DoubleClick);
            this._titleLeftPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseMove);
            this._titleLeftPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseDown);
            this._titleLeftPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseUp);
            // 
            // pictureBoxLogo
            // 
            resources.ApplyResources(this.pictureBoxLogo, "pictureBoxLogo");
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.TabStop = false;
            this.pictureBoxLogo.Click += new System.EventHandler(this._leftPanel_Click);
            // 
            // _titleRightPanel
            // 
            resources.ApplyResources(this._titleRightPanel, "_titleRightPanel");
            this._titleRightPanel.Controls.Add(this._moreControlsPanel);
            this._titleRightPanel.Controls.Add(this._controlsPanel);
            this._titleRightPanel.Name = "_titleRightPanel";
            this._titleRightPanel.DoubleClick += new System.EventHandler(this._titleBar_DoubleClick);
            this._titleRightPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseMove);
            this._titleRightPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseDown);
            this._titleRightPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseUp);
            // 
            // _moreControlsPanel
            // 
            resources.ApplyResources(this._moreControlsPanel, "_moreControlsPanel");
            this._moreControlsPanel.Controls.Add(this._appMenuPictureBox);
            this._moreControlsPanel.Controls.Add(this._loginPictureBox);
            this._moreControlsPanel.Name = "_moreControlsPanel";
            // 
            // _appMenuPictureBox
            // 
            this._appMenuPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._appMenuPictureBox, "_appMenuPictureBox");
            this._appMenuPictureBox.Name = "_appMenuPictureBox";
            this._appMenuPictureBox.TabStop = false;
            this._toolTip.SetToolTip(this._appMenuPictureBox, resources.GetString("_appMenuPictureBox.ToolTip"));
            this._appMenuPictureBox.MouseLeave += new System.EventHandler(this._appMenuPictureBox_MouseLeave);
            this._appMenuPictureBox.Click += new System.EventHandler(this._appMenuPictureBox_Click);
            this._appMenuPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._appMenuPictureBox_MouseDown);
            this._appMenuPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._appMenuPictureBox_MouseUp);
            this._appMenuPictureBox.MouseEnter += new System.EventHandler(this._appMenuPictureBox_MouseEnter);
            // 
            // _loginPictureBox
            // 
            this._loginPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._loginPictureBox, "_loginPictureBox");
            this._loginPictureBox.Name = "_loginPictureBox";
            this._loginPictureBox.TabStop = false;
            this._toolTip.SetToolTip(this._loginPictureBox, resources.GetString("_loginPictureBox.ToolTip"));
            this._loginPictureBox.MouseLeave += new System.EventHandler(this._loginPictureBox_MouseLeave);
            this._loginPictureBox.Click += new System.EventHandler(this._loginPictureBox_Click);
            this._loginPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._loginPictureBox_MouseDown);
            this._loginPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._loginPictureBox_MouseUp);
            this._loginPictureBox.MouseEnter += new System.EventHandler(this._loginPictureBox_MouseEnter);
            // 
            // _controlsPanel
            // 
            resources.ApplyResources(this._controlsPanel, "_controlsPanel");
            this._controlsPanel.Controls.Add(this._closePictureBox);
            this._controlsPanel.Controls.Add(this._maximizePictureBox);
            this._controlsPanel.Controls.Add(this._minimizePictureBox);
            this._controlsPanel.Name = "_controlsPanel";
            this._controlsPanel.DoubleClick += new System.EventHandler(this._titleBar_DoubleClick);
            this._controlsPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseMove);
            this._controlsPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseDown);
            this._controlsPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseUp);
            // 
            // _closePictureBox
            // 
            this._closePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._closePictureBox, "_closePictureBox");
            this._closePictureBox.Name = "_closePictureBox";
            this._closePictureBox.TabStop = false;
            this._toolTip.SetToolTip(this._closePictureBox, resources.GetString("_closePictureBox.ToolTip"));
            this._closePictureBox.MouseLeave += new System.EventHandler(this._closePictureBox_MouseLeave);
            this._closePictureBox.Click += new System.EventHandler(this._closePictureBox_Click);
            this._closePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._closePictureBox_MouseDown);
            this._closePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._closePictureBox_MouseUp);
            this._closePictureBox.MouseEnter += new System.EventHandler(this._closePictureBox_MouseEnter);
            // 
            // _maximizePictureBox
            // 
            this._maximizePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._maximizePictureBox, "_maximizePictureBox");
            this._maximizePictureBox.Name = "_maximizePictureBox";
            this._maximizePictureBox.TabStop = false;
            this._toolTip.SetToolTip(this._maximizePictureBox, resources.GetString("_maximizePictureBox.ToolTip"));
            this._maximizePictureBox.MouseLeave += new System.EventHandler(this._maximizePictureBox_MouseLeave);
            this._maximizePictureBox.Click += new System.EventHandler(this._maximizePictureBox_Click);
            this._maximizePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._maximizePictureBox_MouseDown);
            this._maximizePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._maximizePictureBox_MouseUp);
            this._maximizePictureBox.MouseEnter += new System.EventHandler(this._maximizePictureBox_MouseEnter);
            // 
            // _minimizePictureBox
            // 
            this._minimizePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._minimizePictureBox, "_minimizePictureBox");
            this._minimizePictureBox.Name = "_minimizePictureBox";
            this._minimizePictureBox.TabStop = false;
            this._toolTip.SetToolTip(this._minimizePictureBox, resources.GetString("_minimizePictureBox.ToolTip"));
            this._minimizePictureBox.MouseLeave += new System.EventHandler(this._minimizePictureBox_MouseLeave);
            this._minimizePictureBox.Click += new System.EventHandler(this._minimizePictureBox_Click);
            this._minimizePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._minimizePictureBox_MouseDown);
            this._minimizePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._minimizePictureBox_MouseUp);
            this._minimizePictureBox.MouseEnter += new System.EventHandler(this._minimizePictureBox_MouseEnter);
            // 
            // _titleCenterPanel
            // 
            resources.ApplyResources(this._titleCenterPanel, "_titleCenterPanel");
            this._titleCenterPanel.Controls.Add(this._productNameLabel);
            this._titleCenterPanel.Name = "_titleCenterPanel";
            // 
            // _productNameLabel
            // 
            resources.ApplyResources(this._productNameLabel, "_productNameLabel");
            this._productNameLabel.BackColor = System.Drawing.Color.Transparent;
            this._productNameLabel.ForeColor = System.Drawing.Color.White;
            this._productNameLabel.Name = "_productNameLabel";
            this._productNameLabel.DoubleClick += new System.EventHandler(this._titleBar_DoubleClick);
            this._productNameLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseMove);
            this._productNameLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseDown);
            this._productNameLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._titleBar_MouseUp);
            // 
            // TitleBarForm
            // 
            this.Controls.Add(this._titleCenterPanel);
            this.Controls.Add(this._titleRightPanel);
            this.Controls.Add(this._titleLeftPanel);
            this.Name = "TitleBarForm";
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.TitleBarForm_Resize);
            this._titleLeftPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this._titleRightPanel.ResumeLayout(false);
            this._moreControlsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._appMenuPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._loginPictureBox)).EndInit();
            this._controlsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._closePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._maximizePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._minimizePictureBox)).EndInit();
            this._titleCenterPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region FIRE EVENTS

		/// <summary>
		/// Each Fire method checks for null because invoking an event with no subscribers throws a
		/// NullReferenceException. Raised both by the maximize button and by a double-click on the
		/// bar.
		/// </summary>
		public event EventHandler MaximizeEvent;
		/// <summary>
		/// Mouse click on Maximize / Restore button.
		/// </summary>
		protected virtual void FireMaximizeEvent()
		{
			if (MaximizeEvent != null)
			{
				MaximizeEvent(this, new EventArgs());
			}
		}

		/// <summary>
		/// Raised only from a click on the minimize picture box.
		/// </summary>
		public event EventHandler MinimizeEvent;
		/// <summary>
		/// Mouse click on Minimize button.
		/// </summary>
		protected virtual void FireMinimizeEvent()
		{
			if (MinimizeEvent != null)
			{
				MinimizeEvent(this, new EventArgs());
			}
		}

		/// <summary>
		/// Raised only from a click on the close picture box; this control does not close anything
		/// itself.
		/// </summary>
		public event EventHandler CloseEvent;
		/// <summary>
		/// Mouse click on Close button.
		/// </summary>
		protected virtual void FireCloseEvent()
		{
			if (CloseEvent != null)
			{
				CloseEvent(this, new EventArgs());
			}
		}

		/// <summary>
		/// A single event covers both login and logout; the bar keeps no login state and always
		/// shows the same button.
		/// </summary>
		public event EventHandler LoginLogoutEvent;
		/// <summary>
		/// Mouse click on Login Logout button.
		/// </summary>
		protected virtual void FireLoginLogoutEvent()
		{
			if (LoginLogoutEvent != null)
			{
				LoginLogoutEvent(this, new EventArgs());
			}
		}

		/// <summary>
		/// Subscribers can place their menu with GetApplicationMenuLocation.
		/// </summary>
		public event EventHandler ApplicationMenuEvent;
		/// <summary>
		/// Mouse click on Application Menu button.
		/// </summary>
		protected virtual void FireApplicationMenuEvent()
		{
			if (ApplicationMenuEvent != null)
			{
				ApplicationMenuEvent(this, new EventArgs());
			}
		}

        /// <summary>
        /// Raised from a click on the logo picture box; GetProgramMenuLocation gives the point just
        /// below the logo.
        /// </summary>
        public event EventHandler ProgramMenuEvent;
        /// <summary>
        /// Mouse click on the logo.
        /// </summary>
        protected virtual void FireProgramMenuEvent()
        {
            if (ProgramMenuEvent != null)
            {
                ProgramMenuEvent(this, new EventArgs());
            }
        }

        
        
        /// <summary>
        /// The MouseEventArgs are forwarded unchanged, so their coordinates are relative to
        /// whichever control got the event (left panel, right panel, controls panel or product
        /// label), not to the title bar. Drag code that subtracts positions must allow for that.
        /// </summary>
        public event MouseEventHandler AppMoveMouseDownEvent;
        /// <summary>
        /// Mouse button pressed on the title bar.
        /// </summary>
        protected virtual void FireAppMoveMouseDownEvent(MouseEventArgs e)
        {
            if (AppMoveMouseDownEvent != null)
            {
                AppMoveMouseDownEvent(this, e);
            }
        }


        public event MouseEventHandler AppMoveMouseMoveEvent;
        /// <summary>
        /// Mouse move on the title bar.
        /// </summary>
        protected virtual void FireAppMoveMouseMoveEvent(MouseEventArgs e)
        {
            if (AppMoveMouseMoveEvent != null)
            {
                AppMoveMouseMoveEvent(this, e);
            }
        }


        public event MouseEventHandler AppMoveMouseUpEvent;
        /// <summary>
        /// Mouse button released on the title bar.
        /// </summary>
        protected virtual void FireAppMoveMouseUpEvent(MouseEventArgs e)
        {
            if (AppMoveMouseUpEvent != null)
            {
                AppMoveMouseUpEvent(this, e);
            }
        }
		#endregion

		/// <summary>
		/// The width is 0 so the host decides the width; only the fixed height of 38 pixels carries
		/// information.
		/// </summary>
		public static Size PreferredSize
        {
			get
			{
				return new Size(0, 38);
			}
		}

		/// <summary>
		/// Write-only; it just sets the label, whose layout comes from the designer resources.
		/// </summary>
		public string ProductTitleText
        {
			set
			{
				_productNameLabel.Text = value;

			}
		}

		/// <summary>
		/// Hides the login and application-menu buttons together, since both sit on this one panel.
		/// </summary>
		internal void HideMorePanel()
		{
			_moreControlsPanel.Visible = false;
		}

		#region Events and Control Helpers

		/// <summary>
		/// Runs on each resize of this bar, so the strip follows the parent's window state only
		/// when this bar is resized too. A null ParentForm is handled as not maximized, which is
		/// the rule in all the button handlers below.
		/// </summary>
		private void TitleBarForm_Resize(object sender, EventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsPlainRestoreImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsPlainImage;
			}
		}

		/// <summary>
		/// Hovering minimize shows the strip with only minimize highlighted, in the restore or
		/// normal layout.
		/// </summary>
		private void _minimizePictureBox_MouseEnter(object sender, EventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsMinimizeMouseoverRestoreImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsMinimizeMouseoverImage;
			}
		}

		/// <summary>
		/// Leaving any of the three buttons resets to the plain strip of the current layout, which
		/// also clears a pressed image if the button was left mid-press.
		/// </summary>
		private void _minimizePictureBox_MouseLeave(object sender, EventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsPlainRestoreImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsPlainImage;
			}
		}

		/// <summary>
		/// The pressed image; WinForms captures the mouse on MouseDown, so the matching MouseUp
		/// arrives even if the pointer has moved off.
		/// </summary>
		private void _minimizePictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsMinimizeActiveRestoreImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsMinimizeActiveImage;
			}
		}

		/// <summary>
		/// Returns to the hover image without checking where the pointer is; if it is already
		/// outside, the later MouseLeave puts back the plain strip.
		/// </summary>
		private void _minimizePictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsMinimizeMouseoverRestoreImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsMinimizeMouseoverImage;
			}
		}

		/// <summary>
		/// While maximized this button acts as restore, so its hover image shows a highlighted
		/// restore icon rather than maximize.
		/// </summary>
		private void _maximizePictureBox_MouseEnter(object sender, EventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsRestoreMouseoverImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsMaximizeMouseoverImage;
			}
		}

		private void _maximizePictureBox_MouseLeave(object sender, EventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsPlainRestoreImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsPlainImage;
			}
		}

		/// <summary>
		/// Pressed image for maximize, or for restore while the parent is maximized.
		/// </summary>
		private void _maximizePictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsRestoreActiveImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsMaximizeActiveImage;
			}
		}

		private void _maximizePictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsRestoreMouseoverImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsMaximizeMouseoverImage;
			}
		}

		/// <summary>
		/// Close uses the same four-state pattern as minimize and maximize: hover, plain on leave,
		/// pressed on down, hover on up.
		/// </summary>
		private void _closePictureBox_MouseEnter(object sender, EventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsCloseMouseoverRestoreImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsCloseMouseoverImage;
			}
		}

		private void _closePictureBox_MouseLeave(object sender, EventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsPlainRestoreImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsPlainImage;
			}
		}

		private void _closePictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsCloseActiveRestoreImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsCloseActiveImage;
			}
		}

		private void _closePictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (ParentForm != null && ParentForm.WindowState == FormWindowState.Maximized)
			{
				_controlsPanel.BackgroundImage = _staticControlsCloseMouseoverRestoreImage;
			}
			else
			{
				_controlsPanel.BackgroundImage = _staticControlsCloseMouseoverImage;
			}
		}

		/// <summary>
		/// The login and menu images do not depend on the window state, so these handlers need no
		/// ParentForm check.
		/// </summary>
		private void _loginPictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			_moreControlsPanel.BackgroundImage = _staticMoreControlsLoginActiveImage;
		}

		private void _loginPictureBox_MouseEnter(object sender, EventArgs e)
		{
			_moreControlsPanel.BackgroundImage = _staticMoreControlsLoginMouseoverImage;
		}

		private void _loginPictureBox_MouseLeave(object sender, EventArgs e)
		{
			_moreControlsPanel.BackgroundImage = _staticMoreControlsPlainImage;
		}

		/// <summary>
		/// Unlike the three window buttons, this handler decides between hover and plain by testing
		/// the pointer's current position, converted to this box's client coordinates, against its
		/// client rectangle. The IsDisposed guard returns early because PointToClient on a disposed
		/// control throws.
		/// </summary>
		private void _loginPictureBox_MouseUp(object sender, MouseEventArgs e)
		{
		    var senderControl = (Control) sender;

            if (senderControl.IsDisposed)
		        return;

            // Example: release at client point (5,5) inside a 20x20 box shows the hover image, and
            // release at (25,5) shows the plain strip.
            if (senderControl.ClientRectangle.Contains(senderControl.PointToClient(Control.MousePosition)))
			{
				_moreControlsPanel.BackgroundImage = _staticMoreControlsLoginMouseoverImage;
			}
			else
			{
				_moreControlsPanel.BackgroundImage = _staticMoreControlsPlainImage;
			}
		}

		private void _appMenuPictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			_moreControlsPanel.BackgroundImage = _staticMoreControlsMenuActiveImage;
		}

		private void _appMenuPictureBox_MouseEnter(object sender, EventArgs e)
		{
			_moreControlsPanel.BackgroundImage = _staticMoreControlsMenuMouseoverImage;
		}

		private void _appMenuPictureBox_MouseLeave(object sender, EventArgs e)
		{
			_moreControlsPanel.BackgroundImage = _staticMoreControlsPlainImage;
		}

		/// <summary>
		/// Same pointer-inside test as the login button, selecting the menu hover image or the
		/// plain strip.
		/// </summary>
		private void _appMenuPictureBox_MouseUp(object sender, MouseEventArgs e)
		{
            var senderControl = (Control)sender;

            if (senderControl.ClientRectangle.Contains(senderControl.PointToClient(Control.MousePosition)))
			{
				_moreControlsPanel.BackgroundImage = _staticMoreControlsMenuMouseoverImage;
			}
			else
			{
				_moreControlsPanel.BackgroundImage = _staticMoreControlsPlainImage;
			}
		}

		/// <summary>
		/// WinForms raises Click before MouseUp, so subscribers to these events run before the
		/// button's MouseUp image update.
		/// </summary>
		private void _closePictureBox_Click(object sender, EventArgs e)
		{
			FireCloseEvent();
		}

		private void _maximizePictureBox_Click(object sender, EventArgs e)
		{
			FireMaximizeEvent();
		}

		private void _minimizePictureBox_Click(object sender, EventArgs e)
		{
			FireMinimizeEvent();
		}

		/// <summary>
		/// MouseDown, MouseMove and MouseUp from the side panels, the button-strip panel and the
		/// product label all arrive here, so the bar can be dragged from any of them.
		/// </summary>
		private void _titleBar_MouseDown(object sender, MouseEventArgs e)
		{
			FireAppMoveMouseDownEvent(e);
		}

        private void _titleBar_MouseMove(object sender, MouseEventArgs e)
        {
            FireAppMoveMouseMoveEvent(e);
        }

		private void _titleBar_MouseUp(object sender, MouseEventArgs e)
		{
			FireAppMoveMouseUpEvent(e);
		}

		/// <summary>
		/// A double-click anywhere on those same surfaces raises the same event as the maximize
		/// button.
		/// </summary>
		private void _titleBar_DoubleClick(object sender, EventArgs e)
		{
			FireMaximizeEvent();
		}

		private void _loginPictureBox_Click(object sender, EventArgs e)
		{
			FireLoginLogoutEvent();
		}

		private void _appMenuPictureBox_Click(object sender, EventArgs e)
		{
			FireApplicationMenuEvent();
		}
        /// <summary>
        /// Wired to the logo picture box, not to the left panel itself; clicks on the bare panel
        /// only feed the drag events.
        /// </summary>
        private void _leftPanel_Click(object sender, EventArgs e)
        {
            FireProgramMenuEvent();
        }
		#endregion

		/// <summary>
		/// Works out the bottom-left corner of the menu button in this control's client
		/// coordinates. Going through screen coordinates handles the nesting of the button inside
		/// _moreControlsPanel inside _titleRightPanel. Example: a box at (10,4) with height 20, in
		/// a panel whose origin is at (600,0) in bar coordinates, gives (610,24).
		/// </summary>
		public Point GetApplicationMenuLocation()
		{
			Point btnDropdown = _moreControlsPanel.PointToScreen(_appMenuPictureBox.Location);
			btnDropdown.Y += _appMenuPictureBox.Height;
			return PointToClient(btnDropdown);
		}

        /// <summary>
        /// Uses the logo's Location directly, which is relative to _titleLeftPanel and not to this
        /// control. It matches bar coordinates only while that panel's origin is (0,0). Example:
        /// logo at (6,7), height 24, gives (6,31).
        /// </summary>
        public Point GetProgramMenuLocation()
        {
            Point btnDropdown = pictureBoxLogo.Location;
            btnDropdown.Y += pictureBoxLogo.Height;
            return btnDropdown;
        }
}
}
