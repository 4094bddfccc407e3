/*
 * Sends an aux 8 "off" driver command to the PTZ camera selected in the global view. The action
 * framework reaches PtzAux8Off through MethodInfo, which builds the method name from _auxNumber.
 * The method sends only when four things hold: the action is ready, a camera is selected, that
 * camera has neither Ipix nor panoramic lens enabled, and the selected workspace is live.
 */
using System;

using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzAux8OffAction : ActionBase, IOverlayButtonCapability
    {
        /// <summary>
        /// Feeds both the reflected method name and the command string, so it must match the digit
        /// in PtzAux8Off; otherwise Type.GetMethod finds no method and MethodInfo returns null.
        /// </summary>
        string _auxNumber = "8";

        /// <summary>
        /// Static, so one icon object is built on the first IconSource read and then shared by
        /// every instance of this class.
        /// </summary>
        private static Platform.UI.Controls.VideoOSIconSourceBase _actionIcon = null;
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.PtzGroup;
            }
        }

        /// <summary>
        /// Returns guid that identifies the action
        /// </summary>
        public override Guid Id
        {
            get
            {
                return new Guid("DAB3766C-077D-4872-9209-41384C8F8DDD");
            }
        }

        public override Platform.UI.Controls.VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                    _actionIcon = new Platform.UI.Controls.VideoOSIconUriSource
                    {
                        Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png")
                    };
                return _actionIcon;
            }
        }

        /// <summary>
        /// Action visible through the Server API
        /// </summary>
        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Checks if plugin license is ok
        /// </summary>
        /// <returns>True if ok</returns>
        public override bool PluginLicenseOk
        {
            // True exactly when the application controller does not report offline; nothing else
            // is checked here.
            get
            {
                // Disable listed features when offline
                return !ControllerManager.ApplicationController.IsOffline;
            }
        }

        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                return GetType().GetMethod("PtzAux" + _auxNumber + "Off");
            }
        }

        public void PtzAux8Off()
        {
            // Each guard returns silently, so a failed precondition sends nothing and reports
            // nothing to the caller.
            if (!IsReady) return;
            var camera = GetGlobalViewSelection.SelectedCamera;
            if (camera == null) return;
            if (camera.IpixSettings.IpixEnabled) return;
            if (camera.PanoramicLensSettings.PanoramicLensEnabled) return;
            // A null workroom makes the ?. chain yield null, which ?? turns into false, so nothing
            // is sent outside a live workspace.
            if (SelectedWorkroom?.WorkSpaceController.IsLive ?? false)
            {
                // The args carry only focus values: zero movement, zero speed and auto focus on.
                // The aux operation is named by the command string, "PTZ_AUX_8_OFF" here.
                IPTZArgs args = new PTZArgs();
                args.SetMovement("focus", 0.0);
                args.SetSpeed("focus", 0.0);
                args.SetAuto("focus", true);
                ControllerManager.ServerCommandController.AsyncPtzSendDriverCommand(camera.DeviceId, args, "PTZ_AUX_" + _auxNumber + "_OFF", null, true);
            }
        }
    }
}
