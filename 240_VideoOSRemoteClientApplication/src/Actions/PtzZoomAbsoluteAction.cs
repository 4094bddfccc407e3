/*
 * Looks up a camera by id and sends it a single absolute zoom command, if the camera allows it.
 * Id, Group, IconSource and MethodInfo register the action in the PTZ group, and the caller
 * supplies both the camera id and the zoom value. Each guard in ZoomAbsolute ends the call
 * silently, so a rejected request sends nothing and reports nothing.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// PTZ Zoom action
    /// </summary>
    public class PtzZoomAbsoluteAction : ActionBase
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
        public PtzZoomAbsoluteAction() { }

        #endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override Guid Id
        {
            get
            {
                return new Guid("E03948C4-6A78-4b6f-BE9A-F3B2EE7219AF");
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
                    // The icon is created on first use and stored in a static field, so every
                    // instance of this class shares one icon source.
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
                // The method is found by its name, so renaming ZoomAbsolute makes GetMethod return
                // null.
                return GetType().GetMethod("ZoomAbsolute");
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The command sent to the server.
        /// </summary>
        public void ZoomAbsolute(Guid guid, double zoom) 
        {
            Camera camera = null;
            // When SystemInformation is null, camera stays null and the method returns at the next
            // check.
            if (ControllerManager.ApplicationController.SystemInformation != null)
            {
                camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(guid);
            }
            if (camera == null)
                return;
            
            // Cameras with Ipix or a panoramic lens enabled are skipped.
            if (camera.IpixSettings.IpixEnabled || camera.PanoramicLensSettings.PanoramicLensEnabled)
                return;

            bool isCameraIdle = camera.CameraAccess.PtzSecurity.ManualControl;

            // Commands go out only while ManualControl on the camera's PTZ security is true;
            // otherwise the call does nothing.
            if (isCameraIdle)
            {
				Capability zoomCapability = camera.PtzSettings.GetCapability("zoom");
                // The camera must report a zoom capability with Absolute set, or the request is
                // dropped.
                if (zoomCapability == null ||
                    zoomCapability.Absolute == false)
                    return;

                IPTZArgs ptzArgs = new PTZArgs();
                // The caller's zoom value is passed through without any range check or
                // normalization, and the speed is fixed at 1.
                ptzArgs.Zoom = zoom;
                ptzArgs.ZoomSpeed = 1;

                ControllerManager.ServerCommandController.AsyncPtzMoveAbsolute(camera.DeviceId, ptzArgs, true, null, true);
            }
        }

        #endregion
    }
}
