/*
 * Adds a camera-group action that asks the manual recording manager to start recording on the
 * camera shown in the globally selected view item. It is licensed only while the application is
 * online. The selected item must be a camera item whose camera exists in the server configuration
 * and grants StartRecording access. The recording task is started but not awaited, so the method
 * returns at once.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Extensions;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// StartRecordingOnSelectedCameraAction builtin action plugin.
    /// </summary>
    public class StartRecordingOnSelectedCameraAction : ActionBase, IOverlayButtonCapability
    {
        /// <summary>
        /// Shared by all instances and created on the first IconSource read; being protected, it is
        /// also visible to subclasses.
        /// </summary>
        protected static VideoOSIconSourceBase _actionIcon;
        /// <inheritdoc />
        public override Guid Id
        {
            get
            {
                return new Guid("2C8C6992-72F3-41f4-AACD-11CBFD24E86D");
            }
        }

        /// <inheritdoc />
        public override bool PluginLicenseOk
        {
            get
            {
                // Evaluated on each read, so the action counts as unlicensed as soon as the
                // application is offline.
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
                // ??= builds the pack URI icon source only while the field is null; later reads
                // return the same object.
                _actionIcon ??= new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_StartRecording.png") };
                return _actionIcon;
            }
        }

         /// <inheritdoc />
        public override MethodInfo MethodInfo
        {
            get 
            {
                return GetType().GetMethod("StartRecordingOnSelectedCamera");
            }
        }

        /// <inheritdoc />
        public override bool ApiVisible
        {
            get { return true; }
        }


        /// <summary>
        /// Method, which should be executed. 
        /// Starts the recording on the selected camera.
        /// </summary>
        public void StartRecordingOnSelectedCamera()
        {
            IApplicationController aCtrl = ControllerManager.ApplicationController;

            // A null selection or a selected item that is not a camera item fails the pattern, and
            // nothing happens.
            if (ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem is CameraViewItem cameraViewItem)
            {
                var camera = aCtrl.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
                // A camera missing from the server configuration, or one without the start
                // recording right, is ignored without any message.
                if (camera != null && camera.CameraAccess.StartRecording)
                {
                    // The task is kept only for the zero-length wait below; its result is not read
                    // here.
                    Task task = aCtrl.ManualRecordingManager.StartManualRecording(camera.DeviceId);
                    // Wait a little and let the task actually try to run if possible, giving the UI some responsiveness.
                    task.Wait(0);
                }
            }
        }
    }
}
