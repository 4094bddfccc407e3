/*
 * Sends log entries, one at a time or as a batch, to the recorder's communication manager. While
 * no communication manager exists, entries are dropped without error. Initialize and Close do
 * nothing.
 */
using VideoOS.Common.Integration;
using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Log receiver forwarding log entries to the communication manager.
    /// </summary>
    internal sealed class RecorderLogReceiver : ILogReceiver
    {
        /// <summary>
        /// Creates a new instance of the RecorderLogReceiver class.
        /// </summary>
        public RecorderLogReceiver()
            : base()
        {
        }

        #region ILogReceiver Members
        
        public void Initialize()
        {           
        }
        
        public void Close()
        {
        }

        public void AddLogEntry(LogEntry logEntry)
        {
            // Delegates to the two-argument overload with skipQueue set to false.
            AddLogEntry(logEntry, false);
        }

        public void AddLogEntry(LogEntry logEntry, bool skipQueue)
        {
            // Null is checked before the manager, so a null entry throws even when no
            // communication manager exists.
            if (logEntry == null)
                throw new ArgumentNullException("logEntry");
            if (Recorder.Instance.CommunicationManager != null)
                Recorder.Instance.CommunicationManager.Log(logEntry);
        }

        public void AddLogEntries(LogEntry[] logEntries)
        {
            AddLogEntries(logEntries, false);
        }

        public void AddLogEntries(LogEntry[] logEntries, bool skipUpdate)
        {
            if (logEntries == null)
                throw new ArgumentNullException("logEntries");
            // Passes the whole array to the manager in one call rather than entry by entry.
            if (Recorder.Instance.CommunicationManager != null)
                Recorder.Instance.CommunicationManager.Log(logEntries);
        }

        #endregion
    }
}
