/*
 * Builds a collapsible side panel whose header is a WPF control hosted in an ElementHost, with a
 * WinForms contents area below it and an optional bottom grip for resizing. Collapsing or
 * expanding, whether from the header toggle, the hide button or the Collapsed property, runs
 * through ExpandCollapseControl, which either switches visibility at once or animates the contents
 * height with a tween. Dragging the header past the system drag distance starts a drag-drop
 * carrying the panel's child index, and the nearest PanelManagerForm ancestor is asked to drop and
 * end the drag. Dragging the grip does not resize the panel itself; it raises height-change events
 * that a listener must apply. Colors come from the shared ThemeController, at load and on every
 * theme change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Input;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.UI.Common;
using SC = VideoOS.RemoteClient.Application.Application;
using System.Reflection;

using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.Tween;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    public class PanelControlFormBase: UIComponentFormBase
    {
        /// <summary>
        /// NaN point assigned to _mouseDownPoint whenever no header press is being tracked: on
        /// construction, on mouse up and after a drag completes.
        /// </summary>
        private static readonly System.Windows.Point _noMouseDown = new System.Windows.Point(double.NaN, double.NaN);
        private System.Windows.Point _mouseDownPoint = _noMouseDown;
        /// <summary>
        /// Protected so derived panels can place their own controls in it; its Height is the value
        /// both tweens read and write through ContentHeight.
        /// </summary>
        protected System.Windows.Forms.Panel _contentsPanel;
        private Control _resizer;

        private GradientPanel _topInnerPanel;
        private GradientPanel _hideGradientPanel;
        private System.Windows.Forms.Panel _topBorderPanel;
        private System.Windows.Forms.Panel _bottomPanel;
        private System.Windows.Forms.Panel _leftPanel;
        private System.Windows.Forms.Label _captionTextLabel;
        private System.Windows.Forms.Panel _topOuterPanel;
        private System.Windows.Forms.PictureBox _hidePictureBox;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost _elementHostTopPanel;

        private bool _collapsed = false;
        private bool _userSizeable = false;
        private bool _sizing;
        /// <summary>
        /// Zero or less means nothing has been requested yet, and DesiredContentHeight then falls
        /// back to the current height.
        /// </summary>
        private int _desiredContentHeight;

        private TopPanel _topPanel;
        private ThemeController _themeController;
        private static Image _staticButtonHidePlainImage;
        private static Image _staticSizerImage;

        /// <summary>
        /// Animates the contents height between 0 and DesiredContentHeight when the panel collapses
        /// or expands.
        /// </summary>
        private BidirectionalTween _expandCollapseTween;

        /// <summary>
        /// Animates the contents height from its current value to DesiredContentHeight when
        /// SetContentHeight asks for an animated resize.
        /// </summary>
        private BidirectionalTween _resizeTween;

        private bool _unavailable;

        /// <summary>
        /// Loads the hide button image once for all instances; the manifest resource name is the
        /// assembly name followed by the resource's folder path.
        /// </summary>
        static PanelControlFormBase()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            String name = myAssembly.GetName().Name;

            _staticButtonHidePlainImage = Image.FromStream(myAssembly.GetManifestResourceStream(name + ".UI.Panel.Controls.PanelControlBase.resources.Minimize Button.png"));
        }

        private PanelControlFormBase() : this(null)
        {
        }

        public PanelControlFormBase(System.Resources.ResourceManager stringResourceManager)
            : base(stringResourceManager)
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            String name = myAssembly.GetName().Name;

            // Must be loaded before InitializeComponent, because the designer code assigns
            // _staticSizerImage to _resizer.BackgroundImage; each new instance reloads and
            // replaces this shared image.
            _staticSizerImage = Image.FromStream(myAssembly.GetManifestResourceStream(name + ".UI.Panel.Controls.PanelControlBase.resources.sizer.png"));

            _themeController = SC.ControllerManager.ThemeController;
            _themeController.ThemeChangedEvent += _themeController_ThemeChangedEvent;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The header is a WPF TopPanel, so it can only be shown inside the ElementHost that
            // InitializeComponent created.
            _topPanel = new TopPanel();
            _elementHostTopPanel.Child = _topPanel;
            VideoOS.RemoteClient.Application.UI.Common.SCFormWPFKeyboardHandling.Handle(SC.ControllerManager, _elementHostTopPanel);
            // Preview events see the press and movement before the header's own child elements
            // handle them, which lets a drag start from anywhere on the header.
            _topPanel.PreviewMouseMove += _topPanel_PreviewMouseMove;
            _topPanel.PreviewMouseDown += _topPanel_PreviewMouseDown;
            _topPanel.PreviewMouseUp += _topPanel_PreviewMouseUp;

            _hidePictureBox.Image = _staticButtonHidePlainImage;
            _resizer.MouseDown += _resizer_MouseDown;
            _resizer.MouseUp += _resizer_MouseUp;
            _resizer.MouseMove += _resizer_MouseMove;

            _expandCollapseTween = new BidirectionalTween
            {
                StartValueFunc = () => 0,
                EndValueFunc = () => DesiredContentHeight,
                CurrentValueFunc = () => ContentHeight,
                ApplyValueAction = value =>
                {
                    ContentHeight = (int) value;
                    // Keeps the panel scrolled into view on every animation step while it grows or
                    // shrinks.
                    GetPanelManagerForm().BringPanelIntoView(this);
                },
                TweenType = TweenType.Sine | TweenType.EaseOut,
                Duration = TimeSpan.FromMilliseconds(250),
            };
            _expandCollapseTween.TweenCompleted += _expandCollapseTween_TweenCompleted;

            _resizeTween = new BidirectionalTween
            {
                StartValueFunc = () => ContentHeight,
                EndValueFunc = () => DesiredContentHeight,
                CurrentValueFunc = () => ContentHeight,
                ApplyValueAction = value => ContentHeight = (int)value,
                TweenType = TweenType.Sine | TweenType.EaseOut,
                Duration = TimeSpan.FromMilliseconds(200),
            };

            _topPanel.IsOpenToggleCheckedChanged += _topPanel_IsOpenToggleCheckedChanged;

            // Starts expanded and not sizeable; the UserSizeable setter turns AutoSize on for the
            // contents and hides the bottom grip.
            _topPanel.IsCollapsed = false;
            UserSizeable = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            _themeController.AddWinFormControl(this);

            // This forces theme changes to occur before render.
            UpdateTheme();
        }

        private void _topPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Stored in header coordinates so later moves can be measured against it.
            _mouseDownPoint = e.GetPosition(_topPanel);
        }

        private void _topPanel_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed &&
                _mouseDownPoint != _noMouseDown)
            {
                System.Windows.Point mousePosition = e.GetPosition(_topPanel);

                // Compares the squared distance moved with DragTriggerLengthSquare, avoiding a
                // square root; for example a move of 3 by 3 pixels gives 9 + 9 = 18, which starts
                // a drag if the threshold is 16.
                if (((mousePosition.X - _mouseDownPoint.X) * (mousePosition.X - _mouseDownPoint.X)) +
                    ((mousePosition.Y - _mouseDownPoint.Y) * (mousePosition.Y - _mouseDownPoint.Y)) >
                    DragTriggerLengthSquare)
                {
                    // DoDragDrop blocks until the drop finishes and returns the effect the drop
                    // target chose.
                    DragDropEffects dde = DoDragDrop(new PanelDragObject(this), DragDropEffects.Move);
                    PanelManagerForm panelManagerForm = GetPanelManagerForm();
                    if (dde == DragDropEffects.Move && panelManagerForm != null)
                    {
                        panelManagerForm.Drop(this);
                    }
                    panelManagerForm.StopDragDrop();
                    // Clears the stored press so the next drag needs a fresh mouse down.
                    _mouseDownPoint = _noMouseDown;
                }
            }
        }

        /// <summary>
        /// Walks up the Parent chain and returns the nearest PanelManagerForm ancestor, or null if
        /// none is found before the top.
        /// </summary>
        private PanelManagerForm GetPanelManagerForm()
        {
            Control current = Parent;
            PanelManagerForm panelManagerForm = null;
            while (current != null)
            {
                if ((panelManagerForm = current as PanelManagerForm) != null)
                {
                    break;
                }
                current = current.Parent;
            }
            return panelManagerForm;
        }

        private void _topPanel_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            _mouseDownPoint = _noMouseDown;
        }

        private void _topPanel_IsOpenToggleCheckedChanged(object sender, EventArgs e)
        {
            // Goes through the Collapsed setter, so the change is animated; the user events are
            // raised only here and in the hide button handler, not for programmatic changes.
            Collapsed = _topPanel.IsCollapsed;

            if (Collapsed)
            {
                OnCollapsedByUser();
            }
            else
            {
                OnExpandedByUser();
            }
        }

        private void _themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateTheme();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelControlFormBase));
            this._topBorderPanel = new System.Windows.Forms.Panel();
            this._contentsPanel = new System.Windows.Forms.Panel();
            this._leftPanel = new System.Windows.Forms.Panel();
            this._bottomPanel = new System.Windows.Forms.Panel();
            this._resizer = new System.Windows.Forms.Control();
            this._topOuterPanel = new System.Windows.Forms.Panel();
            this._elementHostTopPanel = new System.Windows.Forms.Integration.ElementHost();
            this._topInnerPanel = new VideoOS.RemoteClient.Application.UI.Common.GradientPanel();
            this._hideGradientPanel = new VideoOS.RemoteClient.Application.UI.Common.GradientPanel();
            this._hidePictureBox = new System.Windows.Forms.PictureBox();
            this._captionTextLabel = new System.Windows.Forms.Label();
            this._bottomPanel.SuspendLayout();
            this._topInnerPanel.SuspendLayout();
            this._hideGradientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._hidePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _topBorderPanel
            // 
            this._topBorderPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._topBorderPanel.Height = 1;
            this._topBorderPanel.TabIndex = 1;
            this._topBorderPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._topBorderPanel.Name = "_topBorderPanel";
            // 
            // _contentsPanel
            // 
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            this._contentsPanel.Name = "_contentsPanel";
            this._contentsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._contentsPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._contentsPanel.Padding = new Padding(8, 8, 4, 8);
            this._contentsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._contentsPanel.TabStop = true;
            this._contentsPanel.TabIndex = 2;
            // 
            // _leftPanel
            // 
            resources.ApplyResources(this._leftPanel, "_leftPanel");
            this._leftPanel.Name = "_leftPanel";
            this._leftPanel.TabStop = false;
            this._leftPanel.Width = 1;
            // 
            // _bottomPanel
            // 
            this._bottomPanel.Controls.Add(this._resizer);
            resources.ApplyResources(this._bottomPanel, "_bottomPanel");
            this._bottomPanel.Name = "_bottomPanel";
            this._bottomPanel.Height = 7;
            this._bottomPanel.TabStop = false;
            this._bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            // 
            // _resizer
            // 
            this._resizer.Cursor = System.Windows.Forms.Cursors.SizeNS;
            resources.ApplyResources(this._resizer, "_resizer");
            this._resizer.Name = "_resizer";
            this._resizer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._resizer.BackgroundImage = _staticSizerImage;
            this._resizer.Dock = System.Windows.Forms.DockStyle.Top;
            this._resizer.TabStop = false;
            this._resizer.Height = 6;
            this._resizer.Enabled = true;
            // 
            // _topOuterPanel
            // 
            resources.ApplyResources(this._topOuterPanel, "_topOuterPanel");
            this._topOuterPanel.Name = "_topOuterPanel";
            // 
            // _elementHostTopPanel
            // 
            resources.ApplyResources(this._elementHostTopPanel, "_elementHostTopPanel");
            this._elementHostTopPanel.Name = "_elementHostTopPanel";
            this._elementHostTopPanel.Child = null;
            this._elementHostTopPanel.TabIndex = 0;
            this._elementHostTopPanel.TabStop = true;
            // 
            // _topInnerPanel
            // 
            this._topInnerPanel.BorderBottom = false;
            this._topInnerPanel.BorderLeft = true;
            this._topInnerPanel.BorderRight = true;
            this._topInnerPanel.BorderTop = true;
            this._topInnerPanel.BorderWidth = 1;
            this._topInnerPanel.ColorAngle = 90F;
            this._topInnerPanel.Controls.Add(this._hideGradientPanel);
            this._topInnerPanel.Controls.Add(this._captionTextLabel);
            resources.ApplyResources(this._topInnerPanel, "_topInnerPanel");
            this._topInnerPanel.EnableGradientBackground = true;
            this._topInnerPanel.Name = "_topInnerPanel";
            // 
            // _hideGradientPanel
            // 
            resources.ApplyResources(this._hideGradientPanel, "_hideGradientPanel");
            this._hideGradientPanel.BackColor = System.Drawing.Color.Transparent;
            this._hideGradientPanel.BorderBottom = true;
            this._hideGradientPanel.BorderColor = System.Drawing.Color.Black;
            this._hideGradientPanel.BorderLeft = true;
            this._hideGradientPanel.BorderRight = true;
            this._hideGradientPanel.BorderTop = true;
            this._hideGradientPanel.BorderWidth = 1;
            this._hideGradientPanel.ColorAngle = 90F;
            this._hideGradientPanel.Controls.Add(this._hidePictureBox);
            this._hideGradientPanel.EnableGradientBackground = false;
            this._hideGradientPanel.Name = "_hideGradientPanel";
            // 
            // _hidePictureBox
            // 
            this._hidePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._hidePictureBox, "_hidePictureBox");
            this._hidePictureBox.Name = "_hidePictureBox";
            this._hidePictureBox.TabStop = false;
            this._hidePictureBox.Click += new System.EventHandler(this._hidePictureBox_Click);
            this._hidePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._hidePictureBox_MouseDown);
            this._hidePictureBox.MouseEnter += new System.EventHandler(this._hidePictureBox_MouseEnter);
            this._hidePictureBox.MouseLeave += new System.EventHandler(this._hidePictureBox_MouseLeave);
            this._hidePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._hidePictureBox_MouseUp);
            // 
            // _captionTextLabel
            // 
            this._captionTextLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._captionTextLabel, "_captionTextLabel");
            this._captionTextLabel.ForeColor = System.Drawing.Color.White;
            this._captionTextLabel.Name = "_captionTextLabel";
            // 
            // PanelControlFormBase
            // 
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Controls.Add(this._contentsPanel);
            this.Controls.Add(this._leftPanel);
            this.Controls.Add(this._bottomPanel);
            this.Controls.Add(this._elementHostTopPanel);
            this.Controls.Add(this._topBorderPanel);
            this.Name = "PanelControlFormBase";
            resources.ApplyResources(this, "$this");
            this.AutoSize = true;
            this._bottomPanel.ResumeLayout(false);
            this._topInnerPanel.ResumeLayout(false);
            this._hideGradientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._hidePictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Called from OnLoad and on every theme change; it only sets colors and does not touch
        /// layout.
        /// </summary>
        private void UpdateTheme()
        {
            BackColor = _themeController.BackgroundColor;
            _topBorderPanel.BackColor = _themeController.SeparatorLinesColor;
            _contentsPanel.BackColor = _themeController.BackgroundColor;
            _leftPanel.BackColor = _themeController.GradientStopColor;
            _bottomPanel.BackColor = _themeController.BackgroundColor;
            _resizer.BackColor = _themeController.BackgroundColor;
            _topOuterPanel.BackColor = _themeController.BackgroundColor;
            _topInnerPanel.BorderColor = _themeController.BorderColor;
            _topInnerPanel.Color1 = _themeController.GradientStartColor;
            _topInnerPanel.Color2 = _themeController.GradientStopColor;
            _hideGradientPanel.Color1 = _themeController.GradientStartColor;
            // Both gradient stops use the same color, giving the hide button a flat fill until
            // SetHideButton changes it on hover or press.
            _hideGradientPanel.Color2 = _themeController.GradientStartColor;
        }

        public event EventHandler ExpandedByUserEvent;
        protected virtual void OnExpandedByUser()
        {
            if (ExpandedByUserEvent != null)
            {
                ExpandedByUserEvent(this, new EventArgs());
            }
        }

        public event EventHandler CollapsedByUserEvent;
        public event EventHandler UnavailableChanged;

        protected virtual void OnCollapsedByUser()
        {
            if (CollapsedByUserEvent != null)
            {
                CollapsedByUserEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Carries a resize gesture: the panel's Name, the vertical offset of the cursor from the
        /// grip and whether the mouse has been released.
        /// </summary>
        public class PanelControlFormHeightEventArgs: EventArgs
        {
            protected string _panelControlFormName;
            protected int _panelControlFormHeightChange;
            protected bool _finalEvent;

            public PanelControlFormHeightEventArgs (string panelControlFormName, int panelControlFormHeightChange, bool finalEvent)
            {
                _panelControlFormHeightChange = panelControlFormHeightChange;
                _panelControlFormName = panelControlFormName;
                _finalEvent = finalEvent;
            }
            public virtual int PanelControlFormHeightChange
            {
                get { return _panelControlFormHeightChange; }
                set { _panelControlFormHeightChange = value;}
            }

            public virtual string PanelControlFormName
            {
                get { return _panelControlFormName; }
                set { _panelControlFormName = value;}
            }

            public virtual bool FinalEvent
            {
                get { return _finalEvent; }
                set { _finalEvent = value;}
            }
        }

        /// <summary>
        /// Minimal drag payload that offers a single format, the full type name of
        /// PanelControlFormBase, and stores the panel's index in its parent's Controls collection
        /// rather than the panel itself.
        /// </summary>
        private class PanelDragObject : IDataObject
        {
            private int _index;

            public PanelDragObject(PanelControlFormBase panelControlFormBase)
            {
                // Requires the panel to have a parent; the index is taken when the drag starts.
                _index = panelControlFormBase.Parent.Controls.GetChildIndex(panelControlFormBase);
            }

            public object GetData(Type format)
            {
                if (format == typeof(PanelControlFormBase))
                {
                    // Returns the boxed child index; any other format yields null.
                    return _index;
                }
                return null;
            }

            public object GetData(string format)
            {
                if (format == typeof(PanelControlFormBase).ToString())
                {
                    return GetData(typeof(PanelControlFormBase));
                }
                return null;
            }

            public object GetData(string format, bool autoConvert)
            {
                // The autoConvert flag is ignored, here and in the other overloads that take it.
                return GetData(format);
            }

            public bool GetDataPresent(Type format)
            {
                return format == typeof(PanelControlFormBase);
            }

            public bool GetDataPresent(string format)
            {
                return format == typeof(PanelControlFormBase).ToString();
            }

            public bool GetDataPresent(string format, bool autoConvert)
            {
                return GetDataPresent(format);
            }

            public string[] GetFormats()
            {
                return new string[] { typeof(PanelControlFormBase).ToString() };
            }

            public string[] GetFormats(bool autoConvert)
            {
                return GetFormats();
            }

            public void SetData(object data)
            {
                // Format arguments are ignored by every SetData overload; only a
                // PanelControlFormBase argument changes the stored index, and any other data is
                // dropped.
                PanelControlFormBase panelControlFormBase = data as PanelControlFormBase;
                if (panelControlFormBase != null)
                {
                    _index = panelControlFormBase.Parent.Controls.GetChildIndex(panelControlFormBase);
                }
            }

            public void SetData(Type format, object data)
            {
                SetData(data);
            }

            public void SetData(string format, object data)
            {
                SetData(data);
            }

            public void SetData(string format, bool autoConvert, object data)
            {
                SetData(data);
            }
        }

        public event EventHandler<PanelControlFormHeightEventArgs> PanelControlFormHeightChangedEvent;
        
        protected virtual void OnPanelControlFormHeightChangedEvent(PanelControlFormHeightEventArgs e)
        {
            if (PanelControlFormHeightChangedEvent != null)
            {
                PanelControlFormHeightChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Static and fixed at width 302 with zero height, independent of the panel's contents.
        /// </summary>
        public static Size PreferredSize
        {
            get
            {
                return new Size(302, 0);
            }
        }

        [Localizable(true)]
        [Browsable(true)]
        public string Caption
        {
            get { return _topPanel.Title; }
            set { _topPanel.Title = value; }
        }

        public void SetIconSourceKey(string resourceKey)
        {
            // A WPF resource reference, so the icon is looked up by key and follows later changes
            // to that resource.
            _topPanel.SetResourceReference(TopPanel.ImageSourceProperty, resourceKey);
        }

        /// <summary>
        /// Does nothing unless UserSizeable is true. The value is always remembered as the desired
        /// height; while collapsed it is applied straight to the hidden contents, so the next
        /// expand grows to it. Otherwise it is either set at once or animated from the current
        /// height by _resizeTween.
        /// </summary>
        public void SetContentHeight(int value, bool animate)
        {
            if (UserSizeable == true)
            {
                DesiredContentHeight = value;
                if (_collapsed == true)
                {
                    ContentHeight = value;
                    return;
                }
                if (animate == true)
                {
                    _resizeTween.StartForward();
                    return;
                }
                ContentHeight = value;
            }
        }

        [Browsable(true)]
        public bool Collapsed
        {
            get
            {
                return _collapsed;
            }
            set
            {
                SetCollapsed(value, true);
            }
        }

        public void SetCollapsed(bool value, bool animate)
        {
            // Returning on an unchanged value keeps a running animation from being restarted.
            if (_collapsed == value)
            {
                return;
            }

            _collapsed = value;
            // Keeps the header toggle in step with programmatic changes.
            _topPanel.IsCollapsed = _collapsed;
            ExpandCollapseControl(animate);
        }

        protected int CollapsedHeight
        {
            get
            {
                return _elementHostTopPanel.Height;
            }
        }

        private int ContentHeight
        {
            get
            {
                return _contentsPanel.Height;
            }

            set
            {
                _contentsPanel.Height = value;
            }
        }

        /// <summary>
        /// Example: before any SetContentHeight call, with contents 120 high, this returns 120;
        /// after SetContentHeight(200, ...) it returns 200 whatever the current height is.
        /// </summary>
        private int DesiredContentHeight
        {
            get
            {
                if (_desiredContentHeight > 0)
                {
                    return _desiredContentHeight;
                }
                return ContentHeight;
            }

            set
            {
                _desiredContentHeight = value;
            }
        }

        /// <summary>
        /// Product of the system's minimum horizontal and vertical drag distances, used as a
        /// squared length; if both were 4 the threshold would be 16.
        /// </summary>
        private static double DragTriggerLengthSquare
        {
            get
            {
                return System.Windows.SystemParameters.MinimumHorizontalDragDistance *
                       System.Windows.SystemParameters.MinimumVerticalDragDistance;
            }
        }

        [Browsable(true)]
        public bool HideExpandCollapseButton
        {
            get
            {
                return !_hideGradientPanel.Visible;
            }
            set
            {
                _hideGradientPanel.Visible = !value;
            }
        }

        /// <summary>
        /// Full height of the control, header, borders and grip included, not only the contents.
        /// </summary>
        [Browsable(true)]
        public new int CurrentHeight
        {
            get
            {
                return Size.Height;
            }
        }

        [Browsable(true)]
        public int HeaderHeight
        {
            get
            {
                return _topOuterPanel.Height;
            }
        }

        public bool Unavailable
        {
            get
            {
                return _unavailable;
            }
            set
            {
                // UnavailableChanged fires only when the value actually changes.
                if (_unavailable != value)
                {
                    _unavailable = value;
                    OnUnavailableChanged();
                }
            }
        }

        [Browsable(true)]
        public bool UserSizeable
        {
            get
            {
                return _userSizeable;
            }
            set
            {
                _userSizeable = value;
                // AutoSize must be off for a sizeable panel, or the contents would shrink back to
                // fit their children instead of keeping the height set here.
                _contentsPanel.AutoSize = !value;
                // The grip is shown only when the panel is sizeable and expanded.
                SetResizerVisibility(_userSizeable && !_collapsed);
            }
        }

        private void SetResizerVisibility(bool value)
        {
            if (value == true)
            {
                _bottomPanel.Visible = true;
            }
            else
            {
                _bottomPanel.Visible = false;
            }
        }

        #region Hide mouse events
        private void _hidePictureBox_Click(object sender, EventArgs e)
        {
            // Flips the field directly, then animates and raises the matching user event.
            _collapsed = !_collapsed;
            ExpandCollapseControl(true);

            if (_collapsed)
            {
                OnCollapsedByUser();
            }
            else
            {
                OnExpandedByUser();
            }
        }

        private void _hidePictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            SetHideButton(MouseButtonState.Down);
        }

        private void _hidePictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            SetHideButton(MouseButtonState.Up);
        }

        private void _hidePictureBox_MouseEnter(object sender, EventArgs e)
        {
            SetHideButton(MouseButtonState.Enter);
        }

        private void _hidePictureBox_MouseLeave(object sender, EventArgs e)
        {
            SetHideButton(MouseButtonState.Leave);
        }
        #endregion

        #region Sizer events

        private void _resizer_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_sizing == true)
            {
                // Both points go through the same PointToScreen call, so the difference is
                // e.Location.Y minus _resizer.Location.Y; the grip is docked at the top of the
                // bottom panel, so a cursor 10 pixels below the grip's top gives 10 and one above
                // it gives a negative value.
                Point currentLocation = PointToScreen(e.Location);
                Point resizerLocation = PointToScreen(_resizer.Location);
                int difference = currentLocation.Y - resizerLocation.Y;
                PanelControlFormHeightEventArgs args = new PanelControlFormHeightEventArgs(Name, difference, false);
                // Reported while sizing is in progress, with FinalEvent false; the listener
                // decides how to apply the change.
                OnPanelControlFormHeightChangedEvent(args);
            }
        }

        private void _resizer_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clears sizing before reporting, so no move event is sent after the final one.
            _sizing = false;
            Point currentLocation = PointToScreen(e.Location);
            Point resizerLocation = PointToScreen(_resizer.Location);
            int difference = currentLocation.Y - resizerLocation.Y;
            PanelControlFormHeightEventArgs args = new PanelControlFormHeightEventArgs(Name, difference, true);
            OnPanelControlFormHeightChangedEvent(args);
        }

        private void _resizer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            _sizing = true;
            // A zero change at mouse down lets a listener note the starting height before any
            // movement.
            PanelControlFormHeightEventArgs args = new PanelControlFormHeightEventArgs(Name, 0, false);
            OnPanelControlFormHeightChangedEvent(args);
        }


        #endregion

        private void _expandCollapseTween_TweenCompleted(object sender, EventArgs e)
        {
            // Contents are hidden only after the shrink animation ends, so the collapse can be
            // seen.
            if (Collapsed)
            {
                _contentsPanel.Visible = false;
            }
            else
            {
                // The grip reappears only once the expand has finished, and only for sizeable
                // panels.
                SetResizerVisibility(_userSizeable);
                GetPanelManagerForm().BringPanelIntoView(this);
            }
        }

        protected virtual void OnUnavailableChanged()
        {
            var handler = UnavailableChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Without the effect, contents and grip visibility are switched at once. An animated
        /// collapse hides the grip at the start and leaves hiding the contents to the tween's
        /// completion handler. An animated expand makes the contents visible first so they can be
        /// seen growing from their current height.
        /// </summary>
        protected virtual void ExpandCollapseControl(bool effect)
        {
            if (effect == false)
            {
                if (_collapsed)
                {
                    _contentsPanel.Visible = false;
                }
                else
                {
                    _contentsPanel.Visible = true;
                }
                SetResizerVisibility(_userSizeable && !_collapsed);
            }
            else if (_collapsed)
            {
                _expandCollapseTween.StartBackward();
                SetResizerVisibility(false);
            }
            else
            {
                _contentsPanel.Visible = true;
                _expandCollapseTween.StartForward();
            }
        }

        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        /// <summary>
        /// Nested here, this enum hides System.Windows.Input.MouseButtonState inside the class, so
        /// the WPF type must be written with its full name.
        /// </summary>
        protected enum MouseButtonState
        {
            Enter,
            Down,
            Up,
            Leave
        }

        /// <summary>
        /// Sets the hide button's border and gradient for each mouse state; Up uses the Enter
        /// colors because the pointer is still over the button, and Leave turns the gradient off,
        /// leaving the panel's transparent background.
        /// </summary>
        protected void SetHideButton(MouseButtonState state)
        {
            switch (state)
            {
                case MouseButtonState.Down:
                    _hideGradientPanel.BorderColor = Color.FromArgb(56, 67, 122);
                    _hideGradientPanel.Color1 = Color.FromArgb(80, 106, 170);
                    _hideGradientPanel.Color2 = Color.FromArgb(47, 71, 136);
                    _hideGradientPanel.EnableGradientBackground = true;
                    break;

                case MouseButtonState.Up:
                case MouseButtonState.Enter:
                    _hideGradientPanel.BorderColor = Color.FromArgb(103, 151, 219);
                    _hideGradientPanel.Color1 = Color.FromArgb(162, 186, 219);
                    _hideGradientPanel.Color2 = Color.FromArgb(118, 140, 173);
                    _hideGradientPanel.EnableGradientBackground = true;
                    break;

                case MouseButtonState.Leave:
                    _hideGradientPanel.EnableGradientBackground = false;
                    break;

            }
        }
    }
}
