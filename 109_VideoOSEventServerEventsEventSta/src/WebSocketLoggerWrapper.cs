/*
 * Adapts a diagnostics logger to the WebSocket library's ILogger interface, so each of its four
 * severity methods forwards straight to the matching method on the wrapped logger.
 */
using VideoOS.Common.WebSockets;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    /// <summary>
    /// Wrapper to convert VideoOS.Diagnostics.Logging.ILog to VideoOS.Common.WebSockets.ILogger
    /// </summary>
    internal class WebSocketLoggerWrapper : ILogger
    {
        /// <summary>
        /// Set once in the constructor; all four log methods forward to it.
        /// </summary>
        private readonly VideoOS.Diagnostics.Logging.ILog _innerLogger;

        public WebSocketLoggerWrapper(VideoOS.Diagnostics.Logging.ILog innerLogger)
        {
            _innerLogger = innerLogger;
        }

        public void LogDebug(string entry, params object[] args)
        {
            // Entry and args are passed on unchanged, so the wrapped logger does any formatting.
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
