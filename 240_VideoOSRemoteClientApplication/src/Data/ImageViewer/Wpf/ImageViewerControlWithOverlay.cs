/*
 * Extends the image viewer control with a per-view state (Setup, Live, SyncPlayback,
 * AsyncPlayback), a private browse controller for independent playback, and a canvas of WPF
 * overlay controls whose visibility depends on that state and on the mouse. The constructor picks
 * the starting state from the workspace controller and creates a default async browse controller.
 * The SetImageViewerState methods swap the browse controller the base class uses, refresh
 * browse-controller registration, and end in CompleteSetImageViewerState, which refreshes audio
 * UI, PTZ buttons, overlays, header colors and margins and raises the state-changed event. Hover
 * and leave notifications from the viewer and enter and leave on overlay controls feed
 * UpdateMouseOverState, which drives overlay visibility. Time changes in the current async
 * controller are re-raised as AsyncBrowseTimeChangedEvent, with a flag that keeps
 * SetAsyncBrowseTime from echoing them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Shared.ServerAPI;
using Color = System.Windows.Media.Color;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf
{
    public class ImageViewerControlWithOverlay : ImageViewerControl, IImageViewerControlWithOverlay
    {
        /// <summary>
        /// Extra bottom margin added to the viewer controls in AsyncPlayback so they sit above the
        /// timeline; UpdateImageViewerControlsMargin adds it to the fixed 40.
        /// </summary>
        private readonly int _timelineOffset = 40;

        public event EventHandler ImageViewerStateChangedEvent;
        protected virtual void FireImageViewerStateChangedEvent(EventArgs e)
        {
            ImageViewerStateChangedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Raised from LocalBrowseController_BrowseTimeChangedEvent, and only while a ViewItem is
        /// set.
        /// </summary>
        public event EventHandler AsyncBrowseTimeChangedEvent;
        protected virtual void FireAsyncBrowseTimeChangedEvent(EventArgs e)
        {
            AsyncBrowseTimeChangedEvent?.Invoke(this, e);
        }

        public bool ShowAsyncShadingInHeader { get; set; }

        /// <summary>
        /// Set in the constructor from the workspace controller and afterwards only by the
        /// SetImageViewerState methods. If the workspace is in none of the checked states, it keeps
        /// the enum's default value.
        /// </summary>
        private ImageViewerEnums.ImageViewerState _imageViewerState;

        /// <summary>
        /// Controller whose time changes are forwarded and in which the device is registered; it
        /// can be replaced through SetSynchronizedBrowseControllerDrarivelOnly, including by null.
        /// </summary>
        private BrowseControllerForAsyncPlayback _currentAsyncBrowseController;
        /// <summary>
        /// Controller created in the constructor and owned here; only this one is closed and
        /// disposed in Dispose, whether or not it is still current.
        /// </summary>
        private BrowseControllerForAsyncPlayback _defaultAsyncBrowseController;

        /// <summary>
        /// True only while AsyncBrowseTimeChangedEvent is being raised, so a listener that calls
        /// SetAsyncBrowseTime in response does not set the time back on the controller that just
        /// reported it.
        /// </summary>
        private bool _updatingAsyncBrowseTime;

        /// <summary>
        /// Registered overlays, kept free of duplicates by SetOverlayedControls and sorted by
        /// descending ZIndex in UpdateOverlayControlsZIndex. Entries with a null WpfControl are
        /// kept here too but never placed on the canvas.
        /// </summary>
        private List<IOverlayedControl> _overlayedControls = new List<IOverlayedControl>();

        private bool _enableOverlayPtzControl;
        private bool _mouseVisible = true;
        private bool _virtualJoystickActive;
        private bool _disposed;

        #region Mouse interceptor

        /// <summary>
        /// Both events start with an empty delegate, so the Fire methods can invoke them without a
        /// null check.
        /// </summary>
        public event EventHandler MouseHoverEvent = delegate { };
        public event EventHandler MouseLeaveEvent = delegate { };

        /// <summary>
        /// True between MouseEnter and MouseLeave on any overlay control; it keeps the viewer
        /// counted as moused-over even when the caller passes false to UpdateMouseOverState.
        /// </summary>
        private bool _mouseOverOverlay;

        protected virtual void FireMouseHoverEvent(EventArgs e)
        {
            MouseHoverEvent(this, e);
        }

        protected virtual void FireMouseLeaveEvent(EventArgs e)
        {
            MouseLeaveEvent(this, e);
        }

        /// <summary>
        /// Setting selection also re-evaluates whether the audio panel is enabled and refreshes the
        /// viewer state, which can hand audio to or take it back from this viewer's async
        /// controller.
        /// </summary>
        public override bool Selected 
        { 
            get => base.Selected;
            set
            {
                base.Selected = value;
                EnableAudioPanelUI();
                ImageViewerUpdateState();
            }
        }

        #endregion

        public bool EnableOverlayPtzControl 
        { 
            get => _enableOverlayPtzControl; 
            set => _enableOverlayPtzControl = value; 
        }
        public ImageViewerEnums.ImageViewerState ImageViewerState => _imageViewerState;
        /// <summary>
        /// AsyncPlayback overrides the base answer: in Live this is true, in AsyncPlayback false
        /// even if the base reports live, and in other states it falls through to base.IsLive.
        /// </summary>
        protected override bool IsLive => _imageViewerState == ImageViewerEnums.ImageViewerState.Live || (_imageViewerState != ImageViewerEnums.ImageViewerState.AsyncPlayback && base.IsLive);
        /// <summary>
        /// AsyncPlayback counts as playback unless the base reports setup; otherwise the base
        /// answer is used.
        /// </summary>
        protected override bool IsPlayback => (!IsSetup && _imageViewerState == ImageViewerEnums.ImageViewerState.AsyncPlayback) || base.IsPlayback;

        protected override void UpdateImageViewerControlsMargin()
        {
            // Example: in AsyncPlayback with IgnoreTimelineOffset false the bottom margin is 40 +
            // 40 = 80; in every other case it is 40.
            double desiredOffset = _imageViewerState == ImageViewerEnums.ImageViewerState.AsyncPlayback && !IgnoreTimelineOffset ? _timelineOffset : 0;
            if (_imageViewer != null)
                _imageViewer.ControlsMargin = new Thickness(10, 10, 10, 40 + desiredOffset);
        }

        /// <summary>
        /// Can be null after SetSynchronizedBrowseControllerDrarivelOnly was given null.
        /// </summary>
        public IBrowseControllerForAsyncPlayback AsyncBrowseController => _currentAsyncBrowseController;

        /// <summary>
        /// Replaces the current async controller with the given one (for example one shared by
        /// several views) or, with null, returns to the workroom's controller. Registration is
        /// removed while the old controller is still current and added again after the swap, and
        /// the time-changed handler is moved with it, so neither is left on the old controller.
        /// </summary>
        public void SetSynchronizedBrowseControllerDrarivelOnly(BrowseControllerForAsyncPlayback browseControllerForAsyncPlayback)
        {
            this.UnregisterInCurrentAsyncBrowseController();

            RemoveAyncBrowseControllerEvents();
            _currentAsyncBrowseController = browseControllerForAsyncPlayback;
            SetupAsyncBrowseControllerEvents();

            this.RegisterInCurrentAsyncBrowseController();

            // Without an async controller, the viewer follows the workspace: Live in live mode,
            // otherwise SyncPlayback.
            if (_currentAsyncBrowseController == null)
            {
                if (_workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live)
                    SetImageViewerStateLive();
                else
                    SetImageViewerStateSyncPlayback();
                // Assigned here as well because the state setter does nothing when the viewer is
                // already in the target state, which would leave a stale base controller.
                BrowseControllerInBase = _workroom.BrowseController;
            }
            else
            {
                // MaxValue makes the viewer jump to the end. If the viewer is already in
                // AsyncPlayback, the setter only moves the time and does not change the base
                // controller, which is why the next line assigns it.
                SetImageViewerStateAsyncPlayback(DateTime.MaxValue);
                BrowseControllerInBase = _currentAsyncBrowseController;
            }

            // Re-registers the device in the base controller and in the newly current async
            // controller.
            UpdateRegistrationInBrowseController();
        }

        /// <summary>
        /// Lets the base class treat an unselected viewer in AsyncPlayback like a selected one.
        /// </summary>
        protected override bool IsSelectedOrInAsyncBrowse => _selected || ImageViewerState == ImageViewerEnums.ImageViewerState.AsyncPlayback;

        /// <summary>
        /// Read-only; switched by OnVirtualJoystickMove when the joystick starts or stops.
        /// </summary>
        public bool VirtualJoystickActive
        {
            get => _virtualJoystickActive;
        }

        /// <summary>
        /// Created in the constructor and disposed in Dispose; the null-conditional calls cover use
        /// before construction finishes.
        /// </summary>
        protected PtzButtonsHandler _ptzButtonsHandler;

        private bool __ignoteTimelineOffset;
        /// <summary>
        /// Recomputes the margin only when the value actually changes.
        /// </summary>
        public bool IgnoreTimelineOffset 
        {
            get => __ignoteTimelineOffset; 
            set
            {
                if (__ignoteTimelineOffset != value)
                {
                    __ignoteTimelineOffset = value;
                    UpdateImageViewerControlsMargin();
                }
            }
        }

        /// <summary>
        /// Creates the viewer without registering it in the browse controller.
        /// </summary>
        public ImageViewerControlWithOverlay([NotNull]IWorkroom workroom, bool enableDigitalZoom, bool enableIpix) : this(workroom, enableDigitalZoom, enableIpix, false)
        {
        }

        /// <summary>
        /// Setup is checked first, so it wins over live or playback. The default async controller
        /// is created after the state is chosen, and the PTZ handler exists before any state
        /// refresh calls UpdateOverlayPtzControl.
        /// </summary>
        public ImageViewerControlWithOverlay([NotNull]IWorkroom workroom, bool enableDigitalZoom, bool enableIpix, bool registerInBrowseController) : base(workroom, enableDigitalZoom, enableIpix, registerInBrowseController)
        {
            ShowAsyncShadingInHeader = false;

            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                _imageViewerState = ImageViewerEnums.ImageViewerState.Setup;
            }
            else if (_workroom.WorkSpaceController.IsLive)
            {
                _imageViewerState = ImageViewerEnums.ImageViewerState.Live;
            }
            else if (_workroom.WorkSpaceController.IsPlayback)
            {
                _imageViewerState = ImageViewerEnums.ImageViewerState.SyncPlayback;
            }

            CreateLocalBrowseController();

            _ptzButtonsHandler = new PtzButtonsHandler(this, _workroom);

            // This subscription and the one to the HideMouseCursor singleton are removed in
            // Dispose; the singleton holds a reference to this control until then.
            _workroom.DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent += DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent;
            HideMouseCursor.Instance.MouseVisibilityChanged += Instance_MouseVisibilityChanged;
        }

        /// <summary>
        /// The _disposed flag makes repeat calls skip the cleanup, while base.Dispose still runs
        /// each time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;

                // Deregister event(s)
                _workroom.DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent -= DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent;

                // If the audio controller still follows this viewer's async controller, it is
                // pointed back at the workroom's controller before that controller goes away.
                if (_controllerManager.AudioController.BrowseController == _currentAsyncBrowseController)
                {
                    _controllerManager.AudioController.BrowseController = _workroom.BrowseController;
                }

                // The handler is taken off the current controller, which may be a shared one that
                // is not disposed here; the default controller is then unhooked, closed and
                // disposed.
                RemoveAyncBrowseControllerEvents();
                DisposeDefaultAsyncBrowseController();

                _ptzButtonsHandler?.Dispose();

                HideMouseCursor.Instance.MouseVisibilityChanged -= Instance_MouseVisibilityChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize runs before the mode is set. The mode comes from base.IsLive and
        /// base.IsPlayback, not from this class's overrides, so it reflects the base logic only.
        /// </summary>
        private void CreateLocalBrowseController()
        {
            _defaultAsyncBrowseController = new BrowseControllerForAsyncPlayback(_workroom);
            _defaultAsyncBrowseController.Initialize();
            _defaultAsyncBrowseController.SetBrowseControllerMode(base.IsLive, base.IsPlayback);
            _currentAsyncBrowseController = _defaultAsyncBrowseController;

            SetupAsyncBrowseControllerEvents();
        }

        /// <summary>
        /// Does nothing once the controller has been disposed, because the field is then null.
        /// </summary>
        private void DisposeDefaultAsyncBrowseController()
        {
            if (_defaultAsyncBrowseController != null)
            {
                _defaultAsyncBrowseController.BrowseTimeChangedEvent -= LocalBrowseController_BrowseTimeChangedEvent;
                _defaultAsyncBrowseController.Close();
                _defaultAsyncBrowseController.Dispose();
                _defaultAsyncBrowseController = null;
            }
        }

        /// <summary>
        /// Must be paired with RemoveAyncBrowseControllerEvents around every change of
        /// _currentAsyncBrowseController so the handler is attached to only the current controller.
        /// </summary>
        private void SetupAsyncBrowseControllerEvents()
        {
            if (_currentAsyncBrowseController != null)
            {
                _currentAsyncBrowseController.BrowseTimeChangedEvent += LocalBrowseController_BrowseTimeChangedEvent;
            }
        }
        private void RemoveAyncBrowseControllerEvents()
        {
            if (_currentAsyncBrowseController != null)
            {
                _currentAsyncBrowseController.BrowseTimeChangedEvent -= LocalBrowseController_BrowseTimeChangedEvent;
            }
        }
        /// <summary>
        /// Only the setter is overridden. On a real change, an async controller is told the
        /// live/playback mode computed from the current _imageViewerState; because callers assign
        /// this before updating the state, SetImageViewerStateAsyncPlayback sets the mode again
        /// afterwards.
        /// </summary>
        protected override IBrowseController BrowseControllerInBase
        {
            set 
            {
                if (base.BrowseControllerInBase != value)
                {
                    base.BrowseControllerInBase = value;
                    if (value is BrowseControllerForAsyncPlayback bc)
                    {
                        bc.SetBrowseControllerMode(IsLive, IsPlayback);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the time change without a time value; listeners read it from
        /// AsyncBrowseController.
        /// </summary>
        private void LocalBrowseController_BrowseTimeChangedEvent(object sender, TimeEventArgs e)
        {
            if (ViewItem != null)
            {
                _updatingAsyncBrowseTime = true;
                FireAsyncBrowseTimeChangedEvent(new EventArgs());
                _updatingAsyncBrowseTime = false;
            }
        }
        /// <summary>
        /// Ignored when there is no current async controller or while a time change is being
        /// forwarded.
        /// </summary>
        public void SetAsyncBrowseTime(DateTime dateTime)
        {
            if (_currentAsyncBrowseController != null && !_updatingAsyncBrowseTime)
            {
                _currentAsyncBrowseController.SetBrowseTime(dateTime, true, true);
            }
        }

        /// <summary>
        /// Passes true for both leave and hover; UpdateMouseOverState then checks the real pointer
        /// position, so a leave can still leave MouseOver true if the cursor is over the WPF panel.
        /// </summary>
        private void _imageViewer_onMouseLeave(object sender, EventArgs e)
        {
            UpdateMouseOverState(true);

            FireMouseLeaveEvent(e);
        }
        private void _imageViewer_onMouseHover(object sender, EventArgs e)
        {
            UpdateMouseOverState(true);

            FireMouseHoverEvent(e);
        }

        /// <summary>
        /// Steps are queued asynchronously on the application dispatcher, while start and stop run
        /// directly on the calling thread. All three are ignored when no camera is set or its
        /// panoramic lens is enabled.
        /// </summary>
        private void _imageViewer_onMouseControlledPtzMoveStep(object sender, PtzMoveEventArgs e)
        {
            if (_cameraDevice != null && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    _ptzButtonsHandler.MoveStep(e.Action);
                }));
            }
        }

        private void _imageViewer_onMouseControlledPtzMoveStart(object sender, PtzMoveEventArgs e)
        {
            if (_cameraDevice != null && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                _ptzButtonsHandler.MoveStart(e.Action);
            }
        }

        private void _imageViewer_onMouseControlledPtzMoveStop(object sender, PtzMoveEventArgs e)
        {
            if (_cameraDevice != null && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                _ptzButtonsHandler.MoveStop();
            }
        }

        /// <summary>
        /// Leaving an overlay clears the flag before re-checking, so the viewer counts as
        /// moused-over only if the pointer is still over the panel or viewer.
        /// </summary>
        private void OverlayControlControl_MouseLeave(object sender, MouseEventArgs e)
        {
            _mouseOverOverlay = false;
            UpdateMouseOverState(true);
        }

        private void OverlayControlControl_MouseEnter(object sender, MouseEventArgs e)
        {
            _mouseOverOverlay = true;
            UpdateMouseOverState(true);
        }

        /// <summary>
        /// With the embedded PTZ handler off, the wheel delta is re-raised as a WinForms mouse
        /// event with no buttons and zero coordinates; otherwise it is handled here.
        /// </summary>
        private void OverlayControlControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!EnableMousePtzEmbeddedHandler)
            {
                FireMouseWheelEvent(new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 0, 0, e.Delta));
            }
            else
            {
                HandleMouseWheel(e.Delta);
            }
        }

        /// <summary>
        /// Reacts only to zoom changes for this viewer's own view item, and only when digital zoom
        /// is in use.
        /// </summary>
        private void DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent(object sender, CurrentDigitalZoomRectangleChangedEventArgs e)
        {
            if (e.CameraViewItem == ViewItem && UseDigitalZoom)
            {
                UpdateOverlayPtzControl();
            }
        }

        /// <summary>
        /// When the cursor is hidden, overlays shown on mouse-over are hidden too (see
        /// UpdateOverlayControlsVisibility).
        /// </summary>
        private void Instance_MouseVisibilityChanged(object sender, MouseVisibilityEventArgs e)
        {
            _mouseVisible = e.IsMouseVisible;
            UpdateOverlayPtzControl();
            UpdateOverlayControlsVisibility();
        }

        /// <summary>
        /// Example: with isMouseOverAllowed false and no overlay hovered, the result is false
        /// wherever the pointer is. Only a change of the value triggers a state refresh.
        /// </summary>
        public override void UpdateMouseOverState(bool isMouseOverAllowed)
        {
            // Mouse is over the image viewer when isMouseOverAllowed is true or
            // mouse is over any of our WPF controls hosted in the image viewer, or
            // when the mouse is physically located over the ActiveX control.
            bool mouseOver = (isMouseOverAllowed || _mouseOverOverlay) &&
                (WpfPanel.IsMouseOver || IsMouseOverImageViewer());

            if (mouseOver != MouseOver)
            {
                MouseOver = mouseOver;
                ImageViewerUpdateState();
            }
        }

        /// <summary>
        /// Falls back to comparing the screen cursor position with the viewer bounds when WPF does
        /// not report the pointer as over the viewer.
        /// </summary>
        private bool IsMouseOverImageViewer()
        {
            if (_imageViewer == null)
                return false;
            if (_imageViewer.IsMouseOver)
                return true;

            // PointFromScreen throws when the visual is not connected to a presentation source, so
            // that case returns false.
            if (PresentationSource.FromVisual(_imageViewer) == null)
                return false;

            var mousePos = System.Windows.Forms.Cursor.Position;
            // Converts the screen position of the WinForms cursor into the viewer's own
            // coordinates.
            var point = _imageViewer.PointFromScreen(new Point(mousePos.X, mousePos.Y));
            // Bounds are half-open: with an ActualWidth of 320, X = 319 is inside and X = 320 is
            // outside.
            if (point.X >= 0 && point.Y >= 0 && point.X < _imageViewer.ActualWidth && point.Y < _imageViewer.ActualHeight)
                return true;

            return false;
        }

        /// <summary>
        /// The PTZ handlers are hooked only when mouse-controlled PTZ is enabled; unregistering
        /// checks the same flag to unhook them.
        /// </summary>
        public override void RegisterImageViewerEventListeners()
        {
            base.RegisterImageViewerEventListeners();

            if (_imageViewer != null)
            {
                _imageViewer.onMouseHover += _imageViewer_onMouseHover;
                _imageViewer.onMouseLeave += _imageViewer_onMouseLeave;

                if (_enableMouseControlledPtz)
                {
                    _imageViewer.onMouseControlledPtzMoveStep += _imageViewer_onMouseControlledPtzMoveStep;
                    _imageViewer.onMouseControlledPtzMoveStart += _imageViewer_onMouseControlledPtzMoveStart;
                    _imageViewer.onMouseControlledPtzMoveStop += _imageViewer_onMouseControlledPtzMoveStop;
                }
            }
        }

        public override void UnregisterImageViewerEventListeners()
        {
            base.UnregisterImageViewerEventListeners();

            if (_imageViewer != null)
            {
                _imageViewer.onMouseHover -= _imageViewer_onMouseHover;
                _imageViewer.onMouseLeave -= _imageViewer_onMouseLeave;

                if (_enableMouseControlledPtz)
                {
                    _imageViewer.onMouseControlledPtzMoveStep -= _imageViewer_onMouseControlledPtzMoveStep;
                    _imageViewer.onMouseControlledPtzMoveStart -= _imageViewer_onMouseControlledPtzMoveStart;
                    _imageViewer.onMouseControlledPtzMoveStop -= _imageViewer_onMouseControlledPtzMoveStop;
                }
            }
        }

        /// <summary>
        /// An empty collection does nothing and creates no canvas. The canvas is created on the
        /// first non-empty call and added as a topmost overlay, and controls already registered are
        /// skipped.
        /// </summary>
        public void SetOverlayedControls(ICollection<IOverlayedControl> controls)
        {
            if (controls.Any())
            {
                if (_overlayControlsCanvas == null)
                {
                    _overlayControlsCanvas = new Canvas();
                    AddTopMostOverlayControl(_overlayControlsCanvas);
                }

                foreach (IOverlayedControl overlayedControl in controls)
                {
                    if (!_overlayedControls.Contains(overlayedControl))
                    {
                        _overlayedControls.Add(overlayedControl);

                        if (overlayedControl.WpfControl != null && !_overlayControlsCanvas.Children.Contains(overlayedControl.WpfControl))
                        {
                            _overlayControlsCanvas.Children.Add(overlayedControl.WpfControl);
                            // New controls start hidden; UpdateOverlayControlsVisibility below
                            // then shows them according to the current state and mouse position.
                            overlayedControl.WpfControl.Visibility = Visibility.Hidden;

                            overlayedControl.WpfControl.MouseEnter += OverlayControlControl_MouseEnter;
                            overlayedControl.WpfControl.MouseLeave += OverlayControlControl_MouseLeave;
                            overlayedControl.WpfControl.MouseWheel += OverlayControlControl_MouseWheel;
                        }
                    }
                }
                UpdateOverlayControlsZIndex();
                UpdateOverlayControlsVisibility();
            }
        }

        /// <summary>
        /// Controls that are not registered are ignored. When the canvas has no children left, it
        /// is removed and cleared so that the next SetOverlayedControls creates a new one. With
        /// isClose true, visibility is not recomputed.
        /// </summary>
        public void RemoveOverlayedControls(ICollection<IOverlayedControl> controls, bool isClose)
        {
            if (controls.Any())
            {
                foreach (IOverlayedControl overlayedControl in controls)
                {
                    if (_overlayedControls.Contains(overlayedControl))
                    {
                        _overlayedControls.Remove(overlayedControl);

                        if (overlayedControl.WpfControl != null && _overlayControlsCanvas.Children.Contains(overlayedControl.WpfControl))
                        {
                            _overlayControlsCanvas.Children.Remove(overlayedControl.WpfControl);

                            overlayedControl.WpfControl.MouseEnter -= OverlayControlControl_MouseEnter;
                            overlayedControl.WpfControl.MouseLeave -= OverlayControlControl_MouseLeave;
                            overlayedControl.WpfControl.MouseWheel -= OverlayControlControl_MouseWheel;
                        }
                    }
                }
                if (_overlayControlsCanvas != null && _overlayControlsCanvas.Children.Count == 0)
                {
                    RemoveTopMostOverlayControl(_overlayControlsCanvas);
                    _overlayControlsCanvas = null;
                }
                if (!isClose)
                {
                    UpdateOverlayControlsVisibility();
                }
            }
        }

        /// <summary>
        /// Public entry point for refreshing the header colors, for example after
        /// ShowAsyncShadingInHeader changes.
        /// </summary>
        public void UpdateHeaderShadeColors()
        {
            SetHeaderShadeColors();
        }
        /// <summary>
        /// Async shading applies only in AsyncPlayback with ShowAsyncShadingInHeader set; it then
        /// uses one fixed color for both selected and unselected headers and black text, otherwise
        /// the theme colors.
        /// </summary>
        protected override void SetHeaderShadeColors()
        {
            Color asyncSelectedHeaderColor = Color.FromRgb(255, 198, 71);
            Color asyncUnselectedHeaderColor = Color.FromRgb(255, 198, 71);
            Color shadeTextColor = Color.FromRgb(0, 0, 0);

            bool isAsyncPlaybackShading = ImageViewerState == ImageViewerEnums.ImageViewerState.AsyncPlayback && ShowAsyncShadingInHeader;

            // The title bar colors are stored before the viewer calls, so they keep their values
            // even if the viewer throws below.
            TitleBarSelectedColor = isAsyncPlaybackShading ? asyncSelectedHeaderColor : FormsColorToWpf(_controllerManager.ThemeController.ContentHolderSelectedHeaderColor);
            TitleBarUnselectedColor = isAsyncPlaybackShading ? asyncUnselectedHeaderColor : FormsColorToWpf(_controllerManager.ThemeController.ContentHolderHeaderColor);

            try
            {
                if (_imageViewer != null)
                {
                    _imageViewer.SetHeaderShadeColors(
                        TitleBarSelectedColor.R, TitleBarSelectedColor.G, TitleBarSelectedColor.B,
                        TitleBarUnselectedColor.R, TitleBarUnselectedColor.G, TitleBarUnselectedColor.B,
                        TitleBarFading);
                }

                var textColor = isAsyncPlaybackShading ? shadeTextColor : FormsColorToWpf(_controllerManager.ThemeController.ContentHolderHeaderTextColor);
                var textColorSelected = isAsyncPlaybackShading ? shadeTextColor : FormsColorToWpf(_controllerManager.ThemeController.ContentHolderSelectedHeaderTextColor);
                if (_imageViewer != null)
                {
                    _imageViewer.SetHeaderFontColors(
                        textColorSelected.R, textColorSelected.G, textColorSelected.B, 
                        TitleBarSelectedColor.R, TitleBarSelectedColor.G, TitleBarSelectedColor.B, (short)0,

                        textColor.R, textColor.G, textColor.B,
                        TitleBarUnselectedColor.R, TitleBarUnselectedColor.G, TitleBarUnselectedColor.B, 0);
                }
            }
            catch (System.Windows.Forms.AxHost.InvalidActiveXStateException ex)
            {
                System.Diagnostics.Trace.WriteLine($"Exception occured while setting ActiveX Theme (ImageViewerControlWithOverlay): {ex.Message}");
            }
        }

        /// <summary>
        /// Does nothing when the viewer is already Live. Any non-workroom controller is stopped and
        /// replaced by the workroom's before the state changes.
        /// </summary>
        public void SetImageViewerStateLive()
        {
            if (!(ImageViewerState == ImageViewerEnums.ImageViewerState.Live))
            {
                //Stop using the browse controller we used in playback or setup state
                if (BrowseControllerInBase != _workroom.BrowseController)
                {
                    BrowseControllerInBase.SetPlaybackMode(PlaybackModeType.Stop, true);
                    BrowseControllerInBase = _workroom.BrowseController;
                    UpdateRegistrationInBrowseController();
                }

                _isStandalone = false;
                _imageViewerState = ImageViewerEnums.ImageViewerState.Live;
                HandleWorkspaceMode();

                CompleteSetImageViewerState();
            }
        }

        /// <summary>
        /// Live output is stopped first; after the switch, the viewer jumps to the workroom
        /// controller's time so it lines up with the other synchronized views.
        /// </summary>
        public void SetImageViewerStateSyncPlayback()
        {
            if (!(ImageViewerState == ImageViewerEnums.ImageViewerState.SyncPlayback))
            {
                if (ImageViewerState == ImageViewerEnums.ImageViewerState.Live)
                {
                    ImageViewerLiveStop();
                }

                //Stop using the browse controller we used in playback
                if (BrowseControllerInBase != _workroom.BrowseController)
                {
                    BrowseControllerInBase.SetPlaybackMode(PlaybackModeType.Stop, true);
                    BrowseControllerInBase = _workroom.BrowseController;
                    UpdateRegistrationInBrowseController();
                }

                _isStandalone = false;
                _imageViewerState = ImageViewerEnums.ImageViewerState.SyncPlayback;
                HandleWorkspaceMode();

                // BrowseControllerInBase is the workroom controller at this point, so this is the
                // shared time.
                ImageViewerGoto(BrowseControllerInBase.BrowseTime);

                CompleteSetImageViewerState();
            }
        }

        /// <summary>
        /// MinValue keeps the current time, MaxValue jumps to the end, and any other value is set
        /// on the async controller before switching. Example: a time of 10:00 sets the controller
        /// to 10:00 and then switches; if the viewer is already in AsyncPlayback, it only calls
        /// ImageViewerGoto(10:00). A current async controller must exist when switching into this
        /// state.
        /// </summary>
        public void SetImageViewerStateAsyncPlayback(DateTime browseTime)
        {
            if (!(ImageViewerState == ImageViewerEnums.ImageViewerState.AsyncPlayback))
            {
                if (_imageViewerState == ImageViewerEnums.ImageViewerState.Live)
                {
                    ImageViewerLiveStop();
                }

                if (browseTime != DateTime.MinValue && browseTime != DateTime.MaxValue)
                {
                    _currentAsyncBrowseController.SetBrowseTime(browseTime, true, true);
                }

                //Use the local browse controller
                if (BrowseControllerInBase != _currentAsyncBrowseController)
                {
                    BrowseControllerInBase = _currentAsyncBrowseController;
                    UpdateRegistrationInBrowseController();
                }

                // Standalone is set only in this state; the other setters clear it.
                _isStandalone = true;
                _imageViewerState = ImageViewerEnums.ImageViewerState.AsyncPlayback;
                HandleWorkspaceMode();

                // Set again here because the setter of BrowseControllerInBase computed the mode
                // before the state changed.
                _currentAsyncBrowseController.SetBrowseControllerMode(IsLive, IsPlayback);

                if (browseTime == DateTime.MaxValue)
                {
                    ImageViewerEnd();
                }

                CompleteSetImageViewerState();
            }
            else
            {
                if (browseTime == DateTime.MaxValue)
                {
                    ImageViewerEnd();
                }
                else if (browseTime != DateTime.MinValue)
                {
                    ImageViewerGoto(browseTime);
                }
            }
        }

        /// <summary>
        /// Same steps as the Live setter, but also stops live output when leaving Live.
        /// </summary>
        public void SetImageViewerStateSetup()
        {
            if (!(ImageViewerState == ImageViewerEnums.ImageViewerState.Setup))
            {
                if (_imageViewerState == ImageViewerEnums.ImageViewerState.Live)
                {
                    ImageViewerLiveStop();
                }

                //Stop using the browse controller we used in playback
                if (BrowseControllerInBase != _workroom.BrowseController)
                {
                    BrowseControllerInBase.SetPlaybackMode(PlaybackModeType.Stop, true);
                    BrowseControllerInBase = _workroom.BrowseController;
                    UpdateRegistrationInBrowseController();
                }

                _isStandalone = false;
                _imageViewerState = ImageViewerEnums.ImageViewerState.Setup;
                HandleWorkspaceMode();

                CompleteSetImageViewerState();
            }
        }

        /// <summary>
        /// Turns on hover and leave notifications from the viewer; ResetImageViewerEvents turns
        /// them off with 0.
        /// </summary>
        protected override void SetImageViewerEvents()
        {
            base.SetImageViewerEvents();
            if (_imageViewer != null)
            {
                _imageViewer.SetOnMouseHoverEventStatus(1);
                _imageViewer.SetOnMouseLeaveEventStatus(1);
            }
        }
        protected override void ResetImageViewerEvents()
        {
            base.ResetImageViewerEvents();
            if (_imageViewer != null)
            {
                _imageViewer.SetOnMouseHoverEventStatus(0);
                _imageViewer.SetOnMouseLeaveEventStatus(0);
            }
        }

        #region Private methods

        /// <summary>
        /// Example: ZIndex values 5, 2 and 9 are sorted to 9, 5, 2, and the controls are passed to
        /// SendToBackOfPanel in that order, followed by the image viewer panel and then the text
        /// label.
        /// </summary>
        private void UpdateOverlayControlsZIndex()
        {
            // Sort the list
            _overlayedControls.Sort(delegate (IOverlayedControl x, IOverlayedControl y)
            {
                return y.ZIndex.CompareTo(x.ZIndex);
            });

            foreach (IOverlayedControl overlayedControl in _overlayedControls)
            {
                if (overlayedControl.WpfControl != null)
                {
                    SendToBackOfPanel(overlayedControl.WpfControl);
                }
            }

            // Make sure our "actual" image viewer control (our default Wpf panel) is behind all our added controls
            SendToBackOfPanel(_actualImageViewerControlPanel);

            if (_textLabel != null)
            {
                // Make sure text label is on topmost overlay position.
                SendToBackOfPanel(_textLabel);
            }
        }

        /// <summary>
        /// Does nothing when the viewer is missing or not visible. While the virtual joystick is
        /// active, every overlay with a WPF control is hidden. Otherwise each control's show mode
        /// for the current state is applied, and controls that depend on the mouse are set in a
        /// second pass.
        /// </summary>
        internal void UpdateOverlayControlsVisibility()
        {
            if (_imageViewer != null && _imageViewer.IsVisible)
            {
                // List of overlays visible when mouse is over image viewer
                var visibleOnMouseOver = new List<Control>();
                foreach (IOverlayedControl overlayedControl in _overlayedControls)
                {
                    // We support both IOverlayedControl with WpfControl == null as well.
                    if (overlayedControl.WpfControl != null)
                    {
                        if (_virtualJoystickActive)
                        {
                            overlayedControl.WpfControl.Visibility = Visibility.Hidden;
                            continue;
                        }

                        switch (ImageViewerState)
                        {
                            case ImageViewerEnums.ImageViewerState.Live:
                                ChangeVisibilityOnControl(overlayedControl.LiveShowMode, visibleOnMouseOver, overlayedControl.WpfControl);
                                break;
                            case ImageViewerEnums.ImageViewerState.SyncPlayback:
                                ChangeVisibilityOnControl(overlayedControl.SyncBrowseShowMode, visibleOnMouseOver, overlayedControl.WpfControl);
                                break;
                            case ImageViewerEnums.ImageViewerState.AsyncPlayback:
                                ChangeVisibilityOnControl(overlayedControl.AsyncBrowseShowMode, visibleOnMouseOver, overlayedControl.WpfControl);
                                break;
                            case ImageViewerEnums.ImageViewerState.Setup:
                                ChangeVisibilityOnControl(overlayedControl.SetupShowMode, visibleOnMouseOver, overlayedControl.WpfControl);
                                break;
                        }
                    }
                }

                // Now change visibility for the ones that are set to visible only when mouse is over image viewer
                foreach (Control control in visibleOnMouseOver)
                {
                    // Example: with MouseOver true but the cursor hidden by HideMouseCursor, these
                    // controls are hidden.
                    control.Visibility = MouseOver && _mouseVisible ? Visibility.Visible : Visibility.Hidden;
                }

                UpdateOverlayControlsZIndex();
            }
        }
        /// <summary>
        /// Always and never modes are applied at once; mouse-over controls are only collected so
        /// that the caller sets them after the loop.
        /// </summary>
        private static void ChangeVisibilityOnControl(ShowMode showMode, List<Control> visibleOnMouseOver, UserControl control)
        {
            switch (showMode)
            {
                case ShowMode.AlwaysVisible:
                    control.Visibility = Visibility.Visible;
                    break;
                case ShowMode.NeverVisible:
                    control.Visibility = Visibility.Hidden;
                    break;
                case ShowMode.VisibleOnMouseOverImageViewer:
                    // This mode require that we set the control's visibility as the last event
                    visibleOnMouseOver.Add(control);
                    break;
            }
        }

        /// <summary>
        /// Audio controls are disabled for a selected viewer in AsyncPlayback and enabled in any
        /// other state; an unselected viewer leaves them unchanged.
        /// </summary>
        private void EnableAudioPanelUI()
        {
            if (Selected)
            {
                if (ImageViewerState == ImageViewerEnums.ImageViewerState.AsyncPlayback)
                {
                    _controllerManager.AudioController.EnableUI = false;
                }
                else
                {
                    _controllerManager.AudioController.EnableUI = true;
                }
            }
        }

        /// <summary>
        /// A selected viewer in AsyncPlayback hands audio to its async controller unless the audio
        /// devices are locked. Otherwise audio is returned to the workroom controller only if it
        /// was following this viewer's async controller, so other viewers' assignments are left
        /// alone.
        /// </summary>
        protected override void ImageViewerUpdateState()
        {
            base.ImageViewerUpdateState();

            if (_selected && ImageViewerState == ImageViewerEnums.ImageViewerState.AsyncPlayback)
            {
                if (!_controllerManager.AudioController.DevicesLock)
                {
                    _controllerManager.AudioController.BrowseController = _currentAsyncBrowseController;
                }
            }
            else
            {
                if (_controllerManager.AudioController.BrowseController == _currentAsyncBrowseController)
                {
                    _controllerManager.AudioController.BrowseController = _workroom.BrowseController;
                }
            }

            UpdateOverlayPtzControl();
            UpdateOverlayControlsVisibility();
        }

        /// <summary>
        /// The base registration applies only while the workroom controller is in use; async
        /// controllers get theirs through RegisterInCurrentAsyncBrowseController.
        /// </summary>
        protected override bool ShouldRegisterInBrowseController()
        {
            return BrowseControllerInBase == _workroom.BrowseController && base.ShouldRegisterInBrowseController();
        }

        /// <summary>
        /// An empty device id means there is nothing to register, so any existing async
        /// registration is removed instead.
        /// </summary>
        protected override void UpdateRegistrationInBrowseController()
        {
            base.UpdateRegistrationInBrowseController();
            if (_deviceIdForBrowseController != Guid.Empty)
            {
                RegisterInCurrentAsyncBrowseController();
            }
            else
            {
                UnregisterInCurrentAsyncBrowseController();
            }
        }

        /// <summary>
        /// Special registration method for current instance browse controller,
        /// method will either appy on the local browse controller or the global browse controller, depending on the operation mode (standalone/synchronized)
        /// </summary>
        private void RegisterInCurrentAsyncBrowseController()
        {
            // Both branches use the same instance id, which is what
            // UnregisterInCurrentAsyncBrowseController removes.
            if (_currentAsyncBrowseController != null)
            {
                _currentAsyncBrowseController.RegisterDeviceInstance(_deviceIdForBrowseController, _instanceIdForBrowseController);
            }
            else
            {
                if (BrowseControllerInBase != null)
                {
                    // Registration should only occur on the fixed browse controller here
                    BrowseControllerInBase.RegisterDeviceInstance(_deviceIdForBrowseController, _instanceIdForBrowseController);
                }
            }
        }
        /// <summary>
        /// Special registration removal method for current instance browse controller,
        /// method will either appy on the local browse controller or the global browse controller, depending on the operation mode (standalone/synchronized)
        /// </summary>
        private void UnregisterInCurrentAsyncBrowseController()
        {
            if (_currentAsyncBrowseController != null)
            {
                _currentAsyncBrowseController.UnRegisterDeviceInstance(_instanceIdForBrowseController);
            }
            else
            {
                if (BrowseControllerInBase != null)
                {
                    // Registration removal should only occur on the fixed browse controller here
                    BrowseControllerInBase.UnRegisterDeviceInstance(_instanceIdForBrowseController);
                }
            }
        }

        /// <summary>
        /// Called at the end of every real state change. Listeners of the state-changed event see
        /// the new audio, PTZ, overlay and header settings; only the margin is updated after the
        /// event.
        /// </summary>
        private void CompleteSetImageViewerState()
        {
            EnableAudioPanelUI();
            UpdateOverlayPtzControl();
            UpdateOverlayControlsVisibility();
            SetHeaderShadeColors();
            FireImageViewerStateChangedEvent(new EventArgs());
            UpdateImageViewerControlsMargin();
        }

        /// <summary>
        /// Safe to call before the handler exists, for example from refreshes during base
        /// construction.
        /// </summary>
        protected void UpdateOverlayPtzControl()
        {
            _ptzButtonsHandler?.UpdateButtonsMode();
        }

        /// <summary>
        /// Acts only on transitions: running 1 while inactive starts the joystick mode, running 0
        /// while active ends it, and repeated moves with the same value change nothing. Each
        /// transition refreshes the PTZ buttons and overlay visibility.
        /// </summary>
        protected override void OnVirtualJoystickMove(double coordinateX, double coordinateY, short running)
        {
            base.OnVirtualJoystickMove(coordinateX, coordinateY, running);

            if (running == 1 && !_virtualJoystickActive)
            {
                _virtualJoystickActive = true;
                _ptzButtonsHandler.UpdateButtonsMode();
                UpdateOverlayControlsVisibility();
            }
            else if (running == 0 && _virtualJoystickActive)
            {
                _virtualJoystickActive = false;
                _ptzButtonsHandler.UpdateButtonsMode();
                UpdateOverlayControlsVisibility();
            }
        }

        /// <summary>
        /// Re-evaluates browse controller registration when the workspace mode changes.
        /// </summary>
        protected override void WorkSpaceModeChanged()
        {
            UpdateRegistrationInBrowseController();
        }

        /// <summary>
        /// Same re-evaluation as above, for a change of the workspace state.
        /// </summary>
        protected override void WorkSpaceStateChanged()
        {
            UpdateRegistrationInBrowseController();
        }

        #endregion
    }
}
