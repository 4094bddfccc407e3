/*
 * Runs the fourth PTZ auxiliary output of the selected camera as a paired on/off action. The two
 * public methods are looked up by reflection through `MethodInfo` and `MethodInfo2`, using names
 * built from `_auxNumber`. Each method finds the camera selected in the globally selected window.
 * It sends a driver command only in live mode, and only for a camera with neither Ipix nor a
 * panoramic lens enabled. The icon is loaded once from an embedded resource and cached in a static
 * field that all instances share. On a Corporate server the license check always passes.
 */
using System;
using System.Drawing;
using System.Reflection;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzAux4ActionOnOff : DoubleActionBase, IOverlayButtonCapability
    {
        /// <summary>
        /// Static, so the icon is read from the resource stream once per process and then shared by
        /// every instance.
        /// </summary>
        protected static Image _actionIcon;

        /// <summary>
        /// Feeds both the reflection lookups and the command names, so it must stay in step with
        /// the method names `PtzAux4` and `PtzAux4Off`.
        /// </summary>
        private string _auxNumber = "4";

        public PtzAux4ActionOnOff()
        {
        }

        public override Guid Id
        {
            get { return new Guid("3F55130A-FB26-4737-A657-0F93617CE2B6"); }
        }

        public override IActionGroup Group
        {
            get { return ActionGroupManager.PtzGroup; }
        }

        public override Image Icon
        {
            get
            {
                // Lazy load. The resource name is the executing assembly's name followed by the
                // resource path.
                if (_actionIcon == null)
                {
                    _actionIcon =
                        Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Actions.resources.icn16x16_single_PTZ.png"));
                }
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
                // A Corporate server bypasses the base license check. When `SystemInformation` is
                // null, the decision falls to the base class.
                if (Application.ControllerManager.ApplicationController.SystemInformation != null && Application.ControllerManager.ApplicationController.SystemInformation.LoginSettings.ServerType == VideoOS.Shared.ServerAPI.ServerTypes.Corporate)
                    return true;

                return base.PluginLicenseOk;
            }
        }

        public override MethodInfo MethodInfo
        {
            // Resolves to "PtzAux4", the method below. `GetMethod` returns null if no public
            // method has that name.
            get { return this.GetType().GetMethod("PtzAux" + _auxNumber); }
        }

        public override MethodInfo MethodInfo2
        {
            get { return this.GetType().GetMethod("PtzAux" + _auxNumber + "Off"); }
        }

        public void PtzAux4()
        {
            // The target comes from the globally selected window's controller manager, not from
            // any window passed to the action.
            Controllers.ControllerManager.IControllerManager oControllerManager = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
            Camera oCamera = oControllerManager.ApplicationController.GlobalSelectedCamera;
            // Ipix cameras and panoramic-lens cameras are skipped silently, so no command is sent.
            if (oCamera != null && oCamera.IpixSettings.IpixEnabled == false)
            {
                if (oCamera.PanoramicLensSettings.PanoramicLensEnabled)
                    return;

                if (oControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
                {
                    // The focus movement and speed are set to zero with auto focus on. The
                    // auxiliary action itself is carried by the command name.
                    PTZArgs ptzArgs = new PTZArgs();
                    ptzArgs.SetMovement("focus", 0.0);
                    ptzArgs.SetSpeed("focus", 0.0);
                    ptzArgs.SetAuto("focus", true);
                    // The command name is built as "PTZ_AUX_" + "4" + "_ON" = "PTZ_AUX_4_ON" and
                    // sent asynchronously for the camera's device id.
                    oControllerManager.ServerCommandController.AsyncPtzSendDriverCommand(oCamera.DeviceId, ptzArgs, "PTZ_AUX_" + _auxNumber + "_ON", null, true);
                }
            }
        }

        /// <summary>
        /// Mirror of `PtzAux4` that differs only in the "_OFF" suffix of the command. `MethodInfo2`
        /// resolves to this method.
        /// </summary>
        public void PtzAux4Off()
        {
            Controllers.ControllerManager.IControllerManager oControllerManager = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
            Camera oCamera = oControllerManager.ApplicationController.GlobalSelectedCamera;
            if (oCamera != null && oCamera.IpixSettings.IpixEnabled == false)
            {
                if (oCamera.PanoramicLensSettings.PanoramicLensEnabled)
                    return;

                if (oControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
                {
                    PTZArgs ptzArgs = new PTZArgs();
                    ptzArgs.SetMovement("focus", 0.0);
                    ptzArgs.SetSpeed("focus", 0.0);
                    ptzArgs.SetAuto("focus", true);
                    oControllerManager.ServerCommandController.AsyncPtzSendDriverCommand(oCamera.DeviceId, ptzArgs, "PTZ_AUX_" + _auxNumber + "_OFF", null, true);
                }
            }
        }
    }
}
