namespace VideoOS.Common
{
    /// <summary>
    /// Default values used in the system for parameters
    /// </summary>
    public sealed class DefaultSettings
    {
        /// <summary>
        /// Default values used for PTZ(Pan Tilt Zoom) parameters.
        /// </summary>
        public struct PTZ
        {
            /// <summary>
            /// The minimum value that a PTZ operation must have to get the control 
            /// of a PTZ device.
            /// </summary>
            public const int PTZPriorityMinimumRequired = 50;
            /// <summary>
            /// The value of PTZ operations performed during patrolling
            /// </summary>
            public const int PTZPriorityPatrolling = 100;
            /// <summary>
            /// The value of a PTZ operation by the "Event System"
            /// </summary>
            public const int PTZPriorityEventSystem = 150;
            /// <summary>
            /// The value of a PTZ operation by an administrator
            /// </summary>
            public const int PTZPriorityAdministrator = 10000;
        }
    }
}
