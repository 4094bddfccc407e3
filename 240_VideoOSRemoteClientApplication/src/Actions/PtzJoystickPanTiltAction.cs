/*
 * Turns joystick pan and tilt values into camera movement for the camera given by id or selected
 * in the global view. For panoramic lenses or digital zoom, it reduces the input to one of eight
 * directions and a speed from 0 to 4. It then runs the matching continuous-move action from
 * ActionsManager, stopping the previous one first. The fields at the end remember which action,
 * camera and speed are running between calls. Otherwise it builds relative or absolute PTZ
 * arguments per axis from the camera's capabilities and sends them to the server.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Platform.UI.Controls;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Math;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// An action to perform PTZ joystick movements
    /// </summary>
    public class PtzJoystickPanTiltAction : ActionBase
    {
        /// <summary>
        /// Bit flags: left 1, right 2, down 4, up 8. Diagonals are ORs, so down-left is 5 and
        /// up-right is 10. Pan sets at most one horizontal bit and tilt at most one vertical bit,
        /// so the combined value is always 0 or one of these eight.
        /// </summary>
        private const int PtzDirectionLeft = 0x0001;
        private const int PtzDirectionRight = 0x0002;
        private const int PtzDirectionDown = 0x0004;
        private const int PtzDirectionDownLeft = PtzDirectionDown | PtzDirectionLeft;
        private const int PtzDirectionDownRight = PtzDirectionDown | PtzDirectionRight;
        private const int PtzDirectionUp = 0x0008;
        private const int PtzDirectionUpLeft = PtzDirectionUp | PtzDirectionLeft;
        private const int PtzDirectionUpRight = PtzDirectionUp | PtzDirectionRight;

        #region Constructor
        #endregion

        #region Public Propeties

        /// <summary>Identifier of the action</summary>
        public override Guid Id
        {
            get { return new Guid("B4E2B40E-E7BD-48E3-96E9-C279EDC59746"); }
        }
        
        /// <summary>Group of the action</summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.PtzGroup; }
        }
        
        public override bool PluginLicenseOk
        {
            get
            {
                // Unlike the other PTZ actions shown here, this one stays available while the
                // application is offline.
                return true; // works when offline
            }
        }

        /// <summary>IconSource in the client application</summary>
        public override VideoOSIconSourceBase IconSource
        {
            get { return _actionIcon ?? (_actionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png") }); }
        }

        /// <summary>
        /// Where is action visible
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // The method is resolved by name, so the string must stay equal to
                // JoystickPanTilt.
                return GetType().GetMethod("JoystickPanTilt");
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// "Invokes" the action - inherited from ActionBase
        /// </summary>
        public void JoystickPanTilt(int panValue, int panRange, bool panAbsolute, // Absolute pan movement
                                    int tiltValue, int tiltRange, bool tiltAbsolute, // Absolute tilt movement
                                    Guid optionalCameraId = new Guid(),
                                    bool forceHardwareMove = false,             // clients are to preview, server might not know yet
                                    bool ensureSelectedViewItem = false)       // will force select view item in every client
        {
            if (!IsReady)
                return;

            // Read once; it is used only to resolve an explicit camera id.
            ISystemInformation system = ControllerManager.ApplicationController.SystemInformation;

            Camera camera = null;

            // Each call writes the display name and the raw pan and tilt values to the trace
            // listeners.
            Trace.WriteLine("ExecuteAction: " + DisplayName + ", Input Value: " + panValue + ", " + tiltValue);

            if (optionalCameraId != Guid.Empty)
            {
                // If an id is given but system information is null, camera stays null and the call
                // does nothing.
                if (system != null)
                    camera = system.ServerConfiguration.GetCamera(optionalCameraId);
            }
            else
            {
                camera = GetGlobalViewSelection.SelectedCamera;
            }

            // The workroom always comes from the global view selection, even when the camera was
            // chosen by id.
            IWorkroom workroom = GetGlobalViewSelection.SelectedWorkroom;

            // Both a camera and a selected workroom are required; otherwise the call returns and
            // any running continuous move is left untouched.
            if (camera != null && workroom != null)
            {
                // This branch checks neither live view nor PTZ permissions or settings; the move
                // is driven through the continuous-move actions rather than raw PTZ arguments.
                if (camera.PanoramicLensSettings.PanoramicLensEnabled || workroom.DigitalZoomController.SelectedDigitalZoomEnabled)
                {
                    //we need to convert to a movement in 8 possible directions, or stop if there is no movement
                    int direction = 0;
                    double panSpeed = 0;
                    double tiltSpeed = 0;
                    // The threshold divides by PtzDirectionUpRight, which is 10, so the dead zone
                    // is a tenth of the range on each side of centre. With panRange 1000, right
                    // needs panValue above 600 and left needs it below 400; values from 400 to 600
                    // leave pan at rest.
                    if (panValue > panRange / 2 + panRange / (PtzDirectionUpRight))
                    {
                        direction |= PtzDirectionRight;
                        // Passes the span from centre to full deflection with 0 and 1 as bounds
                        // and multiplies by 4, so the axis speed is in units where 4 is the
                        // maximum.
                        panSpeed = Normalization.NormalizeValue(panValue, 0, 1, panRange / 2, panRange) * 4;
                    }
                    else if (panValue < panRange / 2 - panRange / (PtzDirectionUpRight))
                    {
                        direction |= PtzDirectionLeft;
                        panSpeed = Normalization.NormalizeValue(panValue, 0, 1, panRange / 2, 0) * 4;
                    }
                    if (tiltValue > tiltRange / 2 + tiltRange / (PtzDirectionUpRight))
                    {
                        direction |= PtzDirectionDown;
                        tiltSpeed = Normalization.NormalizeValue(tiltValue, 0, 1, tiltRange / 2, tiltRange) * 4;
                    }
                    else if (tiltValue < tiltRange / 2 - tiltRange / (PtzDirectionUpRight))
                    {
                        direction |= PtzDirectionUp;
                        tiltSpeed = Normalization.NormalizeValue(tiltValue, 0, 1, tiltRange / 2, 0) * 4;
                    }

                    // Speed is the integer part of the vector length, capped at 4. Pan 3 and tilt
                    // 3 give sqrt(18) ≈ 4.24, which truncates to 4; pan 1.9 alone truncates to 1.
                    int finalSpeed = Math.Min((int)Math.Sqrt(panSpeed * panSpeed + tiltSpeed * tiltSpeed), 4); //treat speed as magnitude of x,y vectors

                    IDoubleAction action = null;
                    // Direction 0 means both axes are inside the dead zone. It falls to the
                    // default case and leaves action null, which leads to the stop branch.
                    switch (direction)
                    {
                        case PtzDirectionDown:
                            action = ActionsManager.GetAction(typeof(PtzMoveContinuousDownAction)) as IDoubleAction;
                            break;
                        case PtzDirectionDownLeft:
                            action = ActionsManager.GetAction(typeof(PtzMoveContinuousDownLeftAction)) as IDoubleAction;
                            break;
                        case PtzDirectionDownRight:
                            action = ActionsManager.GetAction(typeof(PtzMoveContinuousDownRightAction)) as IDoubleAction;
                            break;
                        case PtzDirectionLeft:
                            action = ActionsManager.GetAction(typeof(PtzMoveContinuousLeftAction)) as IDoubleAction;
                            break;
                        case PtzDirectionRight:
                            action = ActionsManager.GetAction(typeof(PtzMoveContinuousRightAction)) as IDoubleAction;
                            break;
                        case PtzDirectionUp:
                            action = ActionsManager.GetAction(typeof(PtzMoveContinuousUpAction)) as IDoubleAction;
                            break;
                        case PtzDirectionUpLeft:
                            action = ActionsManager.GetAction(typeof(PtzMoveContinuousUpLeftAction)) as IDoubleAction;
                            break;
                        case PtzDirectionUpRight:
                            action = ActionsManager.GetAction(typeof(PtzMoveContinuousUpRightAction)) as IDoubleAction;
                            break;
                        default:
                            break;
                    }
                    if (action != null)
                    {
                        // Only a change of direction or speed causes a restart, so repeated input
                        // with the same result sends nothing. A change of camera alone does not
                        // restart the move.
                        if (action != _ptzContinuousAction ||
                            finalSpeed != _speed)
                        {
                            // The stop uses the old field values before they are overwritten, so
                            // it targets the camera and speed that started the running move.
                            if (_ptzContinuousAction != null)
                                ActionsManager.Invoke2(_ptzContinuousAction, new object[] { _ptzCameraId, false, _speed }); //stop current one to start the new one
                            _ptzCameraId = camera.DeviceId;
                            _ptzContinuousAction = action;
                            _speed = finalSpeed;
                            // The arguments are camera id, false and speed, in the same order the
                            // stop call uses.
                            ActionsManager.Invoke(_ptzContinuousAction, new object[] { _ptzCameraId, false, _speed });
                        }
                    }
                    else
                    {
                        if (action == null && _ptzContinuousAction != null)
                        {
                            // After the stop, the fields are cleared so the next non-zero
                            // direction starts fresh instead of stopping an action that is no
                            // longer running.
                            ActionsManager.Invoke2(_ptzContinuousAction, new object[] { _ptzCameraId, false, _speed }); //stop 
                            _ptzCameraId = Guid.Empty;
                            _ptzContinuousAction = null;
                            _speed = 0;
                        }
                    }
                }
                else
                {
                    // A hardware move requires live view or forceHardwareMove, plus manual PTZ
                    // control in the camera's access rights and PTZ enabled in its settings.
                    if ((workroom.WorkSpaceController.IsLive || forceHardwareMove) &&
                        camera.CameraAccess.PtzSecurity.ManualControl && camera.PtzSettings.PtzEnabled)
                    {
                        IPTZArgs ptzArgs = null;
                        IPTZArgs ptzAbsoluteArgs = null;
                        Capability pan = camera.PtzSettings.GetCapability("pan");
                        // The pan axis is used only if the camera reports a pan capability that
                        // has both Speed and Start.
                        if (pan != null)
                        {
                            if (pan.Speed && pan.Start)
                            {
                                if (!panAbsolute)
                                {
                                    if (ptzArgs == null)
                                        ptzArgs = new PTZArgs();

                                    // Centre is panRange / 2 with integer division. For a range of
                                    // 255 the centre is 127, so 128 pans right at low speed, and
                                    // exactly 127 sends pan 0 with speed 0.
                                    if (panValue > panRange / 2)
                                    {
                                        ptzArgs.Pan = 1;
                                        ptzArgs.PanSpeed = Normalization.NormalizeValue(panValue, 0, 1, panRange / 2, panRange);
                                    }
                                    else if (panValue < panRange / 2)
                                    {
                                        ptzArgs.Pan = -1;
                                        ptzArgs.PanSpeed = Normalization.NormalizeValue(panValue, 0, 1, panRange / 2, 0);
                                    }
                                    else
                                    {
                                        ptzArgs.Pan = 0;
                                        ptzArgs.PanSpeed = 0;
                                    }
                                }
                                else
                                {
                                    if (ptzArgs == null)
                                        ptzAbsoluteArgs = new PTZArgs();

                                    // Absolute pan passes the full span from 0 to panRange with -1
                                    // and 1 as bounds, and always uses speed 1.
                                    ptzAbsoluteArgs.Pan = Normalization.NormalizeValue(panValue, -1, 1, 0, panRange);
                                    ptzAbsoluteArgs.PanSpeed = 1;
                                }
                            }
                        }
                        Capability tilt = camera.PtzSettings.GetCapability("tilt");
                        if (tilt != null)
                        {
                            if (tilt.Speed && tilt.Start)
                            {
                                if (!tiltAbsolute)
                                {
                                    // Relative tilt reuses the relative arguments already created
                                    // for pan, so one start command carries both axes.
                                    if (ptzArgs == null)
                                        ptzArgs = new PTZArgs();

                                    if (tiltValue > tiltRange / 2)
                                    {
                                        ptzArgs.Tilt = 1;
                                        // Tilt speed is computed the same way as pan speed: from
                                        // centre to the end of the range, with 0 and 1 as bounds.
                                        ptzArgs.TiltSpeed = Normalization.NormalizeValue(tiltValue, 0, 1, tiltRange / 2, tiltRange);
                                    }
                                    else if (tiltValue < tiltRange / 2)
                                    {
                                        ptzArgs.Tilt = -1;
                                        ptzArgs.TiltSpeed = Normalization.NormalizeValue(tiltValue, 0, 1, tiltRange / 2, 0);
                                    }
                                    else
                                    {
                                        ptzArgs.Tilt = 0;
                                        ptzArgs.TiltSpeed = 0;
                                    }
                                }
                                else
                                {
                                    // Absolute tilt shares the absolute arguments with absolute
                                    // pan, so both go out in one absolute command.
                                    if (ptzAbsoluteArgs == null)
                                        ptzAbsoluteArgs = new PTZArgs();

                                    ptzAbsoluteArgs.Tilt = Normalization.NormalizeValue(tiltValue, -1, 1, 0, tiltRange);
                                    ptzAbsoluteArgs.TiltSpeed = 1;
                                }
                            }
                        }
                        // Relative and absolute arguments are sent separately. Mixed modes, such
                        // as relative pan with absolute tilt, therefore make two server calls and
                        // fire PtzCommandOccurred twice.
                        if (ptzArgs != null)
                        {
                            // ensureSelectedViewItem is passed only to the start call, not to the
                            // absolute move.
                            ControllerManager.ServerCommandController.AsyncPtzMoveStart(camera.DeviceId, ptzArgs, false, null, true, ensureSelectedViewItem);
                            workroom.PtzManager.FirePtzCommandOccurred();
                        }
                        if (ptzAbsoluteArgs != null)
                        {
                            ControllerManager.ServerCommandController.AsyncPtzMoveAbsolute(camera.DeviceId, ptzAbsoluteArgs, false, null, true);
                            workroom.PtzManager.FirePtzCommandOccurred();
                        }
                    }
                }
            }
        }
        #endregion

        #region Private Fields
        /// <summary>Image for the action</summary>
        private static VideoOSIconSourceBase _actionIcon = null;
        #endregion

        /// <summary>
        /// State of the continuous move carried across calls in the panoramic and digital zoom
        /// branch: the running action, its speed from 0 to 4, and the camera it was started on.
        /// Null, 0 and Guid.Empty mean nothing is running.
        /// </summary>
        IDoubleAction _ptzContinuousAction;
        int _speed = 0;
        Guid _ptzCameraId = Guid.Empty;
    }
}
