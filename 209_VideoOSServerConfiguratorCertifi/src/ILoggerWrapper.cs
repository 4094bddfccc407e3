/*
 * Adapts the standard Microsoft.Extensions.Logging ILogger interface onto the logger held in
 * _logger, so callers using that interface write through its LogDebug, LogInfo, LogWarning and
 * LogError methods. Log formats the message with the caller's formatter and prefixes a nonzero
 * event id. It then writes the message, plus the exception text as a second entry, at the matching
 * level. IsEnabled accepts every level, and BeginScope returns a scope that does nothing.
 */
using Microsoft.Extensions.Logging;
using System;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    public class ILoggerWrapper : Microsoft.Extensions.Logging.ILogger
    {
        /// <summary>
        /// May be null, in which case Log returns before checking the formatter or writing
        /// anything.
        /// </summary>
        private readonly ILogger _logger;

        public ILoggerWrapper(ILogger logger)
        {
            _logger = logger;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // IsEnabled always returns true, so only a null _logger stops logging here.
            if (_logger == null || !IsEnabled(logLevel))
            {
                return;
            }
            if (formatter == null)
            {
                throw new ArgumentNullException("formatter");
            }
            string logString = formatter(state, exception);
            // Id 0 adds no prefix; EventId.ToString gives the name if set, so id 5 named "Start"
            // yields "Start msg" and unnamed id 5 yields "5 msg".
            if (eventId.Id != 0)
            {
                logString = eventId.ToString() + " " + logString;
            }
            switch (logLevel)
            {
                // Trace is dropped here, Critical is written at the error level, and None falls
                // through to the default case and is dropped too.
                case LogLevel.Trace:
                    break;
                case LogLevel.Debug:
                    _logger.LogDebug(logString);
                    // The exception is written as its own entry after the message, at the same
                    // level.
                    if (exception != null)
                    {
                        _logger.LogDebug(exception.ToString());
                    }
                    break;
                case LogLevel.Information:
                    _logger.LogInfo(logString);
                    if (exception != null)
                    {
                        _logger.LogInfo(exception.ToString());
                    }
                    break;
                case LogLevel.Warning:
                    _logger.LogWarning(logString);
                    if (exception != null)
                    {
                        _logger.LogWarning(exception.ToString());
                    }
                    break;
                case LogLevel.Critical:
                case LogLevel.Error:
                    _logger.LogError(logString);
                    if (exception != null)
                    {
                        _logger.LogError(exception.ToString());
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// All filtering of levels happens in the switch inside Log.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel)
        {
            return true;
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            return new NullLogScope();
        }

        private class NullLogScope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
