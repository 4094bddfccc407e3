/*
 * Borderless top-level window that hosts one of two content controls and resizes itself through
 * eight thin edge and corner panels instead of a native border. The constructor picks the hosted
 * control from a type argument, docks it into the content panel and gives it a back-reference to
 * this frame. Closing, logout and GUI-settings calls are passed on only when the hosted control
 * has the matching exact type. Resizing is a three-step mouse session: MouseDown on an edge panel
 * snapshots the cursor, size, location and panel, each MouseMove recomputes the bounds from that
 * snapshot, and MouseUp ends the session.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Client;
using VideoOS.Central.Client.Dialogs.General.Controls;

namespace VideoOS.Central.Client.Application
{
    /// <summary>
    /// Summary description for MainFrame.
    /// </summary>
    internal class MainFrame : System.Windows.Forms.Form
    {
        /// <summary>
        /// Designer container; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.Container components;
        /// <summary>
        /// Holds the single content control chosen by the constructor, docked to fill it.
        /// </summary>
        private System.Windows.Forms.Panel _contentPanel;

        /// <summary>
        /// Eight thin strips along the edges and corners. With FormBorderStyle None they are the
        /// only resize handles; whichever one receives MouseDown becomes the reference that
        /// ResizeMove compares against to decide which edges move.
        /// </summary>
        private System.Windows.Forms.Panel _nResizePanel;
        private System.Windows.Forms.Panel _nwResizePanel;
        private System.Windows.Forms.Panel _seResizePanel;
        private System.Windows.Forms.Panel _wResizePanel;
        private System.Windows.Forms.Panel _swResizePanel;
        private System.Windows.Forms.Panel _neResizePanel;
        private System.Windows.Forms.Panel _eResizePanel;
        private System.Windows.Forms.Panel _sResizePanel;

        /// <summary>
        /// Either a MainControl or an OpenControl. It stays null when the constructor receives any
        /// other type, which is why every forwarding method checks for null first.
        /// </summary>
        private UserControl mainControl;

        /// <summary>
        /// Cursors the designer gave each panel, captured in the constructor so OnNormal can put
        /// them back after OnMaximized has replaced them with the default arrow.
        /// </summary>
        private Cursor _nCursor;
        private Cursor _nwCursor;
        private Cursor _seCursor;
        private Cursor _wCursor;
        private Cursor _swCursor;
        private Cursor _neCursor;
        private Cursor _eCursor;
        private Cursor _sCursor;

        /// <summary>
        /// Lower bound on width and height, enforced only by the mouse-resize clamp in ResizeMove.
        /// It defaults to 800 by 600 and, being internal, can be changed directly as well as
        /// through MinSize.
        /// </summary>
        internal Size _minSize = new Size(800, 600);

        private bool _resizing = false;			// keeps track of resizing going on
        private Point _resizeStartPoint;		// stores mouse position when resize session started
        private Size _resizeStartSize;			// stores form size when resize session started
        
        /// <summary>
        /// Compared by reference in ResizeMove to choose the formula for the dragged edge.
        /// </summary>
        private Panel _resizePanel;				// the panel area that was used to start the resize session
        /// <summary>
        /// Supplies the coordinate that stays fixed when only the top edge or only the left edge
        /// follows the cursor.
        /// </summary>
        private Point _resizeStartFormLocation;
        /// <summary>
        /// Taken from the environment in the constructor; every key release is forwarded to it.
        /// </summary>
        private SharedGUIdata sharedGUIdata;

        /// <summary>
        /// InitializeComponent must run first, because the content panel and the resize panels it
        /// creates are used further down.
        /// </summary>
        internal MainFrame(Type mainObject, VideoOS.Central.ClientControl.Shared.EnvContainer env)
        {
            // 
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            sharedGUIdata = env.sharedGUIdata;

            // Exact Type equality: a type derived from either control matches neither branch and
            // leaves mainControl null.
            if (mainObject == typeof(MainControl))
            {
                mainControl = new VideoOS.Central.Client.MainControl(env);
                // 
                // mainControl
                // 
                this.mainControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
                // Fill docking makes the control take the whole content panel, so the anchor set
                // above has no visible effect.
                this.mainControl.Dock = System.Windows.Forms.DockStyle.Fill;
                _contentPanel.Controls.Add(this.mainControl);
                ((VideoOS.Central.Client.MainControl)mainControl).mainFrame = this;
                // Only this branch sets the window title; the OpenControl branch keeps the title
                // applied from resources.
                this.Text = env.productName;
            }
            else if (mainObject == typeof(VideoOS.Central.Client.Dialogs.General.Controls.OpenControl))
            {
                mainControl = new VideoOS.Central.Client.Dialogs.General.Controls.OpenControl(env);
                // 
                // mainControl
                // 
                this.mainControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
                this.mainControl.Dock = System.Windows.Forms.DockStyle.Fill;
                _contentPanel.Controls.Add(this.mainControl);
                ((VideoOS.Central.Client.Dialogs.General.Controls.OpenControl)mainControl).mainFrame = this;
            }

            // Read after InitializeComponent has assigned the designer cursors, so these are the
            // values OnNormal restores.
            _nCursor = _nResizePanel.Cursor;
            _nwCursor = _nwResizePanel.Cursor;
            _seCursor = _seResizePanel.Cursor;
            _wCursor = _wResizePanel.Cursor;
            _swCursor = _swResizePanel.Cursor;
            _neCursor = _neResizePanel.Cursor;
            _eCursor = _eResizePanel.Cursor;
            _sCursor = _sResizePanel.Cursor;

            // The icon comes from the shared EnvContainer instance, not from the env argument.
            this.Icon = EnvContainer.Instance.appIcon;
        }

        /// <summary>
        /// Wired to Closing in InitializeComponent. It lets a hosted MainControl run its close
        /// logic and never touches e.Cancel, so this handler does not stop the close.
        /// </summary>
        private void ClosingForm(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if ((mainControl != null) && (typeof(MainControl) == mainControl.GetType()))
            {
                ((VideoOS.Central.Client.MainControl)mainControl).close();
            }
        }

        /// <summary>
        /// Passes the text and event args through unchanged; it has no effect when an OpenControl,
        /// or nothing, is hosted.
        /// </summary>
        internal void logout(string tx, EventArgs e)
        {
            if ((mainControl != null) && (typeof(MainControl) == mainControl.GetType()))
            {
                ((VideoOS.Central.Client.MainControl)mainControl).logout(tx, e);
            }
        }

        /// <summary>
        /// Hands the settings object to the hosted OpenControl's setGUIdefaults; it does nothing
        /// for any other hosted type.
        /// </summary>
        internal void setGUIsettings(VideoOS.Central.ClientControl.Shared.GUISettings s)
        {
            if ((mainControl != null) && (typeof(VideoOS.Central.Client.Dialogs.General.Controls.OpenControl) == mainControl.GetType()))
            {
                ((VideoOS.Central.Client.Dialogs.General.Controls.OpenControl)mainControl).setGUIdefaults(s);
            }
        }

        /// <summary>
        /// Passes the same settings object to getGUIdefaults; because this method returns nothing,
        /// any result can only come back through s.
        /// </summary>
        internal void getGUIsettings(VideoOS.Central.ClientControl.Shared.GUISettings s)
        {
            if ((mainControl != null) && (typeof(VideoOS.Central.Client.Dialogs.General.Controls.OpenControl) == mainControl.GetType()))
            {
                ((VideoOS.Central.Client.Dialogs.General.Controls.OpenControl)mainControl).getGUIdefaults(s);
            }
        }

        /// <summary>
        /// Called from outside the class when the window is maximized. Every edge panel shows the
        /// plain arrow so no resize cursor appears; StartResize separately refuses to start a
        /// session in that state.
        /// </summary>
        internal void OnMaximized()
        {
            _nResizePanel.Cursor = Cursors.Default;
            _nwResizePanel.Cursor = Cursors.Default;
            _seResizePanel.Cursor = Cursors.Default;
            _wResizePanel.Cursor = Cursors.Default;
            _swResizePanel.Cursor = Cursors.Default;
            _neResizePanel.Cursor = Cursors.Default;
            _eResizePanel.Cursor = Cursors.Default;
            _sResizePanel.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reverses OnMaximized by restoring the cursors captured in the constructor.
        /// </summary>
        internal void OnNormal()
        {
            _nResizePanel.Cursor = _nCursor;
            _nwResizePanel.Cursor = _nwCursor;
            _seResizePanel.Cursor = _seCursor;
            _wResizePanel.Cursor = _wCursor;
            _swResizePanel.Cursor = _swCursor;
            _neResizePanel.Cursor = _neCursor;
            _eResizePanel.Cursor = _eCursor;
            _sResizePanel.Cursor = _sCursor;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrame));
            this._contentPanel = new System.Windows.Forms.Panel();
            this._nResizePanel = new System.Windows.Forms.Panel();
            this._nwResizePanel = new System.Windows.Forms.Panel();
            this._seResizePanel = new System.Windows.Forms.Panel();
            this._wResizePanel = new System.Windows.Forms.Panel();
            this._swResizePanel = new System.Windows.Forms.Panel();
            this._neResizePanel = new System.Windows.Forms.Panel();
            this._eResizePanel = new System.Windows.Forms.Panel();
            this._sResizePanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _contentPanel
            // 
            resources.ApplyResources(this._contentPanel, "_contentPanel");
            this._contentPanel.Name = "_contentPanel";
            // 
            // _nResizePanel
            // 
            resources.ApplyResources(this._nResizePanel, "_nResizePanel");
            this._nResizePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(105)))), ((int)(((byte)(174)))));
            this._nResizePanel.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this._nResizePanel.Name = "_nResizePanel";
            this._nResizePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._nResizePanel_MouseMove);
            this._nResizePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._nResizePanel_MouseDown);
            this._nResizePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._nResizePanel_MouseUp);
            // 
            // _nwResizePanel
            // 
            this._nwResizePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(105)))), ((int)(((byte)(174)))));
            this._nwResizePanel.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            resources.ApplyResources(this._nwResizePanel, "_nwResizePanel");
            this._nwResizePanel.Name = "_nwResizePanel";
            this._nwResizePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._nwResizePanel_MouseMove);
            this._nwResizePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._nwResizePanel_MouseDown);
            this._nwResizePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._nwResizePanel_MouseUp);
            // 
            // _seResizePanel
            // 
            resources.ApplyResources(this._seResizePanel, "_seResizePanel");
            this._seResizePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(105)))), ((int)(((byte)(174)))));
            this._seResizePanel.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this._seResizePanel.Name = "_seResizePanel";
            this._seResizePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._seResizePanel_MouseMove);
            this._seResizePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._seResizePanel_MouseDown);
            this._seResizePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._seResizePanel_MouseUp);
            // 
            // _wResizePanel
            // 
            resources.ApplyResources(this._wResizePanel, "_wResizePanel");
            this._wResizePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(105)))), ((int)(((byte)(174)))));
            this._wResizePanel.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this._wResizePanel.Name = "_wResizePanel";
            this._wResizePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._wResizePanel_MouseMove);
            this._wResizePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._wResizePanel_MouseDown);
            this._wResizePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._wResizePanel_MouseUp);
            // 
            // _swResizePanel
            // 
            resources.ApplyResources(this._swResizePanel, "_swResizePanel");
            this._swResizePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(105)))), ((int)(((byte)(174)))));
            this._swResizePanel.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this._swResizePanel.Name = "_swResizePanel";
            this._swResizePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._swResizePanel_MouseMove);
            this._swResizePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._swResizePanel_MouseDown);
            this._swResizePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._swResizePanel_MouseUp);
            // 
            // _neResizePanel
            // 
            resources.ApplyResources(this._neResizePanel, "_neResizePanel");
            this._neResizePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(105)))), ((int)(((byte)(174)))));
            this._neResizePanel.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this._neResizePanel.Name = "_neResizePanel";
            this._neResizePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._neResizePanel_MouseMove);
            this._neResizePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._neResizePanel_MouseDown);
            this._neResizePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._neResizePanel_MouseUp);
            // 
            // _eResizePanel
            // 
            resources.ApplyResources(this._eResizePanel, "_eResizePanel");
            this._eResizePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(105)))), ((int)(((byte)(174)))));
            this._eResizePanel.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this._eResizePanel.Name = "_eResizePanel";
            this._eResizePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._eResizePanel_MouseMove);
            this._eResizePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._eResizePanel_MouseDown);
            this._eResizePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._eResizePanel_MouseUp);
            // 
            // _sResizePanel
            // 
            resources.ApplyResources(this._sResizePanel, "_sResizePanel");
            this._sResizePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(105)))), ((int)(((byte)(174)))));
            this._sResizePanel.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this._sResizePanel.Name = "_sResizePanel";
            this._sResizePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._sResizePanel_MouseMove);
            this._sResizePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._sResizePanel_MouseDown);
            this._sResizePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._sResizePanel_MouseUp);
            // 
            // MainFrame
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ControlBox = false;
            this.Controls.Add(this._contentPanel);
            this.Controls.Add(this._nwResizePanel);
            this.Controls.Add(this._neResizePanel);
            this.Controls.Add(this._eResizePanel);
            this.Controls.Add(this._swResizePanel);
            this.Controls.Add(this._seResizePanel);
            this.Controls.Add(this._nResizePanel);
            this.Controls.Add(this._wResizePanel);
            this.Controls.Add(this._sResizePanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "MainFrame";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ClosingForm);
            this.Load += new System.EventHandler(this.MainFrame_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.keyUp);
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Runs once on Load, after the constructor has added the hosted control, so that control
        /// and all its descendants are covered. Controls added later are not switched to double
        /// buffering.
        /// </summary>
        private void MainFrame_Load(object sender, System.EventArgs e)
        {
            foreach (Control ctrl in this.Controls)
                DoDoubleBufferingRecursive(ctrl);
        }

        /// <summary>
        /// DoubleBuffered is protected on Control, so it is reached through reflection with
        /// NonPublic and Instance flags. The method then walks the Controls collection depth first,
        /// setting the property on every descendant.
        /// </summary>
        private void DoDoubleBufferingRecursive(object obj)
        {
            Type t = obj.GetType();

            // Check and set the DoubleBuffered property    
            PropertyInfo pi = t.GetProperty("DoubleBuffered",
                                System.Reflection.BindingFlags.NonPublic |
                                System.Reflection.BindingFlags.Instance);
            pi.SetValue(obj, true, null);

            if (obj is System.Windows.Forms.Control)
            {
                // Check and see if there are any control children
                // to deal with.            
                PropertyInfo picc = t.GetProperty("Controls",
                                        typeof(System.Windows.Forms.Control.ControlCollection));
                System.Windows.Forms.Control.ControlCollection cc =
                    picc.GetValue(obj, null) as System.Windows.Forms.Control.ControlCollection;
                if (cc != null)
                {
                    foreach (System.Windows.Forms.Control ctrl in cc)
                        DoDoubleBufferingRecursive(ctrl);
                }
            }
        }
        /// <summary>
        /// ResizeMove's clamp reads the minimum through this property.
        /// </summary>
        internal Size MinSize
        {
            get { return _minSize; }
            set { 
                _minSize = value;
            }
        }

        /// <summary>
        /// Each time the window handle is created, this ORs one extra style bit into the base
        /// parameters and keeps all the other base styles.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style |= 131072;  // WS_MINIMIZEBOX
                return cp;
            }
        }
        #region SizeGrip event logic
        /// <summary>
        /// Each MouseDown passes its own panel as the session target. The point argument is built
        /// from panel-relative coordinates, which StartResize never reads.
        /// </summary>
        private void _eResizePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartResize(_eResizePanel, new Point(e.X, e.Y));
        }

        /// <summary>
        /// Any MouseUp ends the session, whichever panel it arrives on.
        /// </summary>
        private void _eResizePanel_MouseUp(object sender, MouseEventArgs e)
        {
            StopResize();
        }

        private void _neResizePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartResize(_neResizePanel, new Point(e.X, e.Y));
        }

        private void _neResizePanel_MouseUp(object sender, MouseEventArgs e)
        {
            StopResize();
        }

        private void _nResizePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartResize(_nResizePanel, new Point(e.X, e.Y));
        }

        private void _nResizePanel_MouseUp(object sender, MouseEventArgs e)
        {
            StopResize();
        }

        private void _nwResizePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartResize(_nwResizePanel, new Point(e.X, e.Y));
        }

        private void _nwResizePanel_MouseUp(object sender, MouseEventArgs e)
        {
            StopResize();
        }

        private void _seResizePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartResize(_seResizePanel, new Point(e.X, e.Y));
        }

        private void _seResizePanel_MouseUp(object sender, MouseEventArgs e)
        {
            StopResize();
        }

        private void _sResizePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartResize(_sResizePanel, new Point(e.X, e.Y));
        }

        private void _sResizePanel_MouseUp(object sender, MouseEventArgs e)
        {
            StopResize();
        }

        private void _swResizePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartResize(_swResizePanel, new Point(e.X, e.Y));
        }

        private void _swResizePanel_MouseUp(object sender, MouseEventArgs e)
        {
            StopResize();
        }

        private void _wResizePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StartResize(_wResizePanel, new Point(e.X, e.Y));
        }

        private void _wResizePanel_MouseUp(object sender, MouseEventArgs e)
        {
            StopResize();
        }

        /// <summary>
        /// All eight move handlers do the same thing; the edge comes from _resizePanel, recorded at
        /// MouseDown. WinForms captures the mouse for the pressed control, so moves keep arriving
        /// at that panel while the button is held.
        /// </summary>
        private void _eResizePanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ResizeMove(new Point(e.X, e.Y));
        }

        private void _neResizePanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ResizeMove(new Point(e.X, e.Y));
        }

        private void _nResizePanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ResizeMove(new Point(e.X, e.Y));
        }

        private void _nwResizePanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ResizeMove(new Point(e.X, e.Y));
        }

        private void _seResizePanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ResizeMove(new Point(e.X, e.Y));
        }

        private void _sResizePanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ResizeMove(new Point(e.X, e.Y));
        }

        private void _swResizePanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ResizeMove(new Point(e.X, e.Y));
        }

        private void _wResizePanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ResizeMove(new Point(e.X, e.Y));
        }

        #endregion

        /// <summary>
        /// While maximized it returns at once, so _resizing stays false and later moves are
        /// ignored. It snapshots Control.MousePosition in screen coordinates, which do not shift as
        /// the panel moves with the form.
        /// </summary>
        private void StartResize(Panel resizePanel, Point mousePoint)
        {
            if (this.WindowState == System.Windows.Forms.FormWindowState.Maximized)
                return;

            // Writes a console line at the start of every session.
            System.Console.WriteLine("StartResize");
            _resizing = true;
            _resizeStartPoint = Control.MousePosition;
            _resizeStartSize = this.Size;
            _resizePanel = resizePanel;
            _resizeStartFormLocation = this.Location;
        }

        private void StopResize()
        {
            _resizing = false;
        }

        /// <summary>
        /// Each move is computed from the start snapshot rather than added to the last move.
        /// Example on the east edge: start width 1000, start cursor X 1500, cursor now at 1450
        /// gives a width of 950. The mousePoint argument is not read.
        /// </summary>
        private void ResizeMove(Point mousePoint)
        {
            if (!_resizing)
                return;

            try
            {
                Point formLocation = this.Location;
                Size formSize = this.Size;

                if (_resizePanel == _eResizePanel)
                {
                    formSize = new Size(_resizeStartSize.Width + (Control.MousePosition.X - _resizeStartPoint.X),_resizeStartSize.Height);
                }
                else if (_resizePanel == _sResizePanel)
                {
                    formSize = new Size(_resizeStartSize.Width, _resizeStartSize.Height + (Control.MousePosition.Y - _resizeStartPoint.Y));
                }
                else if (_resizePanel == _seResizePanel)
                {
                    formSize = new Size(_resizeStartSize.Width + (Control.MousePosition.X - _resizeStartPoint.X),_resizeStartSize.Height + (Control.MousePosition.Y - _resizeStartPoint.Y));
                }
                else if (_resizePanel == _nResizePanel)
                {
                    // Dragging down shrinks the height and the top edge follows the cursor.
                    // Example: start height 700 and start Y 100, cursor now at 60, gives height
                    // 740 with the top at 60.
                    formSize = new Size(_resizeStartSize.Width, _resizeStartSize.Height - (Control.MousePosition.Y - _resizeStartPoint.Y));
                    formLocation = new Point(_resizeStartFormLocation.X, Control.MousePosition.Y);
                }
                else if (_resizePanel == _wResizePanel)
                {
                    // Mirrors the north case horizontally: width is the start width minus the X
                    // movement, and the left edge moves to the cursor X.
                    formSize = new Size(_resizeStartSize.Width - (Control.MousePosition.X - _resizeStartPoint.X),_resizeStartSize.Height);
                    formLocation = new Point(Control.MousePosition.X, _resizeStartFormLocation.Y);
                }
                else if (_resizePanel == _nwResizePanel)
                {
                    // Both axes shrink with the cursor movement, and the top-left corner is placed
                    // at the cursor itself.
                    formSize = new Size(_resizeStartSize.Width - (Control.MousePosition.X - _resizeStartPoint.X), _resizeStartSize.Height - (Control.MousePosition.Y - _resizeStartPoint.Y));
                    formLocation = new Point(Control.MousePosition.X, Control.MousePosition.Y);
                }
                else if (_resizePanel == _neResizePanel)
                {
                    // Width grows with the X movement and height shrinks with the Y movement. The
                    // top follows the cursor while the left edge stays put.
                    formSize = new Size(_resizeStartSize.Width + (Control.MousePosition.X - _resizeStartPoint.X), _resizeStartSize.Height - (Control.MousePosition.Y - _resizeStartPoint.Y));
                    formLocation = new Point(_resizeStartFormLocation.X, Control.MousePosition.Y);
                }
                else if (_resizePanel == _swResizePanel)
                {
                    // Width shrinks with the X movement and height grows with the Y movement. The
                    // left edge follows the cursor while the top stays put.
                    formSize = new Size(_resizeStartSize.Width - (Control.MousePosition.X - _resizeStartPoint.X), _resizeStartSize.Height + (Control.MousePosition.Y - _resizeStartPoint.Y));
                    formLocation = new Point(Control.MousePosition.X, _resizeStartFormLocation.Y);
                }

                // prevent flicker by suspending layout/drawing
                this.SuspendLayout();
                // update form with new location and size
                this.Location = formLocation;
                // Only a lower bound is applied, and it comes after Location has been set. With
                // the default minimum, a computed height of 500 becomes 600.
                if (formSize.Height < this.MinSize.Height)
                    formSize = new Size(formSize.Width, this.MinSize.Height);
                if (formSize.Width < this.MinSize.Width)
                    formSize = new Size(this.MinSize.Width, formSize.Height);
                this.Size = formSize;
                // resume layout/drawing (show results)
                this.ResumeLayout();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// KeyPreview is enabled in the designer code, so the form receives key releases before the
        /// focused child. KeyData carries the key together with its modifier flags.
        /// </summary>
        private void keyUp(object sender, KeyEventArgs e)
        {
            sharedGUIdata.keyPressed(e.KeyData);
        }

    }
}
