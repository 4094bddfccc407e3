using System;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    ///     This action requests AuxOn function
    /// </summary>
    public class PtzAux8OnAction : ActionBase, IOverlayButtonCapability
    {
        /// <summary>
        /// Kept as a string because it is spliced into both the reflected method name and the
        /// driver command name; changing it without renaming PtzAux8On breaks the MethodInfo
        /// lookup.
        /// </summary>
        private string _auxNumber = "8";

        /// <summary>
        ///     Initiates a new <see cref="PtzAux8OnAction" />
        /// </summary>
        public PtzAux8OnAction()
        {
        }

        /// <summary>
        ///     The unique ID
        /// </summary>
        public override Guid Id => new("F7D7F7EF-46B1-4901-B089-A1ED17FA9D9A");

        /// <summary>
        ///     Whether the plugin license is ok to be used
        /// </summary>
        public override bool PluginLicenseOk => !(ControllerManager.ApplicationController.IsOffline);

        /// <summary>
        ///     This plugin belongs to action group PtzGroup
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.PtzGroup;

        /// <summary>
        /// Static, so one icon instance is shared by every PtzAux8OnAction; the lazy check below is
        /// not synchronized, so concurrent first calls may each build one.
        /// </summary>
        private static VideoOSIconSourceBase _actionIcon;

        /// <summary>
        ///     Contains the icon for the action
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource
                    {
                        Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png")
                    };
                }
                return _actionIcon;
            }
        }

        /// <summary>
        ///     Allow external calling
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        ///     Method to be used for API through reflection
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // Resolves to "PtzAux8On"; GetMethod returns null if no public method of that exact
            // name exists, so the method name and _auxNumber must stay in step.
            get { return GetType().GetMethod("PtzAux" + _auxNumber + "On"); }
        }

        /// <summary>
        ///     Requests AuxOn
        /// </summary>
        public void PtzAux8On()
        {
            // Does nothing until the action reports ready, so calls made early are dropped rather
            // than queued.
            if (!IsReady)
                return;

            // Perform PTZ action
            Camera selectedCamera = GetGlobalViewSelection.SelectedCamera;

            // Auxiliary commands are only sent to cameras with neither Ipix nor panoramic lens
            // handling enabled; with no selected camera the call is silently ignored.
            if (selectedCamera != null && selectedCamera.IpixSettings.IpixEnabled == false && selectedCamera.PanoramicLensSettings.PanoramicLensEnabled == false)
            {
                // A missing workroom counts as not live, so outside live viewing no command is
                // sent.
                if (SelectedWorkroom?.WorkSpaceController.IsLive ?? false)
                {
                    // The focus values are sent along with the driver command: zero movement and
                    // speed with auto focus on.
                    IPTZArgs arg = new PTZArgs();
                    arg.SetMovement("focus", 0.0);
                    arg.SetSpeed("focus", 0.0);
                    arg.SetAuto("focus", true);

                    // Builds "PTZ_AUX_8_ON"; the send is asynchronous, so failures are not
                    // reported back here.
                    ControllerManager.ServerCommandController.AsyncPtzSendDriverCommand(selectedCamera.DeviceId, arg, "PTZ_AUX_" + _auxNumber + "_ON");
                }
            }
        }
    }
}
