/*
 * Maps PTZ button gestures from an image viewer overlay onto camera PTZ commands, and decides
 * which pan, tilt and zoom buttons that overlay shows as enabled. UpdateButtonsMode reads camera,
 * workspace and mouse state and writes three button modes back to the viewer. A press calls
 * MoveStart, which arms a 200 ms WinForms timer. If MoveStop arrives before the timer fires, one
 * step is sent through MoveStep; otherwise the tick starts continuous movement and the later
 * MoveStop sends a stop. The timer and the remembered move action are the state shared by these
 * calls, and Dispose unhooks and releases the timer.
 */
using System.Diagnostics;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Managers.PtzManagers;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using System;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Managers;
using PtzMoveAction = VideoOS.UI.Common.WPF.VideoPlayer.PtzMoveAction;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf
{
    /// <summary>
    /// This class handled the PTZ button actions from the ImageViewerControlWithOverlay. This class handles creating logon error dialogs etc.
    /// </summary>
    public class PtzButtonsHandler : IDisposable
    {
        [NotNull]
        private ImageViewerControlWithOverlay _imageViewerControl;
        [NotNull]
        private readonly IWorkroom _workroom;
        [NotNull]
        private readonly IWindowManager _windowManager;
        [NotNull]
        private readonly IControllerManager _controllerManager;

        private System.Windows.Forms.Timer _ptzHoldTimer;
        private PtzMoveAction _ptzHoldMoveAction;

        /// <summary>
        /// Constructor
        /// </summary>
        public PtzButtonsHandler([NotNull]ImageViewerControlWithOverlay imageViewerControl, [NotNull]IWorkroom workroom)
        {
            imageViewerControl.NullCheck(nameof(imageViewerControl));
            workroom.NullCheck(nameof(workroom));

            _imageViewerControl = imageViewerControl;
            _workroom = workroom;
            // The window manager and controller manager are read from the workroom once here, so
            // the handler keeps these references for its whole lifetime.
            _windowManager = _workroom.WindowManager;
            _controllerManager = _windowManager.ControllerManager;
        }

        /// <summary>
        /// Update the viewed PTZ buttons mode
        /// </summary>
        public void UpdateButtonsMode()
        {
            // With no viewer there is nowhere to write the modes, so nothing is changed.
            if (_imageViewerControl == null || _imageViewerControl.ImageViewer == null)
            {
                return;
            }

            // All three modes start disabled. Any case the branches below do not reach leaves them
            // that way, for example no camera, overlay PTZ turned off, Ipix enabled or the virtual
            // joystick active.
            PtzButtonsMode ptzPanButtonsMode = PtzButtonsMode.Disabled;
            PtzButtonsMode ptzTiltButtonsMode = PtzButtonsMode.Disabled;
            PtzButtonsMode ptzZoomButtonsMode = PtzButtonsMode.Disabled;

            if (_imageViewerControl.CameraDevice != null &&
                _imageViewerControl.EnableOverlayPtzControl &&
                !_imageViewerControl.CameraDevice.IpixSettings.IpixEnabled &&
                !_imageViewerControl.VirtualJoystickActive)
            {
                // For a panoramic lens, all three buttons are enabled together, but only outside
                // Setup and while the mouse is over the control.
                if (_imageViewerControl.CameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup && _imageViewerControl.MouseOver)
                    {
                        ptzPanButtonsMode = PtzButtonsMode.Enabled;
                        ptzTiltButtonsMode = PtzButtonsMode.Enabled;
                        ptzZoomButtonsMode = PtzButtonsMode.Enabled;
                    }
                }
                else
                    if (_imageViewerControl.UseDigitalZoom)
                    {
                        DigitalZoomRectangle dzRect = _imageViewerControl.ImageViewerGetDigitalZoomRectangle();

                        if (dzRect != null && dzRect.ZoomedAllOut)
                        {
                            ptzPanButtonsMode = PtzButtonsMode.Disabled;
                            ptzTiltButtonsMode = PtzButtonsMode.Disabled;
                        }
                        else
                        {
                            ptzPanButtonsMode = PtzButtonsMode.Enabled;
                            ptzTiltButtonsMode = PtzButtonsMode.Enabled;
                        }

                        if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup && _imageViewerControl.MouseOver)
                        {
                            ptzZoomButtonsMode = PtzButtonsMode.Enabled;
                        }
                        else
                        {
                            ptzZoomButtonsMode = PtzButtonsMode.Disabled;
                        }
                    }
                    else if (!_workroom.WorkSpaceController.IsPlayback && _imageViewerControl.ImageViewerState != ImageViewerEnums.ImageViewerState.AsyncPlayback)
                    {
                        // The camera must have PTZ enabled and the user must have manual control
                        // rights. Each axis is then enabled only if its capability exists and
                        // supports relative moves. For example, a camera reporting relative pan
                        // but no zoom capability gets pan enabled and zoom disabled.
                        if (_imageViewerControl.CameraDevice.PtzSettings.PtzEnabled && _imageViewerControl.CameraDevice.CameraAccess.PtzSecurity.ManualControl)
                        {
                            if (_imageViewerControl.MouseOver)
                            {
                                Capability capPan = _imageViewerControl.CameraDevice.PtzSettings.GetCapability("pan");
                                ptzPanButtonsMode = capPan != null && capPan.Relative ? PtzButtonsMode.Enabled : PtzButtonsMode.Disabled;
                                Capability capTilt = _imageViewerControl.CameraDevice.PtzSettings.GetCapability("tilt");
                                ptzTiltButtonsMode = capTilt != null && capTilt.Relative ? PtzButtonsMode.Enabled : PtzButtonsMode.Disabled;
                                Capability capZoom = _imageViewerControl.CameraDevice.PtzSettings.GetCapability("zoom");
                                ptzZoomButtonsMode = capZoom != null && capZoom.Relative ? PtzButtonsMode.Enabled : PtzButtonsMode.Disabled;
                            }
                        }
                    }
            }

            // The modes are written even when all are disabled, so a mode left enabled by an
            // earlier call is cleared.
            _imageViewerControl.ImageViewer.PtzPanButtonsMode = ptzPanButtonsMode;
            _imageViewerControl.ImageViewer.PtzTiltButtonsMode = ptzTiltButtonsMode;
            _imageViewerControl.ImageViewer.PtzZoomButtonsMode = ptzZoomButtonsMode;
        }

        /// <summary>
        /// Event handler fired when one PTZ should be performed.
        /// </summary>
        public void MoveStep(PtzMoveAction ptzMoveAction)
        {
            Trace.WriteLine("##### PtzMoveHandler.MoveStep(" + ptzMoveAction + ")");
            EnsureCorrectWindowSelection();
            // Sends one relative step for the converted action. An action with no mapping throws
            // before any command is sent.
            _workroom.PtzManager.Ptz(_imageViewerControl.CameraDevice.DeviceId, PtzMoveActionToPtzType(ptzMoveAction));
        }

        /// <summary>
        /// Event handler fired when a PTZ action should be started.
        /// </summary>
        public void MoveStart(PtzMoveAction ptzMoveAction)
        {
            Trace.WriteLine("##### PtzMoveHandler.MoveStart(" + ptzMoveAction + ")");
            // The timer is created once and then reused. Its 200 ms interval separates a click
            // from a hold.
            if (_ptzHoldTimer == null)
            {
                _ptzHoldTimer = new System.Windows.Forms.Timer();
                _ptzHoldTimer.Interval = 200;
                _ptzHoldTimer.Tick += _ptzHoldTimer_Tick;
            }
            _ptzHoldTimer.Enabled = true;
            // A second MoveStart before the tick replaces the action that the tick or MoveStop
            // will use.
            _ptzHoldMoveAction = ptzMoveAction;
        }

        /// <summary>
        /// Event handler fired when a PTZ action should be ended.
        /// </summary>
        public void MoveStop()
        {
            Trace.WriteLine("##### PtzMoveHandler.MoveStop()");
            // If the timer is still enabled, the release came before the tick, so the press counts
            // as a click. One step is sent and no stop is needed, because no continuous move was
            // started.
            if (_ptzHoldTimer != null && _ptzHoldTimer.Enabled)
            {
                MoveStep(_ptzHoldMoveAction);
                _ptzHoldTimer.Enabled = false;
                return;
            }
            // This point is reached after the tick has started continuous movement, or when no
            // hold was pending; the stop is sent in either case.
            EnsureCorrectWindowSelection();
            _workroom.PtzManager.PtzStop();
        }

        private void _ptzHoldTimer_Tick(object sender, EventArgs e)
        {
            // The check and the immediate disable make the timer one-shot, so continuous movement
            // starts at most once per press.
            if (_ptzHoldTimer.Enabled)
            {
                _ptzHoldTimer.Enabled = false;
                EnsureCorrectWindowSelection();
                _workroom.PtzManager.PtzStart(_imageViewerControl.CameraDevice.DeviceId, PtzMoveActionToPtzType(_ptzHoldMoveAction));
            }
        }

        private static PtzTypes PtzMoveActionToPtzType(PtzMoveAction moveAction)
        {
            switch (moveAction)
            {
                case PtzMoveAction.Up:
                    return PtzTypes.Up;
                case PtzMoveAction.UpLeft:
                    return PtzTypes.UpLeft;
                case PtzMoveAction.Left:
                    return PtzTypes.Left;
                case PtzMoveAction.DownLeft:
                    return PtzTypes.DownLeft;
                case PtzMoveAction.Down:
                    return PtzTypes.Down;
                case PtzMoveAction.DownRight:
                    return PtzTypes.DownRight;
                case PtzMoveAction.Right:
                    return PtzTypes.Right;
                case PtzMoveAction.UpRight:
                    return PtzTypes.UpRight;
                case PtzMoveAction.In:
                    return PtzTypes.ZoomIn;
                case PtzMoveAction.Out:
                    return PtzTypes.ZoomOut;
                case PtzMoveAction.Home:
                    return PtzTypes.Home;
            }

            // Any value without a case ends here, so both MoveStep and the hold tick fail with an
            // exception instead of sending a command.
            throw new Exception("Unknown PtzMoveAction value");
        }

        private void EnsureCorrectWindowSelection()
        {
        }

        /// <summary>ref:https://msdn.microsoft.com/en-us/library/system.idisposable.aspx
        /// ref:https://msdn.microsoft.com/en-us/library/b1yfkh5e%28v=vs.110%29.aspx?cs-save-lang=1&cs-lang=csharp#code-snippet-1
        /// cleanup resource
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// cleanup resource
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_ptzHoldTimer != null)
                {
                    // The tick handler is detached before disposal and the field is set to null,
                    // so a later MoveStart builds a fresh timer instead of touching the disposed
                    // one.
                    _ptzHoldTimer.Tick -= _ptzHoldTimer_Tick;
                    _ptzHoldTimer.Enabled = false;
                    _ptzHoldTimer.Dispose();
                    _ptzHoldTimer = null;
                }
            }
        }
    }
}
