using System;

namespace VideoOS.EventServer.Utils.Loggers {
    /// <summary>
    /// SimpleLogEntry describes the format for standard/primitive log entries
    /// </summary>
    public class SimpleLogEntry {
        /// <summary>
        /// Declaration order defines severity; DRARIVELLogEntry filters with a less-than comparison, so
        /// reordering or inserting members changes which entries are written.
        /// </summary>
        public enum LogContent {
            Trace,
            Debug,
            Info,
            Warning,
            Error,
        }

        /// <summary>
        /// Specifies log level ("Trace", "Debug", "Info", "Warning", "Error")
        /// </summary>
        public LogContent LogType { get; private set; }

        /// <summary>
        /// Content of this entry
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Timestampt, preferrably in UTC.
        /// </summary>
        public DateTime Timestamp { get; private set; }

        /// <summary>
        /// Originating class.
        /// </summary>
        public string OriginClass { get; private set; }

        /// <summary>
        /// Originating method.
        /// </summary>
        public string OriginMethod { get; private set; }

        /// <summary>
        /// Original exception object if the logentry was associated with an exception
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Create a SimpleLogEntry
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="text"></param>
        /// <param name="timestamp"></param>
        /// <param name="originClass"></param>
        /// <param name="originMethod"></param>
        public SimpleLogEntry(LogContent logType, string text, DateTime timestamp, string originClass, string originMethod) {
            // All fields are set once here and have private setters, so an entry does not change
            // after construction.
            LogType = logType;
            Text = text;
            Timestamp = timestamp;
            OriginClass = originClass;
            OriginMethod = originMethod;

            // Cleared explicitly so the exception-free constructor always yields a null Exception;
            // the other constructor overwrites it afterwards.
            Exception = null;
        }

        /// <summary>
        /// Create a SimpleLogEntry with an exception
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="text"></param>
        /// <param name="timestamp"></param>
        /// <param name="originClass"></param>
        /// <param name="originMethod"></param>
        /// <param name="exception"></param>
        public SimpleLogEntry(LogContent logType, string text, DateTime timestamp, string originClass, string originMethod, Exception exception)
            : this(logType, text, timestamp, originClass, originMethod)
        {
            // Runs after the chained constructor has set Exception to null, so this assignment
            // wins.
            Exception = exception;
        }
    }
}
