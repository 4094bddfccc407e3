using System;
using System.ComponentModel;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// PTZ Shutter Reset action
    /// </summary>
    public class PtzShutterResetAction : ActionBase, IOverlayButtonCapability, ICameraButtonAction
    {
        #region Protected data members

        /// <summary>
        /// Action icon
        /// </summary>
        protected static VideoOSIconSourceBase _actionIcon;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PtzShutterResetAction() { }

        #endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // The action is identified by this fixed GUID, so changing it breaks any button,
                // keyboard or joystick binding saved against it.
                return new Guid("10CC74F7-3147-46b5-8C59-1D503378934F");
            }
        }

        /// <summary>
        /// Does the action have a valid license
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;

        /// <summary>
        /// Get the action group.
        /// </summary>
        [Browsable(false)]
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.PtzGroup;
            }
        }

        /// <summary>
        /// Get the icon.
        /// Used by the button.
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                // The icon is cached in a static field and shared by every instance of this
                // action.
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png") };
                }
                return _actionIcon;
            }
        }

        /// <summary>
        /// Get the action method info.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // Looked up by name through reflection, so renaming PtzShutterReset makes this
                // return null.
                return GetType().GetMethod("PtzShutterReset");
            }
        }

        /// <summary>
        /// Is the action a method that can be called from the overall exported interface
        /// and called indirectly through messaging
        /// </summary>
        public override bool ApiVisible => true;

        #endregion

        #region Private methods

        /// <summary>
        /// The command sent to the server.
        /// </summary>
        public void PtzShutterReset(Guid optionalCameraId = default, bool forceHardwareMove = false)
        {
            if (!IsReady)
                return;

            Camera camera = null;

            // With no camera id given, the camera selected in the global view is used instead.
            if (optionalCameraId.Equals(Guid.Empty))
                camera = GetGlobalViewSelection.SelectedCamera;
            else
                camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(optionalCameraId);

            // Cameras with Ipix or panoramic lens dewarping enabled get no command; for those
            // cameras the command is skipped here.
            if (camera != null && !camera.IpixSettings.IpixEnabled && !camera.PanoramicLensSettings.PanoramicLensEnabled)
            {
                // Sent only in a live workroom, unless the caller forces the hardware move.
                if ((SelectedWorkroom?.WorkSpaceController.IsLive ?? false) || forceHardwareMove)
                {
                    IPTZArgs ptzArgs = new PTZArgs();
                    // A movement of 0 on the shutter axis asks the camera to go back to its
                    // default shutter value.
                    ptzArgs.SetMovement("shutter", 0); // ResetToDefaultValue
                    ptzArgs.SetSpeed("shutter", 1);

                    // The move is relative, so only the step is sent and the camera keeps its
                    // current position on other axes.
                    ControllerManager.ServerCommandController.AsyncPtzMoveRelative(camera.DeviceId, ptzArgs, null, true);
                }
            }
        }

        #endregion
    }
}
