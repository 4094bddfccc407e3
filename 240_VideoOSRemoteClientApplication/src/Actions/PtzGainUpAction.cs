/*
 * Raises the gain of one camera by a single relative PTZ step. The camera is the one named by id,
 * or else the one selected in the global view. Panoramic and Ipix cameras are skipped. The step is
 * sent only while the workroom is live or when forceHardwareMove is set. ActionBase invokes the
 * method through MethodInfo, and the icon is cached in a static field.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.UI.Common.WPF;
using VideoOS.Platform.UI.Controls;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// An action to perform a PTZ gain up movement for a camera.
    /// </summary>
    public class PtzGainUpAction : ActionBase, IOverlayButtonCapability
    {
        #region Constructor
        #endregion

        #region Public Propeties

        /// <summary>Identifier of the action</summary>
        public override Guid Id
        {
            // A fresh Guid with the same fixed value is returned on each read, so all instances
            // share the identifier.
            get { return new Guid("57AC493C-0872-4d55-B089-7C3BE04EEAD2"); }
        }
        
        public override bool PluginLicenseOk
        {
            get
            {
                // Offline mode turns this false, disabling the action while there is no server
                // connection.
                return ControllerManager.ApplicationController.IsOffline == false;
            }
        }
        /// <summary>Group of the action</summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.PtzGroup; }
        }

        /// <summary>IconSource in the client application</summary>
        public override VideoOSIconSourceBase IconSource
        {
            // The icon is created once, on first access, and shared through the static field by
            // all instances of this class.
            get { return _actionIcon ?? (_actionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png") }); }
        }

        /// <summary>
        /// Where is action visible
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // The method is found by its name string, so renaming PtzGainUp also requires
                // changing this string.
                return GetType().GetMethod("PtzGainUp");
            }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// "Invokes" the action - inherited from ActionBase
        /// </summary>
        public void PtzGainUp(Guid optionalCameraId = new Guid(), bool forceHardwareMove = false)
        {
            // When the base class reports not ready, the call returns immediately.
            if (!IsReady)
                return;

            Camera camera;
            // The default id is Guid.Empty, so a call without an id targets the camera selected in
            // the global view.
            if (optionalCameraId.Equals(Guid.Empty))
                camera = GetGlobalViewSelection.SelectedCamera;
            else
                camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(optionalCameraId);
            // A null result from either lookup means no command is sent.
            if (camera != null)
            {
                if (camera.IpixSettings.IpixEnabled || camera.PanoramicLensSettings.PanoramicLensEnabled)
                    return; //do nothing, this button does not make sense for Ipix or Panoramic Lens

                // With no selected workroom, the expression gives false, so outside live view only
                // forceHardwareMove sends the step.
                if ((SelectedWorkroom?.WorkSpaceController.IsLive ?? false) || forceHardwareMove)
                {
                    IPTZArgs ptzArgs = new PTZArgs();
                    // +1 is one step up on the gain axis, the mirror of the -1 in the gain down
                    // action.
                    ptzArgs.SetMovement("gain", 1);
                    ptzArgs.SetSpeed("gain", 1); //server/driver dependent
                    // Sent as a relative move, the same call the gain down and reset actions use.
                    ControllerManager.ServerCommandController.AsyncPtzMoveRelative(camera.DeviceId, ptzArgs, null, true);
                }
            }
        }
        #endregion

        #region Protected Fields and Properties
        /// <summary>Image for the action</summary>
        protected static VideoOSIconSourceBase _actionIcon = null;
        #endregion
    }
}
