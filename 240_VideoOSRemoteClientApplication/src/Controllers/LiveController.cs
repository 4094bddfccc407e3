/*
 * Turns a patrol-toggle request for a camera into an event for subscribers. The controller keeps
 * no state and ignores the controller manager it is given, so the subscribers do all the work.
 */
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Controller for Live
    /// </summary>
    public class LiveController
    {
        public delegate void PtzTogglePatrollingStateEventHandler(object sender, PtzTogglePatrollingStateEventArgs e);
        public class PtzTogglePatrollingStateEventArgs : System.EventArgs
        {
            protected Camera _cameraDevice;
            public PtzTogglePatrollingStateEventArgs(Camera cameraDevice)
            {
                _cameraDevice = cameraDevice;
            }

            public virtual Camera CameraDevice
            {
                get { return _cameraDevice; }
                set { _cameraDevice = value; }
            }
        }
        /// <summary>
        /// Every handler gets the same args instance, so a handler that replaces CameraDevice
        /// changes the camera that later handlers see.
        /// </summary>
        public event PtzTogglePatrollingStateEventHandler PtzTogglePatrollingStateEvent;

        protected virtual void FirePtzTogglePatrollingStateEvent(PtzTogglePatrollingStateEventArgs e)
        {
            if (PtzTogglePatrollingStateEvent != null)
                PtzTogglePatrollingStateEvent(this, e);
        }


        /// <summary>
        /// Default constructor
        /// </summary>
        public LiveController(IControllerManager controllerManager)
        {
        }

        /// <summary>
        /// When the patrolling state is pressed
        /// </summary>
        /// <param name="cameraDevice">Camera</param>
        public void PtzTogglePatrollingState(Camera cameraDevice)
        {
            // Only raises the event; nothing happens if there are no subscribers.
            FirePtzTogglePatrollingStateEvent(new PtzTogglePatrollingStateEventArgs(cameraDevice));
        }
    }
}
