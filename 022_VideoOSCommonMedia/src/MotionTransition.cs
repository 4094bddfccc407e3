using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Describes a motion transition - specifies timestamp and motion on/off.
    /// </summary>
    public class MotionTransition
    {
        /// <summary>
        /// Describes state transitions for motion detected.
        /// </summary>
        public enum TransitionType
        {
            /// <summary>
            /// Motion detection should begin.
            /// </summary>
            MotionOn,
            /// <summary>
            /// Motion detection should end.
            /// </summary>
            MotionOff
        }

        /// <summary>
        /// Gets the time of motion transition.
        /// </summary>
        /// <value>The time.</value>
        public DateTime Time { get; private set; }

        /// <summary>
        /// Gets the type of motion transition.
        /// </summary>
        /// <value>The type of transition/</value>
        public TransitionType Transition { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionTransition"/> class.
        /// </summary>
        /// <param name="transition">The transition type.</param>
        /// <param name="time">The timestamp.</param>
        public MotionTransition(TransitionType transition, DateTime time)
        {
            // Immutable after construction, so instances can be shared between listeners.
            Transition = transition;
            Time = time;
        }
    }
}
