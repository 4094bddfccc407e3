using System;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.Forms;
using VideoOS.UI.Common.WPF.Tween;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar
{
    /// <summary>
    /// The Windows Forms form that houses the Workspace Tool Bar.
    /// </summary>
    public class WorkspaceToolbarForm : UIComponentFormBase
    {
        /// <summary>
        /// The slide lasts 300 ms at 60 updates per second, about 18 steps.
        /// </summary>
        private readonly TimeSpan _tweenSpan = TimeSpan.FromMilliseconds(300);
        private const short _tweenFps = 60;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost TabToolbarElementHost;
        private bool _handlersAdded;
        private System.Drawing.Rectangle _popOutArea;
        private System.Drawing.Rectangle _popInArea;
        private int _savedZOrder;

        /// <summary>
        /// Closes the model to tidy up
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Model != null) 
            {
                Model.Close();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);            
        }

        private void InitializeComponent()
        {
            this.TabToolbarElementHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // TabToolbarElementHost
            // 
            this.TabToolbarElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabToolbarElementHost.Location = new System.Drawing.Point(0, 0);
            this.TabToolbarElementHost.Name = "TabToolbarElementHost";
            this.TabToolbarElementHost.Size = new System.Drawing.Size(150, 35);
            this.TabToolbarElementHost.TabIndex = 0;
            this.TabToolbarElementHost.Text = "elementHost1";
            this.TabToolbarElementHost.Child = null;
            // 
            // WorkspaceToolbarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TabToolbarElementHost);
            this.Name = "WorkspaceToolbarForm";
            this.Size = new System.Drawing.Size(150, 35);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The model which backs the work space tool bar.
        /// </summary>
        public WorkspaceToolbarViewModel Model { get; private set; }

        /// <summary>
        /// Create a new instance of the Workspace Tool Bar, WinForms.
        /// </summary>
        public WorkspaceToolbarForm(ControllerManager controllerManager)
        {
            InitializeComponent();
            Model = new WorkspaceToolbarViewModel(controllerManager);
            Model.PropertyChanged += Model_PropertyChanged;
            TabToolbarElementHost.Child = new WorkspaceToolbarView(Model) ;
            SCFormWPFKeyboardHandling.Handle(controllerManager, TabToolbarElementHost);
        }

        /// <summary>
        /// The preferred side of the tool bar. Setting this value is useful
        /// when the form is used with auto hide.
        /// </summary>
        public static System.Drawing.Size PreferredSize
        {
            get
            {
                // Width 0 means only the 35 pixel height is prescribed; callers stretch the width
                // to the parent.
                return new System.Drawing.Size(0, 35);
            }
        }

        /// <summary>
        /// Gets or sets the auto hide behavior of the work space app bar.
        /// </summary>
        public bool AutoHide
        {
            get { return Model.AutoHide; }
            set { Model.AutoHide = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the work space app bar
        /// is pinned to its current position.
        /// </summary>
        public bool Pinned
        {
            get { return Model.IsPinned; }
            set { Model.IsPinned = value; }
        }

        #region Pop in and out tween support
        // Important: Only create the tween after the form is visible. If you don't do this,
        // the UI thread will be used as the tween update thread and the tween will perform slowly.
        private BidirectionalTween _popInAndOutTween;
        private BidirectionalTween PopInAndOutTween
        {
            get
            {
                if (_popInAndOutTween == null)
                {
                    // Tweens Top from -35 (hidden above the parent) to 0 (fully shown); the
                    // dispatcher is the one of the thread reading this property first.
                    _popInAndOutTween = new BidirectionalTween(System.Windows.Threading.Dispatcher.CurrentDispatcher, -WorkspaceToolBar.PreferredSize.Height, 0, _tweenSpan, _tweenFps, VideoOS.UI.Common.WPF.Tween.TweenType.EaseOutQuad);
                    _popInAndOutTween.TweenUpdated += _popInAndOutTween_TweenUpdateEvent;
                    _popInAndOutTween.TweenCompleted += _popInAndOutTween_TweenCompleted;
                }
                return _popInAndOutTween;
            }
        }

        private void _popInAndOutTween_TweenUpdateEvent(object sender, VideoOS.UI.Common.WPF.Tween.SingleTweenEventArgs e)
        {
            // The tween moves the form by changing its location; the form is
            // updated once the tween has completed.
            if (Top != (int)e.NewValue)
            {
                Top = (int)e.NewValue;
            }
        }

        private void _popInAndOutTween_TweenCompleted(object sender, EventArgs e)
        {
            Update();
        }
        #endregion

        // raised by the view model when the user initiates an action
        // that affects the form.
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateControls();
        }

        // updates the form to conform to it's current behaivor
        private void UpdateControls()
        {
            SuspendLayout();
            // Auto-hide takes effect only when not pinned; pinning docks the bar again.
            if (AutoHide && !Pinned)
            {
                // Order is very important here.
                AddHandlers();
                // Index 0 is the front of the parent's z-order; the old index is stored so docking
                // can restore it, with 0 treated as nothing to restore.
                int previousZ = Parent.Controls.GetChildIndex(this);
                if (previousZ > 0)
                {
                    _savedZOrder = previousZ;
                }
                // Brought to front so the floating bar draws over docked siblings as it slides in.
                Parent.Controls.SetChildIndex(this, 0);
                Dock = DockStyle.None;
                // Starts fully hidden above the parent's top edge.
                Location = new System.Drawing.Point(0, -Height);
                // Reset the form height (this is necessary when autohide is initially activated
                // without anything docked)
                Size = new System.Drawing.Size(Parent.Width, WorkspaceToolBar.PreferredSize.Height);
                // The screen areas depend on the new size, so this comes last.
                UpdateScreenBounds();
            }
            else
            {
                RemoveHandlers();

                // Restore zorder
                if (_savedZOrder > 0)
                {
                    // Returns the bar to its old place in the docking order before Dock is set.
                    Parent.Controls.SetChildIndex(this, _savedZOrder);
                }
                Dock = DockStyle.Top;
                // Reset the form height to the normal value (required when Pinned
                // is set that when autohide is active)
                Size = new System.Drawing.Size(Parent.Width, WorkspaceToolBar.PreferredSize.Height);
            }
            ResumeLayout(true);
        }

        /// <summary>
        /// Remove the handlers which detect when to pop the form in and out of
        /// view.
        /// </summary>
        private void RemoveHandlers()
        {
            if (_handlersAdded)
            {
                Parent.SizeChanged -= Parent_SizeChanged;
                GlobalMouseHook.MouseMove -= GlobalMouseHook_MouseMove;
                _handlersAdded = false;
            }
        }

        /// <summary>
        /// Add handlers needed to pop the form in and out of view.
        /// </summary>
        private void AddHandlers()
        {
            // Flag keeps the handlers from being attached twice when UpdateControls runs
            // repeatedly.
            if (!_handlersAdded)
            {
                Parent.SizeChanged += Parent_SizeChanged;
                GlobalMouseHook.MouseMove += GlobalMouseHook_MouseMove;
                _handlersAdded = true;
            }
        }

        // Calculates the screen areas used for pop in and out calculations.
        private void UpdateScreenBounds()
        {
            // Pop-out area is the bar's full rectangle at the parent's top in screen coordinates;
            // the mouse hook reports screen positions.
            _popOutArea = Parent.RectangleToScreen(new System.Drawing.Rectangle(0, 0, Width, Height));
            // Pop-in strip is the top 3 pixels of that area; e.g. a parent at screen y 100
            // triggers on y 100 to 102.
            _popInArea = new System.Drawing.Rectangle(_popOutArea.X, _popOutArea.Y, _popOutArea.Width, 3);
        }

        private void GlobalMouseHook_MouseMove(object sender, MouseEventArgs e)
        {
            // Leaving the bar's area hides it; only reaching the thin top strip shows it, so
            // passing over the lower part of the hidden area does nothing.
            if (!_popOutArea.Contains(e.X, e.Y))
            {
                PopOut();
                return;
            }

            if (_popInArea.Contains(e.X, e.Y))
            {
                PopIn();
            }
        }

        private void PopOut()
        {
            // Top > -Height means not yet fully hidden; StartBackward begins from the current Top,
            // so an interrupted slide reverses smoothly.
            if (AutoHide && !Pinned && Top > -Height)
            {
                PopInAndOutTween.StartBackward(Top);
            }
        }
        
        private void PopIn()
        {
            if (AutoHide && !Pinned && Top < 0)
            {
                PopInAndOutTween.StartForward(Top);
            }                  
        }

        /// <summary>
        /// Handlers come off with the window handle so the global hook holds no reference to a
        /// destroyed form.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            RemoveHandlers();
            Model.PropertyChanged -= Model_PropertyChanged;
            base.OnHandleDestroyed(e);
        }

        // Keeps the form as wide as its parent while it auto hides
        void Parent_SizeChanged(object sender, EventArgs e)
        {
            if (AutoHide && !Pinned)
            {
                Width = Parent.Width;
                UpdateScreenBounds();
            }
        }
    }
}
