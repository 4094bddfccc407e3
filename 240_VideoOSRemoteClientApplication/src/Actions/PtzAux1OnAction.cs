using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Plugin;


namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Perform the action.
    /// Only works in main window
    /// Turn on PTZ AUX 1
    /// </summary>
    public class PtzAux1OnAction : ActionBase, IOverlayButtonCapability
    {
        readonly string _auxNumber = "1";
        static VideoOSIconSourceBase _actionIcon;

        // unique id
        /// <summary>
        /// Definition of unique id and license requirement
        /// </summary>
        public override System.Guid Id => new System.Guid("269DC625-A8B4-4DF8-8ED2-DB65F8299E13");

        /// <summary>
        /// Is license ok
        /// </summary>
        public override bool PluginLicenseOk
        {
            // Not offered while the client is offline, since the command needs the server.
            get { return !ControllerManager.ApplicationController.IsOffline; }
        }

        /// <summary>
        /// Action group for placement
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.PtzGroup;
        /// <summary>
        /// Icon source
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                // Lazily loaded and shared by every instance of this class through the static
                // field.
                if (_actionIcon == null)
                    _actionIcon = new VideoOSIconUriSource
                    {
                        Uri = new System.Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png")
                    };
                return _actionIcon;
            }
        }

        /// <summary>
        /// Action is available in API
        /// </summary>
        public override bool ApiVisible { get { return true; } }

        /// <summary>
        /// Method to invoke for API
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // The method name is built from _auxNumber, so it must match PtzAux1On exactly or this
            // returns null.
            get { return GetType().GetMethod("PtzAux" + _auxNumber + "On"); }
        }

        /// <summary>
        /// Action to Turn on  Pan/Tilt/Zoom Aux 1
        /// </summary>
        public void PtzAux1On()
        {
            if (!IsReady)
                return;

            var camera = GetGlobalViewSelection.SelectedCamera;
            if (camera != null)
            {
                // Digital PTZ views have no physical aux outputs to switch.
                if (camera.IpixSettings.IpixEnabled || camera.PanoramicLensSettings.PanoramicLensEnabled)
                    return; // not for PTZ Digital cameras like iPIX and Panoramic
                // Only sent in live mode. A null workroom counts as not live.
                if (SelectedWorkroom?.WorkSpaceController.IsLive ?? false)
                {
                    // The focus fields are set to neutral values, with movement 0, speed 0 and
                    // auto on, so that only the aux command string takes effect.
                    IPTZArgs args = new PTZArgs();
                    args.SetMovement("focus", 0);
                    args.SetSpeed("focus", 0);
                    args.SetAuto("focus", true);
                    ControllerManager.ServerCommandController.AsyncPtzSendDriverCommand(camera.DeviceId, args, "PTZ_AUX_" + _auxNumber + "_ON");
                }
            }
        }
    }
}
