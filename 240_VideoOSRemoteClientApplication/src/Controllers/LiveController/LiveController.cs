using System;

using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.LiveController
{
    /// <summary>
    /// Controller for all actions triggered in the live tab.
    /// </summary>
    public class LiveController : ILiveController
    {
        [NotNull]
        private readonly IWorkroom _workroom;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LiveController([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();
            _workroom = workroom;
        }

        /// <inheritdoc />
        public event EventHandler<PtzTogglePatrollingStateEventArgs> PtzTogglePatrollingStateEvent;

        /// <inheritdoc />
        public void PtzTogglePatrollingState(Camera cameraDevice)
        {
            // This only raises PtzTogglePatrollingStateEvent. The toggle itself is done by
            // subscribers, so with no subscribers the call has no effect.
            FirePtzTogglePatrollingStateEvent(cameraDevice);
        }

        private void FirePtzTogglePatrollingStateEvent(Camera cameraDevice)
        {
            // The null-conditional reads the delegate once, so having no handlers is a no-op
            // rather than an error.
            PtzTogglePatrollingStateEvent?.Invoke(this, new PtzTogglePatrollingStateEventArgs(cameraDevice));
        }
    }

    /// <summary>
    /// EventArgs definition for asking a ViewItem to toggle the PTZ patrolling state
    /// </summary>
    public class PtzTogglePatrollingStateEventArgs : EventArgs
    {
        /// <summary>
        /// Contructor.
        /// </summary>
        public PtzTogglePatrollingStateEventArgs(Camera cameraDevice) => _cameraDevice = cameraDevice;

        /// <summary>
        /// The device that should toggle the state
        /// </summary>
        protected Camera _cameraDevice;

        /// <summary>
        /// The device that should toggle the state
        /// </summary>
        public virtual Camera CameraDevice
        {
            get => _cameraDevice;
            set => _cameraDevice = value;
        }
    }
}
