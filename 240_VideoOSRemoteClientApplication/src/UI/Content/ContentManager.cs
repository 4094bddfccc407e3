/*
 * Hosts a tab workroom's content area. It builds the view grid, the workspace toolbar and, when
 * the workspace item supports them, the main timeline and the live/playback panel, then hands
 * their WPF controls to a ContentManagerControl. Events from the workroom, workspace controller,
 * view selector, login state, window manager and display settings become timeline visibility
 * updates and PropertyChanged notifications for bound flags. In full screen with the toolbar
 * unpinned, a global mouse-move hook compares the cursor with two rectangles at the top of the
 * screen to pop the toolbar in and out. Initialize, Close and Dispose are each gated by a
 * LifetimeStateHelper, so a refused state transition makes the call do nothing.
 */
using System;
using System.Drawing;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using static VideoOS.RemoteClient.Application.Data.Configuration.View;
using VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Application.UI.Content.LivePlayback;
using VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar;
using System.ComponentModel;
using System.Windows.Interop;
using Microsoft.Win32;
using VideoOS.RemoteClient.Application.UI.Timeline;
using VideoOS.RemoteClient.Application.UI.Timeline.Components;
using VideoOS.RemoteClient.Application.UI.WindowInformation;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Common;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Content
{
    /// <summary>
    /// Content Manager. Is able to add a Program Form to the content frame
    /// </summary>
    public class ContentManager : INotifyPropertyChanged, IContentManager, ILifetimeControl
    {
        /// <summary>
        /// Tracks the lifetime state; Initialize, Close and Dispose act only when its Goto accepts
        /// the move to their target state.
        /// </summary>
        private LifetimeStateHelper _lifetimeStateHelper;
// ReSharper disable NotNullMemberIsNotInitialized
        public ContentManager([NotNull]ITabWorkroom workroom)
// ReSharper restore NotNullMemberIsNotInitialized
        {
            // Must come first, since every later step reads properties off the workroom.
            workroom.NullCheck(nameof(workroom));
            _lifetimeStateHelper = new LifetimeStateHelper(this);

            Workroom = workroom;
            // WindowManager and ControllerManager are read once here; later code reaches the
            // application controller through them.
            WindowManager = Workroom.WindowManager;
            ControllerManager = WindowManager.ControllerManager;
            _uiComponentControl = new ContentManagerControl();

            _contentGrid = new ContentGrid(Workroom);

            FrameworkElement mainTimelineWpfControl = null;
            FrameworkElement livePlaybackPanelWpfControl = null;

            // The timeline exists only for workspace items that support it; otherwise
            // _mainTimeline stays null and the timeline slot gets a null control.
            // UpdateLivePlaybackButtonVisibility reads _mainTimeline, so it is called only inside
            // this branch and from the AppearanceChanged handler attached here.
            if (workroom.WorkSpaceItem.IsTimelineSupported)
            {
                _mainTimeline = new MainTimeline(Workroom);
                _mainTimeline.AppearanceChanged += MainTimeline_AppearanceChanged;
                mainTimelineWpfControl = _mainTimeline.WpfControl;
                UpdateLivePlaybackButtonVisibility();
            }
            // Likewise _livePlaybackPanel stays null when the selector is unsupported, which is
            // why later code reaches it with the ?. operator.
            if (workroom.WorkSpaceItem.IsLivePlaybackSelectorSupported)
            {
                _livePlaybackPanel = new LivePlaybackPanel(Workroom);
                livePlaybackPanelWpfControl = _livePlaybackPanel.WpfControl;
            }

            _contentGrid.OnSizeChanged += ContentGrid_OnSizeChanged;
            _contentGrid.ClickEvent += ContentGrid_ClickEvent;
            _workspaceToolBar = new WorkspaceToolBar(Workroom);
            _workspaceToolBar.Model.PropertyChanged += WorkspaceToolBarModel_PropertyChanged;

            // Either of the last two controls may be null, following the two capability checks
            // above.
            _uiComponentControl.Initialize(Workroom,_workspaceToolBar.WpfControl, _contentGrid.WpfControl, mainTimelineWpfControl, livePlaybackPanelWpfControl, this);
            // The screen bounds need the toolbar's laid-out height, so they are first computed
            // once the toolbar control has loaded.
            _workspaceToolBar.WpfControl.Loaded += WorkspaceToolbarWpfControl_Loaded;

            // SystemEvents is a static event source, so this subscription keeps the instance
            // reachable until UnsubscribeEvents removes it during Close.
            SystemEvents.DisplaySettingsChanged += SystemEventsOnDisplaySettingsChanged;

            // These workroom, view, login and window-state events drive UpdateTimelineVisibility,
            // the full-screen toolbar logic and the PropertyChanged flags below.
            Workroom.SelectionChanged += Workroom_SelectionChanged;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            Workroom.LinkedWorkroomParentChanged += Workroom_LinkedWorkroomParentChanged;
            Workroom.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;

            ControllerManager.ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;

            WindowManager.WindowStateChangedEvent += WindowManager_WindowStateChangedEvent;

            // The backing field starts false, so this assignment always passes the setter's change
            // check; the setter then stores true only if the workspace item supports the
            // live/playback selector, and raises PropertyChanged.
            IsLivePlaybackButtonVisible = true;
        }

        #region ILifetimeControl Members

        public LifetimeState LifetimeState
        {
            get { return _lifetimeStateHelper.LifetimeState; }
        }

        /// <summary>
        /// Manual call to initialize this instance
        /// </summary>
        public bool Initialize()
        {
            // Returns false without initializing the panel when the helper refuses the Initialized
            // transition.
            if (!_lifetimeStateHelper.Goto(LifetimeState.Initialized)) return false;

            _livePlaybackPanel?.Initialize();

            return true;
        }

        /// <summary>
        /// Close this instance
        /// </summary>
        public void Close()
        {
            // The global mouse hook is detached first, then the remaining subscriptions are
            // dropped, and only after that are the child components closed.
            if (!_lifetimeStateHelper.Goto(LifetimeState.Closed)) return;

            RemoveHandlers();
            UnsubscribeEvents();

            _livePlaybackPanel?.Close();
            _mainTimeline?.Close();
            _contentGrid.Close();
            _workspaceToolBar.Close();
        }

        /// <summary>
        /// Indicates if this content manager has been disposed
        /// </summary>
        public bool IsDisposed
        {
            get { return _lifetimeStateHelper.LifetimeState == LifetimeState.Disposed; }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <param name="disposing">Indicates if this Dispose method actually disposes of the object</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the panel, grid and UI control are disposed here, and only when disposing is
            // true and the helper accepts the Disposed transition; otherwise the call does
            // nothing.
            if (disposing && _lifetimeStateHelper.Goto(LifetimeState.Disposed))
            {
                _livePlaybackPanel?.Dispose();
                _contentGrid.Dispose();
                _uiComponentControl?.Dispose();
            }
        }
        #endregion IDisposable

        /// <summary>
        /// Mirrors the subscriptions made in the constructor; the timeline check matches the one
        /// there, because the AppearanceChanged handler was attached only when a timeline was
        /// created.
        /// </summary>
        private void UnsubscribeEvents()
        {
            if(_mainTimeline != null)
            {
                _mainTimeline.AppearanceChanged -= MainTimeline_AppearanceChanged;
            }
            _contentGrid.OnSizeChanged -= ContentGrid_OnSizeChanged;
            _contentGrid.ClickEvent -= ContentGrid_ClickEvent;
            _workspaceToolBar.Model.PropertyChanged -= WorkspaceToolBarModel_PropertyChanged;

            _workspaceToolBar.WpfControl.Loaded -= WorkspaceToolbarWpfControl_Loaded;

            SystemEvents.DisplaySettingsChanged -= SystemEventsOnDisplaySettingsChanged;

            Workroom.SelectionChanged -= Workroom_SelectionChanged;

            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            Workroom.LinkedWorkroomParentChanged -= Workroom_LinkedWorkroomParentChanged;
            Workroom.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;

    // Reaches the same controller the constructor subscribed to, since ControllerManager was taken
    // from WindowManager.ControllerManager.
    GetApplicationController().LoginStateChangedEvent -= ApplicationController_LoginStateChangedEvent;

            WindowManager.WindowStateChangedEvent -= WindowManager_WindowStateChangedEvent;
        }

        [NotNull]
        private IApplicationController GetApplicationController()
        {
            // ReSharper disable once InconsistentNaming
            return WindowManager.ControllerManager.ApplicationController;
        }

        /// <summary>
        /// Copies the toolbar model's IsPinned and IsViewDropDownOpen into this object's properties
        /// so their setters run their side effects, rebinding the mouse hook or popping the toolbar
        /// out. Other property names are ignored.
        /// </summary>
        private void WorkspaceToolBarModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsPinned")
            {
                IsPinned = _workspaceToolBar.Model.IsPinned;
            }
            else if (e.PropertyName == "IsViewDropDownOpen")
            {
                IsViewDropDownOpen = _workspaceToolBar.Model.IsViewDropDownOpen;
            }
        }

        /// <summary>
        /// The hit rectangles matter only while the hook is used in full screen; outside full
        /// screen they are refreshed when full screen is next entered.
        /// </summary>
        private void SystemEventsOnDisplaySettingsChanged(object sender, EventArgs eventArgs)
        {
            if (IsInFullScreen)
            {
                UpdateScreenBounds();
            }
        }

        /// <summary>
        /// Both linked-workroom flags depend on LinkedWorkroomParent, so both are re-announced.
        /// </summary>
        private void Workroom_LinkedWorkroomParentChanged(object sender, EventArgs eventArgs)
        {
            FirePropertyChanged("IsLinkedWorkroom");
            FirePropertyChanged("IsLinkedWorkroomView");
        }

        /// <summary>
        /// A new view can change the SmartWall and empty-view checks, so each flag derived from
        /// SelectedView is re-announced.
        /// </summary>
        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            FirePropertyChanged("IsLinkedWorkroom");
            FirePropertyChanged("IsLinkedWorkroomView");
            FirePropertyChanged("IsLivePlaybackButtonDisabled");
            FirePropertyChanged("IsEmptyView");
        }

        /// <summary>
        /// Method is used for notifying if Workspace is changed to FullScreen.
        /// On each change we add or remove mouse hook depending on FullScreen status. Hook remains active only while in FullScreen.
        /// Used also to repopulate toolbars when going to FullScreen.
        /// </summary>
        private void WindowManager_WindowStateChangedEvent(object sender, EventArgs e)
        {
            // Must be set before UpdateWorkSpaceToolbarHandlers, which reads IsInFullScreen to
            // decide whether to hook the mouse.
            IsInFullScreen = WindowManager.WindowState == Controllers.WindowManager.WindowStates.FullScreen;
            UpdateWorkSpaceToolbarHandlers();
            // Entering unpinned full screen hides the toolbar until the cursor reaches the top
            // edge; any other window state shows it.
            if (IsInFullScreen && !IsPinned)
            {
                PopOut();
            }
            else
            {
                PopIn();
            }
        }

        /// <summary>
        /// In full screen without a pin, recomputes the rectangles and attaches the hook; in any
        /// other case the hook is detached. Both branches then call PopOutToolbar, so a caller that
        /// wants the toolbar shown, such as the window-state handler, calls PopIn afterwards.
        /// </summary>
        private void UpdateWorkSpaceToolbarHandlers()
        {
            if (IsInFullScreen && !IsPinned)
            {
                UpdateScreenBounds();
                AddHandlers();
            }
            else
            {
                RemoveHandlers();
            }

            _uiComponentControl.PopOutToolbar();
        }

        #region FireEvents
        /// <summary>
        /// Event that will indicate when Login/Logout button has been clicked
        /// </summary>
        public event EventHandler LoginLogoutEvent;

        /// <summary>
        /// Fires the LoginLogoutEvent
        /// </summary>
        protected virtual void FireLoginLogoutEvent()
        {
            if (LoginLogoutEvent != null)
            {
                LoginLogoutEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event that will indicate when the content grid has been clicked
        /// </summary>
        public event EventHandler ClickEvent;

        /// <summary>
        /// Fires the ClickEvent
        /// </summary>
        protected virtual void FireClickEvent()
        {
            if (ClickEvent != null)
            {
                ClickEvent(this, new EventArgs());
            }
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Publishes the grid's view area to the application controller in whole pixels, casting to
        /// the concrete ApplicationController to reach these setters. The int casts truncate, so a
        /// width of 800.7 becomes 800.
        /// </summary>
        private void ContentGrid_OnSizeChanged(object sender, ViewAreaChangedEventArgs e)
        {
            // ReSharper disable once InconsistentNaming
            ((ApplicationController)GetApplicationController()).SetViewAreaSize = new System.Drawing.Size((int)e.Size.Width, (int)e.Size.Height);
            // ReSharper disable once InconsistentNaming
            ((ApplicationController)GetApplicationController()).SetViewAreaLocation = new System.Drawing.Point((int)e.TopLeft.X, (int)e.TopLeft.Y);
        }
        private void ContentGrid_ClickEvent(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        private void MainTimeline_AppearanceChanged(object sender, EventArgs e)
        {
            UpdateLivePlaybackButtonVisibility();
        }

        private void ApplicationController_LoginStateChangedEvent(object sender, LoginStateChangedEventArgs e)
        {
            UpdateTimelineVisibility();
        }

        /// <summary>
        /// Selection affects both the timeline rule and the linked live/playback button state, so
        /// both are refreshed.
        /// </summary>
        private void Workroom_SelectionChanged(object sender, System.EventArgs e)
        {
            UpdateTimelineVisibility();
            FirePropertyChanged("IsLivePlaybackButtonDisabled");
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            UpdateTimelineVisibility();
        }

        /// <summary>
        /// A change into or out of Setup affects both the timeline rule and IsNotInSetupMode, so
        /// both are refreshed.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateTimelineVisibility();
            FirePropertyChanged("IsNotInSetupMode");
        }

        #endregion

        internal ContentGrid ContentGrid
        {
            get { return _contentGrid; }
        }

        internal bool IsMouseOverTimeline()
        {
            return _uiComponentControl.IsMouseOverTimeline();
        }

        internal void ApplicationLocationChanged()
        {
            _contentGrid?.ApplicationLocationChanged();
        }

        internal void ShowCameraTemporarily(int gridIndex, Guid cameraId, Guid streamId)
        {
            _contentGrid?.ShowCameraTemporarily(gridIndex, cameraId, streamId);
        }

        internal void SetClientMessageArea(ClientMessageAreaPanel clientMessageArea)
        {
            // Each call adds another child to MessageArea; ClearClientMessageArea removes them all
            // at once.
            WpfControl.MessageArea.Children.Add(clientMessageArea);
        }

        internal void ClearClientMessageArea()
        {
            WpfControl.MessageArea.Children.Clear();
        }

        #region UpdateLivePlaybackButtonVisibility + UpdateTimelineVisibility

        // Some rules that applies when showing/hiding LivePlaybackPanel:
        //	- The preceding code must not show the LivePlaybackPanel if there is a omni fullscreen.
        // 	- We should not show LivePlaybackPanel if MainTimeline is showing, which occur in playback, in setup
        //    mode and when using a show/hide timeline super button.
        //	- When ContentGrid doesn't has focus and we don't have mouse over MainTimeline, the LivePlaybackPanel should disappaer and not work.
        // 	- When ContentGrid has focus, we support using keyboard shortcuts to switch between live and playback.
        // 	- When mouse over MainTimeline, the LivePlaybackPanel is shown.

        private void UpdateLivePlaybackButtonVisibility()
        {
            // True unless the timeline is in one of its two hidden appearances; for example
            // HiddenPlayback gives false, and any other appearance gives true.
            IsLivePlaybackButtonVisibleInternal = (!(_mainTimeline.Appearance == MainTimeline.Appearances.HiddenLive ||
                                                     _mainTimeline.Appearance == MainTimeline.Appearances.HiddenPlayback));
        }

        private void UpdateTimelineVisibility()
        {
            // Before login nothing changes, so the timeline keeps its current visibility until a
            // later login event calls this again.
            if (!GetApplicationController().LoggedIn)
                return;

            bool administrationMode = false;
            var ws = Workroom.WorkSpaceController.WorkSpaceItem;
            if (ws != null)
            {
                // True only in playback mode, outside Setup, with a timeline-capable item;
                // playback while in Setup gives false, and a null workspace item leaves it false.
                administrationMode = ws.WorkSpaceMode == Controllers.WorkSpace.WorkSpaceMode.Playback && Workroom.WorkSpaceController.WorkSpaceState != Controllers.WorkSpace.WorkSpaceState.Setup && ws.IsTimelineSupported;
            }

            _uiComponentControl.ShowTimelineForm(administrationMode);
        }

        #endregion UpdateLivePlaybackButtonVisibility + UpdateTimelineVisibility

        #region FullScreen/Not FullScreen
        public bool IsInFullScreen
        {
            get { return _isInFullScreen; }
            set
            {
                // PropertyChanged is raised only on a real change, so repeated window-state events
                // with the same state stay silent.
                if (_isInFullScreen != value)
                {
                    _isInFullScreen = value;
                    FirePropertyChanged("IsInFullScreen");
                }
            }
        }

        public bool IsEmptyView
        {
            get {
                var work = Workroom;
                // A null selected view means no view is shown; a null Workroom gives false rather
                // than true.
                return work != null && work.ViewSelector.SelectedView == null;
            }
        }

        public bool IsLinkedWorkroom
        {
            get { return Workroom.LinkedWorkroomParent != null; }
        }

        public bool IsLinkedWorkroomView
        {
            get
            {
                // A null selected view counts as not SmartWall through the ?. operator, so a
                // linked workroom with no view still returns true.
                return IsLinkedWorkroom && Workroom.ViewSelector.SelectedView?.ViewType != ViewTypes.SmartWall;
            }
        }

        public bool IsLivePlaybackButtonDisabled
        {
            get
            {
                // True only when the workroom is linked, the panel exists and reports the live and
                // playback tab available, and the view is not SmartWall; every other path ends at
                // false.
                if (IsLinkedWorkroom)
                {
                    if (_livePlaybackPanel?.IsLiveAndPlaybackTabAvailable ?? false)
                    {
                        return Workroom.ViewSelector.SelectedView?.ViewType != ViewTypes.SmartWall;
                    }
                }
                return false;
            }
        }

        public bool IsNotInSetupMode
        {
            get { return !(Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup); }
        }

        public bool IsLivePlaybackButtonVisible
        {
            // The workspace capability gates the value both when it is stored and when it is read.
            get { return _isLivePlaybackButtonVisible && Workroom.WorkSpaceItem.IsLivePlaybackSelectorSupported; }
            set
            {
                if (_isLivePlaybackButtonVisible != value)
                {
                    // The non-short-circuit & stores false when the selector is unsupported even
                    // if true was assigned, while the change check above compares the raw assigned
                    // value.
                    _isLivePlaybackButtonVisible = value & Workroom.WorkSpaceItem.IsLivePlaybackSelectorSupported;
                    FirePropertyChanged("IsLivePlaybackButtonVisible");
                }
            }
        }
        #endregion

        #region UI settings
        internal ContentManagerControl WpfControl
        {
            get { return _uiComponentControl; }
        }

        public bool IsPinned
        {
            get { return _isPinned; }
            set
            {
                if (_isPinned != value)
                {
                    _isPinned = value;
                    // Rebinds the hook before notifying, so listeners see the new pin state with
                    // the hook already matching it.
                    UpdateWorkSpaceToolbarHandlers();
                    FirePropertyChanged("IsPinned");
                }
            }
        }

        public bool IsViewDropDownOpen
        {
            get { return _isViewDropDownOpen; }
            set
            {
                if (_isViewDropDownOpen != value)
                {
                    _isViewDropDownOpen = value;
                    // Closing the view drop-down pops the toolbar out; opening it has no extra
                    // effect.
                    if (!_isViewDropDownOpen)
                    {
                        PopOut();
                    }
                    FirePropertyChanged("IsViewDropDownOpen");
                }
            }
        }

        public bool IsToolBarHidden
        {
            get { return _isToolBarHidden; }
            set
            {
                if (_isToolBarHidden != value)
                {
                    _isToolBarHidden = value;
                    FirePropertyChanged("IsToolBarHidden");
                }
            }
        }

        public bool IsLivePlaybackButtonVisibleInternal
        {
            get { return _isLivePlaybackButtonVisibleInternal; }
            private set
            {
                if (_isLivePlaybackButtonVisibleInternal != value)
                {
                    _isLivePlaybackButtonVisibleInternal = value;
                    FirePropertyChanged("IsLivePlaybackButtonVisibleInternal");
                }
            }
        }

        public ITabWorkroom Workroom { get; }

        public IWindowManager WindowManager { get; }

        public IControllerManager ControllerManager { get; }

        /// <summary>
        /// Re-announces the two flags without changing any state, so bindings re-query their
        /// getters.
        /// </summary>
        public void UpdateVisibility()
        {
            FirePropertyChanged("IsLivePlaybackButtonDisabled");
            FirePropertyChanged("IsLinkedWorkroomView");
        }

        #endregion

        #region ContentManager privates
        private ContentGrid _contentGrid;

        private MainTimeline _mainTimeline;
        private WorkspaceToolBar _workspaceToolBar;

        private bool _isLivePlaybackButtonVisible;
        private bool _isInFullScreen;
        private bool _isPinned;
        private bool _isViewDropDownOpen;

        [CanBeNull]
        private LivePlaybackPanel _livePlaybackPanel;

        private bool _isToolBarHidden;
        private bool _isLivePlaybackButtonVisibleInternal;

        private ContentManagerControl _uiComponentControl;

        /// <summary>
        /// Both start as empty rectangles, so before the first UpdateScreenBounds every hooked
        /// mouse move falls outside the pop-out area and pops the toolbar out.
        /// </summary>
        private Rectangle _popOutArea = new Rectangle();
        private Rectangle _popInArea = new Rectangle();
        /// <summary>
        /// Keeps AddHandlers and RemoveHandlers from attaching the MouseMove handler twice or
        /// detaching it when it is absent.
        /// </summary>
        private bool _handlersAdded;

        /// <summary>
        /// Updates workspace toolbar screen bounds used for stricter mouse tracking. Bounds are determined when the toolbar
        /// is loaded, and updated when entering full screen or when display settings change while in full screen.
        /// </summary>
        private void UpdateScreenBounds()
        {
            var window = Window.GetWindow(WpfControl);
            // With no host window yet, the previous rectangles are kept unchanged.
            if (window == null) return;

            var windowHandle = new WindowInteropHelper(window).Handle;
            Screen screen = Screen.FromHandle(windowHandle);
            var workspaceToolBarHeight = _workspaceToolBar.WpfControl.ActualHeight;
            // ActualHeight is 0 before layout, so the view's minimum height stands in.
            if (workspaceToolBarHeight <= 0)
            {
                workspaceToolBarHeight = WorkspaceToolbarView.MinimumHeight;
            }
            // The pop-out area spans the full width of the screen holding the window, from its top
            // edge down by the toolbar height; the pop-in area is the top 3 rows of that strip. A
            // screen at (1920, 0), 1920 wide, with a 40-high toolbar gives (1920, 0, 1920, 40) and
            // (1920, 0, 1920, 3).
            _popOutArea = new Rectangle(screen.Bounds.X, screen.Bounds.Y, screen.Bounds.Width, Convert.ToInt32(workspaceToolBarHeight));
            _popInArea = new Rectangle(_popOutArea.X, _popOutArea.Y, _popOutArea.Width, 3);
        }

        private void WorkspaceToolbarWpfControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes itself first, so the load computes bounds only once; later updates come
            // from entering full screen and from display changes.
            _workspaceToolBar.WpfControl.Loaded -= WorkspaceToolbarWpfControl_Loaded;
            UpdateScreenBounds();
        }

        private void RemoveHandlers()
        {
            if (_handlersAdded)
            {
                GlobalMouseHook.MouseMove -= GlobalMouseHook_MouseMove;
                _handlersAdded = false;
            }
        }

        /// <summary>
        /// Called only from UpdateWorkSpaceToolbarHandlers in unpinned full screen, after the
        /// rectangles have been refreshed.
        /// </summary>
        private void AddHandlers()
        {
            if (!_handlersAdded)
            {
                GlobalMouseHook.MouseMove += GlobalMouseHook_MouseMove;
                _handlersAdded = true;
            }
        }

        /// <summary>
        /// Pop-out/Pop-In toolbar.
        /// </summary>
        private void GlobalMouseHook_MouseMove(object sender, MouseEventArgs e)
        {
            // If mouse cursor goes outside of given rectangular area, pop-out toolbar.
            if (!_popOutArea.Contains(e.X, e.Y))
            {
                PopOut();
                return;
            }

            // If mouse is inside the rectangular area, remove any ongoing hiding timer. If toolbar is visible, toolbar's
            // visibility time just gets longer (regardless if mouse has gone over it or not).
            _uiComponentControl.CancelOngoingHideToolbarTimer();

            // If mouse goes over pop-in area, pop-in toolbar.
            if (_popInArea.Contains(e.X, e.Y))
            {
                // With a 40-high strip, a cursor at y = 20 only cancels the hide timer, at y = 2
                // it also pops the toolbar in, and at y = 60 it pops the toolbar out.
                PopIn();
            }
        }

        private void PopIn()
        {
            _uiComponentControl.PopInToolbar();
        }

        private void PopOut()
        {
            _uiComponentControl.PopOutToolbar();
        }

        #endregion ContentManager privates

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires property changed event
        /// </summary>
        /// <param name="propName">Property name of property that has been changed</param>
        private void FirePropertyChanged(string propName)
        {
            // Property names are passed as strings and must match the real property names exactly
            // for bindings to update; nothing is raised when no listener is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion
    }
}
