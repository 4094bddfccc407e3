namespace VideoOS.RemoteClient.Application.Actions
{   
    /// <summary>
    /// Defines an Action to manage the PTZ_AUX_3 PTZ operation
    /// </summary>
    public class PtzAux3ActionOnOff : DoubleActionBase
    {
        /// <summary>
        /// The image for this Action is an Icon
        /// </summary>        
        protected static System.Drawing.Image _actionIcon;

        /// <summary>
        /// Names the aux output; MethodInfo, MethodInfo2 and the driver command strings are all
        /// built from it, so changing it also requires methods named to match, e.g. "PtzAux4" and
        /// "PtzAux4Off".
        /// </summary>
        private string _auxNumber = "3";

        #region Public properties
        /// <summary>
        /// This default Action is always visible through the API
        /// </summary>
        public override System.Guid Id
        {
            get
            {
                // This Id must be unique across all Actions
                return new System.Guid("ED701DFF-D962-4cb6-95F0-4B8922F04B57");
            }
        }

        /// <summary>
        /// This Action gets it available property from the innter item group
        /// </summary>
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.PtzGroup;
            }
        }

        /// <summary>
        /// This default Action is always visible through the API
        /// </summary>
        public override System.Drawing.Image Icon
        {
            get
            {
                // Loaded once from the embedded resource and kept in a static field, so every
                // instance shares one Image; a wrong resource name makes GetManifestResourceStream
                // return null and the load fail here.
                if (_actionIcon == null)
                {
                    _actionIcon =
                               System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
                                   System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".Actions.resources.icn16x16_single_PTZ.png"));

                }
                return _actionIcon;
            }
        }

        /// <summary>
        /// This default Action is always visible through the API
        /// </summary>
        public override bool ApiVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Controls whether or not the user can see the action button for the application
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                // MeltaLioCorporate logins always see the button; SystemInformation is checked for
                // null first because it can be missing before login completes.
                if (ControllerManager.ApplicationController.SystemInformation != null &&
                   ControllerManager.ApplicationController.SystemInformation.LoginSettings.ServerType == VideoOS.Shared.ServerAPI.ServerTypes.Corporate)
                    return true;
                return base.PluginLicenseOk;
            }
        }
        #endregion
        #region Method info
        /// <summary>
        /// Returns the MethodInfo of the "PtzAux3" method below, which is called for the "On" state
        /// when the user applies this Action to a Button.
        /// </summary>
        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                // Resolved by name through reflection, so renaming PtzAux3 without changing
                // _auxNumber makes GetMethod return null.
                return this.GetType().GetMethod("PtzAux" + this._auxNumber);
            }
        }

        /// <summary>
        /// Returns the MethodInfo of the "PtzAux3Off" method below, which is called for the "Off" state
        /// when the user applies this Action to a Button.
        /// </summary>
        public override System.Reflection.MethodInfo MethodInfo2
        {
            get
            {
                // Same lookup for the "Off" state; the method name must be the "On" name plus
                // "Off".
                return this.GetType().GetMethod("PtzAux" + this._auxNumber + "Off");
            }
        }

        #endregion

        #region Executing methods

        /// <summary>
        /// The Action method to be called to implement the Action
        /// </summary>
        public void PtzAux3()
        {
            // Acts on the camera selected in the globally selected window, not necessarily the
            // window holding the button.
            Controllers.ControllerManager.IControllerManager cm = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
            VideoOS.Shared.ServerAPI.Camera camera = cm.ApplicationController.GlobalSelectedCamera;


            // Nothing is sent when no camera is selected or when Ipix is enabled on the device.
            if (camera != null && !camera.IpixSettings.IpixEnabled)
            {
                if (camera.PanoramicLensSettings.PanoramicLensEnabled == true)
                    return; // PanoramicLens devices do not have pan/tilt/zoom capabilities.

                // The command is only sent in live mode; in any other mode the call does nothing.
                if (cm.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
                {
                    // The focus settings (no movement, zero speed, auto focus) travel with the aux
                    // command on every call; only the command string differs between on and off.
                    VideoOS.RemoteClient.Common.Drivers.PTZArgs ptzArgs = new VideoOS.RemoteClient.Common.Drivers.PTZArgs();
                    ptzArgs.SetMovement("focus", 0d);
                    ptzArgs.SetSpeed("focus", 0d);
                    ptzArgs.SetAuto("focus", true);
                    // Sent asynchronously with no callback, so the caller gets no result and
                    // failures are not reported here.
                    cm.ServerCommandController.AsyncPtzSendDriverCommand(((VideoOS.Shared.ServerAPI.Device)camera).DeviceId, ptzArgs, "PTZ_AUX_" + this._auxNumber + "_ON", null, true);
                }
            }            
        }

        /// <summary>
        /// The Action method to be called to implement the Action
        /// </summary>
        public void PtzAux3Off()
        {
            // Mirrors PtzAux3, including all its guards, and differs only in the "_OFF" command
            // suffix.
            Controllers.ControllerManager.IControllerManager cm = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
            VideoOS.Shared.ServerAPI.Camera camera = cm.ApplicationController.GlobalSelectedCamera;


            if (camera != null && !camera.IpixSettings.IpixEnabled)
            {
                if (camera.PanoramicLensSettings.PanoramicLensEnabled == true)
                    return; // PanoramicLens devices do not have pan/tilt/zoom capabilities.

                if (cm.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
                {
                    VideoOS.RemoteClient.Common.Drivers.PTZArgs ptzArgs = new VideoOS.RemoteClient.Common.Drivers.PTZArgs();
                    ptzArgs.SetMovement("focus", 0d);
                    ptzArgs.SetSpeed("focus", 0d);
                    ptzArgs.SetAuto("focus", true);
                    cm.ServerCommandController.AsyncPtzSendDriverCommand(((VideoOS.Shared.ServerAPI.Device)camera).DeviceId, ptzArgs, "PTZ_AUX_" + this._auxNumber + "_OFF", null, true);
                }
            }
        }

        #endregion
    }
}
