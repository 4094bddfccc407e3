/*
 * Translates pan-tilt-zoom requests into calls on the parent's interop device, always addressed by
 * this channel's Index. Continuous Move requests pass through a JoystickMoveState, which remembers
 * the last command or speeds sent so that only changes reach the device. Other operations (home,
 * area zoom, stop, relative moves) clear that memory so the next Move is sent again. Absolute
 * positions use normalized pan and tilt in [-1,1] and zoom in [0,1], with tilt negated between
 * caller and device; devices with only the integer API get values scaled by 180 and 1000. Presets
 * live in a collection that is only read or written under its own lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.Interop;

namespace VideoOS.IO.Drivers
{
    [InteropPtzCameraDevice]
    public class InteropPtzCameraDeviceDriver : InteropMediaDeviceDriverBase, IPtz, IPreset
    {
        #region Private data members

        /// <summary>
        /// Remembers the last pan/tilt, zoom and focus values sent during continuous movement. Each
        /// Get method computes the new values from a PtzArgs, stores them, and returns true only
        /// when they differ from what was stored. Move sends something to the device only when the
        /// result is true. The Reset methods restore the starting values so the next request is
        /// treated as new.
        /// </summary>
        private class JoystickMoveState
        {
            // We assume full range when receiving joystick events from the client.
            public const int MM_JOYSTICK_THRESHOLD = 1;

            /// <summary>
            /// Memory for the discrete pan/tilt path only. Undefined and -1 are values a computed
            /// command and speed never take, because the computed speed comes from a square root
            /// and is never negative. The first GetPanTiltCommand after construction or reset
            /// therefore always reports a change.
            /// </summary>
            private MoveCommand _lastPanTiltCommand = MoveCommand.Undefined;
            private int _lastPanTiltSpeed = -1;
            /// <summary>
            /// Last percent speeds sent through PTZMoveXY or PTZMoveXYZ, shared by both paths. They
            /// start at 0, not -1, so a first request with zero speeds on both axes produces no
            /// device call.
            /// </summary>
            private int _lastPanSpeed = 0;
            private int _lastTiltSpeed = 0;
            /// <summary>
            /// Shared by GetZoomCommand and GetPanTiltZoomSpeedXYZ. A zoom speed recorded by one
            /// path affects change detection in the other.
            /// </summary>
            private int _lastZoomSpeed = -1;
            private MoveCommand _lastZoomCommand = MoveCommand.Undefined;
            /// <summary>
            /// Compared on command alone. Focus commands carry no speed.
            /// </summary>
            private MoveCommand _lastFocusCommand = MoveCommand.Undefined;

            /// <summary>
            /// Gives each axis its speed magnitude and the sign of its movement. Pan -0.3 with
            /// PanSpeed 0.5 gives panSpeed -0.5. Tilt 0.2 with TiltSpeed 0.4 gives tiltSpeed -0.4
            /// after the negation. An axis whose value or speed is missing stays 0. The method
            /// returns true when at least one axis was present.
            /// </summary>
            private static bool CalcPanTiltSpeed(PtzArgs ptzArguments, out double panSpeed, out double tiltSpeed)
            {
                bool isPanTilt = false;

                panSpeed = 0;
                tiltSpeed = 0;
                if (ptzArguments.PanAvailable && ptzArguments.PanSpeedAvailable)
                {
                    // Math.Sign(0) is 0, so an axis value of exactly 0 yields zero speed whatever
                    // PanSpeed says.
                    panSpeed = ptzArguments.PanSpeed * System.Math.Sign(ptzArguments.Pan);
                    isPanTilt = true;
                }
                if (ptzArguments.TiltAvailable && ptzArguments.TiltSpeedAvailable)
                {
                    // Negate tilt.
                    tiltSpeed = ptzArguments.TiltSpeed * System.Math.Sign(ptzArguments.Tilt * -1.0);
                    isPanTilt = true;
                }

                return isPanTilt;
            }

            /// <summary>
            /// Same rule as CalcPanTiltSpeed for zoom: speed magnitude times the sign of Zoom, and
            /// false when either the value or its speed is missing. Zoom is not negated.
            /// </summary>
            private static bool CalcZoomSpeed(PtzArgs ptzArguments, out double zoomSpeed)
            {
                bool isZoom = false;

                zoomSpeed = 0;
                if (ptzArguments.ZoomAvailable && ptzArguments.ZoomSpeedAvailable)
                {
                    zoomSpeed = ptzArguments.ZoomSpeed * System.Math.Sign(ptzArguments.Zoom);
                    isZoom = true;
                }

                return isZoom;
            }

            /// <summary>
            /// Used when the device supports PTZMoveXY. Signed fractional speeds become signed
            /// integer percents. Returns false without touching the stored speeds when neither axis
            /// is present.
            /// </summary>
            public bool GetPanTiltSpeedXY(PtzArgs ptzArguments, out int panSpeed, out int tiltSpeed)
            {
                panSpeed = 0;
                tiltSpeed = 0;
                var isPanTilt = CalcPanTiltSpeed(ptzArguments, out double panSpeedFloat, out double tiltSpeedFloat);
                if (!isPanTilt)
                    return false;

                // Only the upper end is capped at 1: a value of 1.7 gives 100 and -0.5 gives -50.
                // Convert.ToInt32 rounds to the nearest integer with ties to even, so 0.125 gives
                // 12.
                panSpeed = Convert.ToInt32(100 * System.Math.Min(1, panSpeedFloat));
                tiltSpeed = Convert.ToInt32(100 * System.Math.Min(1, tiltSpeedFloat));

                // The stored speeds are updated even when nothing changed. The next call therefore
                // compares against this request.
                var needUpdate = panSpeed != _lastPanSpeed || tiltSpeed != _lastTiltSpeed;
                _lastPanSpeed = panSpeed;
                _lastTiltSpeed = tiltSpeed;

                return needUpdate;
            }

            /// <summary>
            /// Used only when pan/tilt and zoom are both present and the device supports
            /// PTZMoveXYZ. If either part is missing, it returns false before changing any stored
            /// speed.
            /// </summary>
            public bool GetPanTiltZoomSpeedXYZ(PtzArgs ptzArguments, out int panSpeed, out int tiltSpeed, out int zoomSpeed)
            {
                panSpeed = 0;
                tiltSpeed = 0;
                zoomSpeed = 0;
                var isPanTilt = CalcPanTiltSpeed(ptzArguments, out double panSpeedFloat, out double tiltSpeedFloat);
                if (!isPanTilt)
                    return false;

                var isZoom = CalcZoomSpeed(ptzArguments, out double zoomSpeedFloat);
                if (!isZoom)
                    return false;

                // Same percent scaling and upper cap as GetPanTiltSpeedXY. Zoom keeps its sign, so
                // zooming out gives a negative zoomSpeed.
                panSpeed = Convert.ToInt32(100 * System.Math.Min(1, panSpeedFloat));
                tiltSpeed = Convert.ToInt32(100 * System.Math.Min(1, tiltSpeedFloat));
                zoomSpeed = Convert.ToInt32(100 * System.Math.Min(1, zoomSpeedFloat));

                // Any one of the three components changing is enough to resend all three.
                var needUpdate = panSpeed != _lastPanSpeed || tiltSpeed != _lastTiltSpeed || zoomSpeed != _lastZoomSpeed;
                _lastPanSpeed = panSpeed;
                _lastTiltSpeed = tiltSpeed;
                _lastZoomSpeed = zoomSpeed;

                return needUpdate;
            }

            /// <summary>
            /// Used when the device lacks PTZMoveXY. The pan/tilt vector becomes one of eight start
            /// commands or a stop, plus a speed. The speed is the vector length, capped at 1 and
            /// scaled to percent.
            /// </summary>
            public bool GetPanTiltCommand(PtzArgs ptzArguments, out MoveCommand command, out int speed)
            {
                command = MoveCommand.Undefined;
                speed = 0;
                var isPanTilt = CalcPanTiltSpeed(ptzArguments, out double panSpeedFloat, out double tiltSpeedFloat);
                if (!isPanTilt)
                    return false;

                // Example: pan 0.6 and tilt 0.8 give a length of 1.0, so speed is 100. Pan 0.3 and
                // tilt 0 give speed 30.
                speed = Convert.ToInt32(100 * System.Math.Min(1, System.Math.Sqrt(panSpeedFloat * panSpeedFloat + tiltSpeedFloat * tiltSpeedFloat)));
                // A rounded speed of 0 or 1 means stop. Any speed above 1 implies a non-zero
                // vector, so CalculateAngle never divides by zero.
                if (speed <= MM_JOYSTICK_THRESHOLD)
                {
                    command = MoveCommand.PTZ_MOVE_STOP;
                }
                else
                {
                    // The eight sectors are 45 degrees wide and centred on the axes and diagonals.
                    // Because tilt was negated, a positive caller Tilt points down. For example,
                    // pan 0.5 and tilt 0.5 (before negation) give y -0.5, an angle of 315 and
                    // DOWNRIGHT.
                    var angle = CalculateAngle(panSpeedFloat, tiltSpeedFloat);
                    if ((0 <= angle && angle <= 22.5))
                    {
                        command = MoveCommand.PTZ_MOVE_RIGHT_START;
                    }
                    else if ((22.5 < angle && angle <= 67.5))
                    {
                        command = MoveCommand.PTZ_MOVE_UPRIGHT_START;
                    }
                    else if ((67.5 < angle && angle <= 112.5))
                    {
                        command = MoveCommand.PTZ_MOVE_UP_START;
                    }
                    else if ((112.5 < angle && angle <= 157.5))
                    {
                        command = MoveCommand.PTZ_MOVE_UPLEFT_START;
                    }
                    else if ((157.5 < angle && angle <= 202.5))
                    {
                        command = MoveCommand.PTZ_MOVE_LEFT_START;
                    }
                    else if ((202.5 < angle && angle <= 247.5))
                    {
                        command = MoveCommand.PTZ_MOVE_DOWNLEFT_START;
                    }
                    else if ((247.5 < angle && angle <= 292.5))
                    {
                        command = MoveCommand.PTZ_MOVE_DOWN_START;
                    }
                    else if ((292.5 < angle && angle <= 337.5))
                    {
                        command = MoveCommand.PTZ_MOVE_DOWNRIGHT_START;
                    }
                    else if ((337.5 <= angle && angle <= 360))
                    {
                        command = MoveCommand.PTZ_MOVE_RIGHT_START;
                    }
                }

                // The key is the command and speed together. Holding the same direction at a new
                // speed resends, and a repeated stop at the same speed is suppressed.
                if (command != _lastPanTiltCommand || speed != _lastPanTiltSpeed)
                {
                    _lastPanTiltCommand = command;
                    _lastPanTiltSpeed = speed;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Speed comes from ZoomSpeed alone and Zoom only supplies the direction. ZoomSpeed 0.5
            /// with Zoom -1 gives speed 50 and ZOOM_WIDE_START. With a speed above 1 and Zoom
            /// exactly 0, the command stays Undefined; that value is still stored, but Move does
            /// not send it.
            /// </summary>
            public bool GetZoomCommand(PtzArgs ptzArguments, out MoveCommand command, out int speed)
            {
                command = MoveCommand.Undefined;
                speed = 0;

                if (!ptzArguments.ZoomAvailable || !ptzArguments.ZoomSpeedAvailable)
                    return false;

                var zoomSign = System.Math.Sign(ptzArguments.Zoom);
                // Unlike the other paths, this speed is neither multiplied by the sign nor capped
                // at 100.
                speed = Convert.ToInt32(100 * ptzArguments.ZoomSpeed);
                if (speed <= MM_JOYSTICK_THRESHOLD)
                {
                    command = MoveCommand.PTZ_ZOOM_STOP;
                }
                else if (zoomSign == 1)
                {
                    command = MoveCommand.PTZ_ZOOM_TELE_START;
                }
                else if (zoomSign == -1)
                {
                    command = MoveCommand.PTZ_ZOOM_WIDE_START;
                }

                if (command != _lastZoomCommand || speed != _lastZoomSpeed)
                {
                    _lastZoomCommand = command;
                    _lastZoomSpeed = speed;
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Auto focus takes priority over any focus movement. Otherwise the sign of the focus
            /// movement selects near, stop or far. Without focus data the command is Undefined,
            /// which overwrites the stored command even though Move does not send it, so a later
            /// repeat of the earlier focus command is sent again.
            /// </summary>
            public bool GetFocusCommand(PtzArgs ptzArguments, out MoveCommand command)
            {
                command = MoveCommand.Undefined;

                if (ptzArguments.GetAuto("focus"))
                {
                    command = MoveCommand.PTZ_FOCUS_AUTO;
                }
                else if (ptzArguments.Available("focus"))
                {
                    switch (System.Math.Sign(ptzArguments.GetMovement("focus")))
                    {
                        case -1:
                            command = MoveCommand.PTZ_FOCUS_NEAR;
                            break;
                        case 0:
                            command = MoveCommand.PTZ_FOCUS_STOP;
                            break;
                        case 1:
                            command = MoveCommand.PTZ_FOCUS_FAR;
                            break;
                    }
                }

                if (command != _lastFocusCommand)
                {
                    _lastFocusCommand = command;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Used when an operation outside continuous movement drives the camera (home, area
            /// zoom). The device's motion no longer matches what was last sent.
            /// </summary>
            public void ResetAll()
            {
                ResetAllCommands();
                ResetPTZMoveXY();
            }

            /// <summary>
            /// Clears zoom, focus and pan/tilt command memory but keeps the XY speeds. MoveRelative
            /// uses this before its discrete moves.
            /// </summary>
            public void ResetAllCommands()
            {
                ResetZoomCommands();
                ResetPanTiltCommands();
            }

            /// <summary>
            /// Returns to 0 rather than -1, so a zero XY request after a stop is still not resent.
            /// </summary>
            public void ResetPTZMoveXY()
            {
                _lastPanSpeed = 0;
                _lastTiltSpeed = 0;
            }

            /// <summary>
            /// Also clears the focus memory, so a ZoomStop lets the next focus request through as
            /// well.
            /// </summary>
            public void ResetZoomCommands()
            {
                _lastZoomCommand = MoveCommand.Undefined;
                _lastZoomSpeed = -1;
                _lastFocusCommand = MoveCommand.Undefined;
            }

            public void ResetPanTiltCommands()
            {
                _lastPanTiltCommand = MoveCommand.Undefined;
                _lastPanTiltSpeed = -1;
            }

            /// <summary>
            /// Converts a vector into an angle in degrees from 0 to 360, counter-clockwise from
            /// positive x. Acos only covers 0 to 180, so negative y is mirrored. For example, x 0
            /// and y -1 give acos(0), which is 90 degrees, and that becomes 270.
            /// </summary>
            private static double CalculateAngle(double x, double y)
            {
                var length = System.Math.Sqrt(x * x + y * y);
                var angleIn0To180 = System.Math.Acos(x / length);
                var angleInDegrees = 180.0 * angleIn0To180 / System.Math.PI;

                //angleInDegrees will be 0 to 180, need to adjust for 180-360
                if (y < 0)
                    angleInDegrees = 360 - angleInDegrees;

                return angleInDegrees;
            }
        }

        /// <summary>
        /// One per driver instance. Move, MoveHome, MoveRelative, area zoom and the stop commands
        /// in PerformCommand all read or reset it.
        /// </summary>
        private JoystickMoveState _moveState = new JoystickMoveState();

        /// <summary>
        /// Collection of PTZ presets.
        /// </summary>
        private readonly PtzPresetCollection _presets = new PtzPresetCollection();

        /// <summary>
        /// Capability queries run on the first .Value read in Move, not at construction.
        /// ApplyPtzSettings replaces both objects after installing a new pan/tilt driver, so the
        /// capabilities are queried again.
        /// </summary>
        private Lazy<bool> PtzMoveXYSupported;
        private Lazy<bool> PtzMoveXYZSupported;

        #endregion

        #region Public members

        /// <summary>
        /// The base constructor runs before the null check on deviceDefinition. The lambdas capture
        /// the instance and read interopParent and Index only when first evaluated.
        /// </summary>
        public InteropPtzCameraDeviceDriver(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            if (deviceDefinition == null)
                throw new ArgumentNullException("deviceDefinition");

            PtzMoveXYSupported = new Lazy<bool>(() => interopParent.InternalQueryPTZMoveXY(Index));
            PtzMoveXYZSupported = new Lazy<bool>(() => interopParent.InternalQueryPTZMoveXYZ(Index));

            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "InteropPtzCameraDeviceDriver: ctor. Device Id: {0}", deviceId.ToString()));
        }

        /// <summary>
        /// Fixed device type string reported for every instance of this driver.
        /// </summary>
        public override string DeviceType
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return "Camera";
            }
        }

        #endregion

        #region IPtz Members

        /// <summary>
        /// Evaluated on each read against the definition and the current settings, so a settings
        /// change takes effect without reconstruction.
        /// </summary>
        public virtual bool IsPtzEnabled
        {
            get
            {
                return DefinitionUtility.IsPtzEnabled(Definition, Settings);
            }
        }

        /// <summary>
        /// Every coordinate is rounded to an integer (ties to even) before the area-zoom call. The
        /// device then moves on its own, so all continuous-move memory is reset first and the next
        /// Move is always sent. If the proxy is unavailable, the error is reported through the
        /// aggregator and the method returns normally.
        /// </summary>
        public void CenterAndZoomToRectangle(double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight, double actualWidth, double actualHeight)
        {
            var imageWidthInt = Convert.ToInt32(imageWidth);
            var imageHeightInt = Convert.ToInt32(imageHeight);
            var left = Convert.ToInt32(positionLeft);
            var top = Convert.ToInt32(positionTop);
            var right = Convert.ToInt32(positionRight);
            var bottom = Convert.ToInt32(positionBottom);
            var actualWidthInt = Convert.ToInt32(actualWidth);
            var actualHeightInt = Convert.ToInt32(actualHeight);

            _moveState.ResetAll();

            try
            {
                interopParent.InteropDevice.PTZAreaZoom(Index, imageWidthInt, imageHeightInt, left, top, right, bottom, actualWidthInt, actualHeightInt);
            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
            }
        }

        /// <summary>
        /// The coordinates are rounded to integers, but zoom is passed through as a double. The
        /// continuous-move memory is left as it is here.
        /// </summary>
        public void CenterOnPositionInView(double positionX, double positionY, double imageWidth, double imageHeight, double actualWidth, double actualHeight, double zoom)
        {
            var imageSizeX = Convert.ToInt32(imageWidth);
            var imageSizeY = Convert.ToInt32(imageHeight);
            var x = Convert.ToInt32(positionX);
            var y = Convert.ToInt32(positionY);
            var actualSizeX = Convert.ToInt32(actualWidth);
            var actualSizeY = Convert.ToInt32(actualHeight);

            try
            {
                interopParent.InteropDevice.PTZCenterClick(Index, imageSizeX, imageSizeY, x, y, actualSizeX, actualSizeY, zoom);
            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
            }
        }

        /// <summary>
        /// Pan and tilt is in degrees.
        /// Zoom is in percent, 0%: no zoom, 1%: 100 % zoom. (based on Queried limits, for old cameras the limits are 0 - 100 and gets divided by 100).
        /// </summary>
        public PtzArgs GetAbsolutePosition()
        {
            // Prefers the double API. The integer API is the fallback, and a device with neither
            // gets NotSupportedException. Integer example: pan 90, tilt -45 and zoom 500 become
            // 0.5, -0.25 and 0.5, and tilt is then flipped to 0.25. Unlike most methods here,
            // proxy unavailability is reported and then rethrown.
            var ptzArgs = new PtzArgs();

            try
            {
                if (interopParent.InteropDevice.PTZAbsoluteDoubleSupported())
                {
                    double pan = 0;
                    double tilt = 0;
                    double zoom = 0;
                    double value = 0;
                    // The fourth output is read but not placed in the result.
                    if (!interopParent.InteropDevice.PTZGetAbsoluteDoubles(Index, out pan, out tilt, out zoom, out value))
                        throw new DriverPtzException("PTZGetAbsoluteDoubles");
                    if (!ValidatePTZPos(pan, tilt, zoom))
                        throw new DriverPtzException("PTZGetAbsoluteDoubles failed, invalid values received from driver");

                    ptzArgs.Pan = pan;
                    ptzArgs.Tilt = tilt;
                    ptzArgs.Zoom = zoom;
                }
                else if (interopParent.InteropDevice.QueryPTZPos())
                {
                    int tempPan = 0;
                    int tempTilt = 0;
                    int tempZoom = 0;
                    if (!interopParent.InteropDevice.GetPTZPos(Index, out tempPan, out tempTilt, out tempZoom))
                        throw new DriverPtzException("GetPtzPos failed.");
                    // Checks the raw integers against the device ranges of ±180 for pan and tilt
                    // and 0 to 1000 for zoom, before scaling.
                    if (!ValidatePtzPos(tempPan, tempTilt, tempZoom))
                        throw new DriverPtzException("PTZGetPos failed, invalid values received from driver");

                    // Apparently tempPan have has range -180 -> 180
                    // and tempTilt have range -180 -> 0
                    ptzArgs.Pan = ((double)tempPan) / 180;
                    ptzArgs.Tilt = ((double)tempTilt) / 180;
                    // Zoom 1000 maps to 1.0, the inverse of the ×1000 scaling in
                    // DoMoveAbsoluteInt.
                    ptzArgs.Zoom = ((double)tempZoom) / 1000;
                }
                else
                {
                    throw new System.NotSupportedException("Device does not support retrieving absolute position.");
                }

                // Applies to both branches, so every returned value is inside pan/tilt [-1,1] and
                // zoom [0,1].
                if (ptzArgs.Pan < -1 || ptzArgs.Pan > 1 || ptzArgs.Tilt < -1 || ptzArgs.Tilt > 1 || ptzArgs.Zoom < 0 || ptzArgs.Zoom > 1)
                    throw new DriverPtzException("GetAbsolutePosition failed, invalid values received from driver");

                // Negate tilt to match user experience.
                ptzArgs.Tilt *= -1;

                return ptzArgs;
            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
                throw;
            }
        }

        /// <summary>
        /// Pan and tilt is in percent [-1,1]
        /// Zoom is in percent [0,1]
        /// </summary>
        public void Move(PtzArgs ptzArguments)
        {
            // Chooses one of three device paths by capability. The combined XYZ call is used when
            // pan/tilt and zoom are both present. Otherwise XY speeds are used, or discrete
            // direction commands when XY is unsupported; in that case zoom goes separately as a
            // discrete command. Nothing is sent when JoystickMoveState reports no change. If the
            // proxy is unavailable, the error is reported and swallowed.
            if (ptzArguments == null)
                throw new ArgumentNullException("ptzArguments");

            try
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.ffff} InteropPtzCameraDeviceDriver::Move(), p:{1};{2}, t:{3};{4}, z:{5};{6}", DateTime.Now, ptzArguments.Pan, ptzArguments.PanSpeed, ptzArguments.Tilt, ptzArguments.TiltSpeed, ptzArguments.Zoom, ptzArguments.ZoomSpeed));

                // An axis counts only when both its value and its speed are set. For example, Pan
                // without PanSpeed contributes nothing.
                var panTilt = (ptzArguments.PanAvailable && ptzArguments.PanSpeedAvailable) || (ptzArguments.TiltAvailable && ptzArguments.TiltSpeedAvailable);
                var zoom = ptzArguments.ZoomAvailable && ptzArguments.ZoomSpeedAvailable;

                // Short-circuiting means the XYZ capability is only queried once a request carries
                // both pan/tilt and zoom.
                if (panTilt && zoom && PtzMoveXYZSupported.Value)
                {
                    var ret = _moveState.GetPanTiltZoomSpeedXYZ(ptzArguments, out int speedX, out int speedY, out int speedZ);
                    if (ret)
                    {
                        interopParent.InteropDevice.PTZMoveXYZ(Index, speedX, speedY, speedZ);
                    }
                }
                else
                {
                    // When XY is supported it is chosen even for a zoom-only request.
                    // GetPanTiltSpeedXY then returns false and only the zoom command below is
                    // sent.
                    if (PtzMoveXYSupported.Value)
                    {
                        var ret = _moveState.GetPanTiltSpeedXY(ptzArguments, out int speedX, out int speedY);
                        if (ret)
                        {
                            interopParent.InteropDevice.PTZMoveXY(Index, speedX, speedY);
                        }
                    }
                    else if (_moveState.GetPanTiltCommand(ptzArguments, out MoveCommand command, out int speed) && command != MoveCommand.Undefined)
                    {
                        interopParent.InteropDevice.PTZCommand(Index, (int)command, speed);
                    }

                    // Runs whether the XY or the discrete pan/tilt path was used, so zoom on
                    // devices without XYZ always goes as a tele/wide/stop command.
                    if (_moveState.GetZoomCommand(ptzArguments, out MoveCommand zoomCommand, out int zoomSpeed) && zoomCommand != MoveCommand.Undefined)
                    {
                        interopParent.InteropDevice.PTZCommand(Index, (int)zoomCommand, zoomSpeed);
                    }
                }

                // Send the focus separately.
                if (_moveState.GetFocusCommand(ptzArguments, out MoveCommand focusCommand) && focusCommand != MoveCommand.Undefined)
                {
                    // Focus commands always go with speed 0.
                    interopParent.InteropDevice.PTZCommand(Index, (int)focusCommand, 0);
                }

                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} InteropPtzCameraDeviceDriver::Move() done", DateTime.Now.ToString("HH:mm:ss.ffff", CultureInfo.InvariantCulture)));
            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
            }
        }

        /// <summary>
        /// Move to position of PTU in immediate mode (meaning it should move as fast as possible to position).
        /// </summary>
        public void MoveAbsolute(PtzArgs ptzArguments)
        {
            // Uses the double API when the device reports support for it, otherwise the integer
            // API. Auto focus is applied after the move as a separate command. DriverPtzException
            // from the helpers propagates to the caller. Proxy unavailability is reported and
            // swallowed.
            if (ptzArguments == null)
                throw new ArgumentNullException("ptzArguments");

            try
            {
                if (interopParent.InteropDevice.PTZAbsoluteDoubleSupported())
                {
                    DoMoveAbsoluteDouble(ptzArguments);
                }
                else
                {
                    DoMoveAbsoluteInt(ptzArguments);
                }

                if (ptzArguments.GetAuto("focus"))
                {
                    PerformCommand("focusauto");
                }
            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
            }
        }

        /// <summary>
        /// NaN marks an axis the caller did not supply. Missing axes are filled from the current
        /// device position, so for example a pan-only request keeps the present tilt and zoom. The
        /// fourth device argument stays NaN on every call.
        /// </summary>
        private void DoMoveAbsoluteDouble(PtzArgs ptzArguments)
        {
            double pan = double.NaN;
            double tilt = double.NaN;
            double zoom = double.NaN;
            double speed = double.NaN;
            double value = double.NaN;

            if (ptzArguments.PanAvailable)
            {
                pan = ptzArguments.Pan;
            }
            if (ptzArguments.TiltAvailable)
            {
                tilt = ptzArguments.Tilt;
            }
            if (ptzArguments.ZoomAvailable)
            {
                zoom = ptzArguments.Zoom;
            }

            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "InteropPTZCameraDeviceDriver.DoMoveAbsoluteDouble, Pan: {0}, Tilt: {1}, Zoom: {2}", pan, tilt, zoom));

            // Only one speed reaches the device: the first available of pan, tilt and zoom speed,
            // in that order.
            if (ptzArguments.PanSpeedAvailable || ptzArguments.TiltSpeedAvailable ||
                ptzArguments.ZoomSpeedAvailable)
            {
                if (ptzArguments.PanSpeedAvailable)
                {
                    speed = ptzArguments.PanSpeed;
                }
                else if (ptzArguments.TiltSpeedAvailable)
                {
                    speed = ptzArguments.TiltSpeed;
                }
                else if (ptzArguments.ZoomSpeedAvailable)
                {
                    speed = ptzArguments.ZoomSpeed;
                }
            }

            // The device is queried only when at least one axis is missing.
            if (double.IsNaN(pan) || double.IsNaN(tilt) || double.IsNaN(zoom))
            {
                if (!interopParent.InteropDevice.PTZGetAbsoluteDoubles(Index, out double tempPan, out double tempTilt, out double tempZoom, out _))
                {
                    throw new DriverPtzException("Unable to perform MoveAbsolute, querying the position from the device has failed.");
                }
                // Missing axes are filled only when the queried position passes validation. The
                // device tilt is negated into caller convention, because tilt is flipped below.
                if (ValidatePTZPos(tempPan, tempTilt, tempZoom))
                {
                    if (double.IsNaN(pan))
                        pan = tempPan;
                    if (double.IsNaN(tilt))
                        tilt = -tempTilt;
                    if (double.IsNaN(zoom))
                        zoom = tempZoom;
                }
            }

            // Checks the range of the final pan, tilt and zoom, whether supplied or filled in.
            if (!ValidatePTZPos(pan, tilt, zoom))
            {
                throw new DriverPtzException("Unable to perform MoveAbsolute, either pan, tilt and zoom are not all specified or could not be queried from the device.");
            }

            // Converts back to device convention. A tilt filled in above as -tempTilt returns to
            // tempTilt, so that axis stays where it is.
            tilt = -tilt;
            // The speed variant needs both a supplied speed and device support. Otherwise the
            // speed is dropped and the plain call is used.
            if (!double.IsNaN(speed) && interopParent.InteropDevice.PTZAbsoluteDoubleSpeedSupported())
            {
                interopParent.InteropDevice.PTZSetAbsoluteDoublesSpeed(Index, pan, tilt, zoom, value, speed);
            }
            else
            {
                interopParent.InteropDevice.PTZSetAbsoluteDoubles(Index, pan, tilt, zoom, value);
            }
        }

        /// <summary>
        /// Integer counterpart of DoMoveAbsoluteDouble, using -12345 as the missing marker. Pan and
        /// tilt scale by 180 and zoom by 1000, rounded to the nearest integer. For example, Pan 0.5
        /// becomes 90, Tilt -0.25 becomes -45 and Zoom 0.25 becomes 250.
        /// </summary>
        private void DoMoveAbsoluteInt(PtzArgs ptzArguments)
        {
            int zoom = -12345;
            int pan = -12345;
            int tilt = -12345;
            int speed = -12345;

            if (ptzArguments.ZoomAvailable)
            {
                zoom = Convert.ToInt32((ptzArguments.Zoom * 1000), CultureInfo.InvariantCulture);
            }
            if (ptzArguments.PanAvailable)
            {
                pan = Convert.ToInt32((ptzArguments.Pan * 180), CultureInfo.InvariantCulture);
            }
            if (ptzArguments.TiltAvailable)
            {
                tilt = Convert.ToInt32((ptzArguments.Tilt * 180), CultureInfo.InvariantCulture);
            }

            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "InteropPtzCameraDeviceDriver.MoveAbsolute, Pan: {0}, Tilt: {1}, Zoom: {2}", pan, tilt, zoom));

            if (ptzArguments.PanSpeedAvailable || ptzArguments.TiltSpeedAvailable ||
                ptzArguments.ZoomSpeedAvailable)
            {
                if (ptzArguments.PanSpeedAvailable)
                {
                    // Speed uses a percent scale, so PanSpeed 0.4 becomes 40. As in the double
                    // path, the first available speed wins.
                    speed = Convert.ToInt32((ptzArguments.PanSpeed * 100), CultureInfo.InvariantCulture);
                }
                else if (ptzArguments.TiltSpeedAvailable)
                {
                    speed = Convert.ToInt32((ptzArguments.TiltSpeed * 100), CultureInfo.InvariantCulture);
                }
                else if (ptzArguments.ZoomSpeedAvailable)
                {
                    speed = Convert.ToInt32((ptzArguments.ZoomSpeed * 100), CultureInfo.InvariantCulture);
                }
            }

            if (tilt == -12345 || pan == -12345 || zoom == -12345)
            {
                // Filling missing axes requires the device to support position queries. Without
                // that support the request fails even if only one axis is missing.
                if (!interopParent.InteropDevice.QueryPTZPos())
                {
                    throw new DriverPtzException("Unable to perform MoveAbsolute, not all parameters are specified and cannot query device for position.");
                }

                if (!interopParent.InteropDevice.GetPTZPos(Index, out int tempPan, out int tempTilt, out int tempZoom))
                {
                    throw new DriverPtzException("Unable to perform MoveAbsolute, querying the position from the device has failed.");
                }
                if (!ValidatePtzPos(tempPan, tempTilt, tempZoom))
                {
                    throw new DriverPtzException(string.Format(CultureInfo.InvariantCulture, "Unable to perform MoveAbsolute, validating the result from GetPtzPos() failed. Pan: {0}; Tilt: {1}; Zoom: {2}", tempPan, tempTilt, tempZoom));
                }

                if (pan == -12345)
                    pan = tempPan;
                // The device tilt is negated into caller convention because it is flipped again
                // before sending. For example, device tilt 30 is stored as -30 and sent as 30.
                if (tilt == -12345)
                    tilt = -tempTilt; //NOTE negate
                if (zoom == -12345)
                    zoom = tempZoom;
            }

            // Range check in device units: pan and tilt within ±180, zoom within 0 to 1000.
            if (!ValidatePtzPos(pan, tilt, zoom))
            {
                throw new DriverPtzException("Unable to perform MoveAbsolute, either pan, tilt and zoom are not all specified or could not be queried from the device.");
            }

            tilt *= -1;
            // Without a speed, or without SetAbsolute support, PTZCamera is called and any speed
            // is dropped. The trailing 0 in PTZSetAbsolute is a fixed argument.
            if (speed == -12345 || !interopParent.InteropDevice.QueryPTZSetAbsolute())
            {
                interopParent.InteropDevice.PTZCamera(Index, pan, tilt, zoom);
            }
            else
            {
                interopParent.InteropDevice.PTZSetAbsolute(Index, pan, tilt, zoom, speed, 0);
            }
        }

        /// <summary>
        /// Clears all continuous-move memory so the next Move is sent after the camera goes home.
        /// The home value 7 goes through MoveCamera, the same call MoveRelative uses with
        /// MoveDirection values.
        /// </summary>
        public void MoveHome()
        {
            try
            {
                _moveState.ResetAll();
                interopParent.InteropDevice.MoveCamera(Index, (int)MoveCommand.PTZ_HOME);
            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
            }
        }

        /// <summary>
        /// Perform incremental movement using percent values.
        /// </summary>
        /// <exception cref="ArgumentNullException">If parameter <paramref name="ptzArguments"/> is null.</exception>
        public void MoveRelative(PtzArgs ptzArguments)
        {
            // Performs one step and dispatches in fixed priority: pan/tilt direction first, then
            // zoom, then the first present of iris, gain, shutter and brightness. Negative Tilt
            // means up, matching the negated tilt used elsewhere. When pan and tilt are both
            // present and either is exactly 0, no direction is chosen and the later checks run
            // instead. For example, Pan 0.5 with Tilt 0 goes on to zoom.
            if (ptzArguments == null)
                throw new ArgumentNullException("ptzArguments");

            try
            {
                var command = string.Empty;
                var moveDirection = MoveDirection.Undefined;
                if (ptzArguments.PanAvailable && !ptzArguments.TiltAvailable)
                {
                    if (ptzArguments.Pan < 0)
                    {
                        moveDirection = MoveDirection.Left;
                    }
                    else if (ptzArguments.Pan > 0)
                    {
                        moveDirection = MoveDirection.Right;
                    }
                }
                else if (ptzArguments.TiltAvailable && !ptzArguments.PanAvailable)
                {
                    if (ptzArguments.Tilt < 0)
                    {
                        moveDirection = MoveDirection.Up;
                    }
                    else if (ptzArguments.Tilt > 0)
                    {
                        moveDirection = MoveDirection.Down;
                    }
                }
                else if (ptzArguments.PanAvailable && ptzArguments.TiltAvailable)
                {
                    if (ptzArguments.Pan < 0 && ptzArguments.Tilt < 0)
                    {
                        moveDirection = MoveDirection.UpLeft;
                    }
                    else if (ptzArguments.Pan > 0 && ptzArguments.Tilt < 0)
                    {
                        moveDirection = MoveDirection.UpRight;
                    }
                    else if (ptzArguments.Pan < 0 && ptzArguments.Tilt > 0)
                    {
                        moveDirection = MoveDirection.DownLeft;
                    }
                    else if (ptzArguments.Pan > 0 && ptzArguments.Tilt > 0)
                    {
                        moveDirection = MoveDirection.DownRight;
                    }
                }

                // A pan/tilt step returns immediately, so a zoom value in the same request is
                // ignored.
                if (moveDirection != MoveDirection.Undefined)
                {
                    _moveState.ResetAllCommands();
                    interopParent.InteropDevice.MoveCamera(Index, (int)moveDirection);
                    return;
                }

                // Zoom outranks iris, gain, shutter and brightness. A zoom of exactly 0 becomes
                // the zoomreset command string rather than a direction.
                if (ptzArguments.ZoomAvailable)
                {
                    if (ptzArguments.Zoom < 0)
                    {
                        moveDirection = MoveDirection.ZoomOut;
                    }
                    else if (ptzArguments.Zoom > 0)
                    {
                        moveDirection = MoveDirection.ZoomIn;
                    }
                    else //zoom==0
                    {
                        command = "zoomreset";
                    }
                }
                else if (ptzArguments.Available("iris"))
                {
                    // The sign picks the direction and zero picks reset. The resulting strings are
                    // mapped to device commands by PerformCommand.
                    var amount = ptzArguments.GetMovement("iris");
                    if (amount < 0)
                    {
                        command = "irisdown";
                    }
                    else if (amount > 0)
                    {
                        command = "irisup";
                    }
                    else //amount==0
                    {
                        command = "irisreset";
                    }
                }
                else if (ptzArguments.Available("gain"))
                {
                    var amount = ptzArguments.GetMovement("gain");
                    if (amount < 0)
                    {
                        command = "gaindown";
                    }
                    else if (amount > 0)
                    {
                        command = "gainup";
                    }
                    else //amount==0
                    {
                        command = "gainreset";
                    }
                }
                else if (ptzArguments.Available("shutter"))
                {
                    var amount = ptzArguments.GetMovement("shutter");
                    if (amount < 0)
                    {
                        command = "shutterdown";
                    }
                    else if (amount > 0)
                    {
                        command = "shutterup";
                    }
                    else //amount==0
                    {
                        command = "shutterreset";
                    }
                }
                else if (ptzArguments.Available("brightness"))
                {
                    var amount = ptzArguments.GetMovement("brightness");
                    if (amount < 0)
                    {
                        command = "brightnessdown";
                    }
                    else if (amount > 0)
                    {
                        command = "brightnessup";
                    }
                    else //amount==0
                    {
                        command = "brightnessreset";
                    }
                }

                // Zoom steps go through MoveCamera using MoveDirection values 5 and 6. The command
                // memory is reset first, as for pan/tilt steps.
                if (moveDirection != MoveDirection.Undefined)
                {
                    _moveState.ResetAllCommands();
                    interopParent.InteropDevice.MoveCamera(Index, (int)moveDirection);
                    return;
                }

                // An empty command means nothing applicable was present, so no device call is
                // made.
                if (command.Length > 0)
                {
                    PerformCommand(command);
                }
            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
            }
        }

        /// <summary>
        /// Both commands go through PerformCommand, which also resets the pan/tilt, XY and
        /// zoom/focus memory, so the next Move is sent even if it repeats the last one.
        /// </summary>
        public void MoveStop()
        {
            PerformCommand("PanTiltStop");
            PerformCommand("ZoomStop");
        }

        /// <summary>
        /// Handles movements specified by Mobile Client.
        /// </summary>
        public void MoveJoystick(string command)
        {
            // Expects the space-separated text format parsed by PerformCommand. Every comma is
            // removed, so "PanTiltStart 50, -30" becomes "PanTiltStart 50 -30".
            if (command == null)
                throw new ArgumentNullException("command");

            //remove these for now since it confuses my parsing below
            command = command.Replace(",", "");

            PerformCommand(command);
        }
        #endregion

        #region IPreset Members

        /// <summary>
        /// Reported true for every instance. Derived drivers can override it.
        /// </summary>
        public virtual bool IsPresetsEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Plain indexer lookup under the same lock that guards reload and serialization.
        /// </summary>
        public PtzPreset GetPreset(string presetKey)
        {
            lock (_presets)
            {
                return _presets[presetKey];
            }
        }

        /// <summary>
        /// An empty or null key selects the first preset flagged as default. Device presets are
        /// recalled either by name or by number. Client presets are replayed through MoveAbsolute
        /// with their stored PtzArgs. The lock is held only for the lookup, not during device
        /// calls.
        /// </summary>
        public void GotoPreset(string presetKey)
        {
            try
            {
                PtzPreset preset = null;

                lock (_presets)
                {
                    if (string.IsNullOrEmpty(presetKey))
                    {
                        //Go to 'default' preset.
                        foreach (var p in _presets)
                        {
                            if (p.IsDefault)
                            {
                                preset = p;
                                break;
                            }
                        }
                    }
                    else
                    {
                        preset = _presets[presetKey];
                    }
                }

                // Covers an unknown key and also the case where no preset is flagged default.
                if (preset == null)
                    throw new PresetNotFoundException("Preset with key '" + presetKey + "' does not exist.");

                if (preset.IsDevicePreset)
                {
                    if (!preset.IsNumbered)
                    {
                        // A false return from the device becomes DriverPresetException carrying
                        // the preset's key, name and id.
                        if (!interopParent.InteropDevice.MoveToPresetPosition(Index, preset.Key))
                            throw new DriverPresetException(string.Format(CultureInfo.InvariantCulture, "Failed to move to named preset. Device: {0}; Preset key: {1}; Preset name: {2}; Id: {3}", Id, preset.Key, preset.Name, preset.Id));
                    }
                    else
                    {
                        try
                        {
                            // The numbered preset is added to the recall base of 300, so preset 4
                            // is sent as command 304 with speed 0.
                            interopParent.InteropDevice.PTZCommand(Index, (int)MoveCommand.PTZ_RECALL_PRESET + preset.Number, 0);
                        }
                        catch (OutOfMemoryException)//Preserve outofmemory.
                        {
                            throw;
                        }
                        catch
                        {
                            throw new DriverPresetException(string.Format(CultureInfo.InvariantCulture, "Failed to move to numbered preset. Device: {0}; Preset key: {1}; Preset name: {2}; Id: {3}", Id, preset.Key, preset.Name, preset.Id));
                        }
                    }
                }
                else
                {
                    //The preset is a client one. Move to stored position
                    MoveAbsolute(preset.PtzArgs);
                }
            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
            }
        }

        /// <summary>
        /// Serialized under the lock so a concurrent UpdatePresetSettings cannot be observed half
        /// done.
        /// </summary>
        public string PresetsAsXml
        {
            get
            {
                lock (_presets)
                {
                    return _presets.SaveAsXml();
                }
            }
        }

        /// <summary>
        /// Storing presets through this driver is not supported: every call throws.
        /// </summary>
        public void SetPreset(string presetKey)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Clearing and loading happen under one lock. Readers see either the old set or the
        /// complete new one.
        /// </summary>
        public void UpdatePresetSettings(string xml)
        {
            lock (_presets)
            {
                _presets.Clear();
                _presets.LoadXml(xml);
            }
        }

        /// <summary>
        /// Goes to the recorder's preset by its key (IPreset).
        /// </summary>
        public void GotoPreset(PtzPreset preset)
        {
            // A null preset gives a null key, which GotoPreset(string) resolves to the default
            // preset.
            GotoPreset(preset?.Key);
        }

        /// <summary>
        /// Fetches the device's presets (IPreset); the device reports its own.
        /// </summary>
        public string QueryPresetsFromDevice(IEnumerable<PtzPreset> existingPresets)
        {
            // Delegates to the parameterless overload, which merges the device list with this
            // driver's stored presets.
            return QueryPresetsFromDevice();
        }

        /// <summary>
        /// Fetch presets from the Physical device.
        /// </summary>
        public string QueryPresetsFromDevice()
        {
            // Reads the preset configuration, asks the device for up to MaximumNumber preset
            // strings, and merges them with the stored presets. The merged set is returned as XML,
            // while the stored collection itself stays unchanged. A missing preset setting is
            // reported as NotSupportedException. Proxy unavailability is reported and then wrapped
            // in DeviceCommunicationException.
            try
            {
                var presetConfiguration = default(DevicePresetConfiguration);
                try
                {
                    presetConfiguration = DefinitionUtility.GetDevicePresetConfiguration(Definition, Settings);
                }
                catch (NotSupportedException)
                {
                    throw;
                }
                catch (SettingNotFoundException)
                {
                    throw new NotSupportedException("No preset settings found for the device.");
                }

                // Both conditions are required: internal presets must exist and be loadable from
                // the device.
                if (!presetConfiguration.HasInternalPresets ||
                    !presetConfiguration.Internal.CanLoadFromDevice)
                    throw new NotSupportedException("Device does not support querying for ptz presets.");

                var devicePresets = interopParent.InteropDevice.QueryPresetPositions(Index, presetConfiguration.Internal.MaximumNumber);
                //First we create clientPresets and merge with the stored settings.
                // This has to be done because we request current presets from the device and we do not know the
                // ID (GUID) the user has given this preset.
                lock (_presets)
                {
                    var result = SyncPresets(presetConfiguration, devicePresets, _presets);

                    return result.SaveAsXml();
                }
            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
                throw new DeviceCommunicationException("The driver proxy process was unavailable.", exception);
            }
        }

        /// <summary>
        /// Builds a new collection from the device list. Presets that are stored but not reported
        /// by the device are absent from the result. Stored presets that match keep their Id,
        /// Description, default flag, lock flag and Name, so user edits survive a refresh.
        /// Unmatched device entries get a new Guid and blank description.
        /// </summary>
        private static PtzPresetCollection SyncPresets(DevicePresetConfiguration presetConfiguration, string[] devicePresets, IEnumerable<PtzPreset> existingPresets)
        {
            var result = new PtzPresetCollection();
            for (int i = 0; i < devicePresets.Length; i++)
            {
                var presetStr = devicePresets[i];
                if (presetConfiguration.Internal.IsNumbered)
                {
                    // Group 1 of the configured expression supplies the preset's name or number
                    // text. When the expression has no such group, Value is empty and the entry is
                    // skipped below.
                    var match = Regex.Match(presetStr, presetConfiguration.Internal.FormatExpression, RegexOptions.ECMAScript);
                    if (!match.Success || match.Groups.Count <= 0)
                    {
                        continue;
                    }

                    var presetNameOrNumber = match.Groups[1].Value;
                    if (string.IsNullOrWhiteSpace(presetNameOrNumber))
                    {
                        continue;
                    }

                    // The number is the entry's position in the device array plus one, not the
                    // text matched by the expression. For example, the third entry becomes preset
                    // 3 even if an earlier entry was skipped.
                    var preset = existingPresets.FirstOrDefault(p => p.IsNumbered && p.Number == i + 1);
                    if (preset != null)
                    {
                        //Assign the new name to the correct preset
                        var tempPreset = PtzPreset.CreateNumberedDevicePreset(preset.Id, i + 1, preset.Name, preset.Description, preset.IsDefault, preset.Locked);
                        result.Add(tempPreset);
                    }
                    else
                    {
                        // With no stored match, the matched text becomes the preset name, with an
                        // empty description and default and lock both false.
                        var tempPreset = PtzPreset.CreateNumberedDevicePreset(Guid.NewGuid(), i + 1, presetNameOrNumber, string.Empty, false, false);
                        result.Add(tempPreset);
                    }
                }
                else
                {
                    // Named presets match on the exact device string, case-sensitive.
                    var preset = existingPresets.FirstOrDefault(p => string.Equals(p.Key, presetStr, StringComparison.Ordinal));
                    if (preset != null)
                    {
                        //Assign the new name to the correct preset
                        var tempPreset = PtzPreset.CreateNamedDevicePreset(preset.Id, presetStr, preset.Description, preset.IsDefault, preset.Locked);
                        // Name is copied after construction so a user-given name replaces the one
                        // derived from the device string.
                        tempPreset.Name = preset.Name;
                        result.Add(tempPreset);
                    }
                    else
                    {
                        var tempPreset = PtzPreset.CreateNamedDevicePreset(Guid.NewGuid(), presetStr, string.Empty, false, false);
                        result.Add(tempPreset);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike QueryPresetsFromDevice, exceptions from the configuration lookup pass through
        /// unchanged.
        /// </summary>
        public DevicePresetConfiguration GetPresetConfiguration()
        {
            return DefinitionUtility.GetDevicePresetConfiguration(Definition, Settings);
        }

        public void CustomCommand(string command)
        {
            try
            {
                // The command string goes to the device as given. The other two arguments are
                // fixed at 0. If the proxy is unavailable, the error is reported and swallowed.
                interopParent.InteropDevice.ExecuteCustomCommand(0, Index, 0, command);
            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
            }
        }
        #endregion

        #region Protected members

        /// <summary>
        /// Need to re-implement this since this driver is PTZ capable.
        /// </summary>
        protected override void OnSettingsChanged(SettingChangedEventData[] events)
        {
            // While the device is stopped, changes are kept for later when set-XML is enabled and
            // dropped otherwise. Nothing is applied now.
            if (DeviceState == InternalState.Stopped)
            {
                // Always save setting while uninitialized.
                if (interopParent.IsSetXmlEnabled)
                    SaveSettingsToApplyLater(events);
                return;
            }

            // The events are collected into one settings object that the following steps filter in
            // place.
            var settingsKey = InteropUtilities.CreateDriverSettingsFromSettingsChangedEvents(events);

            bool hasPtzSettings;
            // PTZ settings are taken out of the general set because they are applied through
            // ApplyPtzSettings, not SetDeviceSettings. The out flag records whether any were
            // present.
            InteropUtilities.RemovePztSettings(Definition, settingsKey, out hasPtzSettings);
            InteropUtilities.RemoveReadOnlySettings(Definition, settingsKey);

            bool requireParameterUpdate;
            int withFastUpdate;
            // Works out from the remaining settings whether the feed needs a parameter update and
            // which fast-update mode to pass on.
            InteropUtilities.FindResetFeedRequirements(Definition, settingsKey, out requireParameterUpdate, out withFastUpdate);

            if (hasPtzSettings)
            {
                ApplyPtzSettings();
            }

            // After removal nothing may be left. An empty set, or set-XML being disabled, sends
            // nothing to the device.
            if(interopParent.IsSetXmlEnabled && settingsKey.Count > 0)
                SetDeviceSettings(settingsKey, requireParameterUpdate, withFastUpdate);
        }


        #endregion

        #region Private members

        /// <summary>
        /// Reads the PTZ protocol, COM port and optional positioner type from settings and installs
        /// them as this channel's pan/tilt driver. Without a PTZ section in the definition, it
        /// returns immediately. A missing protocol or COM port capability throws
        /// InvalidDefinitionException, and a missing value throws SettingNotFoundException. Proxy
        /// unavailability during installation is reported and swallowed.
        /// </summary>
        private void ApplyPtzSettings()
        {
            var ptzHwnd = Definition.PtzSettings?.Hwid;
            if (ptzHwnd == null)
                return;

            //Unknown/unused ptz device = -1
            var ptzDeviceType = -1;
            var ptzProtocol = 0;
            var ptzComPort = 0;

            //Only non-owner device hwids are allowed to have both ptz settings and a capability of TypeReferenceIds.PtzProtocol.

            var validPtzDevice = false;
            // The positioner type is honoured only when the parent hardware's settings enable it
            // through its use-PTZ-device capability.
            var hardwareDefinition = Parent.Definition.HardwareDefinition;
            if (hardwareDefinition.PtzSettings != null)
            {
                var usePtzDeviceCapability = hardwareDefinition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzUsePtzDeviceId);
                if (usePtzDeviceCapability != null)
                {
                    // The parent's settings XML is parsed again on each call, so the current
                    // hardware value is used.
                    var hardwareSettings = new DriverSettings(Parent.SettingsAsXml);
                    var value = hardwareSettings.Get(hardwareDefinition.PtzSettings.Hwid.Text, usePtzDeviceCapability.Name);

                    try
                    {
                        // A value that cannot be converted lands in the empty catch and leaves
                        // validPtzDevice false.
                        validPtzDevice = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch
                    {
                    }
                }
            }

            if (validPtzDevice)
            {
                var ptzDeviceCapability = Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzDeviceId);
                if (ptzDeviceCapability != null)
                {
                    var value = Settings.Get(ptzHwnd.Text, ptzDeviceCapability.Name);
                    //we allow not specifying it, meaning "no Bosch Dome Positioner installed".
                    if (value != null)
                    {
                        // A non-numeric value throws out of this method. A missing value keeps the
                        // -1 default.
                        ptzDeviceType = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                    }
                }
            }
            try
            {
                var ptzComCapability = Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzComPort);
                if (ptzComCapability == null)
                {
                    throw new InvalidDefinitionException(string.Format(CultureInfo.InvariantCulture, "Required capability could not be found from the type reference id. ReferenceId: {0} ({1})", TypeReferenceIds.PtzComPort, ((object)TypeReferenceIds.PtzProtocol).GetType()));
                }
                var value = Settings.Get(ptzHwnd.Text, ptzComCapability.Name);
                if (value == null)
                {
                    throw new SettingNotFoundException(string.Format(CultureInfo.InvariantCulture, "Required setting could not be found from the setting name. Section: {0}; Name: {1}", ptzHwnd.Text, ptzComCapability.Name));
                }
                // COM port and protocol are both required. Conversion failures propagate unchanged
                // through the rethrowing catch below.
                ptzComPort = Convert.ToInt32(value, CultureInfo.InvariantCulture);

                var ptzProtocolCapability = Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzProtocol);
                if (ptzProtocolCapability == null)
                {
                    throw new InvalidDefinitionException(string.Format(CultureInfo.InvariantCulture, "Required capability could not be found from the type reference id. ReferenceId: {0} ({1})", TypeReferenceIds.PtzProtocol, ((object)TypeReferenceIds.PtzProtocol).GetType()));
                }
                value = Settings.Get(ptzHwnd.Text, ptzProtocolCapability.Name);
                if (value == null)
                {
                    throw new SettingNotFoundException(string.Format(CultureInfo.InvariantCulture, "Required setting could not be found from the setting name. Section: {0}; Name: {1}", ptzHwnd.Text, ptzProtocolCapability.Name));
                }
                ptzProtocol = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                interopParent.InternalSetPanTiltDriver(Index, ptzProtocol, ptzComPort, ptzDeviceType);
                // Recreated only after a successful install, so Move queries XY and XYZ support
                // against the new pan/tilt driver.
                PtzMoveXYSupported = new Lazy<bool>(() => interopParent.InternalQueryPTZMoveXY(Index));
                PtzMoveXYZSupported = new Lazy<bool>(() => interopParent.InternalQueryPTZMoveXYZ(Index));
            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
                //The driver proxy process disconnected unexpectedly. Channel closed error message.
            }
            catch (OutOfMemoryException)//Preserve outofmemory.
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Device-unit ranges matching the integer API's scaling: pan and tilt within ±180, zoom
        /// within 0 to 1000. Bounds are inclusive.
        /// </summary>
        private static bool ValidatePtzPos(int pan, int tilt, int zoom)
        {
            if (pan < -180 || pan > 180 || tilt < -180 || tilt > 180 || zoom < 0 || zoom > 1000)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Normalized ranges, inclusive: pan and tilt within [-1,1], zoom within [0,1].
        /// </summary>
        private static bool ValidatePTZPos(double pan, double tilt, double zoom)
        {
            if (pan < -1 || pan > 1 || tilt < -1 || tilt > 1 || zoom < 0 || zoom > 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses space-separated text whose first token, compared without case, names the action.
        /// Most tokens map to a MoveCommand and are sent with speed 0 at the end. Unknown tokens
        /// send nothing. Arguments must be separated by single spaces, because a doubled space
        /// yields an empty token that Convert.ToInt32 rejects. Conversion errors propagate. Only
        /// proxy unavailability is reported and swallowed.
        /// </summary>
        private void PerformCommand(string command)
        {
            try
            {
                var moveCommand = MoveCommand.Undefined;
                var speed = 0;

                var precmdarr = command.Split(' ');
                if (precmdarr.Length == 0)
                {
                    throw new ArgumentException("Command do not contain any elements.", "command");
                }
                if (string.Equals(precmdarr[0], "PanTiltStart", StringComparison.OrdinalIgnoreCase))
                {
                    if (precmdarr.Length < 3)
                    {
                        throw new ArgumentException("Pan-Tilt-Start command requires two additional arguments (x and y).", "command");
                    }
                    var x = Convert.ToInt32(precmdarr[1], CultureInfo.InvariantCulture);
                    var y = Convert.ToInt32(precmdarr[2], CultureInfo.InvariantCulture);
                    // Turns raw joystick x and y into a direction command and speed. For example,
                    // "PanTiltStart 600 -200" gives UPRIGHT at speed 30.
                    CalculateDirection(x, y, out moveCommand, out speed);
                }
                else if (string.Equals(precmdarr[0], "PanTiltStop", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_MOVE_STOP;

                    // Clears the pan/tilt command and the XY speeds so the next Move is sent even
                    // if it matches the last one.
                    _moveState.ResetPanTiltCommands();
                    _moveState.ResetPTZMoveXY();
                }
                else if (string.Equals(precmdarr[0], "PanTilt", StringComparison.OrdinalIgnoreCase))
                {
                    if (precmdarr.Length < 3)
                    {
                        throw new ArgumentException("Pan-Tilt command requires two additional arguments (x and y).", "command");
                    }
                }
                else if (string.Equals(precmdarr[0], "Zoom", StringComparison.OrdinalIgnoreCase))
                {
                    if (precmdarr.Length < 2)
                    {
                        throw new ArgumentException("Zoom command requires an additional arguments (value).", "command");
                    }
                    // Maps the argument onto ZoomCamera by (v - 1000) / -2 with integer division.
                    // For example, 0 gives 500, 1000 gives 0, 2000 gives -500, and 1 gives 499
                    // because the division truncates.
                    var zoomValue = (Convert.ToInt32(precmdarr[1], CultureInfo.InvariantCulture) - 1000) / -2;
                    interopParent.InteropDevice.ZoomCamera(Index, zoomValue);
                }
                else if (string.Equals(precmdarr[0], "ZoomStart", StringComparison.OrdinalIgnoreCase))
                {
                    if (precmdarr.Length < 2)
                    {
                        throw new ArgumentException("Zoom-Start command requires an additional arguments (value).", "command");
                    }
                    var zoomValue = Convert.ToInt32(precmdarr[1], CultureInfo.InvariantCulture);

                    // Positive values zoom wide and zero or negative values zoom tele. Speed is a
                    // tenth of the magnitude, so -350 becomes TELE at speed 35.
                    if (zoomValue > 0)
                    {
                        moveCommand = MoveCommand.PTZ_ZOOM_WIDE_START;
                    }
                    else
                    {
                        moveCommand = MoveCommand.PTZ_ZOOM_TELE_START;
                    }

                    speed = Math.Abs(zoomValue) / 10;
                }
                else if (string.Equals(precmdarr[0], "ZoomStop", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_ZOOM_STOP;

                    // Also clears focus memory, because ResetZoomCommands covers focus too.
                    _moveState.ResetZoomCommands();
                }
                else if (string.Equals(precmdarr[0], "brightnessup", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_BRIGHTNESS_UP;
                }
                else if (string.Equals(precmdarr[0], "brightnessdown", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_BRIGHTNESS_DOWN;
                }
                else if (string.Equals(precmdarr[0], "brightnessreset", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_BRIGHTNESS_RESET;
                }
                else if (string.Equals(precmdarr[0], "focusauto", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_FOCUS_AUTO;
                }
                else if (string.Equals(precmdarr[0], "focusnear", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_FOCUS_NEAR;
                }
                else if (string.Equals(precmdarr[0], "focusfar", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_FOCUS_FAR;
                }
                else if (string.Equals(precmdarr[0], "focusstop", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_FOCUS_STOP;
                }
                else if (string.Equals(precmdarr[0], "shutterup", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_SHUTTER_UP;
                }
                else if (string.Equals(precmdarr[0], "shutterdown", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_SHUTTER_DOWN;
                }
                else if (string.Equals(precmdarr[0], "shutterreset", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_SHUTTER_RESET;
                }
                else if (string.Equals(precmdarr[0], "irisup", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_IRIS_UP;
                }
                else if (string.Equals(precmdarr[0], "irisdown", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_IRIS_DOWN;
                }
                else if (string.Equals(precmdarr[0], "irisreset", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_IRIS_RESET;
                }
                else if (string.Equals(precmdarr[0], "gainup", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_GAIN_UP;
                }
                else if (string.Equals(precmdarr[0], "gaindown", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_GAIN_DOWN;
                }
                else if (string.Equals(precmdarr[0], "gainreset", StringComparison.OrdinalIgnoreCase))
                {
                    moveCommand = MoveCommand.PTZ_GAIN_RESET;
                }

                // MOVE CAMERA
                if (moveCommand != MoveCommand.Undefined)
                {
                    interopParent.InteropDevice.PTZCommand(Index, (int)moveCommand, speed);
                }


            }
            catch (DriverProxyServerUnavailableException exception)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, exception.ToDriverProxyEventArgs());
            }
        }

        /// <summary>
        /// Chooses a direction from raw integer joystick coordinates, where positive y means down.
        /// When x and y are both 0, the command stays Undefined and PerformCommand sends nothing.
        /// Speed is the larger magnitude divided by 20 with truncation, so x 600 and y -200 give
        /// 30.
        /// </summary>
        private static void CalculateDirection(int x, int y, out MoveCommand moveCommand, out int speed)
        {
            moveCommand = MoveCommand.Undefined;
            speed = 0;

            if (Math.Abs(x) < JoystickMoveState.MM_JOYSTICK_THRESHOLD && Math.Abs(y) < JoystickMoveState.MM_JOYSTICK_THRESHOLD)
            {
                return;
            }

            speed = Math.Max(Math.Abs(x), Math.Abs(y)) / 20;
            if (Math.Abs(x) > JoystickMoveState.MM_JOYSTICK_THRESHOLD)
            {
                // Reached only with y equal to 0, so the sign of x alone decides left or right.
                if (Math.Abs(y) < JoystickMoveState.MM_JOYSTICK_THRESHOLD)
                {
                    //Abs(x)>THRESHOLD, abs(y)<THRESHOLD,   only x;
                    //direction, left or right;
                    if (x < -JoystickMoveState.MM_JOYSTICK_THRESHOLD)
                        moveCommand = MoveCommand.PTZ_MOVE_LEFT_START;
                    else
                        moveCommand = MoveCommand.PTZ_MOVE_RIGHT_START;
                }
                else
                {
                    //Abs(x)>THRESHOLD, abs(y)>THRESHOLD,
                    //direction, left,right,up or down;
                    int dirR;
                    if (x < -JoystickMoveState.MM_JOYSTICK_THRESHOLD)
                    {
                        // dirR is x divided by y, times 1000. Negative values mean y is positive,
                        // which is down. Magnitudes up to 300 mean mostly vertical, between 300
                        // and 4000 diagonal, and larger mostly horizontal. For example, x -500 and
                        // y 200 give -2500, which is DOWNLEFT.
                        dirR = (x * 1000) / y;
                        if ((dirR < 0) && (dirR >= -300))
                            moveCommand = MoveCommand.PTZ_MOVE_DOWN_START;
                        else if ((dirR < -300) && (dirR > -4000))
                            moveCommand = MoveCommand.PTZ_MOVE_DOWNLEFT_START;
                        else if ((dirR > 0) && (dirR <= 300))
                            moveCommand = MoveCommand.PTZ_MOVE_UP_START;
                        else if ((dirR > 300) && (dirR < 4000))
                            moveCommand = MoveCommand.PTZ_MOVE_UPLEFT_START;
                        else
                            moveCommand = MoveCommand.PTZ_MOVE_LEFT_START;
                    }
                    else
                    {
                        // Same bands as above for positive x, with the diagonals mirrored. For
                        // example, x 600 and y -200 give -3000, which is UPRIGHT, and x 100 and y
                        // -1000 give -100, which is UP.
                        dirR = (x * 1000) / y;
                        if ((dirR < 0) && (dirR >= -300))
                            moveCommand = MoveCommand.PTZ_MOVE_UP_START;
                        else if ((dirR < -300) && (dirR > -4000))
                            moveCommand = MoveCommand.PTZ_MOVE_UPRIGHT_START;
                        else if ((dirR > 0) && (dirR <= 300))
                            moveCommand = MoveCommand.PTZ_MOVE_DOWN_START;
                        else if ((dirR > 300) && (dirR < 4000))
                            moveCommand = MoveCommand.PTZ_MOVE_DOWNRIGHT_START;
                        else
                            moveCommand = MoveCommand.PTZ_MOVE_RIGHT_START;
                    }
                }
            }
            else
            {
                //Abs(x)<THRESHOLD, abs(y)>THRESHOLD,   only y
                //direction, up or down
                if (y < -JoystickMoveState.MM_JOYSTICK_THRESHOLD)
                    moveCommand = MoveCommand.PTZ_MOVE_UP_START;
                else
                    moveCommand = MoveCommand.PTZ_MOVE_DOWN_START;
            }
        }
        #endregion

        #region Nested type: MoveCommand

        /// <summary>
        /// Commands not directly implemented. For example UPLEFT, UPRIGHT, DOWNLEFT, DOWNRIGHT, ZOOM_IN and ZOOM_OUT.
        /// </summary>
        private enum MoveCommand
        {
            /// <summary>
            /// Cast to int and passed straight to PTZCommand or MoveCamera, so the numeric values
            /// are what the device receives. Changing a value changes the command sent.
            /// </summary>
            Undefined = 0,
            PTZ_MOVE_UP = 1,
            PTZ_MOVE_DOWN = 2,
            PTZ_MOVE_LEFT = 3,
            PTZ_MOVE_RIGHT = 4,
            PTZ_ZOOM_WIDE = 5,
            PTZ_ZOOM_TELE = 6,
            /// <summary>
            /// MoveHome sends this value through MoveCamera. It equals MoveDirection.Home, since
            /// values 1 to 7 match in both enums.
            /// </summary>
            PTZ_HOME = 7,
            PTZ_MOVE_UPLEFT = 8, // Warning, not implemented by DLLs.
            PTZ_MOVE_UPRIGHT = 9, // Warning, not implemented by DLLs.
            PTZ_MOVE_DOWNLEFT = 10, // Warning, not implemented by DLLs.
            PTZ_MOVE_DOWNRIGHT = 11, // Warning, not implemented by DLLs.
            /// <summary>
            /// Continuous starts 101 to 108 are what GetPanTiltCommand and CalculateDirection
            /// produce, and 109 stops them.
            /// </summary>
            PTZ_MOVE_UP_START = 101,
            //  uMoveCmd passable parameter. Start moving camera upwards. The camera will not stop until the PTZ_MOVE_STOP command is received.
            PTZ_MOVE_DOWN_START = 102,
            //  uMoveCmd passable parameter. Start moving camera downwards. The camera will not stop until the PTZ_MOVE_STOP command is received.
            PTZ_MOVE_LEFT_START = 103,
            //  uMoveCmd passable parameter. Start moving camera left. The camera will not stop until the PTZ_MOVE_STOP command is received.
            PTZ_MOVE_RIGHT_START = 104,
            //  uMoveCmd passable parameter. Start moving camera right. The camera will not stop until the PTZ_MOVE_STOP command is received.
            PTZ_MOVE_UPLEFT_START = 105,
            //  uMoveCmd passable parameter. Start moving camera up and left. The camera will not stop until the PTZ_MOVE_STOP command is received.
            PTZ_MOVE_UPRIGHT_START = 106,
            //  uMoveCmd passable parameter. Start moving camera up and right. The camera will not stop until the PTZ_MOVE_STOP command is received.
            PTZ_MOVE_DOWNLEFT_START = 107,
            //  uMoveCmd passable parameter. Start moving camera down and left. The camera will not stop until the PTZ_MOVE_STOP command is received.
            PTZ_MOVE_DOWNRIGHT_START = 108,
            //  uMoveCmd passable parameter. Start moving camera down and right. The camera will not stop until the PTZ_MOVE_STOP command is received.
            PTZ_MOVE_STOP = 109, //  uMoveCmd passable parameter. Stop movement.
            PTZ_ZOOM_WIDE_START = 110,
            //  uMoveCmd passable parameter. Start zooming out. The camera will not stop until the PTZ_ZOOM_STOP command is received.
            PTZ_ZOOM_TELE_START = 111,
            //  uMoveCmd passable parameter. Start zooming in. The camera will not stop until the PTZ_ZOOM_STOP command is received.
            PTZ_ZOOM_STOP = 112, //  uMoveCmd passable parameter. Stop zooming.

            PTZ_FOCUS_AUTO = 113,
            PTZ_FOCUS_NEAR = 114,
            PTZ_FOCUS_FAR = 115,
            PTZ_FOCUS_STOP = 116,
            /// <summary>
            /// Members from here on are numbered implicitly after 116: SHUTTER_UP is 117, IRIS_UP
            /// is 120, GAIN_UP is 123, and BRIGHTNESS_RESET is 128. Inserting a member above them
            /// shifts every later value.
            /// </summary>
            PTZ_SHUTTER_UP,
            PTZ_SHUTTER_DOWN,
            PTZ_SHUTTER_RESET,
            PTZ_IRIS_UP,
            PTZ_IRIS_DOWN,
            PTZ_IRIS_RESET,
            PTZ_GAIN_UP,
            PTZ_GAIN_DOWN,
            PTZ_GAIN_RESET,
            PTZ_BRIGHTNESS_UP,
            PTZ_BRIGHTNESS_DOWN,
            PTZ_BRIGHTNESS_RESET,

            PTZ_SET_PRESET = 201,
            //  Save the current camera position to a selected position.
            PTZ_OSD_ON = 202, //  if dome have OSD, open osd manu, go pan fuction
            PTZ_OSD_OFF = 203, //  if dome have OSD, close osd manu
            PTZ_OSD_CHANGE = 204, //  if dome have OSD, change osd pan page level
            PTZ_OSD_ENTER = 205, //  if dome have OSD, enter osd set
            PTZ_OSD_UP = 206, //  if dome have OSD, go osd manu up selection
            PTZ_OSD_DOWN = 207, //  if dome have OSD, go osd manu down selection
            PTZ_OSD_LEFT = 208, //  if dome have OSD, go osd value sub
            PTZ_OSD_RIGHT = 209, //  if dome have OSD, go osd value add
            /// <summary>
            /// Base value for numbered recall. GotoPreset adds the preset number to it.
            /// </summary>
            PTZ_RECALL_PRESET = 300,
            //  Move the camera to the selected pre-stored position.
        }

        #endregion

        #region Nested type: MoveDirection

        /// <summary>
        /// Direct move commands.
        /// </summary>
        private enum MoveDirection
        {
            /// <summary>
            /// Sent through MoveCamera by MoveRelative for single steps and zoom steps, sharing its
            /// numbering with the first entries of MoveCommand.
            /// </summary>
            Undefined = 0,
            Up = 1,
            Down = 2,
            Left = 3,
            Right = 4,
            ZoomOut = 5,
            ZoomIn = 6,
            Home = 7,
            UpLeft = 8, // Warning, not implemented by DLLs.
            UpRight = 9, // Warning, not implemented by DLLs.
            DownLeft = 10, // Warning, not implemented by DLLs.
            DownRight = 11, // Warning, not implemented by DLLs.
        }

        #endregion
    }
}
