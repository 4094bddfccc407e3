/*
 * Shared logic for press-and-release PTZ actions: a start call begins a move in one direction and
 * a Stop call ends it. The camera comes from an explicit id or from the selected camera view item,
 * and ipix cameras are skipped. A server start-move is sent when a hardware move is forced or when
 * the live-view conditions hold. For digital zoom or panoramic cameras outside setup mode, one
 * digital PTZ step is instead repeated on a timer. A start stores the step type, sets the interval
 * and enables the timer; each tick hands a step to the UI dispatcher through
 * PerformDigitalZoomCrossThread; Stop disables the timer.
 */
using System;
using System.Globalization;
using System.Timers;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.ServerAPI;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    ///     Base class for actions that start and stop a continuous PTZ move
    /// </summary>
    public abstract class PtzMoveContinuousActionBase : DoubleActionBase
    {
        /// <summary>
        /// Protected static: one lazily created icon shared by all derived continuous actions,
        /// separate from the field of the same name in PtzMoveActionBase.
        /// </summary>
        protected static VideoOSIconSourceBase _actionIcon;
        /// <summary>
        /// Relative step repeated on each timer tick; it is written before the timer is enabled and
        /// read by the tick handler.
        /// </summary>
        private PtzMoveRelativeTypes _digitalZoomPtzMoveType;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why each tick is
        /// marshalled to the dispatcher. The 200 ms interval is only the initial value and is
        /// overwritten on each start. Each instance owns its own timer, so each direction action
        /// steps on its own.
        /// </summary>
        private Timer _digitalZoomStepTimer = new Timer(200);

        /// <summary>
        ///     Constructor
        /// </summary>
        public PtzMoveContinuousActionBase()
        {
            _digitalZoomStepTimer.Elapsed += DigitalZoomStepTimer_Elapsed;
        }

        /// <summary>
        ///     Action group
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.PtzGroup; }
        }

        /// <summary>
        ///     Icon of the action
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png") };
                }
                return _actionIcon;
            }
        }

        /// <summary>
        ///     Documentation of the action
        /// </summary>
        public override string Documentation
        {
            get { return StringResourceManager.GetString("Ptz.PtzMoveContinuousDocumentation", CultureInfo.CurrentUICulture); }
        }

        /// <summary>
        ///     Start or stop the move on the selected camera
        /// </summary>
        protected void ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes ptzMoveType)
        {
            // Guid.Empty selects the current view item, with no forced hardware move and speed 0.
            ExecutePtzMoveContinuousAction(ptzMoveType, Guid.Empty, false, 0);
        }

        /// <summary>
        ///     Start or stop the move on the given camera, or on the selected camera if no id is given
        /// </summary>
        protected void ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes ptzMoveType, Guid cameraId, bool forceHardwareMove, int digitalZoomPtzMoveSpeed)
        {
            if (!IsReady)
            {
                return;
            }

            Camera camera = null;
            if (cameraId != Guid.Empty)
            {
                camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            }
            else if (GetGlobalViewSelection.SelectedViewItem is CameraViewItem)
            {
                Guid selectedCameraId = ((CameraViewItem)GetGlobalViewSelection.SelectedViewItem).CameraId;
                camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(selectedCameraId);
            }

            // Ipix cameras are ignored here entirely, for both start and stop. A forced hardware
            // move then goes straight to the server and skips every view check.
            if (camera != null && !camera.IpixSettings.IpixEnabled)
            {
                if (forceHardwareMove)
                {
                    ExecuteCameraPtzMoveAction(camera, ptzMoveType, ControllerManager);
                    return;
                }

                IWorkroom workroom = GetGlobalViewSelection.SelectedWorkroom;
                // Digital zoom or a panoramic lens routes to timed digital steps; in setup mode
                // the call ends with no effect.
                if ((workroom != null && workroom.DigitalZoomController.SelectedDigitalZoomEnabled) || camera.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    if (SelectedWorkroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                    {
                        ExecuteDigitalZoomPtzMoveAction(ptzMoveType, digitalZoomPtzMoveSpeed);
                        return;
                    }
                }
                else if (cameraId != Guid.Empty ||
                         (!PtzMoveActionBase.IsSelectedCameraViewItemInAsyncPlaybackMode(SelectedWorkroom) &&
                          SelectedWorkroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup &&
                          SelectedWorkroom.WorkSpaceController.WorkSpaceItem.Id == WorkSpaceController.WsViewId &&
                          SelectedWorkroom.WorkSpaceController.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live))
                {
                    // Stop follows the same conditions as start, so it reaches the camera only
                    // where a start would have.
                    ExecuteCameraPtzMoveAction(camera, ptzMoveType, ControllerManager);
                }
            }
        }

        private void ExecuteDigitalZoomPtzMoveAction(PtzMoveContinuousTypes ptzMoveType, int digitalZoomPtzMoveSpeed)
        {
            // Stop only disables the timer; a tick arriving afterwards sees Enabled false in
            // PerformDigitalZoomCrossThread and skips its step.
            if (ptzMoveType == PtzMoveContinuousTypes.Stop)
            {
                _digitalZoomStepTimer.Enabled = false;
                return;
            }

            PtzMoveRelativeTypes relativeMoveType;
            switch (ptzMoveType)
            {
                case PtzMoveContinuousTypes.Up:
                    relativeMoveType = PtzMoveRelativeTypes.Up;
                    break;
                case PtzMoveContinuousTypes.UpRight:
                    relativeMoveType = PtzMoveRelativeTypes.UpRight;
                    break;
                case PtzMoveContinuousTypes.Right:
                    relativeMoveType = PtzMoveRelativeTypes.Right;
                    break;
                case PtzMoveContinuousTypes.DownRight:
                    relativeMoveType = PtzMoveRelativeTypes.DownRight;
                    break;
                case PtzMoveContinuousTypes.Down:
                    relativeMoveType = PtzMoveRelativeTypes.Down;
                    break;
                case PtzMoveContinuousTypes.DownLeft:
                    relativeMoveType = PtzMoveRelativeTypes.DownLeft;
                    break;
                case PtzMoveContinuousTypes.Left:
                    relativeMoveType = PtzMoveRelativeTypes.Left;
                    break;
                case PtzMoveContinuousTypes.UpLeft:
                    relativeMoveType = PtzMoveRelativeTypes.UpLeft;
                    break;
                case PtzMoveContinuousTypes.ZoomIn:
                    relativeMoveType = PtzMoveRelativeTypes.ZoomIn;
                    break;
                case PtzMoveContinuousTypes.ZoomOut:
                // Stop is handled above, so any type not listed becomes ZoomOut.
                default:
                    relativeMoveType = PtzMoveRelativeTypes.ZoomOut;
                    break;
            }

            _digitalZoomPtzMoveType = relativeMoveType;
            // The speed is taken as a magnitude and capped at 4. Speeds 1 to 4 give intervals of
            // 200, 150, 100 and 50 ms; speed 0 also uses 200 ms.
            digitalZoomPtzMoveSpeed = Math.Min(Math.Abs(digitalZoomPtzMoveSpeed), 4);
            _digitalZoomStepTimer.Interval = digitalZoomPtzMoveSpeed == 0 ? 200 : 250 - digitalZoomPtzMoveSpeed * 50;
            _digitalZoomStepTimer.Enabled = true;
            // Only at speed 0 is the first step done at once; higher speeds wait one interval
            // before the first step.
            if (digitalZoomPtzMoveSpeed == 0)
            {
                PerformDigitalZoomCrossThread();
            }
        }

        private static void ExecuteCameraPtzMoveAction(Camera device, PtzMoveContinuousTypes ptzMoveType, IControllerManager controllerManager)
        {
            IPTZArgs ptzArgs = new VideoOS.RemoteClient.Common.Drivers.PTZArgs();
            // Same sign convention as the relative moves; Stop sends zero for every axis and
            // speed, so the start-move command carries no motion.
            switch (ptzMoveType)
            {
                case PtzMoveContinuousTypes.Up:
                    ptzArgs.Tilt = -1;
                    ptzArgs.TiltSpeed = 1;
                    break;
                case PtzMoveContinuousTypes.UpRight:
                    ptzArgs.Tilt = -1;
                    ptzArgs.TiltSpeed = 1;
                    ptzArgs.Pan = 1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveContinuousTypes.Right:
                    ptzArgs.Pan = 1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveContinuousTypes.DownRight:
                    ptzArgs.Tilt = 1;
                    ptzArgs.TiltSpeed = 1;
                    ptzArgs.Pan = 1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveContinuousTypes.Down:
                    ptzArgs.Tilt = 1;
                    ptzArgs.TiltSpeed = 1;
                    break;
                case PtzMoveContinuousTypes.DownLeft:
                    ptzArgs.Tilt = 1;
                    ptzArgs.TiltSpeed = 1;
                    ptzArgs.Pan = -1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveContinuousTypes.Left:
                    ptzArgs.Pan = -1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveContinuousTypes.UpLeft:
                    ptzArgs.Tilt = -1;
                    ptzArgs.TiltSpeed = 1;
                    ptzArgs.Pan = -1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveContinuousTypes.ZoomIn:
                    ptzArgs.Zoom = 1;
                    ptzArgs.ZoomSpeed = 1;
                    break;
                case PtzMoveContinuousTypes.ZoomOut:
                    ptzArgs.Zoom = -1;
                    ptzArgs.ZoomSpeed = 1;
                    break;
                case PtzMoveContinuousTypes.Stop:
                    ptzArgs.Tilt = 0;
                    ptzArgs.TiltSpeed = 0;
                    ptzArgs.Pan = 0;
                    ptzArgs.PanSpeed = 0;
                    ptzArgs.Zoom = 0;
                    ptzArgs.ZoomSpeed = 0;
                    break;
            }

            // The null is cast to pick the overload that takes a result callback; no result is
            // handled.
            controllerManager.ServerCommandController.AsyncPtzMoveStart(device.DeviceId, ptzArgs, (ServerCommandController.ResultCallbackEventHandler)null);
        }

        private void DigitalZoomStepTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            PerformDigitalZoomCrossThread();
        }

        /// <summary>
        /// Internal virtual, so a type in this assembly can override how each step is performed.
        /// </summary>
        internal virtual void PerformDigitalZoomCrossThread()
        {
            if (!IsReady)
            {
                return;
            }

            // Checked again on each tick so steps end once Stop has disabled the timer. The
            // workroom is read at tick time from the selected view selector's host, so each step
            // follows the current selection.
            if (_digitalZoomStepTimer.Enabled)
            {
                IWorkroom workroom = GetGlobalViewSelection.SelectedViewSelector?.Host;
                if (workroom != null)
                {
                    // The step is handed to the application dispatcher through BeginInvokeOrCall.
                    // The lambda reads _digitalZoomPtzMoveType only when it runs, so a newer start
                    // changes the step it performs.
                    System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(
                        () => workroom.DigitalZoomController.DigitalZoomPtz(_digitalZoomPtzMoveType));
                }
            }
        }
    }
}
