/*
 * Builds a framed panel with a header strip (left and right caps, a caption label, a hide/show
 * button and an up button), one-pixel colored borders, and an inner content panel that derived
 * panels fill. The header images are loaded once from embedded resources in the static constructor
 * and shared by all instances, and mouse handlers swap them between plain, mouseover and pressed
 * looks. The hide/show button and a header double-click toggle _collapsed, call
 * ExpandCollapseControl to size the panel to header height or to the remembered _expandedHeight,
 * and raise events for listeners. When docking or anchoring lets the layout own the height,
 * collapsing is disabled and the button is hidden.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

using VideoOS.Central.Client.TitleBar;

namespace VideoOS.Central.Client.Panels
{
	public class PanelControlFormBase : UIComponentFormBase
    {
        private Panel _topPanel;
        private Panel _bottomPanel;
        private Panel _leftPanel;
        private Panel _rightPanel;
        private PictureBox _captionLeftPictureBox;
        private PictureBox _captionRightPictureBox;
        private System.Windows.Forms.Label _captionTextLabel;
        private PictureBox _hideShowPictureBox;
        private PictureBox _upPictureBox;
        private Panel _contentsPanel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Content host for derived panels. contentsPanelSizeChanged keeps it 12 pixels smaller
        /// than _contentsPanel in each direction.
        /// </summary>
        internal System.Windows.Forms.Panel _contentsPanelInFrame;
        
        static PanelControlFormBase()
        {
            // Each resource name is the assembly name plus ".Panels.Resources." plus the file
            // name. A missing resource yields a null stream, Image.FromStream throws, and the type
            // then fails to initialize for every later use.
            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = assembly.GetName().Name;

            _staticBackgroundImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.control_background.bmp"));

            _staticButtonHidePlainImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.control_hide_plain.gif"));
            _staticButtonHideActiveImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.control_hide_active.gif"));
            _staticButtonHideMouseoverImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.control_hide_mouseover.gif"));

            _staticButtonShowPlainImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.control_show_plain.gif"));
            _staticButtonShowActiveImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.control_show_active.gif"));
            _staticButtonShowMouseoverImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.control_show_mouseover.gif"));

            _staticButtonHeadlineLeftImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.headline_left.gif"));
            _staticButtonHeadlineCenterImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.headline_center.gif"));
            _staticButtonHeadlineRightImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.headline_right.gif"));

            _staticButtonUpPlainImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.control_up_plain.gif"));
            _staticButtonUpMouseoverImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.control_up_mouseover.gif"));
            _staticButtonUpActiveImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Panels.Resources.control_up_active.gif"));
        }

		/// <summary>
		/// Passes a null string resource manager to the main constructor.
		/// </summary>
		public PanelControlFormBase() : this(null)
		{
		}

        /// <summary>
        /// Static field initializers run before the static constructor body, so these null defaults
        /// are set first and then replaced by the loaded images.
        /// </summary>
        private static Image _staticBackgroundImage = null;

        private static Image _staticButtonHidePlainImage = null;
        private static Image _staticButtonHideActiveImage = null;
        private static Image _staticButtonHideMouseoverImage = null;

        private static Image _staticButtonShowPlainImage = null;
        private static Image _staticButtonShowActiveImage = null;
        private static Image _staticButtonShowMouseoverImage = null;

        private static Image _staticButtonHeadlineLeftImage = null;
        private static Image _staticButtonHeadlineCenterImage = null;
        private static Image _staticButtonHeadlineRightImage = null;

        private static Image _staticButtonUpPlainImage = null;
        private static Image _staticButtonUpActiveImage = null;
        private static Image _staticButtonUpMouseoverImage = null;

        /// <summary>
        /// This is the height restored when expanding. Size stores every height set through it
        /// here, including heights set while collapsed.
        /// </summary>
        private int _expandedHeight = 200;
        private bool _enableExpandCollapseEffect = true;
        private int _expandCollapseEffectSpeed = 5;
        private bool _collapsed = false;
        /// <summary>
        /// Created in InitializeComponent with a 20 millisecond interval and owned by the
        /// components container.
        /// </summary>
        private System.Windows.Forms.Timer _expandCollapseEffectTimer;
        private bool _enableUpButton = false;

        /// <summary>
        /// InitializeComponent must run first, because it creates the boxes and panels that the
        /// following lines fill with the shared images.
        /// </summary>
        public PanelControlFormBase(System.Resources.ResourceManager stringResourceManager) : base(stringResourceManager)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            _topPanel.BackgroundImage = _staticButtonHeadlineCenterImage;
            _hideShowPictureBox.BackgroundImage = _staticButtonHidePlainImage;

            _captionRightPictureBox.Image = _staticButtonHeadlineRightImage;
            _captionLeftPictureBox.Image = _staticButtonHeadlineLeftImage;

            // Both images of the up box are the header center strip, so the box blends into the
            // header until EnableUpButton turns it on.
            _upPictureBox.BackgroundImage = _staticButtonHeadlineCenterImage;
            _upPictureBox.Image = _staticButtonHeadlineCenterImage;

            // The header is as tall as the left cap box, and that is also the height a collapsed
            // panel shrinks to.
            _topPanel.Height = _captionLeftPictureBox.Height;
            // The side and bottom borders are one pixel thick.
            _rightPanel.Width = 1;
            _leftPanel.Width = 1;
            _bottomPanel.Height = 1;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing the components container also disposes the effect timer created with it.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        
        /// <summary>
        /// Creates the child controls and wires their handlers. The header panel, both cap boxes
        /// and the caption label share _panelHeader_DoubleClick, while the hide/show and up boxes
        /// have their own click and mouse handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelControlFormBase));
            this._topPanel = new System.Windows.Forms.Panel();
            this._upPictureBox = new System.Windows.Forms.PictureBox();
            this._hideShowPictureBox = new System.Windows.Forms.PictureBox();
            this._captionRightPictureBox = new System.Windows.Forms.PictureBox();
            this._captionLeftPictureBox = new System.Windows.Forms.PictureBox();
            this._captionTextLabel = new System.Windows.Forms.Label();
            this._bottomPanel = new System.Windows.Forms.Panel();
            this._leftPanel = new System.Windows.Forms.Panel();
            this._rightPanel = new System.Windows.Forms.Panel();
            this._expandCollapseEffectTimer = new System.Windows.Forms.Timer(this.components);
            this._contentsPanel = new System.Windows.Forms.Panel();
            this._contentsPanelInFrame = new System.Windows.Forms.Panel();
            this._topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._upPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._hideShowPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._captionRightPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._captionLeftPictureBox)).BeginInit();
            this._contentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _topPanel
            // 
            resources.ApplyResources(this._topPanel, "_topPanel");
            this._topPanel.Controls.Add(this._upPictureBox);
            this._topPanel.Controls.Add(this._hideShowPictureBox);
            this._topPanel.Controls.Add(this._captionRightPictureBox);
            this._topPanel.Controls.Add(this._captionLeftPictureBox);
            this._topPanel.Controls.Add(this._captionTextLabel);
            this._topPanel.Name = "_topPanel";
            this._topPanel.DoubleClick += new System.EventHandler(this._panelHeader_DoubleClick);
            // 
            // _upPictureBox
            // 
            resources.ApplyResources(this._upPictureBox, "_upPictureBox");
            this._upPictureBox.Name = "_upPictureBox";
            this._upPictureBox.TabStop = false;
            this._upPictureBox.MouseLeave += new System.EventHandler(this._upPictureBox_MouseLeave);
            this._upPictureBox.Click += new System.EventHandler(this._upPictureBox_Click);
            this._upPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._upPictureBox_MouseDown);
            this._upPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._upPictureBox_MouseUp);
            this._upPictureBox.MouseEnter += new System.EventHandler(this._upPictureBox_MouseEnter);
            // 
            // _hideShowPictureBox
            // 
            resources.ApplyResources(this._hideShowPictureBox, "_hideShowPictureBox");
            this._hideShowPictureBox.Name = "_hideShowPictureBox";
            this._hideShowPictureBox.TabStop = false;
            this._hideShowPictureBox.MouseLeave += new System.EventHandler(this._hideShowPictureBox_MouseLeave);
            this._hideShowPictureBox.Click += new System.EventHandler(this._hideShowPictureBox_Click);
            this._hideShowPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._hideShowPictureBox_MouseDown);
            this._hideShowPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._hideShowPictureBox_MouseUp);
            this._hideShowPictureBox.MouseEnter += new System.EventHandler(this._hideShowPictureBox_MouseEnter);
            // 
            // _captionRightPictureBox
            // 
            resources.ApplyResources(this._captionRightPictureBox, "_captionRightPictureBox");
            this._captionRightPictureBox.Name = "_captionRightPictureBox";
            this._captionRightPictureBox.TabStop = false;
            this._captionRightPictureBox.DoubleClick += new System.EventHandler(this._panelHeader_DoubleClick);
            // 
            // _captionLeftPictureBox
            // 
            resources.ApplyResources(this._captionLeftPictureBox, "_captionLeftPictureBox");
            this._captionLeftPictureBox.Name = "_captionLeftPictureBox";
            this._captionLeftPictureBox.TabStop = false;
            this._captionLeftPictureBox.DoubleClick += new System.EventHandler(this._panelHeader_DoubleClick);
            // 
            // _captionTextLabel
            // 
            resources.ApplyResources(this._captionTextLabel, "_captionTextLabel");
            this._captionTextLabel.BackColor = System.Drawing.Color.Transparent;
            this._captionTextLabel.ForeColor = System.Drawing.Color.White;
            this._captionTextLabel.Name = "_captionTextLabel";
            this._captionTextLabel.DoubleClick += new System.EventHandler(this._panelHeader_DoubleClick);
            // 
            // _bottomPanel
            // 
            this._bottomPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(103)))), ((int)(((byte)(158)))));
            resources.ApplyResources(this._bottomPanel, "_bottomPanel");
            this._bottomPanel.Name = "_bottomPanel";
            // 
            // _leftPanel
            // 
            this._leftPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(103)))), ((int)(((byte)(158)))));
            resources.ApplyResources(this._leftPanel, "_leftPanel");
            this._leftPanel.Name = "_leftPanel";
            // 
            // _rightPanel
            // 
            this._rightPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(103)))), ((int)(((byte)(158)))));
            resources.ApplyResources(this._rightPanel, "_rightPanel");
            this._rightPanel.Name = "_rightPanel";
            // 
            // _expandCollapseEffectTimer
            // 
            this._expandCollapseEffectTimer.Interval = 20;
            this._expandCollapseEffectTimer.Tick += new System.EventHandler(this._effectTimer_Tick);
            // 
            // _contentsPanel
            // 
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            this._contentsPanel.BackColor = System.Drawing.Color.Transparent;
            this._contentsPanel.Controls.Add(this._contentsPanelInFrame);
            this._contentsPanel.Name = "_contentsPanel";
            this._contentsPanel.SizeChanged += new System.EventHandler(this.contentsPanelSizeChanged);
            // 
            // _contentsPanelInFrame
            // 
            resources.ApplyResources(this._contentsPanelInFrame, "_contentsPanelInFrame");
            this._contentsPanelInFrame.Name = "_contentsPanelInFrame";
            // 
            // PanelControlFormBase
            // 
            this.Controls.Add(this._contentsPanel);
            this.Controls.Add(this._rightPanel);
            this.Controls.Add(this._leftPanel);
            this.Controls.Add(this._bottomPanel);
            this.Controls.Add(this._topPanel);
            this.Name = "PanelControlFormBase";
            resources.ApplyResources(this, "$this");
            this.SizeChanged += new System.EventHandler(this.OnPanelControlFormBaseSizeChanged);
            this._topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._upPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._hideShowPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._captionRightPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._captionLeftPictureBox)).EndInit();
            this._contentsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public event System.EventHandler DoubleClickByUserEvent;
        /// <summary>
        /// Each Fire helper raises its event with this panel as sender and empty arguments, and
        /// does nothing when no handler is attached. The helpers are virtual so subclasses can
        /// intercept them.
        /// </summary>
        protected virtual void FireDoubleClickByUserEvent()
        {
            if (DoubleClickByUserEvent != null)
                DoubleClickByUserEvent(this, new EventArgs());
        }

        public event System.EventHandler ExpandedByUserEvent;
        protected virtual void FireExpandedByUserEvent()
        {
            if (ExpandedByUserEvent != null)
                ExpandedByUserEvent(this, new EventArgs());
        }

        public event System.EventHandler CollapsedByUserEvent;
        protected virtual void FireCollapsedByUserEvent()
        {
            if (CollapsedByUserEvent != null)
                CollapsedByUserEvent(this, new EventArgs());
        }

        public event System.EventHandler CollapseEffectCompleteEvent;
        protected virtual void FireCollapseEffectCompleteEvent()
        {
            if (CollapseEffectCompleteEvent != null)
                CollapseEffectCompleteEvent(this, new EventArgs());
        }

        public event System.EventHandler UpByUserEvent;
        protected virtual void FireUpByUserEvent()
        {
            if (UpByUserEvent != null)
                UpByUserEvent(this, new EventArgs());
        }

        /// <summary>
        /// Hides the base class's static PreferredSize and reports a 290 pixel width with zero
        /// height.
        /// </summary>
        public new static System.Drawing.Size PreferredSize
        {
            get
            {
                return new System.Drawing.Size(290, 0);
            }
        }

        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Browsable(true)]
        public string Caption
        {
            get
            {
                return _captionTextLabel.Text;
            }
            set
            {
                _captionTextLabel.Text = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        public override System.Windows.Forms.DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
                base.Dock = value;
                // A panel docked Fill, Left or Right, or anchored to both top and bottom, gets its
                // height from the layout. Collapsing is therefore switched off: the button is
                // hidden and the panel is forced back to expanded.
                if (Dock == System.Windows.Forms.DockStyle.Fill || Dock == System.Windows.Forms.DockStyle.Right || Dock == System.Windows.Forms.DockStyle.Left || ((Anchor & System.Windows.Forms.AnchorStyles.Top) == System.Windows.Forms.AnchorStyles.Top && (Anchor & System.Windows.Forms.AnchorStyles.Bottom) == System.Windows.Forms.AnchorStyles.Bottom))
                {
                    _hideShowPictureBox.Visible = false;
                    _collapsed = false;
                    ExpandCollapseControl();
                }
                else
                {
                    _hideShowPictureBox.Visible = true;
                }
            }
        }

        [System.ComponentModel.Browsable(true)]
        public override System.Windows.Forms.AnchorStyles Anchor
        {
            get
            {
                return base.Anchor;
            }
            set
            {
                base.Anchor = value;
                // Applies the same rule as the Dock setter after the anchor changes. For example,
                // Top | Bottom | Left hides the button, while Top | Left shows it.
                if (Dock == System.Windows.Forms.DockStyle.Fill || Dock == System.Windows.Forms.DockStyle.Right || Dock == System.Windows.Forms.DockStyle.Left || ((Anchor & System.Windows.Forms.AnchorStyles.Top) == System.Windows.Forms.AnchorStyles.Top && (Anchor & System.Windows.Forms.AnchorStyles.Bottom) == System.Windows.Forms.AnchorStyles.Bottom))
                {
                    _hideShowPictureBox.Visible = false;
                    _collapsed = false;
                    ExpandCollapseControl();
                }
                else
                {
                    _hideShowPictureBox.Visible = true;
                }
            }
        }

        [System.ComponentModel.Browsable(true)]
        public new System.Drawing.Size Size
        {
            get
            {
                // Reports the expanded height, not the height on screen; CurrentHeight gives the
                // on-screen height.
                return new Size(base.Size.Width, _expandedHeight);
            }
            set
            {
                // Example: setting (300, 250) while collapsed stores 250, keeps the height at the
                // header height and applies width 300. A later expand restores the height to 250.
                _expandedHeight = value.Height;
                if (_collapsed)
                {
                    this.Height = _topPanel.Height;
                    this.Width = value.Width;
                }
                else
                {
                    base.Size = value;
                }
            }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Collapsed
        {
            get
            {
                return _collapsed;
            }
            set
            {
                // A layout-sized panel stays expanded whatever is requested, but the button image
                // still follows the requested value.
                if (Dock == System.Windows.Forms.DockStyle.Fill || Dock == System.Windows.Forms.DockStyle.Right || Dock == System.Windows.Forms.DockStyle.Left || ((Anchor & System.Windows.Forms.AnchorStyles.Top) == System.Windows.Forms.AnchorStyles.Top && (Anchor & System.Windows.Forms.AnchorStyles.Bottom) == System.Windows.Forms.AnchorStyles.Bottom))
                {
                    _collapsed = false;
                }
                else
                {
                    _collapsed = value;
                }
                if (value)
                {
                    _hideShowPictureBox.Image = _staticButtonShowPlainImage;
                }
                else
                {
                    _hideShowPictureBox.Image = _staticButtonHidePlainImage;
                }
                ExpandCollapseControl();
            }
        }

        [System.ComponentModel.Browsable(true)]
        public bool EnableExpandCollapseEffect
        {
            get
            {
                return _enableExpandCollapseEffect;
            }
            set
            {
                _enableExpandCollapseEffect = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        public int ExpandCollapseEffectSpeed
        {
            get
            {
                return _expandCollapseEffectSpeed;
            }
            set
            {
                _expandCollapseEffectSpeed = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        public bool HideExpandCollapseButton
        {
            get
            {
                // Control.Visible reads false while any parent is hidden, so this returns true
                // before the panel is shown, whatever the button's own setting.
                return !_hideShowPictureBox.Visible;
            }
            set
            {
                _hideShowPictureBox.Visible = !value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        public System.EventHandler DoubleClickByUser
        {
            // This property is write-only, and each assignment adds a handler. Assigning twice
            // therefore subscribes both handlers, and nothing here removes one.
            set
            {
                DoubleClickByUserEvent += value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        public int CurrentHeight
        {
            get
            {
                // The actual height, which equals the header height while collapsed.
                return base.Size.Height;
            }
        }

        [System.ComponentModel.Browsable(true)]
        public int HeaderHeight
        {
            get
            {
                return _topPanel.Height;
            }
        }

        /// <summary>
        /// This property is write-only. Turning it off also sets the box's image to the header
        /// center strip so the box matches the header.
        /// </summary>
        public bool EnableUpButton
        {
            set
            {
                _enableUpButton = value;
                _upPictureBox.Visible = value;
                if (_enableUpButton)
                {
                    _upPictureBox.Image = _staticButtonUpPlainImage;
                }
                else
                {
                    _upPictureBox.Image = _staticButtonHeadlineCenterImage;
                }
            }
        }

        /// <summary>
        /// Switches the timer off on its first tick, about 20 ms after ExpandCollapseControl
        /// enables it; it changes no size.
        /// </summary>
        private void _effectTimer_Tick(object sender, System.EventArgs e)
        {
            _expandCollapseEffectTimer.Enabled = false;
        }

        #region Intern functions - Clickevents

        /// <summary>
        /// Toggles the state, resizes, then raises CollapsedByUserEvent or ExpandedByUserEvent for
        /// the new state. The image is not set here because WinForms raises Click before MouseUp,
        /// and MouseUp then shows the mouseover image for the new state.
        /// </summary>
        private void _hideShowPictureBox_Click(object sender, System.EventArgs e)
        {
            if (_collapsed)
            {
                _collapsed = false;
            }
            else
            {
                _collapsed = true;
            }
            ExpandCollapseControl();

            if (_collapsed)
            {
                FireCollapsedByUserEvent();
            }
            else
            {
                FireExpandedByUserEvent();
            }
        }

        /// <summary>
        /// The pressed look follows the current state: the show image when collapsed, the hide
        /// image when expanded.
        /// </summary>
        private void _hideShowPictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_collapsed)
            {
                _hideShowPictureBox.Image = _staticButtonShowActiveImage;
            }
            else
            {
                _hideShowPictureBox.Image = _staticButtonHideActiveImage;
            }
        }

        private void _hideShowPictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_collapsed)
            {
                _hideShowPictureBox.Image = _staticButtonShowMouseoverImage;
            }
            else
            {
                _hideShowPictureBox.Image = _staticButtonHideMouseoverImage;
            }
        }

        /// <summary>
        /// Hovering shows the mouseover variant of whichever image matches the current state.
        /// </summary>
        private void _hideShowPictureBox_MouseEnter(object sender, System.EventArgs e)
        {
            if (_collapsed)
            {
                _hideShowPictureBox.Image = _staticButtonShowMouseoverImage;
            }
            else
            {
                _hideShowPictureBox.Image = _staticButtonHideMouseoverImage;
            }
        }

        /// <summary>
        /// Leaving the button restores the plain image for the current state.
        /// </summary>
        private void _hideShowPictureBox_MouseLeave(object sender, System.EventArgs e)
        {
            if (_collapsed)
            {
                _hideShowPictureBox.Image = _staticButtonShowPlainImage;
            }
            else
            {
                _hideShowPictureBox.Image = _staticButtonHidePlainImage;
            }
        }

        /// <summary>
        /// The up button does nothing while disabled; every up handler checks _enableUpButton
        /// first, so none of them change the header image then.
        /// </summary>
        private void _upPictureBox_Click(object sender, System.EventArgs e)
        {
            if (_enableUpButton)
            {
                FireUpByUserEvent();
            }
        }

        private void _upPictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_enableUpButton)
            {
                _upPictureBox.Image = _staticButtonUpActiveImage;
            }
        }

        private void _upPictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_enableUpButton)
            {
                _upPictureBox.Image = _staticButtonUpMouseoverImage;
            }
        }

        private void _upPictureBox_MouseEnter(object sender, System.EventArgs e)
        {
            if (_enableUpButton)
            {
                _upPictureBox.Image = _staticButtonUpMouseoverImage;
            }
        }

        private void _upPictureBox_MouseLeave(object sender, System.EventArgs e)
        {
            if (_enableUpButton)
            {
                _upPictureBox.Image = _staticButtonUpPlainImage;
            }
        }

        #endregion

        #region Intern functions - Doubelclickevents
        private void _panelHeader_DoubleClick(object sender, System.EventArgs e)
        {
            // When the hide/show button is hidden, a header double-click is reported as
            // DoubleClickByUserEvent instead of toggling. Otherwise it toggles the state like the
            // button does.
            if (HideExpandCollapseButton)
            {
                if (DoubleClickByUserEvent != null)
                    DoubleClickByUserEvent(this, new EventArgs());
            }
            else
            {
                if (_collapsed)
                {
                    _collapsed = false;
                }
                else
                {
                    _collapsed = true;
                }
                ExpandCollapseControl();

                if (_collapsed)
                {
                    FireCollapsedByUserEvent();
                    // No MouseUp over the button follows a header double-click, so the plain image
                    // for the new state is set here.
                    _hideShowPictureBox.Image = _staticButtonShowPlainImage;
                }
                else
                {
                    FireExpandedByUserEvent();
                    _hideShowPictureBox.Image = _staticButtonHidePlainImage;
                }
            }
        }
        #endregion

        #region Internal functions
        /// <summary>
        /// Without the effect, collapsing sets the height to the header height and expanding sets
        /// it to _expandedHeight, keeping the width. With the effect enabled, which is the default,
        /// this only starts the timer and sets no size.
        /// </summary>
        protected virtual void ExpandCollapseControl()
        {
            if (_enableExpandCollapseEffect)
            {
                _expandCollapseEffectTimer.Enabled = true;
            }
            else
            {
                if (_collapsed)
                {
                    base.Size = new Size(base.Size.Width, _topPanel.Height);
                }
                else
                {
                    base.Size = new Size(base.Size.Width, _expandedHeight);
                }
            }
        }

        private void contentsPanelSizeChanged(object sender, System.EventArgs e)
        {
            // Example: a 300 by 200 contents panel gives a 288 by 188 inner frame.
            _contentsPanelInFrame.Size =
                new Size(_contentsPanel.Width - 12, _contentsPanel.Height - 12);
        }

        private void OnPanelControlFormBaseSizeChanged(object sender, System.EventArgs e)
        {
            // The contents panel follows the control's size less 4 pixels in width and 28 in
            // height. For example, a 290 by 200 control gives 286 by 172, which in turn sets the
            // inner frame to 274 by 160.
            _contentsPanel.Size = new System.Drawing.Size(this.Width - 4, this.Height - 28);
        }
        #endregion
    }
}
