namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Interface for an audit logger class, where log recurrence history can be read and written.
    /// </summary>
    public interface ILogAuditLogger
    {
        /// <summary>
        /// Add the log entry to history text file(s).
        /// </summary>
        /// <param name="logEntryAudit"></param>
        void AddAuditLogEntry(LogEntryAudit logEntryAudit);
    }
}
