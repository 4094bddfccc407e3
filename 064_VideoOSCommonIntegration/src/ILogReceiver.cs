namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Interface for a logging receiver class, where log entries can be added to the log.
    /// </summary>
    public interface ILogReceiver
    {
        /// <summary>
        /// Call to initialize and start the log receiver.
        /// </summary>
        void Initialize();
        
        /// <summary>
        /// Call to close down the log receiver.
        /// </summary>
        void Close();
        
        /// <summary>
        /// Add a log entry to the log queue.
        /// </summary>
        /// <param name="logEntry"></param>
        void AddLogEntry(LogEntry logEntry);

        /// <summary>
        /// Add a log entry to the log queue possibly bypassing the queing mechanism.
        /// </summary>
        /// <param name="logEntry"></param>
        void AddLogEntry(LogEntry logEntry, bool skipQueue);

        /// <summary>
        /// Add multiple log entries to the log queue.
        /// </summary>
        /// <param name="logEntry"></param>
        void AddLogEntries(LogEntry[] logEntry);

        /// <summary>
        /// Add multiple log entries to the log queue possibly bypassing the queing mechanism.
        /// </summary>
        /// <param name="logEntry"></param>
        void AddLogEntries(LogEntry[] logEntry, bool skipQueue);
    }
}
