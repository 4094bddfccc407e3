using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.WebSockets;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    /// <summary>
    /// A wrapper class that implements <see cref="ILogger"/> since we want to log the specific
    /// events that we do the DRARIVEL VmsLogger, but we don't want to link to Platform.Common
    /// from VideoOS.Common.WebSockets.
    /// </summary>
    internal class WebSocketLoggerWrapper : ILogger
    {
        /// <summary>
        /// The wrapped log is stored as given with no null check, so a null logger fails only on
        /// the first log call.
        /// </summary>
        private readonly VideoOS.Diagnostics.Logging.ILog _innerLogger;

        /// <summary>
        /// Creates a wrapper around <paramref name="innerLogger"/>
        /// </summary>
        /// <param name="innerLogger">The <see cref="VideoOS.Diagnostics.Logging.ILog"/> to wrap.</param>
        public WebSocketLoggerWrapper(VideoOS.Diagnostics.Logging.ILog innerLogger)
        {
            this._innerLogger = innerLogger;
        }

        /// <inheritdoc/>
        public void LogDebug(string entry, params object[] args)
        {
            // Each level forwards the entry and its arguments unchanged to the matching level of
            // the wrapped log.
            _innerLogger.LogDebug(entry, args);
        }

        /// <inheritdoc/>
        public void LogError(string entry, params object[] args)
        {
            _innerLogger.LogError(entry, args);
        }

        /// <inheritdoc/>
        public void LogInfo(string entry, params object[] args)
        {
            _innerLogger.LogInfo(entry, args);
        }

        /// <inheritdoc/>
        public void LogWarning(string entry, params object[] args)
        {
            _innerLogger.LogWarning(entry, args);
        }

        /// <summary>
        /// The web socket connection logs through Microsoft.Extensions.Logging; each entry is
        /// formatted there and passed on at the matching level of the wrapped log.
        /// </summary>
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            var entry = formatter(state, exception);
            switch (logLevel)
            {
                case LogLevel.Trace:
                case LogLevel.Debug:
                    _innerLogger.LogDebug(entry);
                    break;
                case LogLevel.Information:
                    _innerLogger.LogInfo(entry);
                    break;
                case LogLevel.Warning:
                    _innerLogger.LogWarning(entry);
                    break;
                case LogLevel.Error:
                case LogLevel.Critical:
                    _innerLogger.LogError(entry);
                    break;
            }
        }

        /// <inheritdoc/>
        public bool IsEnabled(LogLevel logLevel)
        {
            return logLevel != LogLevel.None;
        }

        /// <inheritdoc/>
        public IDisposable BeginScope<TState>(TState state) where TState : notnull
        {
            return null;
        }
    }
}
