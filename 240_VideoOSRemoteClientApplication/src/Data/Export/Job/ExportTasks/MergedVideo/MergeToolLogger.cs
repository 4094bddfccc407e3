/*
 * Adapts a Microsoft.Extensions.Logging logger to the MergeTool ILogger interface, formatting each
 * merge-tool message into one prefixed log entry at the matching level.
 */
using System;
using System.Globalization;
using Microsoft.Extensions.Logging;

using VideoOS.MergeTool;
using LogLevel = VideoOS.MergeTool.LogLevel;
using ILogger = VideoOS.MergeTool.ILogger;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo
{
    internal class MergeToolLogger : ILogger
    {
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
        /// <summary>
        /// Fixed at construction, so later changes to the logger's enabled levels are not reflected
        /// here.
        /// </summary>
        private readonly LogLevel _logLevel;

        public LogLevel LogLevel => _logLevel;

        public MergeToolLogger(Microsoft.Extensions.Logging.ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _logLevel = GetLogLevel(_logger);
        }

        /// <summary>
        /// Reports the most verbose enabled level among Debug, Information and Warning, and
        /// otherwise Error; e.g. Information enabled but Debug not gives Information.
        /// </summary>
        private static LogLevel GetLogLevel(Microsoft.Extensions.Logging.ILogger logger)
        {
            if (logger.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Debug))
                return LogLevel.Debug;
            if (logger.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Information))
                return LogLevel.Information;
            if (logger.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Warning))
                return LogLevel.Warning;
            return LogLevel.Error;
        }

        private void LogGeneric(Microsoft.Extensions.Logging.LogLevel logLevel, string entry, params object[] args)
        {
            // Uses invariant culture, so numbers and dates format alike on every machine; a
            // placeholder index beyond the supplied args makes string.Format throw
            // FormatException.
            string message = string.Format(CultureInfo.InvariantCulture, entry, args);
            // The formatted text goes in as one structured property after a fixed tag, so braces
            // in the message never reach the logging template.
            _logger.Log(logLevel, "[MergedMedia]: {LogMessage}", message);
        }

        public void LogDebug(string entry, params object[] args)
        {
            LogGeneric(Microsoft.Extensions.Logging.LogLevel.Debug, entry, args);
        }

        public void LogError(string entry, params object[] args)
        {
            LogGeneric(Microsoft.Extensions.Logging.LogLevel.Error, entry, args);
        }

        public void LogInformation(string entry, params object[] args)
        {
            LogGeneric(Microsoft.Extensions.Logging.LogLevel.Information, entry, args);
        }

        public void LogWarning(string entry, params object[] args)
        {
            LogGeneric(Microsoft.Extensions.Logging.LogLevel.Warning, entry, args);
        }
    }
}
