/*
 * Sends one PTZ focus command for a single camera. The camera is the one named by id, or else the
 * camera selected in the global view. Panoramic and Ipix cameras are skipped. The command goes out
 * only in live view or when the caller forces a hardware move. ActionBase finds the method to run
 * through MethodInfo, and the static icon field caches the toolbar image.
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
    /// An action to perform a PTZ focus up movement start for a camera.
    /// </summary>
    public class PtzFocusUpStartAction : ActionBase, IOverlayButtonCapability
    {
        #region Constructor
        #endregion

        #region Public Propeties

        /// <summary>Identifier of the action</summary>
        public override Guid Id
        {
            // A new Guid is built on each read, but its value never changes, so every instance
            // reports the same identifier.
            get { return new Guid("938A77B4-64FD-45e2-8967-97A1B66BBD26"); }
        }
        
        public override bool PluginLicenseOk
        {
            get
            {
                // Going offline makes this false, so the action is reported as unavailable while
                // there is no server connection.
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
            // The icon is created on the first read and kept in the static field, so all instances
            // of this class share one icon object.
            get { return _actionIcon ?? (_actionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png") }); }
        }

        /// <summary>
        /// Where is action visible
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // The method is looked up by its name string, so renaming PtzFocusUpStart without
                // changing this string makes GetMethod return null.
                return GetType().GetMethod("PtzFocusUpStart");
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
        public void PtzFocusUpStart(Guid optionalCameraId = new Guid(), bool forceHardwareMove = false)
        {
            // When the base class reports not ready, the call returns before any camera lookup.
            if (!IsReady)
                return;

            Camera camera;
            // The default parameter `new Guid()` equals Guid.Empty, so a call that passes no id
            // acts on the camera selected in the global view.
            if (optionalCameraId.Equals(Guid.Empty))
                camera = GetGlobalViewSelection.SelectedCamera;
            else
                camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(optionalCameraId);
            // If either lookup yields null, the call ends without sending anything.
            if (camera != null)
            {
                if (camera.IpixSettings.IpixEnabled || camera.PanoramicLensSettings.PanoramicLensEnabled)
                    return; //do nothing, this button does not make sense for Ipix or Panoramic Lens

                // With no selected workroom, the null-conditional chain gives false, so outside
                // live view only forceHardwareMove lets the command through.
                if ((SelectedWorkroom?.WorkSpaceController.IsLive ?? false) || forceHardwareMove)
                {
                    IPTZArgs ptzArgs = new PTZArgs();
                    // Sets direction -1 on the focus axis at speed 1, with autofocus turned off
                    // for this command.
                    ptzArgs.SetMovement("focus", -1);
                    ptzArgs.SetSpeed("focus", 1);
                    ptzArgs.SetAuto("focus", false);
                    // Focus goes through the start call, while the gain and iris actions use the
                    // relative call.
                    ControllerManager.ServerCommandController.AsyncPtzMoveStart(camera.DeviceId, ptzArgs, null);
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
