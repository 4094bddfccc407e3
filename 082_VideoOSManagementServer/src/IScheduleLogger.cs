using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Logger used by scheduled tasks.
    /// </summary>
    internal interface IScheduleLogger
    {
        /// <summary>
        /// Logs an informational message.
        /// </summary>
        /// <param name="logMessage">The message to log.</param>
        void LogInfo(string logMessage);

        /// <summary>
        /// Logs a message together with an exception.
        /// </summary>
        /// <param name="logMessage">The message to log.</param>
        /// <param name="ex">The exception to log.</param>
        void LogException(string logMessage, Exception ex);
    }
}
