using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Adapter / wrapper for GeminiTrace class to simplify testing by abstracting dependency at hand.
    /// </summary>
    internal class ScheduleLogger : IScheduleLogger
    {
        /// <summary>
        /// Thin forwarding wrapper so schedule code can log without depending on GeminiTrace
        /// directly.
        /// </summary>
        public void LogInfo(string logMessage)
        {
            GeminiTrace.Info(logMessage);
        }

        public void LogException(string logMessage, Exception ex)
        {
            GeminiTrace.Error(logMessage, ex);
        }
    }
}
