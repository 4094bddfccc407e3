/*
 * Adds a camera-group action that asks the manual recording manager to stop recording on the
 * camera in the globally selected view item. The action is licensed only while the application is
 * online. It acts only when the selected item is a camera item whose camera is known and grants
 * StopRecording access. The returned task is started without being awaited, so the call does not
 * block on the stop.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Extensions;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// StopRecordingOnSelectedCameraAction builtin action plugin.
    /// </summary>
    public class StopRecordingOnSelectedCameraAction : ActionBase, IOverlayButtonCapability
    {
        /// <summary>
        /// Private and static, so one icon object is shared by every instance and created lazily by
        /// IconSource.
        /// </summary>
        private static VideoOSIconSourceBase _actionIcon;

        /// <inheritdoc />
        public override Guid Id
        {
            get
            {
                return new Guid("3CF50B99-26DD-4E04-A0A8-52E1180E205E");
            }
        }

        /// <inheritdoc />
        public override bool PluginLicenseOk
        {
            get
            {
                // Checked on every read, so going offline makes the action unlicensed right away.
                return !ControllerManager.ApplicationController.IsOffline;
            }
        }

        /// <inheritdoc />
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.CameraGroup;
            }
        }
        /// <inheritdoc />
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                // The icon source is built only while the field is null, and the same instance is
                // reused afterwards.
                _actionIcon ??= new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_StartRecording.png") };
                return _actionIcon;
            }
        }

        /// <inheritdoc />
        public override MethodInfo MethodInfo
        {
            get 
            {
                return GetType().GetMethod("StopRecordingOnSelectedCamera");
            }
        }

        /// <inheritdoc />
        public override bool ApiVisible
        {
            get { return true; }
        }


        /// <summary>
        /// Method, which should be executed. 
        /// Stops the recording on the selected camera.
        /// </summary>
        public void StopRecordingOnSelectedCamera()
        {
            var aCtrl = ControllerManager.ApplicationController;

            // Nothing happens when no item is selected or the selected item is not a camera item.
            if (ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem is CameraViewItem cameraViewItem)
            {
                var camera = aCtrl.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
                // A camera that is unknown, or that lacks the stop recording right, ends the call
                // silently.
                if (camera != null && camera.CameraAccess.StopRecording)
                {
                    // The task is kept only for the zero-length wait below; its result is not read
                    // here.
                    Task task = aCtrl.ManualRecordingManager.StopManualRecording(camera.DeviceId);
                    // Wait a little and let the task actually try to run if possible, giving the UI some responsiveness.
                    task.Wait(0);
                }
            }
        }
    }
}
