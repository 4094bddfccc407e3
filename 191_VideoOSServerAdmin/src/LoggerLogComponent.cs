/*
 * Adapts IServerAdminLog to a Microsoft.Extensions.Logging logger. Every level passes one shared
 * gate: Enable must be true and a logger must be present. The format overloads build the text with
 * the invariant culture and then go through the same gate. No file is written, so FilePath is
 * empty and Flush does nothing.
 */
using System.Globalization;
using Microsoft.Extensions.Logging;

namespace VideoOS.Server.Admin
{
    /// <summary>
    /// An <see cref="IServerAdminLog"/> that writes to a Microsoft.Extensions.Logging logger, for
    /// callers that hand the admin helpers such a logger.
    /// </summary>
    internal class LoggerLogComponent : IServerAdminLog
    {
        private readonly ILogger _logger;

        public LoggerLogComponent(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Clearing Enable silences every level at once, since all four level flags derive from
        /// IsDebugEnabled.
        /// </summary>
        public bool Enable { get; set; } = true;

        public string FilePath => "";

        /// <summary>
        /// A null logger makes every level flag false, so no write ever dereferences _logger when
        /// it is null.
        /// </summary>
        public bool IsDebugEnabled => Enable && _logger != null;

        public bool IsInfoEnabled => IsDebugEnabled;

        public bool IsWarningEnabled => IsDebugEnabled;

        public bool IsErrorEnabled => IsDebugEnabled;

        /// <summary>
        /// Takes the same path and gate as LogDebug.
        /// </summary>
        public void WriteDebugLog(string log) => LogDebug(log);

        public void LogDebug(string entry)
        {
            if (IsDebugEnabled) _logger.LogDebug(entry);
        }

        /// <summary>
        /// The text is formatted before the gate is checked, so a format string that does not match
        /// its arguments throws FormatException even while logging is off.
        /// </summary>
        public void LogDebug(string entryFormat, params object[] args) => LogDebug(string.Format(CultureInfo.InvariantCulture, entryFormat, args));

        public void LogInfo(string entry)
        {
            if (IsInfoEnabled) _logger.LogInformation(entry);
        }

        public void LogInfo(string entryFormat, params object[] args) => LogInfo(string.Format(CultureInfo.InvariantCulture, entryFormat, args));

        public void LogWarning(string entry)
        {
            if (IsWarningEnabled) _logger.LogWarning(entry);
        }

        public void LogWarning(string entryFormat, params object[] args) => LogWarning(string.Format(CultureInfo.InvariantCulture, entryFormat, args));

        public void LogError(string entry)
        {
            if (IsErrorEnabled) _logger.LogError(entry);
        }

        public void LogError(string entryFormat, params object[] args) => LogError(string.Format(CultureInfo.InvariantCulture, entryFormat, args));

        public void Flush()
        {
        }
    }
}
