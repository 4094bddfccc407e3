using System;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Domain.Logging;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Infrastructure.Logging
{
    /// <summary>
    /// Adapter class from Microsoft.Extensions.Logging.ILogger to IEventServerLog.
    /// Also remaps the logging categories in Microsoft.Extensions.Logging to the names used by
    /// the EventServer logger (eg. "Debug", "Warning", etc.)
    /// </summary>
    public class LogWrapper : ILogger, IEventServerLog
    {
        private readonly string _origin;

        public LogWrapper(string origin)
        {
            _origin = origin;
        }

        /// <summary>
        /// Delete log files (all) that are older than 'days'
        /// </summary>
        /// <param name="days"></param>
        public void DeleteLog(int days)
        {
            Infrastructure.Logging.Log.DeleteLog(days);
        }

        /// <summary>
        /// Toggle trace logging on or off at runtime.
        /// </summary>
        /// <param name="flag"></param>
        public void SetTraceFlag(bool flag)
        {
            Infrastructure.Logging.Log.SetTraceFlag(flag);
        }

        /// <summary>
        /// Forwards one MEL call to the static Log. Debug, Warning, Error, Critical (as Error) and
        /// Information are mapped; Trace and None fall through the switch and are dropped.
        /// </summary>
        public void Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, EventId eventId, TState state, Exception exception,
            Func<TState, Exception, string> formatter)
        {
            // IsEnabled always returns true, so all filtering by level is left to the static Log.
            if (!IsEnabled(logLevel))
            {
                return;
            }

            var line = formatter(state, exception);
            // Include eventId only if != 0
            if (eventId.Id != 0)
            {
                // EventId's string form is prefixed only when Id is non-zero, so calls without an
                // event id keep the plain message.
                line = eventId + " " + line;
            }

            switch (logLevel)
            {
                case Microsoft.Extensions.Logging.LogLevel.Debug:
                    Infrastructure.Logging.Log.Debug(_origin, line);
                    // The exception is written as a second line at the same level, so its full
                    // ToString (stack included) stays next to the message.
                    if (exception != null)
                    {
                        Infrastructure.Logging.Log.Debug(_origin, exception.ToString());
                    }
                    break;
                case Microsoft.Extensions.Logging.LogLevel.Warning:
                    Infrastructure.Logging.Log.Warning(_origin, line);
                    if (exception != null)
                    {
                        Infrastructure.Logging.Log.Warning(_origin, exception.ToString());
                    }
                    break;
                case Microsoft.Extensions.Logging.LogLevel.Critical:
                case Microsoft.Extensions.Logging.LogLevel.Error:
                    Infrastructure.Logging.Log.Error(_origin, line);
                    if (exception != null)
                    {
                        Infrastructure.Logging.Log.Error(_origin, exception.ToString());
                    }
                    break;
                case Microsoft.Extensions.Logging.LogLevel.Information:
                    Infrastructure.Logging.Log.Info(_origin, line);
                    if (exception != null)
                    {
                        Infrastructure.Logging.Log.Info(_origin, exception.ToString());
                    }
                    break;
            }
        }

        public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            return true;
        }

        /// <summary>
        /// Scopes are not tracked; the null logger's scope is returned so callers can still dispose
        /// it in a using block.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state)
        {
            return Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance.BeginScope<TState>(state);
        }
    }
}
