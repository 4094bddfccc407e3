/*
 * Writes server messages to the Windows event log under one source, adds a header, and keeps
 * logging failures from reaching callers. The public Log overloads fill in defaults (Information
 * level, event ID 3000) and all lead to one private Log. That method wraps Warning and Error text
 * in a GeminiEventLogHeader, tags other levels with the app domain name, truncates long text and
 * writes it. The LogException overloads pick an event ID from the exception type and a level from
 * the exception or the Error default. They then join a header and the formatted exception text,
 * write the result, and also send it to the error trace. GeminiEventId holds the numeric IDs,
 * grouped in bands a thousand wide for each kind.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Threading;

    using VideoOS.Management.Server.Properties;

    // Defines the unique numeric identifiers of events.
    // NOTE: values should be in a controlled range.
    static class GeminiEventId
    {
        public static readonly int DefaultEventId = 0;

        // Consumes 1000-1999.
        public static readonly int ExceptionBaseEventId = 1000;
        /// <summary>
        /// Exception IDs are the base plus an offset, e.g. UnhandledExceptionOccurred is 1000 + 3 =
        /// 1003; new ones must stay below 2000 to keep to the band.
        /// </summary>
        public static readonly int DefaultExceptionEventId = ExceptionBaseEventId;
        public static readonly int ThreadAbortException = ExceptionBaseEventId + 1;
        public static readonly int UnexpectedDatabaseResultException = ExceptionBaseEventId + 2;
        public static readonly int UnhandledExceptionOccurred = ExceptionBaseEventId + 3;
        public static readonly int TooManyItemsException = ExceptionBaseEventId + 4;
        public static readonly int UnexpectedDatabaseResult = ExceptionBaseEventId + 5;
        public static readonly int DatabaseConnectionException = ExceptionBaseEventId + 6;

        // Consumes 2000-2999.
        public static readonly int WarningBaseEventId = 2000;
        public static readonly int InvalidTracingConfiguration = WarningBaseEventId + 1;

        // Consumes 3000-3999.
        public static readonly int InformationalBaseEventId = 3000;
        public static readonly int DefaultInformationalEventId = InformationalBaseEventId;
        public static readonly int ApplicationStarted = InformationalBaseEventId + 1;
        public static readonly int ApplicationStopped = InformationalBaseEventId + 2;
        /// <summary>
        /// This works out to 3000 + 200 = 3200, which sits in the informational band even though
        /// the name says exception.
        /// </summary>
        public static readonly int DataChangedEventException = InformationalBaseEventId + 200;
    }

    /// <summary>
    /// Class that performs event logging for the Gemini Server.
    /// This class should be the single point of access for event logging for the Gemini Server.
    /// Its purposes are: 1) to normalize on access to whatever event logging mechanism we decide to utilize, 2) to protect against exceptions during event logging that could cascade, 3) to always insert additional useful information in event log messages.
    /// </summary>
    sealed class GeminiEventLog
    {
        /// <summary>
        /// Upper limit in characters for a written entry; longer text is cut, not split into
        /// several entries.
        /// </summary>
        private const int MaximumMessageSize = 16384;

        private string _eventLogSource;
        private string _defaultAssemblyName;
        /// <summary>
        /// Level that LogException uses when the exception is not a GeminiServiceException carrying
        /// its own LogLevel.
        /// </summary>
        private EventLogEntryType _defaultLogLevel = EventLogEntryType.Error;

        internal string EventLogSource
        {
            get
            {
                return _eventLogSource;
            }
        }

        /// <summary>
        /// Returns the name set by the constructor or setter; when that is null or empty, it falls
        /// back to the display name of whichever assembly invoked this getter.
        /// </summary>
        internal string AssemblyName
        {
            get
            {
                if (!String.IsNullOrEmpty(_defaultAssemblyName))
                {
                    return _defaultAssemblyName;
                }
                else
                {
                    // NOTE: this is another way of driving the entity that is reporting the event.
                    return GeminiEventLogHeader.AssemblyDisplayName(Assembly.GetCallingAssembly());
                }
            }
            set
            {
                _defaultAssemblyName = value;
            }
        }

        public GeminiEventLog(string eventSource)
            : this(eventSource, null)
        {
        }

        /// <summary>
        /// A null or empty source is rejected here, so every later write has a source name; without
        /// reportingAssembly, AssemblyName is resolved again on each use.
        /// </summary>
        public GeminiEventLog(string eventLogSource, Assembly reportingAssembly)
        {
            if (String.IsNullOrEmpty(eventLogSource))
            {
                throw new ArgumentNullException(Resources.EventSourceMissingException);
            }
            _eventLogSource = eventLogSource;
            if (reportingAssembly != null)
            {
                _defaultAssemblyName = GeminiEventLogHeader.AssemblyDisplayName(reportingAssembly);
            }
        }

        /// <summary>
        /// Plain messages default to the Information level and event ID 3000, so they get the short
        /// informational format, not the full header.
        /// </summary>
        public void Log(string message)
        {
            Log(message, EventLogEntryType.Information);
        }

        public void Log(string message, int eventId)
        {
            Log(message, eventId, EventLogEntryType.Information);
        }

        public void Log(string message, EventLogEntryType level)
        {
            Log(message, GeminiEventId.DefaultInformationalEventId, level);
        }

        public void Log(string message, int eventId, EventLogEntryType level)
        {
            Log(message, eventId, level, false);
        }

        /// <summary>
        /// Builds the header itself with a brief chosen by the caller and passes isFormatted true,
        /// so the private Log adds no second header, whatever the level.
        /// </summary>
        public void Log(string messageBrief, string message, int eventId, EventLogEntryType level)
        {
            var header = new GeminiEventLogHeader(message, AssemblyName) { MessageBrief = messageBrief };
            Log(header.ToString(), eventId, level, true);
        }

        // <param name="isFormatted">Determines if the message is already formatted with a GeminiEventLogHeader, or needs it added.</param>
        private void Log(string message, int eventId, EventLogEntryType level, bool isFormatted)
        {
            // Any exception thrown while formatting or writing is caught below, so logging never
            // throws into the caller.
            try
            {
                if (!isFormatted)
                {
                    // Only Warning and Error get the full header with the assembly name; every
                    // other level, including the audit values, gets the shorter informational
                    // format with the app domain's friendly name.
                    if (level == EventLogEntryType.Warning || level == EventLogEntryType.Error)
                    {
                        message = new GeminiEventLogHeader(message, AssemblyName).ToString();
                    }
                    else
                    {
                        message = string.Format(CultureInfo.InvariantCulture, Resources.InformationalEventFormatNoHost, message, Thread.GetDomain().FriendlyName);
                    }
                }

                // Example: a 20,000-character message is written as its first 16,384 characters,
                // and the rest is dropped.
                if (message.Length > MaximumMessageSize)
                {
                    EventLog.WriteEntry(_eventLogSource, message.Substring(0, MaximumMessageSize), level, eventId);
                }
                else
                {
                    EventLog.WriteEntry(_eventLogSource, message, level, eventId);
                }
            }
            catch
            {
                // swallow the exception... we don't want exceptions propagating from the logger for cascade failures
            }
        }

        public void LogException(IGeminiRequestContext requestContext, string message, Exception ex)
        {
            // The event ID comes from GetEventId; the next overload then resolves the level.
            LogException(requestContext, message, ex, GetEventId(ex));
        }

        public void LogException(IGeminiRequestContext requestContext, string message, Exception ex, EventLogEntryType level)
        {
            LogException(requestContext, message, ex, GetEventId(ex), level);
        }

        public void LogException(IGeminiRequestContext requestContext, string message, Exception ex, int eventId)
        {
            // A GeminiServiceException supplies its own LogLevel; any other exception is logged at
            // _defaultLogLevel, which is Error.
            EventLogEntryType level = _defaultLogLevel;
            GeminiServiceException geminiEx = ex as GeminiServiceException;
            if (geminiEx != null)
            {
                level = geminiEx.LogLevel;
            }

            LogException(requestContext, message, ex, eventId, level);
        }

        public void LogException(IGeminiRequestContext requestContext, string message, Exception ex, int eventId, EventLogEntryType level)
        {
            // If requestContext is not explicitly provided, try to find it on exception
            if (requestContext == null
                && ex is GeminiServiceException)
            {
                requestContext = ((GeminiServiceException)ex).RequestContext;
            }

            var logHeader = new GeminiEventLogHeader(message, AssemblyName);
            LogException(logHeader, ex, eventId, level);
        }

        private void LogException(GeminiEventLogHeader logHeader, Exception ex, int eventId, EventLogEntryType level)
        {
            var ev = new StringBuilder(logHeader.ToString());
            // Stack trace, exception data and inner exceptions are included only for Warning and
            // Error, since SkipExceptionDetails is false for just those two levels.
            ev.AppendLine(GeminiExceptionFormatter.FormatException(ex, !SkipExceptionDetails(level)));

            // The test is on the exact type, so a ThreadAbortException is kept out of the event
            // log but, like every other exception, still reaches the trace below when error
            // tracing is on.
            if (ex.GetType() != typeof(ThreadAbortException))
            {
                // Passing isFormatted true stops the private Log from wrapping text that already
                // has a header.
                Log(ev.ToString(), eventId, level, true);
            }

            if (GeminiTrace.IsTracing(TraceType.General, TraceLevel.Error))
            {
                GeminiTrace.Error(ev.ToString());
            }
        }

        /// <summary>
        /// True for Information and the audit levels, false only for Warning and Error.
        /// </summary>
        public static bool SkipExceptionDetails(EventLogEntryType level)
        {
            return (level != EventLogEntryType.Warning && level != EventLogEntryType.Error);
        }

        /// <summary>
        /// Order matters: a GeminiServiceException's own EventId wins first, e.g. an
        /// UnexpectedDatabaseResultException built from a procedure name gives 1005. After that, a
        /// ThreadAbortException gives 1001, a database exception 1002, and anything else 1000.
        /// </summary>
        internal static int GetEventId(Exception ex)
        {
            // use the exception's event ID if it was explicitly set
            GeminiServiceException geminiEx = ex as GeminiServiceException;
            if (geminiEx != null)
            {
                return geminiEx.EventId;
            }

            if (ex is ThreadAbortException)
            {
                return GeminiEventId.ThreadAbortException;
            }

            // determine the event ID based on exception types (we don't expect nested exceptions here -- just the exact type)
            if (ex is VideoOS.Utilities.Database.DatabaseException)
            {
                return GeminiEventId.UnexpectedDatabaseResultException;
            }

            return GeminiEventId.DefaultExceptionEventId;
        }
    }
}
