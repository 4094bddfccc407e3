/*
 * Moves a camera's pan, tilt and zoom in response to start, stop and single-step requests.
 * PtzStart looks up the camera and chooses a mode. If continuous movement is possible, it invokes
 * a continuous action and stores that action and the camera id so PtzStop can pass them to
 * ActionsManager.Invoke2. Otherwise it sends one step command and enables a timer that repeats the
 * step, faster on each tick. PtzStart, the timer tick and PtzStop share _ptzCameraId,
 * _ptzContinuousAction and the timer, and every executed command raises PtzCommandOccurred.
 */
using System;
using System.Diagnostics;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Common.Plugin;
using WinFormsTimer = System.Windows.Forms.Timer;


namespace VideoOS.RemoteClient.Application.Managers.PtzManagers
{
    public class PtzManager : IPtzManager, IDisposable
    {
        /// <summary>
        /// Repeats step commands while step mode is active; as a WinForms timer, its Tick is raised
        /// on the UI thread's message loop.
        /// </summary>
        private WinFormsTimer _ptzStepTimer = new WinFormsTimer();

        [NotNull]
        private IWorkroom _workroom;
        /// <summary>
        /// Set only when a continuous action resolves; PtzStop reads it together with _ptzCameraId
        /// and then clears it.
        /// </summary>
        private IDoubleAction _ptzContinuousAction;
        /// <summary>
        /// Guid.Empty means no movement is recorded. Step mode also sets this field, so a non-empty
        /// id alone does not mean continuous mode.
        /// </summary>
        private Guid _ptzCameraId = Guid.Empty;
        private PtzTypes _ptzStepDirectionType;
        private bool _disposed;

        public PtzManager([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();
            _workroom = workroom;
            _ptzStepTimer.Tick += new EventHandler(_ptzStepTimer_Tick);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">True when called from <see cref="IDisposable.Dispose"/>, false when called from finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The flag is set only on the disposing path, so a call with false leaves the
                    // timer untouched and a later Dispose still cleans up.
                    _disposed = true;

                    // Removing the handler through a new delegate works because delegates compare
                    // equal by target and method.
                    _ptzStepTimer.Tick -= new EventHandler(_ptzStepTimer_Tick);
                    _ptzStepTimer.Stop();
                    _ptzStepTimer.Dispose();
                }
            }
        }

        public event EventHandler PtzCommandOccurred;

        private void _ptzStepTimer_Tick(object sender, EventArgs e)
        {
            // Skips the command if PtzStop or a switch to continuous mode has already disabled the
            // timer.
            if (_ptzStepTimer.Enabled)
            {
                // The interval drops 10 ms per tick from the initial 200, giving 190, 180 and so
                // on. At 110 the next tick sets 100, and 100 is no longer above the floor, so
                // repeats settle at one every 100 ms.
                if (_ptzStepTimer.Interval > 100) _ptzStepTimer.Interval = _ptzStepTimer.Interval - 10;
                ExecutePtzStepCommand(_ptzCameraId, _ptzStepDirectionType);
            }
        }

        public void PtzStart(Guid cameraId, PtzTypes ptzType)
        {
            Camera camera = GetCameraDevice(cameraId);
            // An empty id, missing system information or an unknown camera makes the call do
            // nothing, and the timer and stored state are left as they were.
            if (camera == null) return;
            // Home is a one-shot step and leaves the stored camera id and timer unchanged.
            if (ptzType == PtzTypes.Home)
            {
                ExecutePtzStepCommand(cameraId, ptzType);
                //don't start the timer
                return;
            }
            //Check if control supports continuous
            bool supported = false;
            // With digital zoom or a panoramic lens active, every direction is treated as
            // continuous-capable without checking the camera's capabilities.
            if (_workroom.DigitalZoomController.SelectedDigitalZoomEnabled 
                || camera.PanoramicLensSettings.PanoramicLensEnabled)
            {
                supported = true;
            }
            else
            {
                bool supportsPan = false, supportsTilt = false, supportsZoom = false;
                // An axis qualifies only if its capability exists with both Start and Speed set.
                Capability capPan = camera.PtzSettings.GetCapability("pan");
                if (capPan != null && capPan.Start && capPan.Speed) supportsPan = true;
                Capability capTilt = camera.PtzSettings.GetCapability("tilt");
                if (capTilt != null && capTilt.Start && capTilt.Speed) supportsTilt = true;
                Capability capZoom = camera.PtzSettings.GetCapability("zoom");
                if (capZoom != null && capZoom.Start && capZoom.Speed) supportsZoom = true;

                // Any type not listed here leaves supported false and falls through to step mode.
                switch (ptzType)
                {
                    case PtzTypes.Down:
                    case PtzTypes.Up:
                        supported = supportsTilt;
                        break;
                    case PtzTypes.Right:
                    case PtzTypes.Left:
                        supported = supportsPan;
                        break;
                    case PtzTypes.UpRight:
                    case PtzTypes.DownLeft:
                    case PtzTypes.DownRight:
                    case PtzTypes.UpLeft:
                        supported = supportsTilt && supportsPan;
                        break;
                    case PtzTypes.ZoomIn:
                    case PtzTypes.ZoomOut:
                        supported = supportsZoom;
                        break;
                }
            }
            if (supported)
            {
                // Stops any running step loop so timer-driven steps don't interleave with the
                // continuous movement.
                _ptzStepTimer.Enabled = false;
                // If no continuous action resolves, nothing moves and there is no fallback to
                // stepping, because the method returns either way.
                ExecutePtzContinuousCommand(cameraId, ptzType);
                return;
            }
            
            // The first step is sent immediately, and the timer sends the next one after 200 ms.
            ExecutePtzStepCommand(cameraId, ptzType);
            _ptzCameraId = cameraId;
            _ptzStepDirectionType = ptzType;
            _ptzStepTimer.Interval = 200;
            _ptzStepTimer.Enabled = true;
        }

        public void PtzStop()
        {
            // Both values must be set. In step mode only the camera id is stored, so stopping then
            // just disables the timer.
            if (_ptzContinuousAction != null && _ptzCameraId != Guid.Empty)
            {
                ActionsManager.Invoke2(_ptzContinuousAction, _ptzCameraId);
                Trace.WriteLine("Stop");
            }
            _ptzStepTimer.Enabled = false;
            _ptzContinuousAction = null;
            _ptzCameraId = Guid.Empty;
        }

        /// <summary>
        /// Sends a single step without touching the timer or the stored movement state.
        /// </summary>
        public void Ptz(Guid cameraId, PtzTypes ptzType)
        {
            ExecutePtzStepCommand(cameraId, ptzType);
        }

        public void FirePtzCommandOccurred()
        {
            PtzCommandOccurred?.Invoke(this, EventArgs.Empty);
        }

        private Camera GetCameraDevice(Guid cameraId)
        {
            Camera camera = null;
            // Only SystemInformation is null-checked before the lookup.
            if (cameraId != Guid.Empty && _workroom.WindowManager.ControllerManager.ApplicationController.SystemInformation != null) 
                camera = _workroom.WindowManager.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            return camera;
        }

        /// <summary>
        /// Maps a direction to its step action. An unmapped type leaves action null, so nothing is
        /// invoked and no event is raised.
        /// </summary>
        private void ExecutePtzStepCommand(Guid cameraId, PtzTypes ptzType)
        {
            IAction action = null;
            switch (ptzType)
            {
                case PtzTypes.Down:
                    action = ActionsManager.GetAction(typeof(PtzMoveDownAction));
                    break;
                case PtzTypes.DownLeft:
                    action = ActionsManager.GetAction(typeof(PtzMoveDownLeftAction));
                    break;
                case PtzTypes.DownRight:
                    action = ActionsManager.GetAction(typeof(PtzMoveDownRightAction));
                    break;
                case PtzTypes.Home:
                    action = ActionsManager.GetAction(typeof(PtzMoveHomeAction));
                    break;
                case PtzTypes.Left:
                    action = ActionsManager.GetAction(typeof(PtzMoveLeftAction));
                    break;
                case PtzTypes.Right:
                    action = ActionsManager.GetAction(typeof(PtzMoveRightAction));
                    break;
                case PtzTypes.Up:
                    action = ActionsManager.GetAction(typeof(PtzMoveUpAction));
                    break;
                case PtzTypes.UpLeft:
                    action = ActionsManager.GetAction(typeof(PtzMoveUpLeftAction));
                    break;
                case PtzTypes.UpRight:
                    action = ActionsManager.GetAction(typeof(PtzMoveUpRightAction));
                    break;
                case PtzTypes.ZoomIn:
                    action = ActionsManager.GetAction(typeof(PtzMoveZoomInAction));
                    break;
                case PtzTypes.ZoomOut:
                    action = ActionsManager.GetAction(typeof(PtzMoveZoomOutAction));
                    break;
            }
            if (action != null)
            {
                ActionsManager.Invoke(action, cameraId);
                FirePtzCommandOccurred();
            }
        }

        /// <summary>
        /// There is no Home case, and the "as" cast yields null if the resolved action is not an
        /// IDoubleAction. Both cases skip storing, invoking and raising the event.
        /// </summary>
        private void ExecutePtzContinuousCommand(Guid cameraId, PtzTypes ptzType)
        {
            IDoubleAction action = null;
            switch (ptzType)
            {
                case PtzTypes.Down:
                    action = ActionsManager.GetAction(typeof(PtzMoveContinuousDownAction)) as IDoubleAction;
                    break;
                case PtzTypes.DownLeft:
                    action = ActionsManager.GetAction(typeof(PtzMoveContinuousDownLeftAction)) as IDoubleAction;
                    break;
                case PtzTypes.DownRight:
                    action = ActionsManager.GetAction(typeof(PtzMoveContinuousDownRightAction)) as IDoubleAction;
                    break;
                case PtzTypes.Left:
                    action = ActionsManager.GetAction(typeof(PtzMoveContinuousLeftAction)) as IDoubleAction;
                    break;
                case PtzTypes.Right:
                    action = ActionsManager.GetAction(typeof(PtzMoveContinuousRightAction)) as IDoubleAction;
                    break;
                case PtzTypes.Up:
                    action = ActionsManager.GetAction(typeof(PtzMoveContinuousUpAction)) as IDoubleAction;
                    break;
                case PtzTypes.UpLeft:
                    action = ActionsManager.GetAction(typeof(PtzMoveContinuousUpLeftAction)) as IDoubleAction;
                    break;
                case PtzTypes.UpRight:
                    action = ActionsManager.GetAction(typeof(PtzMoveContinuousUpRightAction)) as IDoubleAction;
                    break;
                case PtzTypes.ZoomIn:
                    action = ActionsManager.GetAction(typeof(PtzMoveContinuousZoomInAction)) as IDoubleAction;
                    break;
                case PtzTypes.ZoomOut:
                    action = ActionsManager.GetAction(typeof(PtzMoveContinuousZoomOutAction)) as IDoubleAction;
                    break;
            }
            if (action != null)
            {
                // Stored before invoking so a later PtzStop finds the action and camera even if
                // the invoke raises events that call back in.
                _ptzCameraId = cameraId;
                _ptzContinuousAction = action;
                ActionsManager.Invoke(action, cameraId);
                FirePtzCommandOccurred();
            }
        }
    }
}
