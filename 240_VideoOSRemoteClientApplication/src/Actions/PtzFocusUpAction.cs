/*
 * Drives the camera's focus motor in the up direction as a start and stop pair: PtzFocusUp starts
 * the move and PtzFocusUpStop sends a zero move. MethodInfo and MethodInfo2 name the two methods.
 * Both methods take the same guarded path: a ready check, then finding the camera from an explicit
 * id or from the view selection, then excluding Ipix and panoramic-lens cameras, then requiring
 * live mode or a forced hardware move. The controller sends the command without waiting for it to
 * finish.
 */
using System;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    ///     This action requests FocusUp
    /// </summary>
    public class PtzFocusUpAction : DoubleActionBase, IOverlayButtonCapability, ICameraButtonAction
    {
        /// <summary>
        ///     The unique ID
        /// </summary>
        public override Guid Id => new("DEEF456B-5D8D-4b13-A323-F55D0B629ECB");

        /// <summary>
        ///     This plugin belongs to action group PtzGroup
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.PtzGroup;

        /// <summary>
        ///     Contains the icon for the action
        /// </summary>
        protected static VideoOSIconSourceBase _actionIcon;

        /// <summary>
        ///     Contains the icon for the action
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                // The icon is created lazily, once per class, and reused by every instance.
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource
                    {
                        Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png")
                    };
                }
                return _actionIcon;
            }
        }
        /// <summary>
        ///     Allow external calling
        /// </summary>
        public override bool ApiVisible => false;

        /// <summary>
        ///     Whether the plugin license is ok to be used
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        ///     Method to be used for API through reflection
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // The method is resolved by its literal name; only one PtzFocusUp overload exists, so
            // the lookup is unambiguous.
            get { return GetType().GetMethod("PtzFocusUp"); }
        }

        /// <summary>
        ///     Method to be used for API through reflection
        /// </summary>
        public override MethodInfo MethodInfo2
        {
            // The stop half must stay paired with PtzFocusUp so that a release halts the move the
            // press began.
            get { return GetType().GetMethod("PtzFocusUpStop"); }
        }

        /// <summary>
        ///     Requests FocusUp
        /// </summary>
        public void PtzFocusUp(Guid optionalCameraId = new Guid(), bool forceHardwareMove = false)
        {
            if (!IsReady)
                return;

            Camera selectedCamera;
            // An omitted id equals Guid.Empty and falls back to the view's selected camera; an id
            // that the server configuration does not resolve leaves the camera null, and the next
            // check then stops the call.
            if (!optionalCameraId.Equals(Guid.Empty))
                selectedCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(optionalCameraId);
            else
                selectedCamera = GetGlobalViewSelection.SelectedCamera;

            if (selectedCamera != null && selectedCamera.IpixSettings.IpixEnabled == false && selectedCamera.PanoramicLensSettings.PanoramicLensEnabled == false)
            {
                // The forced flag bypasses only the live-mode check; the camera checks above still
                // apply.
                if ((SelectedWorkroom?.WorkSpaceController.IsLive ?? false) || forceHardwareMove)
                {
                    IPTZArgs arg = new PTZArgs();
                    // A negative movement of -1.0 selects the up direction at full speed 1.0, the
                    // mirror of PtzFocusDown's 1.0.
                    arg.SetMovement("focus", -1.0);
                    arg.SetSpeed("focus", 1.0);
                    arg.SetAuto("focus", false);

                    ControllerManager.ServerCommandController.AsyncPtzMoveStart(selectedCamera.DeviceId, arg);
                }
            }
        }

        /// <summary>
        ///     Requests FocusUpStop
        /// </summary>
        public void PtzFocusUpStop(Guid optionalCameraId = new Guid(), bool forceHardwareMove = false)
        {
            // The stop also returns silently when the action is not ready, so in that case no zero
            // move is sent.
            if (!IsReady)
                return;

            Camera selectedCamera;
            if (!optionalCameraId.Equals(Guid.Empty))
                selectedCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(optionalCameraId);
            else
                selectedCamera = GetGlobalViewSelection.SelectedCamera;

            if (selectedCamera != null && selectedCamera.IpixSettings.IpixEnabled == false && selectedCamera.PanoramicLensSettings.PanoramicLensEnabled == false)
            {
                if ((SelectedWorkroom?.WorkSpaceController.IsLive ?? false) || forceHardwareMove)
                {
                    IPTZArgs arg = new PTZArgs();
                    // Focus stops by sending movement 0.0 and speed 0.0 through AsyncPtzMoveStart,
                    // the same call that starts the move.
                    arg.SetMovement("focus", 0.0);
                    arg.SetSpeed("focus", 0.0);
                    arg.SetAuto("focus", false);

                    ControllerManager.ServerCommandController.AsyncPtzMoveStart(selectedCamera.DeviceId, arg);
                }
            }
        }
    }
}
