/*
 * Defines a PTZ action with separate on and off handlers that switch auxiliary output 2 of the
 * camera selected in the active window. The host finds the two handlers by reflection through
 * MethodInfo and MethodInfo2. Each handler sends one asynchronous driver command, PTZ_AUX_2_ON or
 * PTZ_AUX_2_OFF. A handler sends nothing unless a camera is selected, it has neither Ipix nor a
 * panoramic lens enabled, and the application is in live mode. The icon is loaded once and kept in
 * a static field.
 */
using System;
using System.Drawing;
using System.Reflection;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Plugin;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzAux2ActionOnOff : DoubleActionBase, IOverlayButtonCapability
    {
        /// <summary>
        /// Shared by every instance and filled on first read of Icon, so the embedded resource is
        /// decoded only once per process.
        /// </summary>
        protected static System.Drawing.Image _actionIcon;

        /// <summary>
        /// Builds both the reflected method names and the driver command strings. With "2",
        /// MethodInfo looks up "PtzAux2", MethodInfo2 looks up "PtzAux2Off", and the commands
        /// become "PTZ_AUX_2_ON" and "PTZ_AUX_2_OFF".
        /// </summary>
        private string _auxNumber = "2";

		/// <summary>
		/// PTZ Aux2 Action OnOff
		/// </summary>
		public PtzAux2ActionOnOff()
		{
		}

		public override Guid Id
		{
			get { return new Guid("7888BD2B-1735-4fbc-9B42-DB0DA22842CC"); }
		}

        public override IActionGroup Group
        {
            get { return ActionGroupManager.PtzGroup; }
        }

        public override System.Drawing.Image Icon
        {
            get
            {
				// The resource name is the executing assembly's name followed by
				// ".Actions.resources.icn16x16_single_PTZ.png". It only resolves if the image is
				// embedded under that namespace path.
				if (_actionIcon == null)
					_actionIcon = System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
					System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".Actions.resources.icn16x16_single_PTZ.png"));
				return _actionIcon;
            }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }

        public override bool PluginLicenseOk
        {
            get
            {
                // On a Corporate server type the license is accepted outright. If
                // SystemInformation is null, or the server type is anything else, the base class
                // decides.
                if ((Application.ControllerManager.ApplicationController.SystemInformation != null) &&
                   (Application.ControllerManager.ApplicationController.SystemInformation.LoginSettings.ServerType == VideoOS.Shared.ServerAPI.ServerTypes.Corporate))
                    return true;

                return base.PluginLicenseOk;
            }
        }

        public override MethodInfo MethodInfo
        {
            // GetMethod matches by exact public name, so renaming PtzAux2 without changing
            // _auxNumber makes this return null.
            get { return this.GetType().GetMethod("PtzAux" + this._auxNumber); }
        }

        public override MethodInfo MethodInfo2
        {
            get { return this.GetType().GetMethod("PtzAux" + this._auxNumber + "Off"); }
        }

        public void PtzAux2()
        {
            // Acts on the window that is globally selected when the action fires, not on any
            // window fixed at construction.
            Controllers.ControllerManager.IControllerManager controllerManager = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
            Camera camera = controllerManager.ApplicationController.GlobalSelectedCamera;
            // A null camera or an Ipix-enabled camera makes the call a silent no-op.
            if (camera != null && ! camera.IpixSettings.IpixEnabled)
            {
                if (camera.PanoramicLensSettings.PanoramicLensEnabled)
                    return;

                // Outside live mode (for example in playback) the aux command is not sent.
                if (controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
                {
                    // The focus settings are the same in the ON and OFF commands: movement 0,
                    // speed 0.0 and auto true.
                    VideoOS.RemoteClient.Common.Drivers.PTZArgs ptzArgs = new VideoOS.RemoteClient.Common.Drivers.PTZArgs();
                    ptzArgs.SetMovement("focus", 0);
                    ptzArgs.SetSpeed("focus", 0.0);
                    ptzArgs.SetAuto("focus", true);
                    controllerManager.ServerCommandController.AsyncPtzSendDriverCommand(camera.DeviceId, ptzArgs, "PTZ_AUX_" + this._auxNumber + "_ON", null, true);
                }
            }
        }

        public void PtzAux2Off()
        {
            Controllers.ControllerManager.IControllerManager controllerManager = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
            Camera camera = controllerManager.ApplicationController.GlobalSelectedCamera;
            if (camera != null && ! camera.IpixSettings.IpixEnabled)
            {
                if (camera.PanoramicLensSettings.PanoramicLensEnabled)
                    return;

                // Same guards as PtzAux2, so an OFF can be skipped in exactly the cases where an
                // ON was skipped.
                if (controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
                {
                    VideoOS.RemoteClient.Common.Drivers.PTZArgs ptzArgs = new VideoOS.RemoteClient.Common.Drivers.PTZArgs();
                    ptzArgs.SetMovement("focus", 0);
                    ptzArgs.SetSpeed("focus", 0.0);
                    ptzArgs.SetAuto("focus", true);
                    controllerManager.ServerCommandController.AsyncPtzSendDriverCommand(camera.DeviceId, ptzArgs, "PTZ_AUX_" + this._auxNumber + "_OFF", null, true);
                }
            }
        }
	}
}
