using System;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.IO.Drivers.Utility
{
    /// <summary>
    /// Contains different PTZ relevent methods.
    /// </summary>
    public sealed class Ptz
    {
        /// <summary>
        /// Private constructor so the class is only used through its static members.
        /// </summary>
        private Ptz()
        {
        }

        /// <summary>
        /// Helper definitions for indicating pan direction
        /// </summary>
        public enum Direction
        {
            /// <summary>
            /// Up
            /// </summary>
            Up,

            /// <summary>
            /// Down
            /// </summary>
            Down,

            /// <summary>
            /// Left
            /// </summary>
            Left,

            /// <summary>
            /// Right
            /// </summary>
            Right,

            /// <summary>
            /// Up left
            /// </summary>
            UpLeft,

            /// <summary>
            /// Up right.
            /// </summary>
            UpRight,

            /// <summary>
            /// Down left
            /// </summary>
            DownLeft,

            /// <summary>
            /// Down right
            /// </summary>
            DownRight,

            /// <summary>
            /// Stop
            /// </summary>
            Stop,

            /// <summary>
            /// Home
            /// </summary>
            Home,

            /// <summary>
            /// No direction
            /// </summary>
            None,
        }

        /// <summary>
        /// Returns the direction to go using the pan and tilt settings in the <paramref name="ptzArguments"/>.
        /// </summary>
        /// <param name="ptzArguments">PTZ arguments.</param>
        /// <returns>Direction to move the camera.</returns>
        public static Direction GetDirection(PtzArgs ptzArguments)
        {
            // Repeat count is thrown away by this overload.
            int dummy; // Dummy variable only required since C# does not support out  when default parameter values are defined
            Direction direction;
            GetDirection(ptzArguments, out direction, out dummy);
            return direction;
        }

        /// <summary>
        /// Returns the direction to go using the pan and tilt settings in the <paramref name="ptzArguments"/>.
        /// </summary>
        /// <param name="ptzArguments">PTZ arguments.</param>
        /// <param name="direction">Direction to move the camera.</param>
        /// <param name="moveRepeatCount">Amount of times to repeat a move.</param>
        public static void GetDirection(PtzArgs ptzArguments, out Direction direction, out int moveRepeatCount)
        {
            if (ptzArguments == null)
            {
                throw new ArgumentNullException("ptzArguments");
            }

            moveRepeatCount = 0;
            // Stays None when neither axis is available, or when both are but either value is
            // zero.
            direction = Direction.None; // default (none)

            if (ptzArguments.PanAvailable && !ptzArguments.TiltAvailable)
            {
                // Zero pan counts as Right.
                direction = ptzArguments.Pan < 0 ? Direction.Left : Direction.Right;
                // Convert.ToInt32 rounds half to even, so a pan of 2.5 repeats 2 times and 3.5
                // repeats 4 times.
                moveRepeatCount = Convert.ToInt32(Math.Abs(ptzArguments.Pan));
            }
            else if (ptzArguments.TiltAvailable && !ptzArguments.PanAvailable)
            {
                // Positive tilt means Up and zero counts as Up.
                direction = ptzArguments.Tilt < 0 ? Direction.Down : Direction.Up;
                moveRepeatCount = Convert.ToInt32(Math.Abs(ptzArguments.Tilt));
            }
            else if (ptzArguments.PanAvailable && ptzArguments.TiltAvailable)
            {
                if (ptzArguments.Pan < 0 && ptzArguments.Tilt < 0)
                {
                    direction = Direction.DownLeft;
                }

                if (ptzArguments.Pan > 0 && ptzArguments.Tilt < 0)
                {
                    direction = Direction.DownRight;
                }

                if (ptzArguments.Pan < 0 && ptzArguments.Tilt > 0)
                {
                    direction = Direction.UpLeft;
                }

                if (ptzArguments.Pan > 0 && ptzArguments.Tilt > 0)
                {
                    direction = Direction.UpRight;
                }

                // Diagonal moves repeat by the smaller axis. Pan -3 with tilt 1 gives UpLeft
                // repeated once.
                moveRepeatCount = Math.Min(Convert.ToInt32(Math.Abs(ptzArguments.Tilt)), Convert.ToInt32(Math.Abs(ptzArguments.Pan)));
            }
        }
    }
}
