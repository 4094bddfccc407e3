/*
 * Adapts a Microsoft.Extensions.Logging ILogger to the ILog interface. Each Is*Enabled check maps
 * to ILogger.IsEnabled, and each Log* call becomes one ILogger.Log at the matching level.
 */
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// Hands the installer's log (an ILogger) to code that logs through VideoOS.Diagnostics.Logging.ILog.
    /// </summary>
    public class LoggerWrapper : ILog
    {
        private readonly ILogger _logger;

        public LoggerWrapper(ILogger logger)
        {
            _logger = logger;
        }

        public bool IsDebugEnabled => _logger.IsEnabled(LogLevel.Debug);

        public bool IsInfoEnabled => _logger.IsEnabled(LogLevel.Information);

        public bool IsWarningEnabled => _logger.IsEnabled(LogLevel.Warning);

        public bool IsErrorEnabled => _logger.IsEnabled(LogLevel.Error);

        public void LogDebug(string entry) => Write(LogLevel.Debug, entry);

        /// <summary>
        /// The text is formatted before the logger sees the level, so formatting cost and any
        /// FormatException occur even when Debug is disabled.
        /// </summary>
        public void LogDebug(string entryFormat, params object[] args) => Write(LogLevel.Debug, Format(entryFormat, args));

        public void LogInfo(string entry) => Write(LogLevel.Information, entry);

        public void LogInfo(string entryFormat, params object[] args) => Write(LogLevel.Information, Format(entryFormat, args));

        public void LogWarning(string entry) => Write(LogLevel.Warning, entry);

        public void LogWarning(string entryFormat, params object[] args) => Write(LogLevel.Warning, Format(entryFormat, args));

        public void LogError(string entry) => Write(LogLevel.Error, entry);

        public void LogError(string entryFormat, params object[] args) => Write(LogLevel.Error, Format(entryFormat, args));

        /// <summary>
        /// This is empty because every entry is handed to the ILogger at once; nothing is buffered
        /// here.
        /// </summary>
        public void Flush()
        {
        }

        private void Write(LogLevel level, string entry)
        {
            // The entry is passed with event id 0 and no exception, and the formatter returns it
            // unchanged. The logger therefore receives the finished text, with no message-template
            // parsing of braces.
            _logger.Log(level, 0, entry, null, (state, exception) => state);
        }

        private static string Format(string entryFormat, object[] args)
        {
            // Invariant culture keeps numbers and dates the same whatever the installer's UI
            // culture. A placeholder index beyond args throws FormatException.
            return string.Format(CultureInfo.InvariantCulture, entryFormat, args);
        }
    }
}
