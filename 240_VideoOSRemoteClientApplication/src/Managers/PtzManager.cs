/*
 * Turns PTZ direction requests for a camera into invocations of actions fetched from
 * ActionsManager. PtzStart looks up the camera and picks one of two modes. In continuous mode, one
 * continuous action is invoked and remembered until PtzStop calls Invoke2 on it. In step mode, a
 * step action is sent at once and then repeated by a Windows Forms timer. Both modes record the
 * camera and the direction in shared fields, which PtzStop resets. Ptz sends a single step and
 * touches no state.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Managers
{
    public class PtzManager : IDisposable
    {
        private IControllerManager _controllerManager;

        /// <summary>
        /// Set only by ExecutePtzContinuousCommand and cleared by PtzStop. When it is non-null
        /// together with a non-empty _ptzCameraId, PtzStop invokes it through Invoke2.
        /// </summary>
        private IDoubleAction _ptzContinuousAction;
        private PtzTypes _ptzStepDirectionType;
        /// <summary>
        /// A Windows Forms timer, so Tick is raised on the thread running the message loop. It
        /// stays disabled until PtzStart chooses step mode.
        /// </summary>
        private Timer _ptzStepTimer = new Timer();
        /// <summary>
        /// Guid.Empty means no camera is engaged. Both start paths set it, and PtzStop clears it.
        /// </summary>
        private Guid _ptzCameraId = Guid.Empty;

        public PtzManager(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;

            // The handler is subscribed once for the manager's lifetime. Starting and stopping
            // only flips Enabled and never resubscribes.
            _ptzStepTimer.Tick += (new EventHandler(_ptzStepTimer_Tick));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_ptzStepTimer != null)
                {
                    // Unsubscribing with a fresh delegate works because delegates compare equal by
                    // target and method.
                    _ptzStepTimer.Tick -= new EventHandler(_ptzStepTimer_Tick);
                    _ptzStepTimer.Stop();
                    _ptzStepTimer.Dispose();
                }
            }
        }

        private void _ptzStepTimer_Tick(object sender, EventArgs e)
        {
            // Re-checks Enabled so a tick that arrives after PtzStop disabled the timer sends
            // nothing.
            if (_ptzStepTimer.Enabled)
            {
                // Repeats speed up: starting from 200 ms, each tick cuts 10 ms while above 100.
                // The sequence is 200, 190, … 100, reached after ten ticks, and it then stays at
                // 100.
                if (_ptzStepTimer.Interval > 100)
                {
                    _ptzStepTimer.Interval -= 10;
                }

                ExecutePtzStepCommand(_ptzCameraId, _ptzStepDirectionType);
            }
        }

        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public void PtzStart(Guid cameraId, PtzTypes ptzType)
        {
            // With an empty id, missing system information, or an unknown camera, nothing is sent
            // and the current timer or continuous state is left as it is.
            Camera camera = GetCameraDevice(cameraId);
            if (camera == null)
            {
                return;
            }

            // Special case for home
            if (ptzType == PtzTypes.Home)
            {
                // Home is a single step. It sets no fields and does not start the timer, so it
                // needs no PtzStop.
                ExecutePtzStepCommand(cameraId, ptzType);
                return;
            }

            // Decides between continuous and step mode. Digital zoom on the selected workroom, or
            // a panoramic lens, forces continuous mode regardless of the camera's PTZ
            // capabilities.
            bool startContinuous = false;
            // Check digital zoom state
            if (_controllerManager.ApplicationController.GlobalViewSelection.SelectedWorkroom?.DigitalZoomController.SelectedDigitalZoomEnabled == true || camera.PanoramicLensSettings.PanoramicLensEnabled)
            {
                // Ignore the PTZ settings when in digital zoom mode - always use continuous mode
                startContinuous = true;
            }
            else
            {
                // An axis counts as continuous-capable only when its capability exists and has
                // both Start and Speed set.
                bool panAvailable = false, tiltAvailable = false, zoomAvailable = false;

                // check if continuous available
                Capability pan = camera.PtzSettings.GetCapability("pan");
                if (pan != null && pan.Start && pan.Speed)
                {
                    panAvailable = true;
                }
                Capability tilt = camera.PtzSettings.GetCapability("tilt");
                if (tilt != null && tilt.Start && tilt.Speed)
                {
                    tiltAvailable = true;
                }
                Capability zoom = camera.PtzSettings.GetCapability("zoom");
                if (zoom != null && zoom.Start && zoom.Speed)
                {
                    zoomAvailable = true;
                }

                // Diagonal moves need both pan and tilt. Any type without a case leaves
                // startContinuous false and falls to step mode.
                switch (ptzType)
                {
                    case PtzTypes.Down:
                    case PtzTypes.Up:
                        startContinuous = tiltAvailable;
                        break;

                    case PtzTypes.Right:
                    case PtzTypes.Left:
                        startContinuous = panAvailable;
                        break;

                    case PtzTypes.UpRight:
                    case PtzTypes.UpLeft:
                    case PtzTypes.DownRight:
                    case PtzTypes.DownLeft:
                        startContinuous = panAvailable && tiltAvailable;
                        break;

                    case PtzTypes.ZoomIn:
                    case PtzTypes.ZoomOut:
                        startContinuous = zoomAvailable;
                        break;
                }
            }
            if (startContinuous)
            {
                ExecutePtzContinuousCommand(cameraId, ptzType);
                return;
            }

            // The first step goes out immediately, and the timer repeats it. _ptzContinuousAction
            // is not set here, so PtzStop will only stop the timer, not call Invoke2.
            ExecutePtzStepCommand(cameraId, ptzType);
            _ptzCameraId = cameraId;
            _ptzStepDirectionType = ptzType;
            // The interval is reset to 200 on every start, undoing the speed-up left by a previous
            // step run.
            _ptzStepTimer.Interval = 200;
            _ptzStepTimer.Enabled = true;
        }

        public void PtzStop()
        {
            // Invoke2 is reached only after continuous mode. Step mode sets _ptzCameraId but
            // leaves the action null.
            if (_ptzContinuousAction != null && _ptzCameraId != Guid.Empty)
            {
                ActionsManager.Invoke2(_ptzContinuousAction, _ptzCameraId);
                Trace.WriteLine("Stop");
            }

            // The reset runs unconditionally, so calling PtzStop with nothing running just clears
            // already-empty state.
            _ptzStepTimer.Enabled = false;
            _ptzContinuousAction = null;
            _ptzCameraId = Guid.Empty;
        }

        /// <summary>
        /// One-shot step that bypasses the camera lookup, the capability checks and the timer.
        /// </summary>
        public void Ptz(Guid cameraId, PtzTypes ptzType)
        {
            ExecutePtzStepCommand(cameraId, ptzType);
        }

        /// <summary>
        /// Returns null for Guid.Empty or when SystemInformation is null. Otherwise it returns
        /// whatever the server configuration yields for the id.
        /// </summary>
        private Camera GetCameraDevice(Guid cameraId)
        {
            Camera camera = null;

            if (cameraId != Guid.Empty)
            {
                if (_controllerManager.ApplicationController.SystemInformation != null)
                {
                    camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
                }
            }

            return camera;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic", Justification = "The other methods that look like this one is not static")]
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
            }
        }

        /// <summary>
        /// Home has no continuous case. The as cast also gives null when the fetched action is not
        /// an IDoubleAction, and in either case no state is recorded and nothing is invoked.
        /// </summary>
        private void ExecutePtzContinuousCommand(Guid cameraId, PtzTypes ptzType)
        {
            IDoubleAction ptzAction = null;

            switch (ptzType)
            {
                case PtzTypes.Down:
                    ptzAction = ActionsManager.GetAction(typeof(PtzMoveContinuousDownAction)) as IDoubleAction;
                    break;

                case PtzTypes.DownLeft:
                    ptzAction = ActionsManager.GetAction(typeof(PtzMoveContinuousDownLeftAction)) as IDoubleAction;
                    break;

                case PtzTypes.DownRight:
                    ptzAction = ActionsManager.GetAction(typeof(PtzMoveContinuousDownRightAction)) as IDoubleAction;
                    break;

                case PtzTypes.Left:
                    ptzAction = ActionsManager.GetAction(typeof(PtzMoveContinuousLeftAction)) as IDoubleAction;
                    break;

                case PtzTypes.Right:
                    ptzAction = ActionsManager.GetAction(typeof(PtzMoveContinuousRightAction)) as IDoubleAction;
                    break;

                case PtzTypes.Up:
                    ptzAction = ActionsManager.GetAction(typeof(PtzMoveContinuousUpAction)) as IDoubleAction;
                    break;

                case PtzTypes.UpLeft:
                    ptzAction = ActionsManager.GetAction(typeof(PtzMoveContinuousUpLeftAction)) as IDoubleAction;
                    break;

                case PtzTypes.UpRight:
                    ptzAction = ActionsManager.GetAction(typeof(PtzMoveContinuousUpRightAction)) as IDoubleAction;
                    break;

                case PtzTypes.ZoomIn:
                    ptzAction = ActionsManager.GetAction(typeof(PtzMoveContinuousZoomInAction)) as IDoubleAction;
                    break;

                case PtzTypes.ZoomOut:
                    ptzAction = ActionsManager.GetAction(typeof(PtzMoveContinuousZoomOutAction)) as IDoubleAction;
                    break;
            }
            if (ptzAction != null)
            {
                // The camera and the action are stored before invoking, so a later PtzStop can
                // target this same action and camera.
                _ptzCameraId = cameraId;
                _ptzContinuousAction = ptzAction;
                ActionsManager.Invoke(ptzAction, cameraId);
            }
        }
    }
}
