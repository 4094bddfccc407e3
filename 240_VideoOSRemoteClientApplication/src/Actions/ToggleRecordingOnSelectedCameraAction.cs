using System;
using System.Reflection;
using System.Threading.Tasks;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Toggle recording on the selected camera using the ActionManager
    /// </summary>
    public class ToggleRecordingOnSelectedCameraAction : ActionBase, IOverlayButtonCapability
    {
        public ToggleRecordingOnSelectedCameraAction()
        {
        }

        /// <summary>
        /// Identifier of the ToggleRecordingOnSelectedCamera action
        /// <para>This value is <c>"A76DE0FF-3123-478A-ADD0-8128FF58DF7C"</c>.</para> 
        /// </summary>
        public override Guid Id => new Guid("A76DE0FF-3123-478A-ADD0-8128FF58DF7C");

        /// <summary>
        /// Check whether this action is enabled for all users
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;

        /// <summary>
        /// The grouping of this action
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.CameraGroup;

        /// <summary>
        /// Shared by all instances and created lazily on first read, so every instance returns the
        /// same icon object.
        /// </summary>
        static VideoOSIconSourceBase _actionIcon = null;
        /// <summary>
        /// Icon that represents this action
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource
                    {
                        Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_StartRecording.png")
                    };
                }

                return _actionIcon;
            }
        }

        /// <summary>
        /// Implementation of the action when executed
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("ToggleRecordingOnSelectedCamera");

        /// <summary>
        /// If this action is visible via the API Gateway/so supports web keys
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Toggle the recording status of the camera in the currently selected view item
        /// </summary>
        public void ToggleRecordingOnSelectedCamera()
        {
            var applicationController = ControllerManager.ApplicationController;
            // Only camera view items can be toggled; any other selected item, or no selection,
            // makes this a no-op.
            if (ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem is CameraViewItem cvi)
            {
                VideoOS.Shared.ServerAPI.Camera camera = applicationController.SystemInformation.ServerConfiguration.GetCamera(cvi.CameraId);
                // The camera id may no longer exist in the server configuration, in which case
                // nothing happens.
                if (camera != null)
                {
                    // Either right is enough to attempt the toggle, since the manager decides
                    // whether to start or stop.
                    if (camera.CameraAccess.StartRecording || camera.CameraAccess.StopRecording)
                    {
                        Task toggleTask = applicationController.ManualRecordingManager.ToggleManualRecording(camera.DeviceId, false);
                        // Wait(0) returns at once without blocking the caller, so the toggle
                        // finishes in the background and its failures are not surfaced here.
                        toggleTask.Wait(0);
                    }
                }
            }
        }

    }
}
