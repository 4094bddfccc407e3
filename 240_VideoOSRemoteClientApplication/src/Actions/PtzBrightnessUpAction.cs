/*
 * Raises brightness on the PTZ camera selected in the globally selected window. The action reads
 * that window's controller manager once and takes its selected camera and mode from it. If the
 * camera is set, has neither Ipix nor panoramic lens enabled, and the mode is live, it sends a
 * relative brightness move of +1 at speed 1.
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
	/// Brightness up (until down) PTZ command.
	/// </summary>
	public class PtzBrightnessUpAction : ActionBase
    {
        /// <summary>
        /// 
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("D5BFC097-A3F0-4426-AF4D-45D1F982BE3E"); }
        }


        /// <summary>
        /// 
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.PtzGroup; }
        }


        /// <summary>
        /// Filled lazily by the Icon getter and shared by all instances of this class.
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
                    // The PNG is read from the manifest resource named by the executing assembly's
                    // name plus ".Actions.resources.icn16x16_single_PTZ.png".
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
                return this.GetType().GetMethod("PtzBrightnessUp");
            }
        }

        /// <summary>
        /// Brightness up (until down) for PTZ camera in selected view item.
        /// </summary>
        public void PtzBrightnessUp()
        {
            // Both the camera and the mode come from this one manager, so they refer to the same
            // window.
            Controllers.ControllerManager.IControllerManager cm = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
            VideoOS.Shared.ServerAPI.Camera camera = cm.ApplicationController.GlobalSelectedCamera;
            if (camera != null &&
                !camera.IpixSettings.IpixEnabled &&
                !camera.PanoramicLensSettings.PanoramicLensEnabled &&
                cm.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
            {
                PTZArgs ptz = new PTZArgs();
                // A movement of +1 raises brightness; PtzBrightnessDown sends -1 and
                // PtzBrightnessReset sends 0, all on the same axis.
                ptz.SetMovement("brightness", 1);
                ptz.SetSpeed("brightness", 1);
                cm.ServerCommandController.AsyncPtzMoveRelative(camera.DeviceId, ptz, null, true);
            }
        }
    }
}
