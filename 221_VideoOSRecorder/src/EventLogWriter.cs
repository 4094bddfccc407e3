/*
 * Routes the IEventLogWriter calls to the static event log methods of RecorderLogManager, so
 * callers that hold only the interface can write to the Windows event log.
 */
using System.Diagnostics;

using VideoOS.Common.Integration;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Implementation of IEventLogWriter.
    /// </summary>
    internal sealed class EventLogWriter : IEventLogWriter
    {
        public void AddEventLogEntry(string message, EventLogEntryType logType, params string[] arguments)
        {
            RecorderLogManager.AddEventLogEntry(message, logType, arguments);
        }

        /// <summary>
        /// Passes the entry id on, so the message text is built from the id and its arguments.
        /// </summary>
        public void AddEventLogEntry(LogEntryId logEntryId, EventLogEntryType logType, params string[] arguments)
        {
            RecorderLogManager.AddEventLogEntry(logEntryId, logType, arguments);
        }
    }
}
