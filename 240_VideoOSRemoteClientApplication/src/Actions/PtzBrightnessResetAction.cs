/*
 * Sends a brightness reset request for the camera selected in the globally selected window,
 * through that window's server command controller. It uses the same relative-move call as the
 * brightness up and down actions and differs only in a movement of 0. It is sent only for a camera
 * in live mode that has neither Ipix nor panoramic lens enabled.
 */
using System;
using System.Reflection;
using System.Drawing;

using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.RemoteClient.Application.Controllers;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.Actions
{
	/// <summary>
	/// Brightness reset PTZ command.
	/// </summary>
	public class PtzBrightnessResetAction : ActionBase
    {
        /// <summary>
        /// 
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("07BAD9E7-03E9-422a-82E5-BB5FEBB1284F"); }
        }


        /// <summary>
        /// 
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.PtzGroup; }
        }


        /// <summary>
        /// Each action class declares its own static field, so this cache holds only this class's
        /// icon and is filled on the first Icon read.
        /// </summary>
        protected static Image _actionIcon;

        /// <summary>
        /// 
        /// </summary>
        public override Image Icon
        {
            get
            {
                if (_actionIcon == null)
                {
                    _actionIcon = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Actions.resources." + "icn16x16_single_PTZ.png"));
                }
                return _actionIcon;

            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // The string must match the public method name below; GetMethod returns null if it
                // does not.
                return this.GetType().GetMethod("PtzBrightnessReset");
            }
        }

        /// <summary>
        /// Brightness reset for PTZ camera in selected view item.
        /// </summary>
        public void PtzBrightnessReset()
        {
            Controllers.ControllerManager.IControllerManager cm = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
            VideoOS.Shared.ServerAPI.Camera camera = cm.ApplicationController.GlobalSelectedCamera;
            // The conditions are evaluated left to right, so camera is tested for null before its
            // lens settings are read.
            if (camera != null &&
                !camera.IpixSettings.IpixEnabled &&
                !camera.PanoramicLensSettings.PanoramicLensEnabled &&
                cm.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
            {
                PTZArgs ptz = new PTZArgs();
                ptz.SetMovement("brightness", 0);
                ptz.SetSpeed("brightness", 1);
                // The camera is identified to the server command controller by its DeviceId, not
                // by the camera object.
                cm.ServerCommandController.AsyncPtzMoveRelative(camera.DeviceId, ptz, null, true);
            }
        }
    }
}
