/*
 * Bridges Microsoft.Extensions.Logging to the platform debug log. One flag set at construction
 * switches every level on or off together. Log formats the entry and prefixes any nonzero event
 * id. It then writes Debug, Information, Warning and Error entries through DebugLog, with
 * exception text as a separate entry. Scopes are accepted but carry no state.
 */
using System;
using EventId = Microsoft.Extensions.Logging.EventId;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Platform.SDK.Telemetry
{
    internal class SDKTelemetryLogger : Microsoft.Extensions.Logging.ILogger
    {
        /// <summary>
        /// Fixed for the logger's lifetime; IsEnabled returns it whatever level is asked about.
        /// </summary>
        private readonly bool _enabled;

        public SDKTelemetryLogger(bool isEnabled)
        {
            _enabled = isEnabled;
        }
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // Because IsEnabled ignores the level, a disabled logger skips even the formatter call
            // and an enabled one processes every level.
            if (!IsEnabled(logLevel)) return;

            var message = formatter(state, exception);

            // Id 0 means no event id was given, so the message stays unprefixed; otherwise the
            // event id's string form leads, e.g. id 5 with no name gives "5 Connected".
            if (eventId.Id != 0)
                message = $"{eventId} {message}";

            switch (logLevel)
            {
                // Trace, Critical and None land here and are not written, even when the logger is
                // enabled.
                default:
                    break;
                case LogLevel.Debug:
                    SDK.Platform.Logger.DebugLog(message);
                    if (exception != null)
                    {
                        SDK.Platform.Logger.DebugLog(exception.ToString());
                    }
                    break;
                case LogLevel.Warning:
                    SDK.Platform.Logger.DebugLog(message);
                    if (exception != null)
                    {
                        SDK.Platform.Logger.DebugLog(exception.ToString());
                    }
                    break;
                case LogLevel.Error:
                    SDK.Platform.Logger.DebugLog(message);
                    if (exception != null)
                    {
                        SDK.Platform.Logger.DebugLog(exception.ToString());
                    }
                    break;
                case LogLevel.Information:
                    SDK.Platform.Logger.DebugLog(message);
                    if (exception != null)
                    {
                        SDK.Platform.Logger.DebugLog(exception.ToString());
                    }
                    break;


            }
        }


        public bool IsEnabled(LogLevel logLevel) => _enabled;

        public IDisposable BeginScope<TState>(TState state) => new NullLogScope();

        /// <summary>
        /// A IDisposable that does not do anything.
        /// </summary>
        private sealed class NullLogScope : IDisposable
        {
            public void Dispose()
            { }
        }
    }
}
