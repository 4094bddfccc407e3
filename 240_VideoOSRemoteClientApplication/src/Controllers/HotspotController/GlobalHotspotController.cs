/*
 * Holds the application-wide hotspot camera, accepting updates only from the currently selected
 * workroom and raising HotspotCameraChangedEvent when the stored camera changes.
 * WorkroomHotspotController forwards each of its own updates here.
 */
using System;

using Microsoft.Extensions.Logging;

using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.HotspotController
{
    /// <summary>
    /// Implementation of IGlobalHotspotController controller.
    /// </summary>
    public class GlobalHotspotController : IGlobalHotspotController
    {
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <inheritdoc />
        public event EventHandler HotspotCameraChangedEvent;

        /// <inheritdoc />
        [CanBeNull]
        public Camera HotspotCamera
        {
            get;
            private set;
        }

        /// <inheritdoc />
        public void UpdateHotspotCamera([NotNull] Workroom.IWorkroom workroom, [CanBeNull] Camera camera)
        {
            workroom.NullCheck();
            // Skips both a repeat of the current camera and requests from any workroom other than
            // the selected one. In either case no event fires and the stored camera is unchanged.
            if (HotspotCamera == camera || workroom != workroom.WindowManager.ControllerManager.ApplicationController.GlobalViewSelection.SelectedWorkroom)
            {
                return;
            }
            // Set before logging and firing, so handlers read the new camera.
            HotspotCamera = camera;

            _logger.LogDebug("ApplicationController.HotspotCamera for window id {WindowId} has changed to: {DeviceId}", workroom.WindowManager.WindowId, $"{HotspotCamera?.DeviceId}");
            FireHotspotCameraChangedEvent();
        }

        /// <summary>
        /// Fires the hotspot camera changed event.
        /// </summary>
        protected virtual void FireHotspotCameraChangedEvent()
        {
            HotspotCameraChangedEvent?.Invoke(this, new EventArgs());
        }
    }
}
