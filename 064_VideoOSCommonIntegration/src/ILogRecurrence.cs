namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Result from CheckLog.
    /// </summary>
    public enum LogCheckResult
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Nothing
        /// </summary>
        Nothing = 1,
        /// <summary>
        /// Log
        /// </summary>
        Log = 2,
        /// <summary>
        /// Log and Terminate
        /// </summary>
        LogAndTerminate = 3,
        /// <summary>
        /// Terminate
        /// </summary>
        Terminate = 4
    }

    /// <summary>
    /// Interface for a log recurrence algorithm where the results of the logging is handled in the plugin CheckLog.
    /// </summary>
    public interface ILogRecurrence 
    {
        /// <summary>
        /// Call to check for log suppression.
        /// Calling this method will change the counters of the algorithm when setState is true. 
        /// </summary>
        LogCheckResult CheckLog(LogEntry logEntry, bool setState);
        
        /// <summary>
        /// Clone an instance of a recurrence algorithm.
        /// </summary>
        ILogRecurrence Clone();
    }
}
