/*
 * Hosts one piece of content in a Windows Forms control and lays WPF-hosted extras over it: a
 * slide-up toolbar panel, an expander button for the collapsed toolbar, an error overlay, a
 * shortcut tooltip and an optional include checkbox. MouseEnterLeaveHandling polls the cursor and
 * sets MouseOver, which raises MouseOverContentChanged and calls AnimateToolBar; that method sizes
 * _panel1 from the Tweener's start or end value, depending on collapse state and several enable
 * flags. The slide-up panel, its host and the tween are built on first Tweener access, so
 * SetContentToolbarViewModel must be called before then, and controls added earlier are queued
 * until that moment. An optional timer hides the toolbar after the mouse leaves the slide-up
 * panel, and Close detaches handlers and disposes the hosts it holds.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Content.ContentHolder;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.UI.Common.WPF.Tween;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.RemoteClient.UI.Common.WPF.Utils.DragDrop;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using Cursor = System.Windows.Input.Cursor;
using Panel = System.Windows.Forms.Panel;
using PictureBox = System.Windows.Forms.PictureBox;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// Base class for showing content in a content holder.
    /// </summary>
    public class ContentHolderFormBase : UIComponentFormBase, IContentHolderControlBase
    {
        /// <summary>
        /// Starts true; ShowToolBar changes it, and AnimateToolBar shows the toolbar only while it
        /// is true.
        /// </summary>
        private bool _showToolBar = true;
        /// <summary>
        /// Created with the field and placed in _expanderHost by the constructor; its
        /// ExpandRequested event un-collapses the toolbar through the view model's content holder.
        /// </summary>
        private VideoOS.RemoteClient.Application.UI.ContentHolderToolbar.ToolbarExpanderControl _toolbarExpanderControl = new VideoOS.RemoteClient.Application.UI.ContentHolderToolbar.ToolbarExpanderControl();
        private ContentHolderToolbarView _contentHolderToolbarView;
        /// <summary>
        /// Stays null when the configured auto-hide interval is not positive, so every use checks
        /// for null first.
        /// </summary>
        private Timer _hideToolbarTimer;


        /// <summary>
        /// Constructor for ContentHolderFormBase class.
        /// </summary>
        public ContentHolderFormBase() : this(null)
        {
        }

        /// <summary>
        /// Constructor for ContentHolderFormBase class.
        /// </summary>
        /// <param name="stringResourceManager"></param>
        public ContentHolderFormBase(ResourceManager stringResourceManager) : this(stringResourceManager, false)
        {
        }

        /// <summary>
        /// Last mouse-over state; the MouseOver setter compares against it so the event and the
        /// animation run only on real changes.
        /// </summary>
        private bool _mouseOver = false;
        /// <summary>
        /// Null until the Tweener getter first builds it; Close uses the null check to know whether
        /// the tween handler was ever attached.
        /// </summary>
        private BidirectionalTween _tweener = null;
        private ContentHolderToolbarViewModel _contentHolderToolbarViewModel;
        private ElementHost _slideUpPanelHost;
        /// <summary>
        /// Null until InitializeSlideUpPanel runs; while null, AddSlideUpControl and
        /// RemoveSlideUpControl work on _pendingSlideUpPanelControls instead.
        /// </summary>
        private SlideUpPanel _slideUpPanelDelayed;
        /// <summary>
        /// Queue of slide-up controls added before the panel existed; InitializeSlideUpPanel moves
        /// them into the panel in insertion order and then clears it.
        /// </summary>
        private List<System.Windows.FrameworkElement> _pendingSlideUpPanelControls = new List<System.Windows.FrameworkElement>();

        /// <summary>
        /// Constructor for ContentHolderFormBase class.
        /// </summary>
        public ContentHolderFormBase(ResourceManager stringResourceManager, bool usingContentPanel) : base(stringResourceManager)
        {
            InitializeComponent();

            // In right-to-left layouts the expander is moved to the bottom-right corner of its
            // parent and anchored there, before the scaling below is applied to that position.
            if (RtlUtility.SelectedFlowDirection == System.Windows.FlowDirection.RightToLeft)
            {
                _expanderHost.Location = new System.Drawing.Point(_expanderHost.Parent.Width - _expanderHost.Width, _expanderHost.Parent.Height - _expanderHost.Height);
                _expanderHost.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            }

            // Auto-hide is enabled only for a positive interval; zero or a negative value leaves
            // _hideToolbarTimer null.
            if (VideoOS.Shared.ClientApplicationConfiguration.ContentToolbarAutoHideInterval > 0)
            {
                _hideToolbarTimer = new Timer
                {
                    Interval = VideoOS.Shared.ClientApplicationConfiguration.ContentToolbarAutoHideInterval
                };
                // Setting MouseOver to false first lets the setter raise the event and lower the
                // toolbar (unless the mouse is captured or it is already false); the timer is then
                // stopped so each start fires at most once, and the expander is hidden in either
                // case.
                _hideToolbarTimer.Tick += (s, e) =>
                {
                    MouseOver = false;
                    _hideToolbarTimer.Stop();
                    _expanderHost.Visible = false;

                };
            }

            // The toolbar panel starts at zero height and hidden; the Load handler later makes it
            // visible only if ToolBarEnabled.
            _panel1.Height = 0;
            _toolbarExpanderControl.ExpandRequested += ToolbarExpanderControl_OnExpandRequested;
            // Scaling runs after the optional right-to-left move, so the scaled location is based
            // on the final unscaled position.
            System.Drawing.Rectangle scaledSize = WindowExtensions.FormsControlScaledLocationAndSize(_expanderHost);
            _expanderHost.Size = scaledSize.Size;
            _expanderHost.Location = scaledSize.Location;
            _expanderHost.Child = _toolbarExpanderControl;
            typePictureBox.Tag = "DoNotThemeMe";
            // The icon is offset from the selection border; with a border thickness of 2 it would
            // sit at (5, 4).
            typePictureBox.Location = new System.Drawing.Point(Constants.SelectionBorderThickness + 3, Constants.SelectionBorderThickness + 2);
            typePictureBox.BackColor = Application.ControllerManager.ThemeController.ContentHolderHeaderColor;
            ThemeTooltip();
            _panel1.Visible = false;
            _expanderHost.Visible = false;
            // The content panel stays visible only for derived classes that pass usingContentPanel
            // as true.
            if (!usingContentPanel)
            {
                _contentPanel.Visible = false;
            }

            // The error overlay is created once here; its visibility afterwards follows its
            // IsErrorMessageShownChanged event.
            ViewItemErrorMessageUserControl viewItemErrorMessageUserControl = new ViewItemErrorMessageUserControl();
            viewItemErrorMessageUserControl.IsErrorMessageShownChanged += viewItemErrorMessageUserControl_IsErrorMessageShownChanged;
            _errorMessageElementHost.Child = viewItemErrorMessageUserControl;
        }

        /// <summary>
        /// Brings the overlay host to the front before showing it so it covers the other child
        /// controls, and hides it again when the control reports that no message is shown.
        /// </summary>
        private void viewItemErrorMessageUserControl_IsErrorMessageShownChanged(object sender, EventArgs e)
        {
            bool s = (sender as ViewItemErrorMessageUserControl).IsErrorMessageShown;
            _errorMessageElementHost.BringToFront();
            _errorMessageElementHost.Visible = s;
        }

        /// <summary>
        /// Called only from the Tweener getter on first access. The toolbar view takes
        /// _contentHolderToolbarViewModel as it is at that moment and is added first, followed by
        /// the queued controls in the order they were added; clearing the queue makes later
        /// AddSlideUpControl calls go straight to the panel.
        /// </summary>
        private void InitializeSlideUpPanel()
        {
            _contentHolderToolbarView = new ContentHolderToolbarView();
            _contentHolderToolbarView.MoreMenuClosed += contentToolbarView_MoreMenuClosed;
            _contentHolderToolbarView.Model = _contentHolderToolbarViewModel;
            _slideUpPanelDelayed = new SlideUpPanel();
            _slideUpPanelDelayed.AddControl(_contentHolderToolbarView, false);
            foreach (System.Windows.FrameworkElement frameworkElement in _pendingSlideUpPanelControls)
            {
                _slideUpPanelDelayed.AddControl(frameworkElement, false);
            }
            _pendingSlideUpPanelControls.Clear();
        }

        /// <summary>
        /// Re-runs AnimateToolBar so the toolbar height and expander visibility match the current
        /// mouse and flag state once the menu is gone.
        /// </summary>
        private void contentToolbarView_MoreMenuClosed(object sender, EventArgs e)
        {
            AnimateToolBar();
        }

        /// <summary>
        /// Stores the model read by AnimateToolBar, which shows nothing while it is null. The
        /// toolbar view only receives the model present when the slide-up panel is first built.
        /// </summary>
        public void SetContentToolbarViewModel(ContentHolderToolbarViewModel model)
        {
            _contentHolderToolbarViewModel = model;
        }

        /// <summary>
        /// Polls the cursor instead of relying on enter and leave events: the screen position is
        /// converted to client coordinates and tested against the half-open range 0..Width by
        /// 0..Height. With Width 200, X = 199 counts as inside and X = 200 as outside. A disposed
        /// or Hidden holder always reports false.
        /// </summary>
        public void MouseEnterLeaveHandling()
        {
            bool isMouseInContentHolder = false;
            if (!IsDisposed)
            {
                System.Drawing.Point cursorPosition = System.Windows.Forms.Cursor.Position;
                cursorPosition = this.PointToClient(cursorPosition);  // convert to relative coordinates
                if (!Hidden && cursorPosition.X >= 0 && cursorPosition.Y >= 0 && cursorPosition.X < Width && cursorPosition.Y < Height)
                {
                    isMouseInContentHolder = true;
                }
            }
            MouseOver = isMouseInContentHolder;  // these are set from page holder (or flow layout panel or ...)
        }

        /// <summary>
        /// Update MouseOver value and perform associated methods. This is called from MouseEnterLeaveHandling with actual value or from ContentHolder with forced value.
        /// </summary>
        public bool MouseOver
        {
            get
            {
                return _mouseOver;
            }

            set
            {
                // While any WPF element holds mouse capture, the state is frozen; an unchanged
                // value also returns early, so the event fires only on transitions.
                if (System.Windows.Input.Mouse.Captured != null || _mouseOver == value)
                // Keep current state while the mouse is captured
                {
                    return;
                }
                else
                {
                    _mouseOver = value;
                    OnMouseOverContentChanged(_mouseOver);
                    // EndValue is refreshed from the panel's current ActualHeight on every change,
                    // because the toolbar's height can differ from when the tween was built;
                    // reading Tweener here also builds the panel on first use.
                    Tweener.EndValue = _slideUpPanelDelayed.ActualHeight;
                    AnimateToolBar();
                }
            }
        }

        /// <summary>
        /// Fires when the mouse is enetering or leaving content holder
        /// </summary>
        public event EventHandler<VideoOS.UI.Common.WPF.Utils.EventArgs<bool>> MouseOverContentChanged;

        /// <summary>
        /// Triggered when the content holder mouse over status changes
        /// </summary>
        /// <param name="isMouseOver"></param>
        protected virtual void OnMouseOverContentChanged(bool isMouseOver)
        {
            if (MouseOverContentChanged != null)
            {
                MouseOverContentChanged(this, new VideoOS.UI.Common.WPF.Utils.EventArgs<bool>(isMouseOver));
            }
        }
        /// <summary>
        /// Lazily builds the slide-up panel, its ElementHost inside _panel1, and a 300 ms linear
        /// tween from 0 to the panel's height, then hooks size and mouse events. The tween uses the
        /// dispatcher of the thread making the first access.
        /// </summary>
        private BidirectionalTween Tweener
        {
            get
            {
                if (_tweener == null)
                {
                    InitializeSlideUpPanel();

                    _slideUpPanelHost = new ElementHost();
                    _slideUpPanelHost.BackColor = System.Drawing.Color.Transparent;
                    _slideUpPanelHost.Dock = DockStyle.Fill;
                    _slideUpPanelHost.Child = _slideUpPanelDelayed;
                    // The host fills _panel1, so the panel's height decides how much of the
                    // slide-up panel is visible.
                    _panel1.Controls.Add(_slideUpPanelHost);

                    _tweener = new BidirectionalTween(System.Windows.Threading.Dispatcher.CurrentDispatcher,
                        0, _slideUpPanelDelayed.ActualHeight, TimeSpan.FromMilliseconds(300), 60, TweenType.Linear);
                    _tweener.TweenUpdated += _tween_TweenUpdated;
                    _slideUpPanelDelayed.SizeChanged += _slideUpPanel_SizeChanged;
                    _slideUpPanelDelayed.MouseEnter += _slideUpPanelDelayed_MouseEnter;
                    _slideUpPanelDelayed.MouseLeave += _slideUpPanelDelayed_MouseLeave;
                }
                return _tweener;
            }
        }

        /// <summary>
        /// Leaving the slide-up panel starts the auto-hide countdown when a timer exists.
        /// </summary>
        private void _slideUpPanelDelayed_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_hideToolbarTimer != null)
            {
                _hideToolbarTimer.Start();
            }
        }

        /// <summary>
        /// Entering the slide-up panel stops the countdown, so the toolbar stays up while it is
        /// hovered.
        /// </summary>
        private void _slideUpPanelDelayed_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_hideToolbarTimer != null)
            {
                _hideToolbarTimer.Stop();
            }
        }

        /// <summary>
        /// Sets _panel1 height and expander visibility directly from the tween's start and end
        /// values. The toolbar shows only when both enable flags are on, a view model is set, the
        /// mouse is over the holder, ShowToolBar is true and neither Ctrl key is held; any other
        /// case hides the expander and drops the panel to the start height.
        /// </summary>
        private void AnimateToolBar()
        {
            if (ToolBarEnabledByContentGrid && ToolBarEnabled && _contentHolderToolbarViewModel != null
                && MouseOver && _showToolBar
                && !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Collapsed: the panel goes to the start height (built as 0) and only the expander
                // button shows.
                if (_isToolbarCollapsed)
                {
                    _panel1.Height = (int)Tweener.StartValue;
                    _expanderHost.Visible = true;
                }
                else
                {
                    _contentHolderToolbarView.UpdateMoreMenuState();
                    // Bringing the panel to the front is needed for it to receive mouse events
                    // over the content.
                    _panel1.BringToFront();  // Required to get mouse events
                    _panel1.Height = (int)Tweener.EndValue;
                    // The end height set just above is replaced by the value
                    // FormsControlScaledHeight gives for the panel.
                    _panel1.Height = _panel1.FormsControlScaledHeight();
                    _expanderHost.Visible = false;
                }
                // Stop followed by Start restarts the countdown from the full interval each time
                // the toolbar is shown.
                if (_hideToolbarTimer != null)
                {
                    _hideToolbarTimer.Stop();
                    _hideToolbarTimer.Start();
                }
            }
            else
            {
                _expanderHost.Visible = false;
                _panel1.Height = (int)Tweener.StartValue;
            }
        }

        /// <summary>
        /// Keeps the expander and panel height in step when the slide-up panel is resized while the
        /// toolbar is up. The new height is applied as-is, without the scaling AnimateToolBar uses.
        /// </summary>
        private void _slideUpPanel_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (ToolBarEnabled && _contentHolderToolbarViewModel != null
                && MouseOver && _showToolBar)
            {
                _expanderHost.Visible = _isToolbarCollapsed;
                if (!_isToolbarCollapsed)
                {
                    _panel1.Height = (int)e.NewSize.Height;  // External (not scaled)
                }
            }

        }


        /// <summary>
        /// Applies each interpolated tween value to the panel height.
        /// </summary>
        private void _tween_TweenUpdated(object sender, SingleTweenEventArgs e)
        {
            _panel1.Height = (int)e.NewValue;
        }


        /// <summary>
        /// Builds the include checkbox host only once; the null check on _viewItemCheckBox makes
        /// repeated calls return early.
        /// </summary>
        private void EnsureIncludeCheckBoxInitialized()
        {
            if (IsIncludeCheckBoxInitialized())
            {
                return;
            }

            int checkBoxLeftOffset = -49;
            _checkBoxHost = new ElementHost();
            _checkBoxHost.Parent = this;
            _checkBoxHost.Name = "_checkBoxHost";
            _checkBoxHost.Size = new System.Drawing.Size(34, 34);
            // The negative offset is scaled and measured from the right edge; at a scale of 1.5 it
            // becomes roughly -73, placing the host that far left of the right edge.
            checkBoxLeftOffset = _checkBoxHost.FormsControlScaleValue(checkBoxLeftOffset);
            _checkBoxHost.Location = new System.Drawing.Point(this.Width + checkBoxLeftOffset, 15);
            // Anchoring top-right keeps the checkbox at the same distance from the right edge when
            // the holder is resized.
            _checkBoxHost.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            _checkBoxHost.RightToLeft = RightToLeft.No; // Checkbox should always be leftmost
            System.Drawing.Rectangle scaledSize = WindowExtensions.FormsControlScaledLocationAndSize(_checkBoxHost);
            _checkBoxHost.Size = scaledSize.Size;
            // Only Top is taken from the scaled location; the horizontal position stays the one
            // computed from the right edge.
            _checkBoxHost.Top = scaledSize.Location.Y;
            // Theming runs now that _checkBoxHost exists; before this, ThemeCheckBox does nothing.
            ThemeCheckBox();

            _viewItemCheckBox = new ViewItemCheckBox();
            _viewItemCheckBox.checkBox.Click += checkBox_Click;
            // The checkbox starts with any Included value that was set before it existed.
            _viewItemCheckBox.checkBox.IsChecked = _viewItemCheckBoxCheckedState;
            _checkBoxHost.Child = _viewItemCheckBox;
            this.Controls.Add(_checkBoxHost);
            _checkBoxHost.BringToFront();
        }

        /// <summary>
        /// Initialization is judged by _viewItemCheckBox alone; Close sets it to null, so the
        /// checkbox reads as uninitialized after Close.
        /// </summary>
        private bool IsIncludeCheckBoxInitialized()
        {
            return _viewItemCheckBox != null;
        }


        #region Windows Forms Designer generated code

        /// <summary>
        /// In Windows Forms the first control added is topmost, so _expanderHost ends up above the
        /// tooltip, icon, toolbar panel, content, error overlay and right add-in panel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentHolderFormBase));
            this._panel1 = new System.Windows.Forms.Panel();
            this.typePictureBox = new System.Windows.Forms.PictureBox();
            this.toolTipPanel = new System.Windows.Forms.Panel();
            this.tooltipText = new System.Windows.Forms.Label();
            this._contentPanel = new System.Windows.Forms.Panel();
            this._errorMessageElementHost = new System.Windows.Forms.Integration.ElementHost();
            this._rightAddInPanel = new System.Windows.Forms.Panel();
            this._expanderHost = new System.Windows.Forms.Integration.ElementHost();
            ((System.ComponentModel.ISupportInitialize)(this.typePictureBox)).BeginInit();
            this.toolTipPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panel1
            // 
            this._panel1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._panel1, "_panel1");
            this._panel1.Name = "_panel1";
            // 
            // typePictureBox
            // 
            resources.ApplyResources(this.typePictureBox, "typePictureBox");
            this.typePictureBox.Name = "typePictureBox";
            this.typePictureBox.TabStop = false;
            // 
            // toolTipPanel
            // 
            resources.ApplyResources(this.toolTipPanel, "toolTipPanel");
            this.toolTipPanel.Controls.Add(this.tooltipText);
            this.toolTipPanel.Name = "toolTipPanel";
            this.toolTipPanel.Tag = "DoNotThemeMe";
            this.toolTipPanel.Click += new System.EventHandler(this.toolTipPanel_Click);
            // 
            // tooltipText
            // 
            resources.ApplyResources(this.tooltipText, "tooltipText");
            this.tooltipText.Name = "tooltipText";
            this.tooltipText.Click += new System.EventHandler(this.tooltipText_Click);
            // 
            // _contentPanel
            // 
            resources.ApplyResources(this._contentPanel, "_contentPanel");
            this._contentPanel.Name = "_contentPanel";
            // 
            // ErrorMessageElementHost
            // 
            resources.ApplyResources(this._errorMessageElementHost, "ErrorMessageElementHost");
            this._errorMessageElementHost.Name = "ErrorMessageElementHost";
            this._errorMessageElementHost.Child = null;
            // 
            // _rightAddInPanel
            // 
            resources.ApplyResources(this._rightAddInPanel, "_rightAddInPanel");
            this._rightAddInPanel.Name = "_rightAddInPanel";
            // 
            // _expanderHost
            // 
            resources.ApplyResources(this._expanderHost, "_expanderHost");
            this._expanderHost.Name = "_expanderHost";
            this._expanderHost.Child = null;
            // 
            // ContentHolderFormBase
            // 
            this.Controls.Add(this._expanderHost);
            this.Controls.Add(this.toolTipPanel);
            this.Controls.Add(this.typePictureBox);
            this.Controls.Add(this._panel1);
            this.Controls.Add(this._contentPanel);
            this.Controls.Add(this._errorMessageElementHost);
            this.Controls.Add(this._rightAddInPanel);
            this.Name = "ContentHolderFormBase";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ContentHolderFormBase_Load);
            ((System.ComponentModel.ISupportInitialize)(this.typePictureBox)).EndInit();
            this.toolTipPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Panel _panel1;
        private PictureBox typePictureBox;
        private Panel toolTipPanel;
        /// <summary>
        /// True when the toolbar is reduced to the expander button; changed through
        /// IsToolbarCollapsed.
        /// </summary>
        private bool _isToolbarCollapsed = false;
        private ElementHost _toolTipHost;
        /// <summary>
        /// Raised through FireIncludeViewItemToggledEvent each time the include checkbox is
        /// clicked.
        /// </summary>
        public event EventHandler IncludeViewItemToggledEvent;
        /// <summary>
        /// Dictates the preferred size of Content Holder.
        /// </summary>
        public static System.Drawing.Size PreferredSize
        {
            get
            {
                return new System.Drawing.Size(0, 0);
            }
        }

        protected Panel _contentPanel;
        private Panel _rightAddInPanel;
        private Label tooltipText;
        private ElementHost _errorMessageElementHost;
        protected ElementHost _expanderHost;
        /// <summary>
        /// Created lazily by EnsureIncludeCheckBoxInitialized; null until the checkbox is first
        /// made visible or enabled.
        /// </summary>
        private ElementHost _checkBoxHost;
        private ViewItemCheckBox _viewItemCheckBox;
        /// <summary>
        /// Holds the Included value while no checkbox exists; it is copied into the checkbox when
        /// that is created.
        /// </summary>
        private bool _viewItemCheckBoxCheckedState = false;


        /// <summary>
        /// Returns true if derived display control want to draw its own dragging cursors.
        /// </summary>
        public virtual bool UseDefaultDraggingCursors
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicating whether or not content should be painted behind a "Grid Spacer"
        /// The Grid spacer is the outside border of the images used in all multi-images view layouts
        /// The reason not to do that would be for content that is a GUI element itself and that
        /// does not appreciate being painted behind / inside the grid spacer.
        /// </summary>
        public virtual bool UseGridSpacer
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Switch to set if the include checkbox is visible or not, top right.
        /// </summary>
        public bool IsIncludeCheckBoxVisible
        {
            // True creates the checkbox if needed and shows it. False on a checkbox that was never
            // created returns without touching Included; false on an existing one hides it and
            // clears Included.
            set
            {   
                if (value)
                {
                    EnsureIncludeCheckBoxInitialized();
                }
                else if (!IsIncludeCheckBoxInitialized())
                {
                    return;
                }
                _checkBoxHost.Visible = value;
                if (!value)
                {
                    this.Included = false;
                }
            }
        }

        /// <summary>
        /// Enable/Disable the Include checkbox.
        /// This will also ensure the checkbox is visible
        /// </summary>
        public bool IsIncludeCheckBoxEnabled
        {
            get
            {
                // Before the checkbox exists it reports enabled, matching a newly created
                // checkbox.
                if (!IsIncludeCheckBoxInitialized())
                {
                    return true;
                }
                return _viewItemCheckBox.IsEnabled;
            }
            set
            {
                // Setting enabled forces the checkbox to exist and be visible, so
                // _viewItemCheckBox is non-null on the next line.
                IsIncludeCheckBoxVisible = true;
                _viewItemCheckBox.IsEnabled = value;
            }
        }
        /// <summary>
        /// Get/Set the state of the Include Checkbox (will not auto show the checkbox)
        /// </summary>
        public bool Included
        {
            get
            {
                // Before the checkbox exists the stored value is returned; afterwards the
                // checkbox's own state is the source.
                if (!IsIncludeCheckBoxInitialized())
                {
                    return _viewItemCheckBoxCheckedState;
                }
                return _viewItemCheckBox.checkBox.IsChecked.Value;
            }
            set
            {
                // The stored value is always updated so it survives until the checkbox is created.
                _viewItemCheckBoxCheckedState = value;
                if (IsIncludeCheckBoxInitialized())
                {
                    _viewItemCheckBox.checkBox.IsChecked = value;
                }
            }
        }
        /// <summary>
        /// Determines if to show view item behind all other view items (hidden by default for shortcut display)
        /// </summary>
        public bool Hidden
        {
            // Read by MouseEnterLeaveHandling: a hidden holder never counts as under the mouse.
            get;
            set;
        }
       

        /// <summary>
        /// Flag to indicate whether or not the toolbar is enabled for this content.
        ///</summary>
        public virtual bool ToolBarEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Flag to indicate whether or not the toolbar is enabled by the Content Grid.
        /// Content Grid may override if grid layout appear in Matrix, for instance.
        /// </summary>
        public bool ToolBarEnabledByContentGrid
        {
            // Defaults to false, so AnimateToolBar shows no toolbar until the content grid sets
            // this to true.
            get;
            set;
        }

        /// <summary>
        /// Flag to indicate whether or not the toolbar should be shown
        /// This flag may be overwritten by the ToolBarEnabled flag.
        /// Sets the ShowToolBar property and if the Toolbar exists will update its visibility. Default
        /// the toolbar should be visible - IF the Toolbar exists.
        ///</summary>
        public virtual bool ShowToolBar
        {
            get { return _showToolBar; }
            set
            {
                // Only a real change re-runs AnimateToolBar.
                if (value != _showToolBar)
                {
                    _showToolBar = value;
                    AnimateToolBar();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the toolbar is collapsed to the expander button.
        ///</summary>
        public virtual bool IsToolbarCollapsed
        {
            get => _isToolbarCollapsed;
            set
            {
                // A change re-runs AnimateToolBar, which swaps between the full toolbar and the
                // expander button.
                if (_isToolbarCollapsed != value)
                {
                    _isToolbarCollapsed = value;
                    AnimateToolBar();
                }
            }
        }

        /// <summary>
        /// Customer controls can call this method to set the text that will be shown in the toolbar
        /// when the shortcut is used
        ///</summary>
        public void SetShortcutIndex(string shortcutIndex)
        {
            // The same text is prefix-matched in NewKeyboardInputForContentHolderTooltip.
            tooltipText.Text = shortcutIndex;
        }

        /// <summary>
        /// Callback function called from the camera toolbar view as requested from InitializeToolbar
        /// Show the proper status bitmap and the. Currently not available, not connected, paused,
        /// or playing.
        ///</summary>
        public void ShowType(bool show)
        {
            typePictureBox.Visible = show;
        }

        /// <summary>
        /// Callback function called from the camera toolbar view as requested from InitializeToolbar
        /// Show the proper status bitmap and the. Currently not available, not connected, paused,
        /// or playing.
        ///</summary>
        public void TypeImage(System.Drawing.Image imageForms, BitmapImage imageWpf)
        {
            typePictureBox.Image = imageForms;
        }

        private void checkBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            FireIncludeViewItemToggledEvent();
        }

        private void ContentHolderFormBase_Load(object sender, EventArgs e)
        {
            // A derived class that returns false from ToolBarEnabled keeps the toolbar panel
            // hidden.
            _panel1.Visible = ToolBarEnabled;
        }

        private void ToolbarExpanderControl_OnExpandRequested(object sender, EventArgs eventArgs)
        {
            // The expand request goes through the view model's content holder rather than setting
            // IsToolbarCollapsed here, so the view model must already be set.
            _contentHolderToolbarViewModel.ContentHolder.SetIsToolbarCollapsed(isToolbarCollapsed: false);
        }

        /// <summary>
        /// Display an overlay message on top of content. Used by LiveCamera to show disconnected messages. 
        /// </summary>
        /// <param name="errorMessage"></param>
        public void ShowErrorMessage(string errorMessage)
        {
            // Called off the UI thread, the call is re-queued with BeginInvoke, which does not
            // wait, and returns so the overlay is only touched on the thread that owns it.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => this.ShowErrorMessage(errorMessage)));
                return;
            }
            (this._errorMessageElementHost.Child as ViewItemErrorMessageUserControl).ShowError(errorMessage);
        }

        /// <summary>
        /// Tears down in order: the slide-up host's child is detached before the host is disposed,
        /// event handlers are removed, the timer is stopped and disposed, and the owned hosts are
        /// disposed and their fields nulled so the null checks skip them if Close runs again.
        /// </summary>
        public virtual void Close()
        {
            if (_slideUpPanelHost != null && !_slideUpPanelHost.IsDisposed)
            {
                _slideUpPanelHost.Child = null;
                _slideUpPanelHost.Dispose();
            }
            _slideUpPanelHost = null;
            if (_contentHolderToolbarView != null)
            {
                _contentHolderToolbarView.MoreMenuClosed -= contentToolbarView_MoreMenuClosed;
            }
            if (_tweener != null)
            {
                _tweener.TweenUpdated -= _tween_TweenUpdated;
            }
            if (_slideUpPanelDelayed != null)
            {
                _slideUpPanelDelayed.SizeChanged -= _slideUpPanel_SizeChanged;

                _slideUpPanelDelayed.MouseEnter -= _slideUpPanelDelayed_MouseEnter;
                _slideUpPanelDelayed.MouseLeave -= _slideUpPanelDelayed_MouseLeave;
            }
            
            if (_hideToolbarTimer != null)
            {
                _hideToolbarTimer.Stop();
                _hideToolbarTimer.Dispose();
                _hideToolbarTimer = null;
            }
            if (_toolTipHost != null)
            {
                _toolTipHost.Dispose();
                _toolTipHost = null;
            }
            if (_errorMessageElementHost != null)
            {
                var errorMessageUc = _errorMessageElementHost.Child as ViewItemErrorMessageUserControl;
                if (errorMessageUc != null)
                {
                    errorMessageUc.IsErrorMessageShownChanged -= viewItemErrorMessageUserControl_IsErrorMessageShownChanged;
                }

                _errorMessageElementHost.Dispose();
                _errorMessageElementHost = null;
            }
            if (_toolbarExpanderControl != null)
            {
                _toolbarExpanderControl.ExpandRequested -= ToolbarExpanderControl_OnExpandRequested;
            }
            if (_expanderHost != null)
            {
                _expanderHost.Dispose();
                _expanderHost = null;
            }
            if (_checkBoxHost != null)
            {
                _checkBoxHost.Dispose();
                _checkBoxHost = null;
            }
            if (_viewItemCheckBox != null)
            {
                _viewItemCheckBox.checkBox.Click -= checkBox_Click;
                _viewItemCheckBox = null;
            }

            CloseRightAddIn();
        }

        /// <summary>
        /// Add a control (for instance a Toolbar) to slide up panel.
        /// </summary>
        /// <param name="frameworkElement"></param>
        public void AddSlideUpControl(System.Windows.FrameworkElement frameworkElement)
        {
            // Before the slide-up panel exists, the control is queued and added when the panel is
            // first built.
            if (_slideUpPanelDelayed != null)
            {
                _slideUpPanelDelayed.AddControl(frameworkElement, false);
            }
            else
            {
                _pendingSlideUpPanelControls.Add(frameworkElement);
            }
        }

        /// <summary>
        /// Removes from the live panel if it exists, otherwise from the queue; a control that is
        /// not queued leaves the list unchanged.
        /// </summary>
        public void RemoveSlideUpControl(System.Windows.FrameworkElement frameworkElement)
        {
            if (_slideUpPanelDelayed != null)
            {
                _slideUpPanelDelayed.RemoveControl(frameworkElement);
            }
            else
            {
                _pendingSlideUpPanelControls.Remove(frameworkElement);
            }
        }

        /// <summary>
        /// Treats the first control in the right add-in panel as an ElementHost: it is removed from
        /// the panel, its child detached, and then disposed.
        /// </summary>
        private void CloseRightAddIn()
        {
            if (_rightAddInPanel.Controls.Count > 0)
            {
                ElementHost elementHost = _rightAddInPanel.Controls[0] as ElementHost;
                _rightAddInPanel.Controls.Clear();
                elementHost.Child = null;
                elementHost.Dispose();
                elementHost.Parent = null;
            }
        }

        /// <summary>
        /// Set visibility of ContentHolderTooltip (for instance to match other views).
        /// </summary>
        /// <param name="isContentHolderTooltipVisible"></param>
        public void SetContentHolderTooltipVisible(bool isContentHolderTooltipVisible)
        {
            // The panel is brought to the front only when shown, so it is not hidden behind the
            // content or toolbar.
            if (isContentHolderTooltipVisible)
            {
                toolTipPanel.BringToFront();
            }
            toolTipPanel.Visible = isContentHolderTooltipVisible;
        }

        /// <summary>
        /// Indicate keyboard input to make tooltip display text that matches (for special character index handling).
        /// </summary>
        /// <param name="tooltipKeyboardInput"></param>
        public void NewKeyboardInputForContentHolderTooltip(string tooltipKeyboardInput)
        {
            // Can only hide the tooltip, never show it. It stays visible if the input is empty or
            // the tooltip text starts with it (ordinal match): with text "12", input "1" keeps it
            // and input "2" hides it.
            toolTipPanel.Visible = toolTipPanel.Visible && (string.IsNullOrEmpty(tooltipKeyboardInput) || tooltipText.Text.StartsWith(tooltipKeyboardInput, StringComparison.Ordinal));
        }

        /// <summary>
        ///  ThemeController calls this to update the tooltip when theme changes.
        /// </summary>
        public void ThemeTooltip()
        {
            toolTipPanel.BackColor = Application.ControllerManager.ThemeController.SCTooltipBorderColor;
            tooltipText.BackColor = Application.ControllerManager.ThemeController.SCTooltipBackgroundColor;
            tooltipText.ForeColor = Application.ControllerManager.ThemeController.SCTooltipForegroundColor;
        }


        /// <summary>
        ///  ThemeController calls this to update the Include checkbox when theme changes.
        /// </summary>
        public void ThemeCheckBox()
        {
            // The checkbox host is built lazily, so theming before then is skipped.
            if (_checkBoxHost != null)
            {
                _checkBoxHost.BackColor = Application.ControllerManager.ThemeController.BackgroundColor;
            }
        }

        /// <summary>
        /// The empty default delegate lets the click handlers invoke the event without a null
        /// check.
        /// </summary>
        public event EventHandler TooltipClicked = delegate { };

        /// <summary>
        /// Clicks on the panel and on its label both raise the same TooltipClicked event, so either
        /// area counts as a tooltip click.
        /// </summary>
        private void toolTipPanel_Click(object sender, EventArgs e)
        {
            TooltipClicked(sender, e);
        }

        private void tooltipText_Click(object sender, EventArgs e)
        {
            TooltipClicked(sender, e);
        }

        /// <summary>
        /// Raised with this holder as sender so listeners can tell which view item was toggled.
        /// </summary>
        protected virtual void FireIncludeViewItemToggledEvent()
        {
            if (IncludeViewItemToggledEvent != null)
                IncludeViewItemToggledEvent(this, new System.EventArgs());
        }

        /// <summary>
        /// Public method so the it can be called from outside e.g. ExtendedZoomHighlighterWrapper 
        /// </summary>
        void IContentHolderControlBase.Invalidate()
        {
            // The explicit interface member forwards to the control's own Invalidate so callers
            // holding only the interface can request a repaint.
            Invalidate();
        }
    }
}
