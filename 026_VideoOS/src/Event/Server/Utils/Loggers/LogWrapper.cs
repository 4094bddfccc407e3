/*
 * Adapts the ILog interface onto the static Log.Info call: every level from debug to error is
 * forwarded to Log.Info, with the TraceEventType name (Verbose, Information, Warning or Error)
 * passed as its first argument. All four Is*Enabled properties return true, so callers never skip
 * a message, and Flush does nothing.
 */
using System.Diagnostics;
using System.Globalization;

using VideoOS.Diagnostics.Logging;

#pragma warning disable 1591

namespace VideoOS.Event.Server.Utils.Loggers
{
    public class LogWrapper : ILog
    {
        public bool IsDebugEnabled { get { return true; } }
        public bool IsInfoEnabled { get { return true; } }
        public bool IsWarningEnabled { get { return true; } }
        public bool IsErrorEnabled { get { return true; } }

        public void Flush() { }

        public void LogDebug(string entry)
        {
            WriteLog(TraceEventType.Verbose, entry);
        }
        public void LogDebug(string entryFormat, params object[] args)
        {
            WriteLog(TraceEventType.Verbose, entryFormat, args);
        }

        public void LogError(string entry)
        {
            WriteLog(TraceEventType.Error, entry);
        }
        public void LogError(string entryFormat, params object[] args)
        {
            WriteLog(TraceEventType.Error, entryFormat, args);
        }

        public void LogInfo(string entry)
        {
            WriteLog(TraceEventType.Information, entry);
        }
        public void LogInfo(string entryFormat, params object[] args)
        {
            WriteLog(TraceEventType.Information, entryFormat, args);
        }

        public void LogWarning(string entry)
        {
            WriteLog(TraceEventType.Warning, entry);
        }
        public void LogWarning(string entryFormat, params object[] args)
        {
            WriteLog(TraceEventType.Warning, entryFormat, args);
        }

        /// <summary>
        /// Formats with the invariant culture before delegating, so numbers and dates render the
        /// same on any machine locale; a format string that does not fit args makes string.Format
        /// throw.
        /// </summary>
        private static void WriteLog(TraceEventType eventType, string entryFormat, params object[] args)
        {
            WriteLog(eventType, string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        private static void WriteLog(TraceEventType eventType, string entry)
        {
            Log.Info(eventType.ToString(), entry);
        }
    }
}
#pragma warning restore 1591
