namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Entry point for writing to the operating log and the audit history. The overload taking a
    /// LogEntryId builds the entry from a known id, and its arguments must match the placeholders
    /// of that entry's description.
    /// </summary>
    public interface ILogManager
    {
        /// <summary>
        /// Add a log entry, to operating log.
        /// </summary>
        /// <param name="logEntry"></param>
        void AddLogEntry(LogEntry logEntry);

        /// <summary>
        /// Generate and log a log entry from known log entry Ids, with optional arguments
        /// </summary>
        /// <param name="logEntryId">The log entry ID.</param>
        /// <param name="arguments">A list of strings matching the specified log entry description's arguments.</param>
        void AddLogEntry(LogEntryId logEntryId, params string[] arguments);

        /// <summary>
        /// Add the log entry to history text file(s).
        /// </summary>
        /// <param name="logEntryAudit"></param>
        void AddAuditLogEntry(LogEntryAudit logEntryAudit);
    }
}
