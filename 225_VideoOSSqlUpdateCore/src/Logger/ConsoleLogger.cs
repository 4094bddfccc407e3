/*
 * Writes log entries to the console, filtered by the project's own LogLevel, and serves both the
 * VideoOS ILog interface and Microsoft's ILogger. ILogger calls are mapped onto the ILog methods,
 * so a single threshold governs both paths. Errors are written at every level.
 */
using System;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.SqlUpdate.Core.Logger
{
    public class ConsoleLogger : ILog, ILogger
    {
        /// <summary>
        /// The unqualified LogLevel here resolves to the enum in this namespace, not to
        /// Microsoft's. That is why the ILogger members spell the Microsoft type out in full.
        /// </summary>
        private readonly LogLevel _logLevel;
        /// <summary>
        /// Thresholds compare enum values: Debug (3) enables debug, info and warning output, while
        /// None (0) enables none of them.
        /// </summary>
        public bool IsDebugEnabled => _logLevel >= LogLevel.Debug;
        public bool IsInfoEnabled => _logLevel >= LogLevel.Information;
        public bool IsWarningEnabled => _logLevel >= LogLevel.Warning;
        /// <summary>
        /// Errors ignore the configured level and always print.
        /// </summary>
        public bool IsErrorEnabled => true;

        public ConsoleLogger(LogLevel logLevel)
        {
            _logLevel = logLevel;
        }

        public void LogDebug(string entry)
        {
            if (IsDebugEnabled)
            {
                Console.WriteLine(entry);
            }
        }

        /// <summary>
        /// The arguments are formatted with the invariant culture before the level check, so
        /// formatting happens even when the entry is dropped.
        /// </summary>
        public void LogDebug(string entryFormat, params object[] args)
        {
            LogDebug(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void LogInfo(string entry)
        {
            if (IsInfoEnabled)
            {
                Console.WriteLine(entry);
            }
        }

        public void LogInfo(string entryFormat, params object[] args)
        {
            LogInfo(string.Format(entryFormat, args));
        }

        public void LogWarning(string entry)
        {
            if (IsWarningEnabled)
            {
                Console.WriteLine(entry);
            }
        }

        public void LogWarning(string entryFormat, params object[] args)
        {
            LogWarning(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void LogError(string entry)
        {
            if (IsErrorEnabled)
            {
                Console.WriteLine(entry);
            }
        }

        public void LogError(string entryFormat, params object[] args)
        {
            LogError(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        /// <summary>
        /// Nothing is buffered, because each entry is written straight to the console.
        /// </summary>
        public void Flush()
        {
        }

        public void LogInformation(string message)
        {
            LogInfo(message);
        }

        /// <summary>
        /// Only the exception message is written, not its type or stack trace.
        /// </summary>
        public void LogError(Exception e)
        {
            LogError(e.Message);
        }

        public void Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // The formatter runs before the level filter. Trace counts as debug and Critical as
            // error, while None or any unlisted level writes nothing.
            var message = formatter(state, exception);
            switch (logLevel)
            {
                case Microsoft.Extensions.Logging.LogLevel.Trace:
                case Microsoft.Extensions.Logging.LogLevel.Debug:
                    LogDebug(message);
                    break;
                case Microsoft.Extensions.Logging.LogLevel.Information:
                    LogInfo(message);
                    break;
                case Microsoft.Extensions.Logging.LogLevel.Warning:
                    LogWarning(message);
                    break;
                case Microsoft.Extensions.Logging.LogLevel.Error:
                case Microsoft.Extensions.Logging.LogLevel.Critical:
                    LogError(message);
                    break;
            }
        }

        public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            switch (logLevel)
            {
                case Microsoft.Extensions.Logging.LogLevel.Trace:
                case Microsoft.Extensions.Logging.LogLevel.Debug:
                    return IsDebugEnabled;
                case Microsoft.Extensions.Logging.LogLevel.Information:
                    return IsInfoEnabled;
                case Microsoft.Extensions.Logging.LogLevel.Warning:
                    return IsWarningEnabled;
                case Microsoft.Extensions.Logging.LogLevel.None:
                    return false;
                // Error, Critical and any other value count as errors, so they are always enabled.
                default:
                    return IsErrorEnabled;
            }
        }

        /// <summary>
        /// There is no scope tracking; callers receive null instead of a disposable scope.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }
    }
}
