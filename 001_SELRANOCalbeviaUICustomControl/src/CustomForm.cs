using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SELRANO.Calbevia.UI.CustomControl
{
    /// <summary>
    /// Base window with its own title bar. The native control box is off, and the buttons, dragging
    /// and double-click are handled on topPanel and lblTitel.
    /// </summary>
    public class CustomForm : System.Windows.Forms.Form
    {
        #region Variablen

        private System.Drawing.Icon applicationIcon;

        // The minimizeBox positon when all ControlBoxes were visible.
        private System.Drawing.Point minimizeBoxLocation;

        // Merker ob Benutzeroberfläche angezeigt wird
        private Boolean isShown;

        // Window drag variables
        private Boolean mouseDown;
        private Point mouse_pos;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblTitel;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Button btn_close;
        private System.Windows.Forms.Button btn_minimize;
        private System.Windows.Forms.Button btn_maximize;
        private System.Windows.Forms.Panel applicationIconPanel;
        private System.Windows.Forms.Panel _EmptyTopPanel;

        private Boolean isMaximized = true;
        private Boolean showControlBoxes = true;
        public Boolean showTitelBar = true;
        private Boolean closeBox = true;
        private Boolean maximizeBox = true;
        /// <summary>
        /// Duration in milliseconds for fade in, fade out and the fade on closing.
        /// </summary>
        private int blendTime = 1000;

        #endregion

        #region Properties

        /// <summary>
        /// The <see cref="T:IsMaximized"/> Property sets or returns a value determining if the Window is Maximized.
        /// </summary>
        public Boolean IsMaximized
        {
            set { isMaximized = value; }
            get { return isMaximized; }
        }

        /// <summary>
        /// The <see cref="T:SetTitleText"/> Property sets or returns a value determining the text of the main window.
        /// </summary>
        public String SetTitleText
        {
            set { lblTitel.Text = value; }
            get { return lblTitel.Text; }
        }

        /// <summary>
        /// The <see cref="T:ShowControlBoxes"/> Property sets or returns a value determining if the Window features ControlBoxes.
        /// </summary>
        public Boolean ShowControlBoxes
        {
            set
            {
                showControlBoxes = value;
                updateControlBoxesView();
            }
            get { return showControlBoxes; }
        }

        /// <summary>
        /// The <see cref="T:ShowTitelBar"/> Property sets or returns a value determining if the Window features TitelBar.
        /// </summary>
        public Boolean ShowTitelBar
        {
            set
            {
                showTitelBar = value;
                this.updateShowTitelBar();
            }
            get { return showTitelBar; }
        }

        /// <summary>
        /// The <see cref="T:TitleHeight"/> Property sets or returns the Height of the Title.
        /// </summary>
        public int TitleHeight
        {
            // The panel's MinimumSize and MaximumSize clamp its height to 10..21, but the font,
            // label offset and icon size below use the raw value. The value must be at least 2,
            // because a font size of zero throws.
            set 
            {
                this.topPanel.Height = value;

                // Half the height becomes the font size in points. For example, 21 gives 10pt
                // bold, the label at x 26 and an 18x18 icon, while 18 gives 9pt regular, the label
                // at x 5 and no icon.
                int hf = value / 2;
                if (hf < 10)
                {
                    this.lblTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", hf, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    this.lblTitel.Location = new Point(5, this.lblTitel.Location.Y);
                    this.applicationIconPanel.Visible = false;
                }
                else
                {
                    this.lblTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", hf, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    this.lblTitel.Location = new Point(value + 5, this.lblTitel.Location.Y);
                    this.applicationIconPanel.Visible = true;
                }

                this.applicationIconPanel.Size = new System.Drawing.Size(value - 3, value - 3);
            }
            get { return this.topPanel.Height; }
        }

        /// <summary>
        /// The <see cref="T:TopPanel"/> Property sets or returns the Title Panel.
        /// </summary>
        public Panel TopPanel 
        { 
            // Replaces only the reference. The designer panel already on the form keeps its place
            // and its handlers.
            set 
            { 
                topPanel = value; 
            }
            get 
            { 
                return topPanel; 
            } 
        }

        /// <summary>
        /// The <see cref="T:EmptyTopPanel"/> Property sets or returns the Empty Panel.
        /// </summary>
        public Panel EmptyTopPanel
        {
            set 
            {
                _EmptyTopPanel = value; 
            }
            get 
            { 
                return _EmptyTopPanel; 
            }
        }

        /// <summary>
        /// The <see cref="T:IconImage"/> Property sets or returns the Icon displayed in the Title.
        /// </summary>
        public Icon IconImage
        {
            set 
            {
                applicationIcon = value;

                // The icon is converted to an image and stretched over the icon panel, whose size
                // follows TitleHeight. Icon.ToBitmap is the conversion IconConverter makes on .NET
                // Framework; Mono's IconConverter converts to no Image.
                Image img = this.applicationIcon.ToBitmap();

                this.applicationIconPanel.BackgroundImage = img;
                this.applicationIconPanel.BackgroundImageLayout = ImageLayout.Stretch;
            }
            get 
            {
                return applicationIcon;
            }
        }

        /// <summary>
        /// The <see cref="T:BlendTime"/> Property sets or returns the duration of the Fade Effect in Milliseconds.
        /// </summary>
        public int BlendTime
        {
            set { blendTime = value; }
            get { return blendTime; }
        }

        /// <summary>
        /// The <see cref="T:CloseBox"/> Property sets or returns a value determining if the Close Control Box is shown.
        /// </summary>
        public bool CloseBox
        {
            set { closeBox = value; }
            get { return closeBox; }
        }

        /// <summary>
        /// The <see cref="T:MaximizeBox"/> Property sets or returns a value determining if the Maximize Control Box is shown.
        /// </summary>
        public new bool MaximizeBox
        {
            // InitializeComponent assigns MaximizeBox = false through this member, not
            // Form.MaximizeBox, so the maximize button is hidden at Load unless a caller sets this
            // to true after construction.
            set { maximizeBox = value; }
            get { return maximizeBox; }
        }

        /// <summary>
        /// Raised after every ShowWindow and HideWindow, on the UI thread.
        /// </summary>
        public event EventHandler HideOrShowEventChanged;

        private delegate void HideWindowDelegate();

        /// <summary>
        /// The <see cref="M:HideWindow"/> Method Fades out the window.
        /// </summary>
        public virtual void HideWindow()
        {
            // Invoke runs this on the UI thread and blocks the calling thread until the call
            // returns.
            if (this.InvokeRequired)
            {
                HideWindowDelegate hw = new HideWindowDelegate(HideWindow);
                this.Invoke(hw, new object[] { });
            }
            else
            {
                // IsShown turns false before the fade, so HideOrShowEventChanged handlers already
                // see the new state.
                this.isShown = false;
                AnimateControl.AnimateWindow(this.Handle, blendTime, AnimateWindowStyle.AW_HIDE | AnimateWindowStyle.AW_BLEND);
                if (HideOrShowEventChanged != null)
                {
                    HideOrShowEventChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// The <see cref="T:IsShown"/> Property gets or sets the value, which determines whether the form is visible.
        /// </summary>
        public bool IsShown
        {
            // Setting this changes only the flag; no fade runs and no event fires.
            set { isShown = value; }
            get { return isShown; }
        }

        public delegate void ShowWindowDelegate();

        /// <summary>
        /// The <see cref="M:ShowWindow"/> Method Shows the window in a Fade-In action.
        /// </summary>
        public virtual void ShowWindow()
        {
            if (this.InvokeRequired)
            {
                ShowWindowDelegate sw = new ShowWindowDelegate(ShowWindow);
                this.Invoke(sw, new object[] { });
            }
            else
            {
                // On the first call, setting Visible runs the normal show path, including Load and
                // its button layout.
                if (!this.Visible)
                {
                    this.Visible = true;
                }
                this.isShown = true;

                AnimateControl.AnimateWindow(this.Handle, blendTime, AnimateWindowStyle.AW_BLEND);
                if (HideOrShowEventChanged != null)
                {
                    HideOrShowEventChanged(this, new EventArgs());
                }
            }
        }

        #endregion

        #region Construction

        public CustomForm()
        {
            InitializeComponent();
        }

        #endregion

        #region ControlBoxes

        /// <summary>
        /// The <see cref="M:updateControlBoxPosition"/> Method is private and sets the position and visibility of the ControlBoxes dependant to the Property settings.
        /// </summary>
        private void updateControlBoxPosition()
        { 
            // Runs only from Load, so CloseBox and MaximizeBox must be set before the form loads.
            // The location is read on every call, so in the all-visible case the minimize button
            // stays where it is.
            minimizeBoxLocation = btn_minimize.Location;

            this.btn_maximize.Visible = this.maximizeBox && this.showControlBoxes;
            this.btn_close.Visible = this.closeBox && this.showControlBoxes;

            // When exactly one of close and maximize is hidden, each remaining button moves one
            // slot right. With the designer layout of 478, 502 and 526, a hidden close box puts
            // minimize at 502 and maximize at 526. The maximize button moves even when it is the
            // hidden one.
            if ((!closeBox && maximizeBox) || (closeBox && !maximizeBox))
            {
                btn_minimize.Location = this.btn_maximize.Location;
                btn_maximize.Location = this.btn_close.Location;
            }
            else if (!closeBox && !maximizeBox)
            {
                // When both are hidden, minimize alone takes the close slot.
                btn_minimize.Location = this.btn_close.Location;
            }
            else
            {
                btn_minimize.Location = minimizeBoxLocation;
            }
        }

        /// <summary>
        /// The <see cref="M:updateControlBoxesView"/> Method is private and sets the ControlBoxes visibility and deactivates the size changes with the TitlePanel double click dependant to the Property settings.
        /// </summary>
        private void updateControlBoxesView()
        {
            // Acts only on false. Setting true later neither shows the buttons again nor
            // re-attaches the double-click handler. Removing a handler that is not attached has no
            // effect.
            if (!showControlBoxes)
            {
                this.btn_close.Visible = false;
                this.btn_maximize.Visible = false;
                this.btn_minimize.Visible = false;

                this.topPanel.DoubleClick -= topPanel_DoubleClick;
                this.lblTitel.DoubleClick -= topPanel_DoubleClick;
            }
        }

        private void updateShowTitelBar()
        {
            // The same one-way rule applies here. The 10 pixel white _EmptyTopPanel stands in for
            // the hidden title bar, and setting true afterwards restores nothing.
            if (!showTitelBar)
            {
                this._EmptyTopPanel.Visible = true;

                this.btn_close.Visible = false;
                this.btn_maximize.Visible = false;
                this.btn_minimize.Visible = false;

                this.topPanel.Visible = false;
                this.lblTitel.Visible = false;
                this.applicationIconPanel.Visible = false;

                this.topPanel.DoubleClick -= topPanel_DoubleClick;
                this.lblTitel.DoubleClick -= topPanel_DoubleClick;
            }
        }

        /// <summary>
        /// The Maximize Control Box Button Click Event.
        /// </summary>
        private void btn_maximize_Click(object sender, EventArgs e)
        {
            if (this.WindowState != FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                this.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Changes the button background image if the mouse hovers over the Maximize Control Box.
        /// </summary>
        private void btn_maximize_MouseEnter(object sender, EventArgs e)
        {
            // The maximize button shows the restore images while the window is maximized, chosen
            // again from WindowState on each mouse event.
            if (this.WindowState != FormWindowState.Maximized)
            {
                this.btn_maximize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.GroupBox_Btn_Max_hover;
            }
            else
            {
                this.btn_maximize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.Form_Btn_Rest_hover;
            }
        }

        /// <summary>
        /// Changes the button background image when "mouse up" in the Maximize Control Box.
        /// </summary>
        private void btn_maximize_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.WindowState != FormWindowState.Maximized)
            {
                this.btn_maximize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.GroupBox_Btn_Max_inactive;
            }
            else
            {
                this.btn_maximize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.Form_Btn_Rest_inactive;
            }
        }

        /// <summary>
        /// Changes the button background image if the mouse left the Maximize Control Box.
        /// </summary>
        private void btn_maximize_MouseLeave(object sender, EventArgs e)
        {
            if (this.WindowState != FormWindowState.Maximized)
            {
                this.btn_maximize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.GroupBox_Btn_Max_inactive;
            }
            else
            {
                this.btn_maximize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.Form_Btn_Rest_inactive;
            }

        }

        /// <summary>
        /// Changes the button background image if "mouse down" in the Maximize Control Box.
        /// </summary>
        private void btn_maximize_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.WindowState != FormWindowState.Maximized)
            {
                this.btn_maximize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.GroupBox_Btn_Max_pressed;
            }
            else
            {
                this.btn_maximize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.Form_Btn_Rest_pressed;
            }
        }

        /// <summary>
        /// The <see cref="M:MinimizeWindow"/> Minimizes the window.
        /// </summary>
        public virtual void MinimizeWindow()
        {
            if (this.WindowState != FormWindowState.Minimized)
                this.WindowState = FormWindowState.Minimized;
        }

        private bool _StandardControlBox = true;

        /// <summary>
        /// The <see cref="T:StandardControlBox"/> Property determines wether the Minimize and maximize Buttons interact with the window or Minimize and maximize the window itself.
        /// </summary>
        public bool StandardControlBox
        {
            set { _StandardControlBox = value; }
            get { return _StandardControlBox; }
        }

        /// <summary>
        /// The Minimize Control Box Button Click Event.
        /// </summary>
        private void btn_minimize_Click(object sender, EventArgs e)
        {
            // True minimizes the window. False fades it out through HideWindow, which leaves
            // WindowState unchanged and raises HideOrShowEventChanged.
            if (this._StandardControlBox)
            {
                MinimizeWindow();
            }
            else
            {
                this.HideWindow();
            }
        }

        /// <summary>
        /// Changes the button background image if the mouse hovers over the Minimize Control Box.
        /// </summary>
        private void btn_minimize_MouseEnter(object sender, EventArgs e)
        {
            this.btn_minimize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.GroupBox_Btn_Min_hover;
        }

        /// <summary>
        /// Changes the button background image if the mouse left the Minimize Control Box.
        /// </summary>
        private void btn_minimize_MouseLeave(object sender, EventArgs e)
        {
            this.btn_minimize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.GroupBox_Btn_Min_inactive;
        }

        /// <summary>
        /// Changes the button background image if "mouse down" in the Minimize Control Box.
        /// </summary>
        private void btn_minimize_MouseDown(object sender, MouseEventArgs e)
        {
            this.btn_minimize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.GroupBox_Btn_Min_pressed;
        }

        /// <summary>
        /// Changes the button background image when "mouse up" in the Minimize Control Box.
        /// </summary>
        private void btn_minimize_MouseUp(object sender, MouseEventArgs e)
        {
            this.btn_minimize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.GroupBox_Btn_Min_inactive;
        }

        /// <summary>
        /// The <see cref="M:btn_close_Click"/> occurs when the close button has been clicked.
        /// </summary>
        public event EventHandler CloseButtonClickedEvent;

        /// <summary>
        /// The Close Control Box Button Click Event.
        /// </summary>
        private void btn_close_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing and its fade first. This event follows, and for a modeless
            // form the sender has been disposed by then.
            Close();
            if(CloseButtonClickedEvent != null)
            {
                CloseButtonClickedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Changes the button background image if the mouse hovers over the Close Control Box.
        /// </summary>
        private void btn_close_MouseEnter(object sender, EventArgs e)
        {
            this.btn_close.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.Form_Btn_Close_hover;
        }

        /// <summary>
        /// Changes the button background image if "mouse down" in the Close Control Box.
        /// </summary>
        private void btn_close_MouseDown(object sender, MouseEventArgs e)
        {
            this.btn_close.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.Form_Btn_Close_pressed;
        }

        /// <summary>
        /// Changes the button background image if the mouse left the Close Control Box.
        /// </summary>
        private void btn_close_MouseLeave(object sender, EventArgs e)
        {
            this.btn_close.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.Form_Btn_Close_inactive;
        }

        /// <summary>
        /// Changes the button background image when "mouse up" in the Close Control Box.
        /// </summary>
        private void btn_close_MouseUp(object sender, MouseEventArgs e)
        {
            this.btn_close.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.Form_Btn_Close_inactive;
        }

        #endregion

        #region More ControlBox Events

        /// <summary>
        /// When moving the mouse down ovr the title panel, the Form can be moved by dargging it.
        /// </summary>
        private void topPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Stores the offset of the press inside the control that received it, either the panel
            // or the title label, since both share these handlers.
            mouse_pos.X = e.X;
            mouse_pos.Y = e.Y;
            mouseDown = true;
        }

        /// <summary>
        /// When the left mouse button is released, the Form is no longer moved by mouse.
        /// </summary>
        private void topPanel_MouseUp(object sender, MouseEventArgs e)
        {
            // The drag flag clears only on a MouseUp from the panel or the label.
            mouseDown = false;
        }

        /// <summary>
        /// When the mouse is moved while draging the Form over the title, the Form is moved with it. (See MouseDown)
        /// </summary>
        private void topPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // The new form location is the screen cursor minus that offset. For example, a press
            // at (40, 8) with the cursor at (500, 300) gives a form location of (460, 292).
            if (mouseDown)
            {
                System.Drawing.Point location = Control.MousePosition;
                location.X -= mouse_pos.X;
                location.Y -= mouse_pos.Y;
                this.Location = location;
            }
        }

        /// <summary>
        /// The TitlePanel maximize/restore on doubleclick Event.
        /// </summary>
        private void topPanel_DoubleClick(object sender, EventArgs e)
        {
            // Reuses the button handler, so a double-click toggles between maximized and normal.
            btn_maximize_Click(sender, e);
        } 

        /// <summary>
        /// Definition of FormClosing Event.
        /// </summary>
        private void CustomForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The fade runs in FormClosed, once no handler has cancelled the close.
        }

        /// <summary>
        /// Fades out the window for every completed close, from the button or from code, using
        /// the same BlendTime as HideWindow.
        /// </summary>
        private void CustomForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            AnimateControl.AnimateWindow(this.Handle, blendTime, AnimateWindowStyle.AW_HIDE | AnimateWindowStyle.AW_BLEND);
        }

        #endregion

        #region Load Event

        /// <summary>
        /// Load Event.
        /// </summary>
        private void CustomForm_Load(object sender, EventArgs e)
        {
            // This also sets close and maximize visibility from CloseBox and MaximizeBox, and
            // keeps them hidden when ShowControlBoxes was set to false before Load.
            updateControlBoxPosition();
        }

        #endregion

        public delegate void FocusDelegate();
        public void DoFocus()
        {
            if (this.InvokeRequired)
            {
                FocusDelegate fd = new FocusDelegate(DoFocus);
                // A null argument list suits the parameterless delegate.
                this.Invoke(fd, null);
            }
            else
            {
                this.Focus();
            }
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.topPanel = new System.Windows.Forms.Panel();
            this.applicationIconPanel = new System.Windows.Forms.Panel();
            this.btn_minimize = new System.Windows.Forms.Button();
            this.btn_maximize = new System.Windows.Forms.Button();
            this.btn_close = new System.Windows.Forms.Button();
            this.lblTitel = new System.Windows.Forms.Label();
            this._EmptyTopPanel = new System.Windows.Forms.Panel();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.Color.Transparent;
            this.topPanel.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.GroupBox_Header;
            this.topPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.topPanel.Controls.Add(this.applicationIconPanel);
            this.topPanel.Controls.Add(this.btn_minimize);
            this.topPanel.Controls.Add(this.btn_maximize);
            this.topPanel.Controls.Add(this.btn_close);
            this.topPanel.Controls.Add(this.lblTitel);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 10);
            this.topPanel.MaximumSize = new System.Drawing.Size(32000, 21);
            this.topPanel.MinimumSize = new System.Drawing.Size(0, 10);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(555, 21);
            this.topPanel.TabIndex = 2;
            this.topPanel.DoubleClick += new System.EventHandler(this.topPanel_DoubleClick);
            this.topPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseDown);
            this.topPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseMove);
            this.topPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseUp);
            // 
            // applicationIconPanel
            // 
            this.applicationIconPanel.Location = new System.Drawing.Point(4, 2);
            this.applicationIconPanel.Name = "applicationIconPanel";
            this.applicationIconPanel.Size = new System.Drawing.Size(16, 16);
            this.applicationIconPanel.TabIndex = 4;
            // 
            // btn_minimize
            // 
            this.btn_minimize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_minimize.BackColor = System.Drawing.Color.Transparent;
            this.btn_minimize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.GroupBox_Btn_Min_inactive;
            this.btn_minimize.FlatAppearance.BorderSize = 0;
            this.btn_minimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_minimize.Location = new System.Drawing.Point(478, 0);
            this.btn_minimize.Name = "btn_minimize";
            this.btn_minimize.Size = new System.Drawing.Size(26, 17);
            this.btn_minimize.TabIndex = 4;
            this.btn_minimize.UseVisualStyleBackColor = false;
            this.btn_minimize.Click += new System.EventHandler(this.btn_minimize_Click);
            this.btn_minimize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_minimize_MouseDown);
            this.btn_minimize.MouseEnter += new System.EventHandler(this.btn_minimize_MouseEnter);
            this.btn_minimize.MouseLeave += new System.EventHandler(this.btn_minimize_MouseLeave);
            this.btn_minimize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_minimize_MouseUp);
            // 
            // btn_maximize
            // 
            this.btn_maximize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_maximize.BackColor = System.Drawing.Color.Transparent;
            this.btn_maximize.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.GroupBox_Btn_Max_inactive;
            this.btn_maximize.FlatAppearance.BorderSize = 0;
            this.btn_maximize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_maximize.Location = new System.Drawing.Point(502, 0);
            this.btn_maximize.Name = "btn_maximize";
            this.btn_maximize.Size = new System.Drawing.Size(26, 17);
            this.btn_maximize.TabIndex = 3;
            this.btn_maximize.UseVisualStyleBackColor = false;
            this.btn_maximize.Click += new System.EventHandler(this.btn_maximize_Click);
            this.btn_maximize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_maximize_MouseDown);
            this.btn_maximize.MouseEnter += new System.EventHandler(this.btn_maximize_MouseEnter);
            this.btn_maximize.MouseLeave += new System.EventHandler(this.btn_maximize_MouseLeave);
            this.btn_maximize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_maximize_MouseUp);
            // 
            // btn_close
            // 
            this.btn_close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_close.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.Form_Btn_Close_inactive;
            this.btn_close.FlatAppearance.BorderSize = 0;
            this.btn_close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_close.Location = new System.Drawing.Point(526, 0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(26, 17);
            this.btn_close.TabIndex = 2;
            this.btn_close.UseVisualStyleBackColor = true;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            this.btn_close.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_close_MouseDown);
            this.btn_close.MouseEnter += new System.EventHandler(this.btn_close_MouseEnter);
            this.btn_close.MouseLeave += new System.EventHandler(this.btn_close_MouseLeave);
            this.btn_close.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_close_MouseUp);
            // 
            // lblTitel
            // 
            this.lblTitel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitel.AutoSize = true;
            this.lblTitel.BackColor = System.Drawing.Color.Transparent;
            this.lblTitel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitel.ForeColor = System.Drawing.Color.LightGray;
            this.lblTitel.Location = new System.Drawing.Point(26, 2);
            this.lblTitel.Name = "lblTitel";
            this.lblTitel.Size = new System.Drawing.Size(72, 15);
            this.lblTitel.TabIndex = 1;
            this.lblTitel.Text = "Form Title";
            this.lblTitel.DoubleClick += new System.EventHandler(this.topPanel_DoubleClick);
            this.lblTitel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseDown);
            this.lblTitel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseMove);
            this.lblTitel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseUp);
            // 
            // _EmptyTopPanel
            // 
            this._EmptyTopPanel.BackColor = System.Drawing.Color.White;
            this._EmptyTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._EmptyTopPanel.Location = new System.Drawing.Point(0, 0);
            this._EmptyTopPanel.Name = "_EmptyTopPanel";
            this._EmptyTopPanel.Size = new System.Drawing.Size(555, 10);
            this._EmptyTopPanel.TabIndex = 6;
            this._EmptyTopPanel.Visible = false;
            // 
            // CustomForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.BackgroundImage = global::SELRANO.Calbevia.UI.CustomControl.Properties.Resources.Form_BG;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(555, 556);
            this.ControlBox = false;
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this._EmptyTopPanel);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CustomForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CustomForm_FormClosed);
            this.Load += new System.EventHandler(this.CustomForm_Load);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
