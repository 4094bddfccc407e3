/*
 * Appends log messages as lines to a text file beside the executing assembly. A level set at
 * construction filters information, warning and debug messages by enum order. Errors are always
 * written, as the exception message only. The Microsoft.Extensions.Logging members map that
 * library's levels onto the same threshold, so library callers and direct calls share one filter.
 */
using System;
using System.IO;
using System.Reflection;

namespace VideoOS.SqlUpdate.Core.Logger
{
    public class FileLogger : ILogger
    {
        private const string _logFileName = "!slq_update_log.txt";
        private readonly LogLevel _logLevel;

        public FileLogger(LogLevel logLevel)
        {
            _logLevel = logLevel;
        }

        public void LogInformation(string message)
        {
            // A message is written only when the configured level is at least its own level in
            // enum order; the same rule holds for warning and debug below.
            if (_logLevel < LogLevel.Information)
                return;

            Write(message);
        }

        public void LogWarning(string message)
        {
            if (_logLevel < LogLevel.Warning)
                return;

            Write(message);
        }

        public void LogDebug(string message)
        {
            if (_logLevel < LogLevel.Debug)
                return;

            Write(message);
        }

        public void LogError(Exception e)
        {
            // No level check and no stack trace: only the exception's Message is written.
            Write(e.Message);
        }

        public void Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, Microsoft.Extensions.Logging.EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (IsEnabled(logLevel))
            {
                // The caller's formatter builds the text; the exception is only passed to it,
                // never written separately.
                Write(formatter(state, exception));
            }
        }

        public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            switch (logLevel)
            {
                case Microsoft.Extensions.Logging.LogLevel.None:
                    return false;
                case Microsoft.Extensions.Logging.LogLevel.Trace:
                // Trace has no level of its own here and follows the Debug setting.
                case Microsoft.Extensions.Logging.LogLevel.Debug:
                    return _logLevel >= LogLevel.Debug;
                case Microsoft.Extensions.Logging.LogLevel.Information:
                    return _logLevel >= LogLevel.Information;
                case Microsoft.Extensions.Logging.LogLevel.Warning:
                    return _logLevel >= LogLevel.Warning;
                default:
                    // Error, Critical and any other value are always enabled.
                    return true;
            }
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            // Scopes are not supported; returning null leaves callers without a scope object.
            return null;
        }

        private void Write(string message)
        {
            // Opens and appends to the file on every call, adding a newline after each message.
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), _logFileName), message + Environment.NewLine);
        }
    }
}
