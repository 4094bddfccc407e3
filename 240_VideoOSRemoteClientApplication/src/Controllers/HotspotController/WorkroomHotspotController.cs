/*
 * Tracks the hotspot camera for one workroom and passes every update on to the application's
 * global hotspot controller. The local value changes on every differing update, while the global
 * one changes only when this workroom is selected, so the two can differ.
 */
using System;

using Microsoft.Extensions.Logging;

using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.HotspotController
{
    /// <summary>
    /// Implementation of IWorkroomHotspotController controller.
    /// </summary>
    public class WorkroomHotspotController : IWorkroomHotspotController
    {
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Constructor.
        /// </summary>
        public WorkroomHotspotController([NotNull] Workroom.IWorkroom workroom)
        {
            workroom.NullCheck();
            _workroom = workroom;
        }

        /// <inheritdoc />
        public event EventHandler HotspotCameraChangedEvent;

        /// <inheritdoc />
        [CanBeNull]
        public Camera HotspotCamera
        {
            get;
            private set;
        }

        [NotNull]
        private Workroom.IWorkroom _workroom;

        /// <inheritdoc />
        public void UpdateHotspotCamera([CanBeNull] Camera camera)
        {
            // Forwarded before the local check, so the global controller sees the update even when
            // the local camera is unchanged, and any global event fires before this one.
            _workroom.WindowManager.ControllerManager.ApplicationController.GlobalHotspotController.UpdateHotspotCamera(_workroom, camera);
            // Only a differing camera changes the local value, logs and raises the event. Null is
            // accepted and clears it.
            if (HotspotCamera != camera)
            {
                HotspotCamera = camera;

                _logger.LogDebug("ApplicationController.LocalHotspotCamera for window id {WindowId} has changed to: {DeviceId}",
                    _workroom.WindowManager.WindowId, HotspotCamera?.DeviceId);

                FireHotspotCameraChangedEvent();
            }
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
