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
    ///     This action requests FocusDownStart
    /// </summary>
    public class PtzFocusDownStartAction : ActionBase, IOverlayButtonCapability, ICameraButtonAction
    {
        /// <summary>
        ///     Initiates a new <see cref="PtzFocusDownStartAction" />
        /// </summary>
        public PtzFocusDownStartAction()
        {
        }

        /// <summary>
        ///     The unique ID
        /// </summary>
        public override Guid Id => new("433AE07B-CB1D-45a9-AB99-4D24310B71C8");

        /// <summary>
        ///     Whether the plugin license is ok to be used
        /// </summary>
        public override bool PluginLicenseOk => !(ControllerManager.ApplicationController.IsOffline);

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
            // Shared across instances; the lazy creation below is not synchronized.
            get
            {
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
        ///     Method to be used for API through reflection
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // Single-method action, so there is no paired stop; PtzFocusStopAction supplies it.
            get { return GetType().GetMethod("PtzFocusDownStart"); }
        }

        /// <summary>
        ///     Allow external calling
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        ///     Requests FocusDownStart
        /// </summary>
        public void PtzFocusDownStart(Guid optionalCameraId = new Guid(), bool forceHardwareMove = false)
        {
            // Calls made before the action is ready are dropped.
            if (!IsReady)
                return;

            Camera selectedCamera;
            // An empty Guid, the default, means the globally selected camera is used.
            if (!optionalCameraId.Equals(Guid.Empty))
                selectedCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(optionalCameraId);
            else
                selectedCamera = GetGlobalViewSelection.SelectedCamera;

            // No command is sent for Ipix or panoramic lens cameras, or when no camera is found.
            if (selectedCamera != null && selectedCamera.IpixSettings.IpixEnabled == false && selectedCamera.PanoramicLensSettings.PanoramicLensEnabled == false)
            {
                // forceHardwareMove bypasses the live view requirement.
                if ((SelectedWorkroom?.WorkSpaceController.IsLive ?? false) || forceHardwareMove)
                {
                    IPTZArgs arg = new PTZArgs();
                    // These are the same values as PtzFocusDown, so the camera keeps moving until
                    // a zero move is sent.
                    arg.SetMovement("focus", 1.0);
                    arg.SetSpeed("focus", 1.0);
                    arg.SetAuto("focus", false);

                    // Asynchronous, so failures are not reported back to the caller.
                    ControllerManager.ServerCommandController.AsyncPtzMoveStart(selectedCamera.DeviceId, arg);
                }
            }
        }
    }
}
