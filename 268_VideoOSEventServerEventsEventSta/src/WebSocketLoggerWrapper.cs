/*
 * Adapts a VideoOS.Diagnostics ILog to the WebSocket library's ILogger by passing each call's
 * entry and args unchanged to the inner method of the same level.
 */
using VideoOS.Common.WebSockets;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    internal class WebSocketLoggerWrapper : ILogger
    {
        private readonly VideoOS.Diagnostics.Logging.ILog _innerLogger;

        /// <summary>
        /// Every log call is forwarded to this instance, so it must be set before any logging.
        /// </summary>
        public WebSocketLoggerWrapper(VideoOS.Diagnostics.Logging.ILog innerLogger)
        {
            _innerLogger = innerLogger;
        }

        public void LogDebug(string entry, params object[] args)
        {
            _innerLogger.LogDebug(entry, args);
        }

        public void LogError(string entry, params object[] args)
        {
            _innerLogger.LogError(entry, args);
        }

        public void LogInfo(string entry, params object[] args)
        {
            _innerLogger.LogInfo(entry, args);
        }

        public void LogWarning(string entry, params object[] args)
        {
            _innerLogger.LogWarning(entry, args);
        }
    }
}
