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
    /// PTZ Shutter Up action
    /// </summary>
    public class PtzShutterUpAction : ActionBase, IOverlayButtonCapability, ICameraButtonAction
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
        public PtzShutterUpAction() { }

        #endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // Fixed identity for saved bindings; it has to stay distinct from the shutter
                // reset GUID.
                return new Guid("49C59FBE-7105-47b6-812C-CD16AF129592");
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
                // Found by name through reflection, so the method name and this string must match.
                return GetType().GetMethod("PtzShutterUp");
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
        public void PtzShutterUp(Guid optionalCameraId = default, bool forceHardwareMove = false)
        {
            if (!IsReady)
                return;

            Camera camera = null;

            // An empty GUID means the selected camera in the global view is used.
            if (optionalCameraId.Equals(Guid.Empty))
                camera = GetGlobalViewSelection.SelectedCamera;
            else
                camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(optionalCameraId);

            // Dewarped Ipix or panoramic lens cameras are skipped.
            if (camera != null && !camera.IpixSettings.IpixEnabled && !camera.PanoramicLensSettings.PanoramicLensEnabled)
            {
                if ((SelectedWorkroom?.WorkSpaceController.IsLive ?? false) || forceHardwareMove)
                {
                    IPTZArgs ptzArgs = new PTZArgs();
                    // A movement of 1 steps the shutter one step up, in contrast to 0 which resets
                    // it.
                    ptzArgs.SetMovement("shutter", 1); // MoveNextStep
                    ptzArgs.SetSpeed("shutter", 1);

                    ControllerManager.ServerCommandController.AsyncPtzMoveRelative(camera.DeviceId, ptzArgs, null, true);
                }
            }
        }

        #endregion
    }
}
