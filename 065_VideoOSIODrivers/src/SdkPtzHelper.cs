/*
 * Converts driver PTZ arguments into a VMS SDK control message. A pan/tilt/zoom move message is
 * produced only when it differs from the previous one; otherwise the helper falls back to a focus
 * lens command. The six remembered values persist across calls on one instance, so each instance
 * suppresses repeats of its own last move.
 */
using VideoOS.Common.Integration.Drivers;
using VideoOS.Platform.Messaging;
using System;
namespace VideoOS.IO.Drivers
{
    public class SdkPtzHelper
    {
        /// <summary>
        /// The last move sent. A new move message is produced only if at least one of these six
        /// values changed.
        /// </summary>
        double _lastPan = 0;
        double _lastTilt = 0;
        double _lastZoom = 0;
        double _lastPanSpeed = 0;
        double _lastTiltSpeed = 0;
        double _lastZoomSpeed = 0;

        public Message PreparePtzMoveCommand(PtzArgs ptzArguments)
        {
            if (ptzArguments is null)
                throw new ArgumentNullException(nameof(ptzArguments));

            //Prepare for PTZ movement either on coordinate level(Pan/Tilt/Zoom) or discrete movement (Focus)
            //Start with PTZ Pan/Tilt/Zoom if available as it is Pan/Tilt/Zoom/Focus command in VMS SDK.
            PTZMoveStartCommandData2 ptzMoveCommand = new PTZMoveStartCommandData2();
            // Each axis is copied only when both its position and its speed are present; otherwise
            // the command keeps its initial values for that axis.
            if (ptzArguments.PanAvailable && ptzArguments.PanSpeedAvailable)
            {
                ptzMoveCommand.Pan = ptzArguments.Pan;
                ptzMoveCommand.PanSpeed = ptzArguments.PanSpeed;
            }

            if (ptzArguments.TiltAvailable && ptzArguments.TiltSpeedAvailable)
            {
                ptzMoveCommand.Tilt = ptzArguments.Tilt;
                ptzMoveCommand.TiltSpeed = ptzArguments.TiltSpeed;
            }

            if (ptzArguments.ZoomAvailable && ptzArguments.ZoomSpeedAvailable)
            {
                ptzMoveCommand.Zoom = ptzArguments.Zoom;
                ptzMoveCommand.ZoomSpeed = ptzArguments.ZoomSpeed;
            }

            // Comparing against Double.Epsilon means any representable change counts. Example:
            // passing Pan 0.5 twice yields a move message the first time, while the second call
            // falls through to lens handling.
            if (Math.Abs(ptzMoveCommand.PanSpeed - _lastPanSpeed) > Double.Epsilon ||
                Math.Abs(ptzMoveCommand.TiltSpeed - _lastTiltSpeed) > Double.Epsilon ||
                Math.Abs(ptzMoveCommand.ZoomSpeed - _lastZoomSpeed) > Double.Epsilon ||
                Math.Abs(ptzMoveCommand.Pan - _lastPan) > Double.Epsilon ||
                Math.Abs(ptzMoveCommand.Tilt - _lastTilt) > Double.Epsilon ||
                Math.Abs(ptzMoveCommand.Zoom - _lastZoom) > Double.Epsilon)
            {
                _lastPan = ptzMoveCommand.Pan;
                _lastTilt = ptzMoveCommand.Tilt;
                _lastZoom = ptzMoveCommand.Zoom;
                _lastPanSpeed = ptzMoveCommand.PanSpeed;
                _lastTiltSpeed = ptzMoveCommand.TiltSpeed;
                _lastZoomSpeed = ptzMoveCommand.ZoomSpeed;
                return new Message("Control.PTZMoveStartCommand", ptzMoveCommand);
            }

            //Start Lens Commands.
            string controlCommand = null;
            // Lens commands are reached only when the move is unchanged, and auto focus takes
            // priority over manual focus movement.
            if (ptzArguments.GetAuto("focus"))
            {
                controlCommand = "FocusAuto";
            }
            else if (ptzArguments.Available("focus"))
            {
                // The sign of the focus movement selects the command: negative gives FocusUpStart,
                // zero gives FocusStop and positive gives FocusDownStart.
                switch (Math.Sign(ptzArguments.GetMovement("focus")))
                {
                    case -1:
                        controlCommand = "FocusUpStart";
                        break;
                    case 0:
                        controlCommand = "FocusStop";
                        break;
                    case 1:
                        controlCommand = "FocusDownStart";
                        break;
                }
            }

            if (!(controlCommand is null))
            {
                return new Message("Control.LensCommand", controlCommand);
            }

            // Null means there is nothing to send: the move is unchanged and no focus information
            // is available.
            return null;
        }
    }
}
