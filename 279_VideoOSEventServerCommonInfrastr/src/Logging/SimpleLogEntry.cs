using System;

namespace VideoOS.EventServer.Common.Infrastructure.Logging
{
    /// <summary>
    /// SimpleLogEntry class use to define log item like Log Level, Text, time stamp, class and method origin, exception
    /// </summary>
    public class SimpleLogEntry
    {
        /// <summary>
        /// LogLevel List Enum
        /// </summary>
        public enum LogContent
        { 
            /// <summary>
            /// enum item Trace
            /// </summary>
            Trace = 0,

            /// <summary>
            /// enum item Debug
            /// </summary>
            Debug = 1,

            /// <summary>
            /// enum item Info
            /// </summary>
            Info = 2,

            /// <summary>
            /// enum item Warning
            /// </summary>
            Warning = 3,

            /// <summary>
            /// enum Error
            /// </summary>
            Error = 4
        }

        /// <summary>
        /// Constructor - normal case creates one of the types of LogEntry
        /// </summary>
        /// <param name="logType">Type (one of the above)</param>
        /// <param name="text">Text body to put in the LogEntry</param>
        /// <param name="timestamp">Timestamp for the LogEntry</param>
        /// <param name="originClass">string representing the origin of the call, typically class name</param>
        /// <param name="originMethod">string representing the origin of the call, typically method name</param>
        public SimpleLogEntry(LogContent logType, string text, DateTime timestamp, string originClass, string originMethod)
        {
            // All fields are set here; the properties have private setters, so an entry is
            // immutable after it is built.
            LogType = logType;
            Text = text;
            Timestamp = timestamp;
            OriginClass = originClass;
            OriginMethod = originMethod;
            // Only the six-argument constructor sets an exception, and it does so after chaining
            // through this one.
            Exception = null; // Not normal path - not used if origin method is used in constructor
        }

        /// <summary>
        /// Constructor - used in case of exception type LogException
        /// </summary>
        /// <param name="logType">Type (Error)</param>
        /// <param name="text">Text body to put in the LogEntry</param>
        /// <param name="timestamp">Timestamp for the LogEntry</param>
        /// <param name="originClass">string representing the origin of the call, typically class name</param>
        /// <param name="originMethod">string representing the origin of the call, typically method name</param>
        /// <param name="exception">exception if any</param>
        public SimpleLogEntry(LogContent logType, string text, DateTime timestamp, string originClass, string originMethod, Exception exception) : this(logType, text, timestamp, originClass, originMethod) => Exception = exception;

        /// <summary>
        /// LogType Accessor
        /// </summary>
        public LogContent LogType
        {
            get;
            private set;
        }

        /// <summary>
        /// Log Text Accessor
        /// </summary>
        public string Text
        {
            get;
            private set;
        }

        /// <summary>
        /// Timestamp Accessor
        /// </summary>
        public DateTime Timestamp
        {
            get;
            private set;
        }

        /// <summary>
        /// OriginClass Accessor
        /// </summary>
        public string OriginClass
        {
            get;
            private set;
        }

        /// <summary>
        /// OriginMethod Accessor
        /// </summary>
        public string OriginMethod
        {
            get;
            private set;
        }

        /// <summary>
        /// Exception Accessor
        /// </summary>
        public Exception Exception
        {
            get;
            private set;
        }
    }
}
