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
    ///     This action requests FocusStop 
    /// </summary>
    public class PtzFocusStopAction : ActionBase, IOverlayButtonCapability, ICameraButtonAction
    {
        /// <summary>
        ///     Initiates a new <see cref="PtzFocusStopAction" />
        /// </summary>
        public PtzFocusStopAction()
        {
        }

        /// <summary>
        ///     The unique ID
        /// </summary>
        public override Guid Id => new("4CAF7A21-4DC1-4a63-9A11-A2E61BB40AC7");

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
            // Must match the public method name below exactly, or reflection yields null.
            get { return GetType().GetMethod("PtzFocusStop"); }
        }

        /// <summary>
        ///     Allow external calling
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        ///     Requests FocusStop
        /// </summary>
        public void PtzFocusStop(Guid optionalCameraId = new Guid(), bool forceHardwareMove = false)
        {
            // A stop that arrives before the action is ready is dropped, so the focus keeps
            // moving.
            if (!IsReady)
                return;

            Camera selectedCamera;
            // Must resolve to the same camera as the start call; an empty Guid means the current
            // selection.
            if (!optionalCameraId.Equals(Guid.Empty))
                selectedCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(optionalCameraId);
            else
                selectedCamera = GetGlobalViewSelection.SelectedCamera;

            // The same exclusions as the start actions apply, so a stop is never sent where a
            // start was not.
            if (selectedCamera != null && selectedCamera.IpixSettings.IpixEnabled == false && selectedCamera.PanoramicLensSettings.PanoramicLensEnabled == false)
            {
                // Outside live view the stop is skipped unless forceHardwareMove is set.
                if ((SelectedWorkroom?.WorkSpaceController.IsLive ?? false) || forceHardwareMove)
                {
                    IPTZArgs arg = new PTZArgs();
                    // Zero movement and speed act as the stop; it is sent through the move-start
                    // call.
                    arg.SetMovement("focus", 0.0);
                    arg.SetSpeed("focus", 0.0);
                    arg.SetAuto("focus", false);

                    ControllerManager.ServerCommandController.AsyncPtzMoveStart(selectedCamera.DeviceId, arg);
                }
            }
        }
    }
}
