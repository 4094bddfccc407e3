using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for starting request driver
    /// </summary>
    internal interface IPingManager
    {
        /// <summary>
        /// Releases the ping manager.
        /// </summary>
        void Dispose();
        /// <summary>
        /// Starts pinging with the given timeout.
        /// </summary>
        void PingStart(TimeSpan timeout);
        /// <summary>
        /// Stops pinging.
        /// </summary>
        void PingStop();
    }
}
