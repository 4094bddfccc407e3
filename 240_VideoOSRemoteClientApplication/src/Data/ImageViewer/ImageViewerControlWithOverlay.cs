using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    /// <summary>
    /// Subclass of ImageViewerControl used to create image viewers/tiles in live mode, playback mode etc.
    /// Differs from ImageViewerControl by having an overlay/controll panel that is displayed on top of the image when 
    /// mouse is hovering over the image viewer.
    /// </summary>
    public class ImageViewerControlWithOverlay : ImageViewerControl
    {
        /// <summary>
        /// The space from the top of the imageViewer to the actual part of the timeline. Includes both button and space.
        /// </summary>
        private readonly int _timelineOffset = 40;

        // State of the image viewer.
        private ImageViewerState _imageViewerState;

        // All buttons that are overlayed onto the image viewer control.
        private List<IOverlayedControl> _overlayedControls = new List<IOverlayedControl>();

        // The browse controller used when in async playback mode.
        private BrowseControllerForAsyncPlayback _currentAsyncBrowseController;
        // The browse controller when not using "external" async browse controller (another view item is controlling this tile).
        private BrowseControllerForAsyncPlayback _defaultAsyncBrowseController;

        /// <summary>
        /// Occurs whenever the state of the image viewer changes.
        /// </summary>
        public event EventHandler ImageViewerStateChangedEvent;

        /// <summary>
        /// Fires the ImageViewerStateChangedEvent event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FireImageViewerStateChangedEvent(EventArgs e)
        {
            if (ImageViewerStateChangedEvent != null)
            {
                ImageViewerStateChangedEvent(this, e);
            }
        }

        // PTZ buttons overlay.
        // Needs to be created after _imageViewer, since this one will control
        // the MouseDown etc in some cases.
        private PtzButtonOverlay _ptzButtonOverlay;

        // Flags that the next image received after the next image request should be. 
        // Used in order to display the image that is closest in time to the chosen
        // recorded image by the user.
        private bool _readNextDisplayedImageTime;

        // Flags that we are currently internally updating the async browse time.
        private bool _updatingAsyncBrowseTime;

        /// <summary>
        /// Occurs when the async browse time changes.
        /// </summary>
        public event EventHandler AsyncBrowseTimeChangedEvent;

        // Flags that overlay PTZ control should be displayed or not.
        private bool _enableOverlayPtzControl;

        // Flags that virtual joystick is taking place.
        private bool _virtualJoystickActive;

        // Show shading in header for async playback image viewers.
        public bool ShowAsyncShadingInHeader {
            get;
            set;
        }

        // True if the mouse is currently hovering over the panel (can also be true if mouse is hovering over overlayed controls).
        private bool _mouseOver;
        internal bool MouseOver {
            get {
                return _mouseOver;
            }
            set {
                // Listeners are notified only when the value actually changes.
                if (value != _mouseOver) {
                    _mouseOver = value;

                    // Notify listeners of this change.
                    FireMouseOverChangedEvent(new EventArgs());
                }
            }
        }

        // Tells us if the mouse is over the overlayed control (used when mouse is hovered over overlayed control - not over the
        // ImageViewerControl "itself").
        private bool _mouseOverOverlay;

        // Tells us if the mouse cursor is currently visible.
        private bool _mouseVisible = true;

        /// <summary>
        /// Notifies subscribers when the mouse over state has changed.
        /// </summary>
        internal event EventHandler MouseOverChangedEvent;

        /// <summary>
        /// Fires the MouseOverChangedEvent event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FireMouseOverChangedEvent(EventArgs e)
        {
            if (MouseOverChangedEvent != null)
            {
                MouseOverChangedEvent(this, e);
            }
        }

        // DigitalZoomYOffset is the difference in height between _imageViewerControlPanel (here effectively the ControlPanel) and
        // _actualImageViewerControlPanel (here named ActualControlPanel).
        internal int DigitalZoomYOffset {
            set {
                _digitalZoomYOffset = value;
                UpdateDigitalZoomInfoImageControlPanelSizeAndPosition(true);
            }
        }


        /// <summary>
        /// True if displayed in a selected ContentHolder
        /// </summary>
        public override bool Selected {
            set {
                base.Selected = value;

                // Enable/Disable the audio panel UI dependent on this becoming selected/unselected.
                EnableAudioPanelUI();
                UpdateTypeImageBackground();
            }
            get {
                return base.Selected;
            }
        }

        // The static comparison delegate
        private static Comparison<IOverlayedControl> _controlComparer = delegate(IOverlayedControl x, IOverlayedControl y) {
            // This sorts by descending ZIndex. For example, ZIndex 3 and 1 sort as 3, 1. Each is
            // sent to back in turn, so 1 ends up behind 3, and the highest ZIndex stays frontmost
            // among the overlays.
            return y.ZIndex.CompareTo(x.ZIndex);
        };

        public bool EnableOverlayPtzControl {
            get { return _enableOverlayPtzControl; }
            set { _enableOverlayPtzControl = value; }
        }

        public ImageViewerState ImageViewerState {
            get { return _imageViewerState; }
            set {
                // Order matters in this setter. Live streaming is stopped before the browse
                // controller is swapped. _imageViewerState is assigned before
                // HandleApplicationMode, because CurrentApplicationMode is derived from that
                // field. Setting the same value again does nothing.
                if (_imageViewerState != value) {
                    bool browseControllerUpdated = false;

                    // Only leaving Live stops live viewing. Moves between the playback states and
                    // Setup do not call ImageViewerLiveStop.
                    if (_imageViewerState == ImageViewerState.Live) {
                        ImageViewerLiveStop();
                    }

                    // Async playback puts the tile on its own timeline
                    // (_currentAsyncBrowseController). Every other state uses the shared
                    // application browse controller. The registration is redone only when the
                    // controller actually changes.
                    if (value == ImageViewerState.AsyncPlayback) {
                        if (BrowseControllerInBase != _currentAsyncBrowseController) {
                            BrowseControllerInBase = _currentAsyncBrowseController;
                            UpdateRegistrationInBrowseController();
                            browseControllerUpdated = true;
                        }

                        // Async playback is the only state that marks the tile as standalone.
                        _isStandalone = true;
                    }
                    else {
                        if (BrowseControllerInBase != _controllerManager.BrowseController) {
                            BrowseControllerInBase = _controllerManager.BrowseController;
                            UpdateRegistrationInBrowseController();
                            browseControllerUpdated = true;
                        }

                        _isStandalone = false;
                    }
                    _imageViewerState = value;

                    HandleApplicationMode(CurrentApplicationMode);

                    // Only a BrowseControllerForAsyncPlayback needs its mode pushed here. That
                    // includes a synchronized controller set through
                    // SetSynchronizedBrowseControllerDrarivelOnly.
                    BrowseControllerForAsyncPlayback asyncController = BrowseControllerInBase as BrowseControllerForAsyncPlayback;
                    if (asyncController != null) {
                        // Make sure we are handling the correct application mode - going for CurrentApplicationMode here since we use the local _imageViewerState to decide.
                        asyncController.SetApplicationMode(CurrentApplicationMode);
                    }
                    
                    EnableAudioPanelUI();

                    UpdateOverlayPtzControl();
                    UpdateOverlayControlsVisibility();

                    // A new controller starts at a defined position. If the application is in live
                    // mode, an async tile jumps to the end. Otherwise it copies the shared browse
                    // time, so it starts where the common timeline is. A tile returning to a
                    // shared controller goes to that controller's time.
                    if (browseControllerUpdated) {
                        if (_imageViewerState == ImageViewerState.AsyncPlayback) {
                            if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode) {
                                ImageViewerEnd();
                            }
                            else {
                                _currentAsyncBrowseController.SetBrowseTime(_controllerManager.BrowseController.BrowseTime, true);
                            }
                        }
                        else {
                            ImageViewerGoto(BrowseControllerInBase.BrowseTime);
                        }
                    }

                    // Update the header color to show that this is an async viewer.
                    SetHeaderShadeColors();
                    
                    // Notify listeners that the state has been changed.
                    FireImageViewerStateChangedEvent(new EventArgs());

                    // This must come after the state is assigned. Async tiles reserve
                    // _timelineOffset pixels (40) for the timeline, and every other state uses 0.
                    // The setter repositions the digital zoom info panel at once.
                    DigitalZoomYOffset = ImageViewerState == ImageViewerState.AsyncPlayback ? _timelineOffset : 0;
                }
            }
        }

        internal BrowseControllerForAsyncPlayback AsyncBrowseController {
            get { return _currentAsyncBrowseController; }
        }

        /// <summary>
        /// The tile is unregistered from the old controller and its events are detached before the
        /// swap. Otherwise the old controller keeps reporting to this tile. This only runs fully
        /// when the state actually changes.
        /// </summary>
        internal void SetSynchronizedBrowseControllerDrarivelOnly(BrowseControllerForAsyncPlayback browseControllerForAsyncPlayback)
        {
            UnregisterInCurrentAsyncBrowseController();
            RemoveAyncBrowseControllerEvents();

            _currentAsyncBrowseController = browseControllerForAsyncPlayback;
            SetupAsyncBrowseControllerEvents();
            RegisterInCurrentAsyncBrowseController();

            // The state setter points BrowseControllerInBase at the shared controller, because
            // SyncPlayback is not AsyncPlayback. The assignment below must come after it, to put
            // the synchronized controller back in place.
            ImageViewerState = ImageViewerState.SyncPlayback;

            // Update image viewer to use new browse controller.
            BrowseControllerInBase = _currentAsyncBrowseController;
            UpdateRegistrationInBrowseController();
        }
        
        protected override ApplicationController.ApplicationModeType CurrentApplicationMode {
            get {
                // States other than the four listed fall back to the application's mode.
                switch (_imageViewerState) {
                    case ImageViewerState.Live:
                        return ApplicationController.ApplicationModeType.LiveMode;

                    case ImageViewerState.SyncPlayback:
                    case ImageViewerState.AsyncPlayback:
                        return ApplicationController.ApplicationModeType.BrowseMode;

                    case ImageViewerState.Setup:
                        return ApplicationController.ApplicationModeType.SetupMode;

                    default:
                        return _controllerManager.ApplicationController.ApplicationMode;
                }
            }
        }

        protected override bool IsSelectedOrInAsyncBrowse {
            get {
                // An async tile counts as active even when not selected, because it runs its own
                // timeline.
                return _selected || ImageViewerState == ImageViewerState.AsyncPlayback;
            }
        }

        protected bool VirtualJoystickActive {
            get { return _virtualJoystickActive; }
        }

        public ImageViewerControlWithOverlay(ControllerManager controllerManager, bool enableDigitalZoom, bool enableIpix)
            :this(controllerManager, enableDigitalZoom, enableIpix, false)
        {
        }

        public ImageViewerControlWithOverlay(ControllerManager controllerManager, bool enableDigitalZoom, bool enableIpix, bool registerInBrowseController) :
            base(controllerManager, enableDigitalZoom, enableIpix, registerInBrowseController)
        {
			ShowAsyncShadingInHeader = false;

            // Begin by initializing all buttons onto the image viewer overlay
            
            // Set to match current application mode.
            if (controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode) {
                // The initial state follows the application mode. Any mode other than live or
                // browse maps to Setup.
                _imageViewerState = ImageViewerState.Live;
            }
            else if (controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode) {
                _imageViewerState = ImageViewerState.SyncPlayback;
            }
            else {
                _imageViewerState = ImageViewerState.Setup;
            }

            // The tile always owns a default async controller, so _currentAsyncBrowseController is
            // non-null from construction on.
            CreateLocalBrowseController(controllerManager);

            _ptzButtonOverlay = new PtzButtonOverlay(this, controllerManager);
            _ptzButtonOverlay.PtzControlMouseDownEvent += control_MouseDown;
            _ptzButtonOverlay.PtzControlMouseEnterEvent += control_MouseEnter;
            _ptzButtonOverlay.PtzControlMouseLeaveEvent += control_MouseLeave;

            // The PTZ overlay is sized to its maximum control size.
            _ptzButtonOverlay.Width = _ptzButtonOverlay.MaxControlWidth;
            _ptzButtonOverlay.Height = _ptzButtonOverlay.MaxControlHeight;

            // Add ptz buttons to panel.
            SetOverlayedControls(new List<IOverlayedControl>() { _ptzButtonOverlay });

            // Listen on digital zoom event in order to be sure the PTZ buttons are hidden when (a) no PTZ capable camera ... well the if-clause in UpdateOverlayPtzControl takes care of this
            _controllerManager.DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent += DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent;

            // Internal event handling on the panel size.
            Panel.SizeChanged += Panel_SizeChanged;

            // Internal event handling on the _textLabel MouseEnter
            _textLabel.MouseEnter += _textLabel_MouseEnter;
            _textLabel.MouseLeave += _textLabel_MouseLeave;

            // Hook up mouse action handling.
            HideMouseCursor.Instance.MouseVisibilityChanged += Instance_MouseVisibilityChanged;
        }


        //_______________________________ Dispose ______________________________________________
        public override void Dispose() {
            // The tile detaches from the long-lived controllers and the HideMouseCursor singleton.
            // Otherwise they keep it alive and call into it after disposal.
            _controllerManager.DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent -= DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent;
            
            RemoveAyncBrowseControllerEvents();
            // This follows RemoveAyncBrowseControllerEvents, so the default controller is detached
            // and closed even when a synchronized controller is current.
            DisposeDefaultAsyncBrowseController();

            if (_ptzButtonOverlay != null)
            {
                _ptzButtonOverlay.PtzControlMouseDownEvent -= control_MouseDown;
                _ptzButtonOverlay.PtzControlMouseEnterEvent -= control_MouseEnter;
                _ptzButtonOverlay.PtzControlMouseLeaveEvent -= control_MouseLeave;
                // Shutdown is called before Dispose and before the field is cleared.
                // UpdateOverlayPtzControl tolerates the null afterwards.
                _ptzButtonOverlay.Shutdown();
                _ptzButtonOverlay.Dispose();
                _ptzButtonOverlay = null;
            }

            _textLabel.MouseEnter -= _textLabel_MouseEnter;
            _textLabel.MouseLeave -= _textLabel_MouseLeave;

            Panel.SizeChanged -= Panel_SizeChanged;

            HideMouseCursor.Instance.MouseVisibilityChanged -= Instance_MouseVisibilityChanged;

            base.Dispose();
        }

        //_______________________________ Async browse time ______________________________________________
        private void CreateLocalBrowseController(ControllerManager controllerManager) {
            _defaultAsyncBrowseController = new BrowseControllerForAsyncPlayback();
            _defaultAsyncBrowseController.SetApplicationMode(controllerManager.ApplicationController.ApplicationMode);
            _currentAsyncBrowseController = _defaultAsyncBrowseController;

            SetupAsyncBrowseControllerEvents();
        }

        private void DisposeDefaultAsyncBrowseController()
        {
            if (_defaultAsyncBrowseController != null)
            {
                _defaultAsyncBrowseController.browseTimeChangedEvent -= _localBrowseController_browseTimeChangedEvent;
                _defaultAsyncBrowseController.RecordedImageDisplayed -= _localBrowseController_RecordedImageDisplayed;

                _defaultAsyncBrowseController.Close();
                _defaultAsyncBrowseController = null;
            }
        }

        private void SetupAsyncBrowseControllerEvents()
        {
            if (_currentAsyncBrowseController != null)
            {
                _currentAsyncBrowseController.browseTimeChangedEvent += _localBrowseController_browseTimeChangedEvent;
                _currentAsyncBrowseController.RecordedImageDisplayed += _localBrowseController_RecordedImageDisplayed;
            }
        }

        private void RemoveAyncBrowseControllerEvents()
        {
            if (_currentAsyncBrowseController != null)
            {
                _currentAsyncBrowseController.browseTimeChangedEvent -= _localBrowseController_browseTimeChangedEvent;
                _currentAsyncBrowseController.RecordedImageDisplayed -= _localBrowseController_RecordedImageDisplayed;
            }
        }

        /// <summary>
        /// _updatingAsyncBrowseTime is set while listeners run. Any SetAsyncBrowseTime call they
        /// make in response is ignored, which prevents a feedback loop. Nothing fires while the
        /// tile has no ViewItem.
        /// </summary>
        private void _localBrowseController_browseTimeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs e) {
            if (ViewItem != null) {
                _updatingAsyncBrowseTime = true;
                FireAsyncBrowseTimeChangedEvent(new EventArgs());
                _updatingAsyncBrowseTime = false;
            }
        }

        /// <summary>
        /// This is ignored while the tile itself is reporting a time change, see
        /// _localBrowseController_browseTimeChangedEvent.
        /// </summary>
        public void SetAsyncBrowseTime(DateTime dateTime) {
            if (_currentAsyncBrowseController != null && _updatingAsyncBrowseTime == false) {
                _currentAsyncBrowseController.SetBrowseTime(dateTime, true);
            }
        }

        protected virtual void FireAsyncBrowseTimeChangedEvent(EventArgs e) {
            if (AsyncBrowseTimeChangedEvent != null) {
                AsyncBrowseTimeChangedEvent(this, e);
            }
        }

        //_______________________________ Regular events ______________________________________________
        private void _textLabel_MouseLeave(object sender, EventArgs e) {
            UpdateMouseOverState(true);
        }

        private void _textLabel_MouseEnter(object sender, EventArgs e) {
            UpdateMouseOverState(true);
        }

        private void _imageViewer_onMouseLeave(object sender, EventArgs e) {
            UpdateMouseOverState(true);
        }

        private void _imageViewer_onMouseHover(object sender, EventArgs e) {
            UpdateMouseOverState(true);
        }

        //custom UserControl Event Handling
        private void control_MouseLeave(object sender, EventArgs e) {
            _mouseOverOverlay = false;

            // Allow mouse over even if off the image.
            UpdateMouseOverState(true);
        }

        private void control_MouseEnter(object sender, EventArgs e)
        {
            _mouseOverOverlay = true;

            // Allow mouse over even if off the image.
            UpdateMouseOverState(true);
        }

        private void control_MouseWheel(object sender, MouseEventArgs e)
        {
            HandleMouseWheel(e.Delta);
        }

        private void control_MouseDown(object sender, MouseEventArgs e)
        {
            FireClickEvent(e);
        }

        private void Panel_SizeChanged(object sender, EventArgs e) {
            UpdateOverlayPtzControl();
            UpdateOverlayControlsVisibility();
        }

        /// <summary>
        /// The flag is one-shot. Only the first recorded image displayed after
        /// ReadNextDisplayedImageTime moves the browse time, to that image's actual timestamp.
        /// Later images leave it alone.
        /// </summary>
        private void _localBrowseController_RecordedImageDisplayed(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs e) {
            if (_readNextDisplayedImageTime) {
                _readNextDisplayedImageTime = false;

                BrowseControllerInBase.SetBrowseTime(e.Time, true);
            }
        }

        /// <summary>
        /// Tells us if the controlling interval for the digital zoom has changed, in order for us to determine if the
        /// PTZ buttons may be visible.
        /// </summary>
        private void DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent(object sender, CurrentDigitalZoomRectangleChangedEventArgs e) {
            // This only reacts to zoom changes on this tile's own view item, and only when digital
            // zoom is in use.
            if (e.CameraViewItem == ViewItem && UseDigitalZoom) {
                UpdateOverlayPtzControl();
            }
        }

        /// <summary>
        /// A hidden cursor also hides the hover-dependent overlays, see
        /// UpdateOverlayControlsVisibility.
        /// </summary>
        private void Instance_MouseVisibilityChanged(object sender, MouseVisibilityEventArgs e) {
            _mouseVisible = e.IsMouseVisible;

            // Update visibility of overlayed controls based on visibility/action of mouse.
            UpdateOverlayPtzControl();
            UpdateOverlayControlsVisibility();
        }

        /// <summary>
        /// The bounds are half-open. A point at X == Width or Y == Height counts as outside. With
        /// isMouseOverAllowed false, the tile counts as hovered only while the cursor is over an
        /// overlay control and inside the panel.
        /// </summary>
        public void UpdateMouseOverState(bool isMouseOverAllowed) {
            // Find position on screen and convert to client coordinates.
            Point pos = Cursor.Position;
            pos = _imageViewerControlPanel.PointToClient(pos);

            bool newState = false;

            // Update mouseOver.
            if (isMouseOverAllowed || (_mouseOverOverlay == true)) {
                if (pos.X >= 0 &&
                    pos.Y >= 0 &&
                    pos.X < _imageViewerControlPanel.Width &&
                    pos.Y < _imageViewerControlPanel.Height) {
                    newState = true;
                }
            }

            // The overlays are refreshed only on an actual change of hover state.
            if (newState != MouseOver) {
                MouseOver = newState;

                UpdateOverlayPtzControl();
                UpdateOverlayControlsVisibility();
            }
        }

        /// <summary>
        /// Subscribe to all events regarding ImageViewerControl, used to update overlay behavior etc.
        /// </summary>
        public override void RegisterImageViewerEventListeners() {
            base.RegisterImageViewerEventListeners();

            if (_imageViewer != null) {
                // Lister for mouse over events.
                _imageViewer.onMouseHover += _imageViewer_onMouseHover;

                // Lister for mouse leave events.
                _imageViewer.onMouseLeave += _imageViewer_onMouseLeave;
            }
        }

        /// <summary>
        /// Remove all events regarding ImageViewerControl, used to update overlay behavior etc.
        /// </summary>
        public override void UnregisterImageViewerEventListeners() {
            base.UnregisterImageViewerEventListeners();

            if (_imageViewer != null) {
                // Stop listening for mouse over events.
                _imageViewer.onMouseHover -= _imageViewer_onMouseHover;

                // Stop listening for mouse leave events.
                _imageViewer.onMouseLeave -= _imageViewer_onMouseLeave;
            }
        }

        /// <summary>
        /// Adds given overlay controls to the image viewer.
        /// </summary>
        /// <param name="controls"></param>
        public void SetOverlayedControls(ICollection<IOverlayedControl> controls)
        {
            foreach (IOverlayedControl overlayControl in controls) {
                // Controls already added are skipped, so duplicates are ignored. New form controls
                // start hidden until the visibility pass below places them.
                if (!_overlayedControls.Contains(overlayControl)) {
                    // Add overlay control
                    _overlayedControls.Add(overlayControl);

                    // Add Panel control (if any control created)
                    // and register events
                    if (overlayControl.FormControl != null && !(_imageViewerControlPanel.Controls.Contains(overlayControl.FormControl))) {
                        _imageViewerControlPanel.Controls.Add(overlayControl.FormControl);
                        overlayControl.FormControl.Visible = false;

                        overlayControl.FormControl.MouseEnter += control_MouseEnter;
                        overlayControl.FormControl.MouseLeave += control_MouseLeave;
                        overlayControl.FormControl.MouseWheel += control_MouseWheel;
                        overlayControl.FormControl.MouseDown += control_MouseDown;
                    }
                }
            }

            UpdateOverlayControlsZIndex();
            UpdateOverlayControlsVisibility();
		}

        /// <summary>
        /// Removes the given controls from the image viewer overlay. Note that it expects the same control objects that
        /// were used to add them.
        /// </summary>
        /// <param name="controls"></param>
        /// <param name="isClose"></param>
        public void RemoveOverlayedControls(ICollection<IOverlayedControl> controls, bool isClose) {
            foreach (IOverlayedControl overlayControl in controls) {
                // Controls are matched by reference. Objects not added before are ignored.
                if (_overlayedControls.Contains(overlayControl)) {
                    // Remove overlay control
                    _overlayedControls.Remove(overlayControl);

                    // Remove Panel control (if any control created)
                    // and remove events
                    if (overlayControl.FormControl != null && _imageViewerControlPanel.Controls.Contains(overlayControl.FormControl)) {
                        _imageViewerControlPanel.Controls.Remove(overlayControl.FormControl);

                        overlayControl.FormControl.MouseEnter -= control_MouseEnter;
                        overlayControl.FormControl.MouseLeave -= control_MouseLeave;
                        overlayControl.FormControl.MouseWheel -= control_MouseWheel;
                        overlayControl.FormControl.MouseDown -= control_MouseDown;
                    }
                }
            }

            // The UpdateOverlayControlsVisibility is skipped when
            // isClose is true!
            if (!isClose)
            {
                UpdateOverlayControlsVisibility();
            }
        }

        /// <summary>
        /// Exposed method for being able to hide any buttons while keeping track of state.
        /// </summary>
        /// <param name="show"></param>
        public void ShowOverlayButtons(bool show)
        {
            // Change visibility only
            foreach (IOverlayedControl overlayControl in _overlayedControls)
            {
                if (overlayControl.FormControl != null)
                {
                    overlayControl.FormControl.Visible = show;
                }
            }
        }
       
        //_______________________________ ActiveX methods (specific for this subclass) ________________________________
        /// <summary>
        /// Set a name prefix on the imageviewer and use a (new fixed) color
        /// </summary>
        /// <param name="label">the prefix</param>
        /// <param name="textColor">the color of the prefix</param>
        internal void SetPrefixLabel(string label, Color textColor) {
            if (_imageViewer != null) {
                _imageViewer.SetIndicatorPrefixLabel(label, textColor.R, textColor.G, textColor.B);
            }
        }

        /// <summary>
        /// Set header shade colors in order to hide certain controls.
        /// </summary>
        protected override void SetHeaderShadeColors() {
            Color asyncColorSelected = Color.FromArgb(255, 198, 71);
            Color asyncColorUnselected = Color.FromArgb(255, 198, 71);
            Color blackColor = Color.FromArgb(0, 0, 0);

            // The shading shows only in async playback and only when ShowAsyncShadingInHeader is
            // set. The constructor sets it to false.
            bool showAsyncMarkerHeader = ImageViewerState == ImageViewerState.AsyncPlayback && ShowAsyncShadingInHeader;

            TitleBarSelectedColor = showAsyncMarkerHeader ? asyncColorSelected : _controllerManager.ThemeController.ContentHolderSelectedHeaderColor;
            TitleBarUnselectedColor = showAsyncMarkerHeader ? asyncColorUnselected : _controllerManager.ThemeController.ContentHolderHeaderColor;

            // ActiveX calls can throw when the control is in an invalid state. This is traced and
            // ignored, so the theme change does not fail.
            try {
                if (_imageViewer != null) {
                    _imageViewer.SetHeaderShadeColors(TitleBarSelectedColor.R, TitleBarSelectedColor.G, TitleBarSelectedColor.B,
                                                      TitleBarUnselectedColor.R, TitleBarUnselectedColor.G, TitleBarUnselectedColor.B, TitleBarFading);
                }

                // Header text turns black over the async shade color. Otherwise it uses the theme
                // text colors.
                Color colorSelected = showAsyncMarkerHeader ? blackColor : _controllerManager.ThemeController.ContentHolderSelectedHeaderTextColor;
                Color colorUnselected = showAsyncMarkerHeader ? blackColor : _controllerManager.ThemeController.ContentHolderHeaderTextColor;
                
                if (_imageViewer != null) {
                    _imageViewer.SetHeaderFontColors(colorSelected.R, colorSelected.G,
                                                     colorSelected.B, TitleBarSelectedColor.R,
                                                     TitleBarSelectedColor.G, TitleBarSelectedColor.B,
                                                     0, colorUnselected.R, colorUnselected.G, colorUnselected.B,
                                                     TitleBarUnselectedColor.R, TitleBarUnselectedColor.G,
                                                     TitleBarUnselectedColor.B, 0);

                    UpdateTypeImageBackground();
                }
            }
            catch (AxHost.InvalidActiveXStateException e) {
                Trace.WriteLine("Exception occured while setting ActiveX Theme (ImageViewerControlWithOverlay): " + e.Message);
            }
        }

        /// <summary>
        /// Flags if the "overlaybutton border" should be visible or not
        /// </summary>
        /// <param name="enable">visible or not</param>
        internal void EnableOverlayedBorder(bool enable) {
            if (_imageViewer != null) {
                // The ActiveX call takes 1 or 0 rather than a bool.
                if (enable) {
                    _imageViewer.EnableOverlayedBorder(1);
                }
                else {
                    _imageViewer.EnableOverlayedBorder(0);
                }
            }
        }

        /// <summary>
        /// This arms the one-shot in _localBrowseController_RecordedImageDisplayed.
        /// </summary>
        internal void ReadNextDisplayedImageTime() {
            _readNextDisplayedImageTime = true;
        }

        protected override void SetImageViewerEvents() {
            base.SetImageViewerEvents();

            if (_imageViewer != null) {
                // 1 enables the ActiveX hover and leave events that drive the overlay, and 0 in
                // ResetImageViewerEvents disables them.
                _imageViewer.SetOnMouseHoverEventStatus(1);
                _imageViewer.SetOnMouseLeaveEventStatus(1);
            }
        }

        protected override void ResetImageViewerEvents() {
            base.ResetImageViewerEvents();

            if (_imageViewer != null) {
                _imageViewer.SetOnMouseHoverEventStatus(0);
                _imageViewer.SetOnMouseLeaveEventStatus(0);
            }
        }

        private void UpdateOverlayControlsZIndex() {
            // Sort the controls in order of there assigned ZIndex.
            _overlayedControls.Sort(_controlComparer);

            // "Send" overlayed controls back in the required order.
            foreach (IOverlayedControl control in _overlayedControls) {
                if (control.FormControl != null) {
                    control.FormControl.SendToBack(); 
                }
            }

            // Move/send back the actual image viewer control (with borders),
            // as well as textlabel on top of all those controls.
            _actualImageViewerControlPanel.SendToBack();
            _textLabel.SendToBack();
        }

        // Makes sure all controls are visible/hidden depending on state.
        internal void UpdateOverlayControlsVisibility()
        {
            // Nothing is changed while the viewer is missing or hidden. The next call after it
            // becomes visible applies the state.
            if (_imageViewer == null || !_imageViewer.Visible) {
                return;
            }

            // Temporary list for all controls visible depending on mouse over state.
            List<Control> visibleOnMouseOver = new List<Control>();

            foreach (IOverlayedControl control in _overlayedControls) {

                // While the virtual joystick runs, every overlay is hidden whatever its show mode.
                if (_virtualJoystickActive) {
                    control.FormControl.Visible = false;
                    continue;
                }

                switch (ImageViewerState) {
                    case ImageViewerState.Live:
                        ChangeVisibilityOnControl(control.LiveShowMode, visibleOnMouseOver, control.FormControl);

                        break;
                    case ImageViewerState.SyncPlayback:
                        ChangeVisibilityOnControl(control.SyncBrowseShowMode, visibleOnMouseOver, control.FormControl);

                        break;
                    case ImageViewerState.AsyncPlayback:
                        ChangeVisibilityOnControl(control.AsyncBrowseShowMode, visibleOnMouseOver, control.FormControl);

                        break;
                    case ImageViewerState.Setup:
                        ChangeVisibilityOnControl(control.SetupShowMode, visibleOnMouseOver, control.FormControl);

                        break;
                }
            }

            // Set visible/invisible after.
            foreach (Control control in visibleOnMouseOver) {
                control.Visible = (MouseOver && _mouseVisible);
            }

            // Update ZI-order
            UpdateOverlayControlsZIndex();
        }

        /// <summary>
        /// Show modes other than the three handled leave the control's visibility unchanged.
        /// </summary>
        private static void ChangeVisibilityOnControl(ShowMode showMode, List<Control> visibleOnMouseOver, UserControl control) {
            switch (showMode) {
                case ShowMode.AlwaysVisible:
                    control.Visible = true;
                    break;

                case ShowMode.NeverVisible:
                    control.Visible = false;
                    break;

                case ShowMode.VisibleOnMouseOverImageViewer:
                    visibleOnMouseOver.Add(control);
                    break;
            }
        }

        private void EnableAudioPanelUI()
        {
            // Only the selected tile drives the audio panel. An unselected tile never changes it.
            // Audio UI is disabled while the selected tile plays back on its own timeline.
            if (Selected)
            {
                if (ImageViewerState == ImageViewerState.AsyncPlayback)
                {
                    _controllerManager.AudioController.EnableUI = false;
                }
                else
                {
                    _controllerManager.AudioController.EnableUI = true;
                }
            }
        }

        protected override void ImageViewerUpdateState()
        {
            base.ImageViewerUpdateState();

            // Audio follows the tile's own timeline only while it is selected and in async
            // playback, and not while DevicesLock is set. Otherwise audio returns to the shared
            // controller, but only if it was following this tile's controller.
            if (_selected && ImageViewerState == ImageViewerState.AsyncPlayback)
            {
                if (!_controllerManager.AudioController.DevicesLock)
                {
                    _controllerManager.AudioController.BrowseController = _currentAsyncBrowseController;
                }
            }
            else if (_controllerManager.AudioController.BrowseController == _currentAsyncBrowseController)
            {
                _controllerManager.AudioController.BrowseController = _controllerManager.BrowseController;
            }

            // Update the PTZ control (visibility and such).
            UpdateOverlayPtzControl();

            // Update the visibility of overlay controls (visibility of PTZ as well, not to be confused with the PTZControl).
            UpdateOverlayControlsVisibility();
        }

        protected override bool ShouldRegisterInBrowseController() {
            // The tile registers in the base controller only while it uses the shared controller.
            // The async controller is handled in UpdateRegistrationInBrowseController.
            return BrowseControllerInBase == _controllerManager.BrowseController && base.ShouldRegisterInBrowseController();
        }

        protected override void UpdateRegistrationInBrowseController() {
            base.UpdateRegistrationInBrowseController();
            // An empty device id means there is no device to play back, so the instance is removed
            // from the async controller.
            if (_deviceIdForBrowseController != System.Guid.Empty ) {
                RegisterInCurrentAsyncBrowseController();
            } else {
                UnregisterInCurrentAsyncBrowseController();
            }
        }

        private void RegisterInCurrentAsyncBrowseController() {
            if (_currentAsyncBrowseController != null) {
                _currentAsyncBrowseController.RegisterDeviceInstance(_deviceIdForBrowseController, _instanceIdForBrowseController);
            }
        }
        private void UnregisterInCurrentAsyncBrowseController() {
            if (_currentAsyncBrowseController != null) {
                _currentAsyncBrowseController.UnRegisterDeviceInstance(_instanceIdForBrowseController);
            }
        }
        
        protected void UpdateOverlayPtzControl() {
            if (_ptzButtonOverlay != null) {
                _ptzButtonOverlay.UpdateControl();
            }
        }

        protected override void OnVirtualJoystickMove(double coordinateX, double coordinateY, short running) {
            base.OnVirtualJoystickMove(coordinateX, coordinateY, running);

            // running is 1 while the joystick is moving and 0 when it stops. Only these
            // transitions refresh the overlays.
            if (running == 1 && _virtualJoystickActive == false) {
                _virtualJoystickActive = true;
                UpdateOverlayControlsVisibility();
            }
            else if (running == 0 && _virtualJoystickActive == true) {

                _virtualJoystickActive = false;
                UpdateOverlayControlsVisibility();
            }
        }
    }
}
