/*
 * Adapts an injected ILogger to the same wrapper contract. Enable and every Is...Enabled check are
 * true only when a logger was given. With a null logger, each write falls through the
 * null-conditional call and does nothing. All four levels and Write go through WriteDebugLog, so
 * each entry reaches the logger at debug level.
 */
using System.Diagnostics;
using System.Globalization;
using VideoOS.GatewayService.Utilities;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.GatewayService.Utilities.Loggers
{
    public class LogComponentWrapper : ILogManagerWrapper
    {
        private bool _unusedEnable;
        private ILogger _logger;

        /// <summary>
        /// Reports only whether a logger exists, so assigning false still leaves it true when one
        /// was injected.
        /// </summary>
        public bool Enable { get => _logger != null; set => _unusedEnable = value; }

        /// <summary>
        /// No file is exposed, so callers reading the path get an empty string.
        /// </summary>
        public string FilePath => "";

        public LogComponentWrapper(ILogger logger)
        {
            _logger = logger;
        }

        public void WriteDebugLog(string log)
        {
            // The null-conditional call turns every entry into a no-op when the constructor
            // received null.
            _logger?.LogDebug(log);
        }

        public bool IsDebugEnabled => Enable;

        public bool IsInfoEnabled => Enable;

        public bool IsWarningEnabled => Enable;

        public bool IsErrorEnabled => Enable;

        public void LogDebug(string entry)
        {
            WriteDebugLog(entry);
        }

        public void LogDebug(string entryFormat, params object[] args)
        {
            // The invariant culture keeps numbers and dates in the same text on every machine,
            // e.g. "{0:N1}" with 1234.5 gives "1,234.5".
            LogDebug(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void LogInfo(string entry)
        {
            WriteDebugLog(entry);
        }

        public void LogInfo(string entryFormat, params object[] args)
        {
            LogInfo(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void LogWarning(string entry)
        {
            WriteDebugLog(entry);
        }

        public void LogWarning(string entryFormat, params object[] args)
        {
            LogWarning(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void LogError(string entry)
        {
            WriteDebugLog(entry);
        }

public void LogError(string entryFormat, params object[] args)
        {
            LogError(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void Flush()
        {
        }

        public void Write(string logMessage, string details, TraceEventType severity)
        {
            // Uses logMessage as a format string with details as {0}, so Write("Failed: {0}",
            // "timeout", TraceEventType.Error) logs "Failed: timeout" at debug level and drops the
            // severity. Braces in logMessage that are not valid placeholders make string.Format
            // throw a FormatException.
            WriteDebugLog(string.Format(CultureInfo.InvariantCulture, logMessage, details));
        }
    }
}
