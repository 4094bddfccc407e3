using System.Diagnostics;
using VideoOS.Common.Integration;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The interface for writing to the event log
    /// </summary>
    public interface IEventLogWriter
    {
        /// <summary>
        /// Adds an entry with the specified log type to the Recorder Event Log
        /// </summary>
        /// <param name="message">The localized message wanted
        /// to be written to the Recorder Event Log.</param>
        /// <param name="logType">The <see cref="T:System.Diagnostics.EventLogEntryType"/> of the entry being written.</param>
        /// <param name="arguments">Arguments to be used as {n} in the message.</param>
        void AddEventLogEntry(string message, EventLogEntryType logType, params string[] arguments);

        /// <summary>
        /// Adds an entry with the specified log type to the Recorder Event Log
        /// </summary>
        /// <param name="logEntryId">The id of the event log entry to add</param>
        /// <param name="logType">The <see cref="T:System.Diagnostics.EventLogEntryType"/> of the entry being written.</param>
        /// <param name="arguments">Arguments to be used as {n} in the message.</param>
        void AddEventLogEntry(LogEntryId logEntryId, EventLogEntryType logType, params string[] arguments);
    }
}
