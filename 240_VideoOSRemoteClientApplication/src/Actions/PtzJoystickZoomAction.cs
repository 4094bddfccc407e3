/*
 * Turns a joystick axis reading into a zoom command for the selected camera, by one of two paths.
 * When the camera has a panoramic lens or the workroom has digital zoom on, the axis picks one of
 * the continuous zoom-in or zoom-out actions plus a speed. The running action, camera id and speed
 * are kept in instance fields, so each change first ends what was started before. Otherwise, in
 * live mode, the server gets PTZ commands directly, but only for cameras that report zoom start
 * and speed and grant manual control. A self-centring axis sends a start move; an absolute axis
 * sends a zoom position.
 */
using System;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Utilities.Math;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    ///     Action that zooms the selected camera from a joystick axis
    /// </summary>
    public class PtzJoystickZoomAction : ActionBase
    {
        /// <summary>
        /// Static, so one icon object is created lazily and shared by every instance of this
        /// action.
        /// </summary>
        private static VideoOSIconSourceBase _actionIcon;
        /// <summary>
        /// Continuous zoom action started last by the digital path, or null when none is running;
        /// together with _ptzCameraId and _speed it holds the exact start arguments, which are
        /// replayed to Invoke2 before switching.
        /// </summary>
        private IDoubleAction _ptzContinuousAction;
        private int _speed;
        private Guid _ptzCameraId = Guid.Empty;

        /// <summary>
        ///     Constructor
        /// </summary>
        public PtzJoystickZoomAction()
        {
        }

        /// <summary>
        ///     Unique ID
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("FF5F52E2-42E6-4120-8A3F-260DCE80128B"); }
        }

        /// <summary>
        ///     Action group
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.PtzGroup; }
        }

        /// <summary>
        ///     Check license
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        ///     Icon of the action
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png") };
                }
                return _actionIcon;
            }
        }

        /// <summary>
        ///     MethodInfo for plugin exporter
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // Resolves the public JoystickZoom method by name, so renaming that method makes this
            // return null.
            get { return GetType().GetMethod("JoystickZoom"); }
        }

        /// <summary>
        ///     Zoom the selected camera according to the joystick axis value
        /// </summary>
        public void JoystickZoom(int axisValue, int axisRange, bool absoluteAxis)
        {
            // Nothing happens until the base reports ready, and nothing happens without both a
            // selected camera and a selected workroom.
            if (!IsReady)
            {
                return;
            }

            var cameraDevice = GetGlobalViewSelection.SelectedCamera;
            System.Diagnostics.Trace.WriteLine("ExecuteAction: " + this.DisplayName + ", Input Value: " + axisValue);
            var workroom = GetGlobalViewSelection.SelectedWorkroom;
            if (cameraDevice != null && workroom != null)
            {
                // This path does not check live mode; it goes through the continuous zoom actions
                // instead of the server PTZ commands used in the live branch below.
                if (cameraDevice.PanoramicLensSettings.PanoramicLensEnabled || workroom.DigitalZoomController.SelectedDigitalZoomEnabled)
                {
                    // Fake zoom speed. It is common to provide a number between 0 and 4, so the axis offset from the middle
                    // is normalized against axisRange/2 and scaled to 0-4.
                    int speed = 0;
                    IDoubleAction doubleAction = null;
                    // Dead zone around the centre, computed with integer division. For axisRange
                    // 1000 the bounds are 500 - 100 = 400 and 500 + 100 = 600: 0-399 picks zoom
                    // out, 601-1000 picks zoom in, and 400-600 leaves doubleAction null.
                    if (axisValue < (axisRange / 2 - axisRange / 10) )
                    {
                        doubleAction = ActionsManager.GetAction(typeof(PtzMoveContinuousZoomOutAction)) as IDoubleAction;
                        // The int cast truncates the scaled value, so only whole speeds reach the
                        // action.
                        speed = (int)(Normalization.NormalizeValue(axisValue, 0, 1, axisRange / 2, 0) * 4);
                    }
                    else if (axisValue > (axisRange / 2 + axisRange / 10) )
                    {
                        doubleAction = ActionsManager.GetAction(typeof(PtzMoveContinuousZoomInAction)) as IDoubleAction;
                        speed = (int)(Normalization.NormalizeValue(axisValue, 0, 1, axisRange / 2, axisRange) * 4);
                    }
                    // Caps the speed at 4, which matches the clamp in the continuous action base,
                    // where the speed becomes a step interval of 250 - speed * 50 ms.
                    speed = Math.Min(speed, 4);

                    if (doubleAction != null)
                    {
                        // A repeated reading with the same direction and speed does nothing, so
                        // holding the stick steady does not restart the move on each call.
                        if (doubleAction != _ptzContinuousAction || speed != _speed)
                        {
                            // The previous action goes to Invoke2 with the camera id and speed it
                            // was started with. Only then are the new action, camera and speed
                            // stored and started through Invoke. The object array matches the
                            // (camera id, forceHardwareMove, speed) parameters of the continuous
                            // start and stop methods.
                            if (_ptzContinuousAction != null)
                            {
                                ActionsManager.Invoke2(_ptzContinuousAction, new object[] { _ptzCameraId, false, _speed });
                            }

                            _ptzCameraId = cameraDevice.DeviceId;
                            _ptzContinuousAction = doubleAction;
                            _speed = speed;

                            ActionsManager.Invoke(_ptzContinuousAction, new object[] { _ptzCameraId, false, _speed });
                            return;
                        }
                    }
                    // The stick is back in the dead zone, so the remembered action is passed to
                    // Invoke2 the same way and the state is cleared; a later reading outside the
                    // zone then starts afresh.
                    if (doubleAction == null && _ptzContinuousAction != null)
                    {
                        ActionsManager.Invoke2(_ptzContinuousAction, new object[] { _ptzCameraId, false, _speed });
                        _ptzCameraId = Guid.Empty;
                        _ptzContinuousAction = null;
                        _speed = 0;
                        return;
                    }
                }
                else if (workroom.WorkSpaceController.IsLive)
                {
                    // Server path, live view only. The camera must report zoom with both start and
                    // speed support, and its PTZ security must allow manual control; otherwise the
                    // reading is dropped.
                    var capability = cameraDevice.PtzSettings.GetCapability("zoom");
                    // start/stop action - must have zoom start and speed
                    if (capability != null && capability.Speed && capability.Start)
                    {
                        var manualControl = cameraDevice.CameraAccess.PtzSecurity.ManualControl;
                        if (manualControl)
                        {
                            if (!absoluteAxis)
                            {
                                var ptzArgs = new PTZArgs();
                                // A self-centring axis has no dead zone here. With axisRange 1000,
                                // 501 and up zooms in, 499 and below zooms out, and exactly 500
                                // sends Zoom 0 with speed 0.
                                if (axisValue > axisRange / 2)
                                {
                                    ptzArgs.Zoom = 1;
                                    ptzArgs.ZoomSpeed = Normalization.NormalizeValue(axisValue, 0, 1, axisRange / 2, axisRange);
                                }
                                else if (axisValue < axisRange / 2)
                                {
                                    ptzArgs.Zoom = -1;
                                    ptzArgs.ZoomSpeed = Normalization.NormalizeValue(axisValue, 0, 1, axisRange / 2, 0);
                                }
                                else
                                {
                                    ptzArgs.Zoom = 0;
                                    ptzArgs.ZoomSpeed = 0;
                                }

                                ControllerManager.ServerCommandController.AsyncPtzMoveStart(cameraDevice.DeviceId, ptzArgs, false, null, true, true);
                            }
                            else
                            {
                                // Absolute zoom
                                var ptzArgs = new PTZArgs();
                                // An absolute axis maps its whole range onto a zoom position. A new
                                // position given while the previous command is still in progress is
                                // cached by the controller and sent after it.
                                ptzArgs.Zoom = Normalization.NormalizeValue(axisValue, 0, 1, 0, axisRange);
                                // Absolute moves always use speed 1; only the position comes from
                                // the axis.
                                ptzArgs.ZoomSpeed = 1;
                                ControllerManager.ServerCommandController.AsyncPtzMoveAbsolute(cameraDevice.DeviceId, ptzArgs, false, null);

                                System.Diagnostics.Trace.WriteLine("PtzMoveAbsolute command send to cam. PtzArgs.Zoom: " + ptzArgs.Zoom + ", ptzArgs.ZoomSpeed: " + ptzArgs.ZoomSpeed);
                            }

                            // Raised after either server command, but never on the digital path
                            // above.
                            workroom.PtzManager.FirePtzCommandOccurred();
                        }
                    }
                }
            }
        }
    }
}
