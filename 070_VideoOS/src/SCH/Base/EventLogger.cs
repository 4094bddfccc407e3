using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VideoOS.SCH.Base
{
    /// <summary>
    /// Logs messages to a Windows Event Log.
    /// </summary>
    public class EventLogger : Logger
    {
        /// <summary>
        /// The name of the event source.
        /// </summary>
        public string Source { get; private set; }

        /// <summary>
        /// Creates a new logger for the specified event source.
        /// </summary>
        /// <param name="sourceName">The name of the event source to log events for.</param>
        /// <exception cref="ServiceChannelException">Thrown if sourceName is null or empty.</exception>
        public EventLogger(string sourceName)
        {
            // Checked here so a bad source fails at construction instead of on the first write.
            if (string.IsNullOrEmpty(sourceName))
                throw new ServiceChannelException("Source must not be null or empty in the Service Channel EventLogger constructor.");

            Source = sourceName;
        }

        /// <summary>
        /// Registers an event message with the event log.
        /// </summary>
        /// <param name="logEvent">The log event data to write to the event log.</param>
        protected override void WriteLogEntry(Logger.LogEvent logEvent)
        {
            // Each field goes on its own line, so the entry reads as a labelled list.
            string message = "Message: " + logEvent.Message;
            message += Environment.NewLine + "Error number: " + logEvent.ErrorNumber;
            if (logEvent.ExceptionClass != null)
                message += Environment.NewLine + "Exception class: " + logEvent.ExceptionClass;
            message += Environment.NewLine + "Assembly name: " + logEvent.AssemblyName;
            if (logEvent.AdditionalInfo != null)
                message += Environment.NewLine + "Additional info: " + logEvent.AdditionalInfo;
            // The stack trace is only written for error entries, even when one is present for
            // other types.
            if (logEvent.StackTrace != null && logEvent.Type == LogType.Error)
                message += Environment.NewLine + "Stack trace: " + Environment.NewLine + string.Join(Environment.NewLine, logEvent.StackTrace.ToArray());

            // The cast relies on LogType values matching EventLogEntryType values. The error
            // number becomes the event ID, and writing can throw if the source cannot be found or
            // created.
            EventLog.WriteEntry(Source, message, (EventLogEntryType)logEvent.Type, logEvent.ErrorNumber);
        }
    }
}
