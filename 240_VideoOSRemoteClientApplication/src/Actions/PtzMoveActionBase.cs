/*
 * Shared logic for one-step PTZ actions: it finds the camera from an explicit id or from the
 * selected camera view item, then chooses where the move goes. Ipix and panoramic cameras get a
 * digital PTZ step on the workroom when it is outside setup mode. Other cameras get a server
 * relative move when a hardware move is forced, or a digital zoom step when the workroom has
 * digital zoom on. Failing both, the server move is sent only for an explicit id, or for a live,
 * non-setup main view whose selected item is not browsing on its own. Home is sent as a separate
 * home command; every other direction is a unit step at speed 1.
 */
using System;
using System.Globalization;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    ///     Base class for actions that perform a relative PTZ move
    /// </summary>
    public abstract class PtzMoveActionBase : ActionBase
    {
        /// <summary>
        /// Protected static, so the lazily created icon is one object shared by every derived
        /// relative-move action.
        /// </summary>
        protected static VideoOSIconSourceBase _actionIcon;

        /// <summary>
        ///     Constructor
        /// </summary>
        public PtzMoveActionBase()
        {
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
            get { return StringResourceManager.GetString("Ptz.PtzMoveDocumentation", CultureInfo.CurrentUICulture); }
        }

        /// <summary>
        ///     Perform the move on the selected camera
        /// </summary>
        protected void ExecutePtzMoveAction(PtzMoveRelativeTypes ptzMoveType)
        {
            // Guid.Empty means the selected view item is used, and no hardware move is forced.
            ExecutePtzMoveAction(ptzMoveType, Guid.Empty, false);
        }

        /// <summary>
        ///     Perform the move on the given camera, or on the selected camera if no id is given
        /// </summary>
        protected void ExecutePtzMoveAction(PtzMoveRelativeTypes ptzMoveType, Guid cameraId, bool forceHardwareMove)
        {
            if (!IsReady)
            {
                return;
            }

            Camera camera = null;
            // An explicit id wins over the selection; with neither an id nor a selected camera
            // view item, camera stays null and nothing happens.
            if (cameraId != Guid.Empty)
            {
                camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            }
            else if (GetGlobalViewSelection.SelectedViewItem is CameraViewItem)
            {
                Guid selectedCameraId = ((CameraViewItem)GetGlobalViewSelection.SelectedViewItem).CameraId;
                camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(selectedCameraId);
            }

            IWorkroom workroom = GetGlobalViewSelection.SelectedWorkroom;
            if (camera != null)
            {
                // Ipix or panoramic cameras never get a hardware move here, even with
                // forceHardwareMove, and in setup mode the call ends without raising
                // FirePtzCommandOccurred.
                if (camera.IpixSettings.IpixEnabled || camera.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    if (workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                    {
                        ExecuteIpizPtzMoveAction(workroom, ptzMoveType);
                        return;
                    }
                }
                else
                {
                    if (forceHardwareMove)
                    {
                        // Forcing a hardware move skips the digital zoom and view checks below.
                        ExecuteCameraPtzMoveAction(camera, ptzMoveType, ControllerManager);
                    }
                    else if (workroom.DigitalZoomController.SelectedDigitalZoomEnabled)
                    {
                        // Digital zoom takes precedence whenever the workroom has it on, so the
                        // camera itself does not move; in setup mode no step is done.
                        if (workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                        {
                            ExecuteDigitalZoomPtzMoveAction(workroom, ptzMoveType);
                        }
                    }
                    else if (cameraId != Guid.Empty ||
                             (!IsSelectedCameraViewItemInAsyncPlaybackMode(workroom) &&
                              workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup &&
                              workroom.WorkSpaceItem.Id == WorkSpaceController.WsViewId &&
                              workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live))
                    {
                        // An explicit camera id bypasses the view checks. For the selected camera,
                        // the move is sent only when four things hold: the item is not in async
                        // playback, the workspace is not in setup, the main view workspace is
                        // shown, and that workspace is in live mode.
                        ExecuteCameraPtzMoveAction(camera, ptzMoveType, ControllerManager);
                    }

                    // Raised for every non-panoramic, non-ipix camera that gets this far,
                    // including when none of the branches above sent a move.
                    workroom.PtzManager.FirePtzCommandOccurred();
                }
            }
        }

        /// <summary>
        ///     Check if the selected camera view item is browsing playback independently
        /// </summary>
        public static bool IsSelectedCameraViewItemInAsyncPlaybackMode(IWorkroom workroom)
        {
            bool asyncBrowseMode = false;
            // Returns false unless the selected item is a camera view item whose content holder is
            // a CameraContentHolder. Both PTZ bases use it to keep the camera still while that
            // item browses playback on its own.
            if (workroom.ViewSelector.SelectedViewItem is CameraViewItem)
            {
                var contentHolder = workroom.ViewSelector.SelectedViewItem.GetContentHolder(workroom) as CameraContentHolder;
                if (contentHolder != null)
                {
                    asyncBrowseMode = contentHolder.AsyncBrowseMode;
                }
            }
            return asyncBrowseMode;
        }

        /// <summary>
        /// Same digital PTZ call as ExecuteDigitalZoomPtzMoveAction; ipix and panoramic moves are
        /// handled by the workroom's digital zoom controller rather than the server.
        /// </summary>
        private void ExecuteIpizPtzMoveAction(IWorkroom workroom, PtzMoveRelativeTypes ptzMoveType)
        {
            workroom.DigitalZoomController.DigitalZoomPtz(ptzMoveType);
        }

        private static void ExecuteDigitalZoomPtzMoveAction(IWorkroom workroom, PtzMoveRelativeTypes ptzMoveType)
        {
            workroom.DigitalZoomController.DigitalZoomPtz(ptzMoveType);
        }

        private static void ExecuteCameraPtzMoveAction(Camera device, PtzMoveRelativeTypes ptzMoveType, IControllerManager controllerManager)
        {
            // Home needs no PTZArgs and returns early, so it never reaches the relative move
            // below.
            if (ptzMoveType == PtzMoveRelativeTypes.Home)
            {
                controllerManager.ServerCommandController.AsyncPtzMoveHome(device.DeviceId, null, true);
                return;
            }

            IPTZArgs ptzArgs = new VideoOS.RemoteClient.Common.Drivers.PTZArgs();
            // Sign convention: Tilt -1 is up and +1 is down, Pan +1 is right and -1 is left, Zoom
            // +1 is in and -1 is out. Diagonals set both axes, and each moving axis gets speed 1.
            // A type not listed here sends the args as constructed.
            switch (ptzMoveType)
            {
                case PtzMoveRelativeTypes.Up:
                    ptzArgs.Tilt = -1;
                    ptzArgs.TiltSpeed = 1;
                    break;
                case PtzMoveRelativeTypes.UpRight:
                    ptzArgs.Tilt = -1;
                    ptzArgs.TiltSpeed = 1;
                    ptzArgs.Pan = 1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveRelativeTypes.Right:
                    ptzArgs.Pan = 1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveRelativeTypes.DownRight:
                    ptzArgs.Tilt = 1;
                    ptzArgs.TiltSpeed = 1;
                    ptzArgs.Pan = 1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveRelativeTypes.Down:
                    ptzArgs.Tilt = 1;
                    ptzArgs.TiltSpeed = 1;
                    break;
                case PtzMoveRelativeTypes.DownLeft:
                    ptzArgs.Tilt = 1;
                    ptzArgs.TiltSpeed = 1;
                    ptzArgs.Pan = -1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveRelativeTypes.Left:
                    ptzArgs.Pan = -1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveRelativeTypes.UpLeft:
                    ptzArgs.Tilt = -1;
                    ptzArgs.TiltSpeed = 1;
                    ptzArgs.Pan = -1;
                    ptzArgs.PanSpeed = 1;
                    break;
                case PtzMoveRelativeTypes.ZoomIn:
                    ptzArgs.Zoom = 1;
                    ptzArgs.ZoomSpeed = 1;
                    break;
                case PtzMoveRelativeTypes.ZoomOut:
                    ptzArgs.Zoom = -1;
                    ptzArgs.ZoomSpeed = 1;
                    break;
            }

            controllerManager.ServerCommandController.AsyncPtzMoveRelative(device.DeviceId, ptzArgs, null, true);
        }
    }
}
