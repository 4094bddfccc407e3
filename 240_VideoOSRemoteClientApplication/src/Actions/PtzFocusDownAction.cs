/*
 * Drives the camera's focus motor in the down direction as a start and stop pair: PtzFocusDown
 * starts a focus-down move and PtzFocusDownStop sends a zero move for the same camera. Both
 * methods check the same things in the same order. The action must be ready, a camera must be
 * found from the given id or from the view selection, that camera must not use Ipix or a panoramic
 * lens, and the selected workroom must be live unless a hardware move is forced. MethodInfo and
 * MethodInfo2 expose the pair by name, and the controller sends the command asynchronously.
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
    ///     This action requests FocusDown
    /// </summary>
    public class PtzFocusDownAction : DoubleActionBase, IOverlayButtonCapability, ICameraButtonAction
    {
        /// <summary>
        ///     The unique ID
        /// </summary>
        public override Guid Id => new("7DB3BD7D-DD0D-4d73-BFE4-87AE6D589735");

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
                // The icon is built on first use and kept in a static field, so all instances of
                // this class share one object.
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
            // GetMethod matches the exact name, so renaming PtzFocusDown without changing this
            // string makes the property return null.
            get { return GetType().GetMethod("PtzFocusDown"); }
        }

        /// <summary>
        ///     Method to be used for API through reflection
        /// </summary>
        public override MethodInfo MethodInfo2
        {
            // This is the release half of the pair and must name the method that sends the zero
            // focus move.
            get { return GetType().GetMethod("PtzFocusDownStop"); }
        }

        /// <summary>
        ///     Requests FocusDown
        /// </summary>
        public void PtzFocusDown(Guid optionalCameraId = new Guid(), bool forceHardwareMove = false)
        {
            if (!IsReady)
                return;

            Camera selectedCamera;
            // The parameter's default equals Guid.Empty, so a call without an id uses the camera
            // selected in the view; any other id is looked up in the server configuration.
            if (!optionalCameraId.Equals(Guid.Empty))
                selectedCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(optionalCameraId);
            else
                selectedCamera = GetGlobalViewSelection.SelectedCamera;

            // A null camera, or one with Ipix or a panoramic lens enabled, gets no command.
            if (selectedCamera != null && selectedCamera.IpixSettings.IpixEnabled == false && selectedCamera.PanoramicLensSettings.PanoramicLensEnabled == false)
            {
                // With no selected workroom the null-conditional chain gives false, so nothing is
                // sent outside live mode unless forceHardwareMove is true.
                if ((SelectedWorkroom?.WorkSpaceController.IsLive ?? false) || forceHardwareMove)
                {
                    IPTZArgs arg = new PTZArgs();
                    // Movement 1.0 at speed 1.0 with auto focus off is the focus-down direction;
                    // PtzFocusUp differs only in sending -1.0.
                    arg.SetMovement("focus", 1.0);
                    arg.SetSpeed("focus", 1.0);
                    arg.SetAuto("focus", false);

                    ControllerManager.ServerCommandController.AsyncPtzMoveStart(selectedCamera.DeviceId, arg);
                }
            }
        }

        /// <summary>
        ///     Requests FocusDownStop
        /// </summary>
        public void PtzFocusDownStop(Guid optionalCameraId = new Guid(), bool forceHardwareMove = false)
        {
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
                    // Zero movement and zero speed, sent through the same move-start call, is what
                    // halts the focus motion.
                    arg.SetMovement("focus", 0.0);
                    arg.SetSpeed("focus", 0.0);
                    arg.SetAuto("focus", false);

                    ControllerManager.ServerCommandController.AsyncPtzMoveStart(selectedCamera.DeviceId, arg);
                }
            }
        }
    }
}
