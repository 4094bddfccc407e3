using System;

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// The current status of the service as obtained through the service control manager.
    /// </summary>
    [Serializable]
    public enum ServiceStatus
    {
        /// <summary>
        /// Current state could not be determined
        /// </summary>
        Indeterminate = 0,

        /// <summary>
        /// Service is pending continue processes (after pause)
        /// </summary>
        ContinuePending = 1,

        /// <summary>
        /// Service has been paused
        /// </summary>
        Paused  = 2,

        /// <summary>
        /// Service pause is pending
        /// </summary>
        PausePending = 3,

        /// <summary>
        /// Service is now running
        /// </summary>
        Running = 4,

        /// <summary>
        /// Service start (dispatch thread) is pending
        /// </summary>
        StartPending = 5,

        /// <summary>
        /// Service is stopped and not accepting connections
        /// </summary>
        Stopped = 6,
 
        /// <summary>
        /// Service stop is pending.
        /// </summary>
        StopPending = 7,

        /// <summary>
        /// Obsolete, so any reference draws a compiler warning. 255 lies well outside the 0 to 7
        /// range of the service control states above.
        /// </summary>
        [Obsolete("Do not use this value")]
        Unknown = 255
    }
}
