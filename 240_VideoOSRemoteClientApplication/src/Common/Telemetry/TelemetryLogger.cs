using System;
using System.Runtime.CompilerServices;

namespace VideoOS.RemoteClient.Application.Common.Telemetry
{
    /// <summary>
    /// Adapter for alert loggin systems. Used internally by telemetry systems.
    /// </summary>
    public class TelemetryLogger : VideoOS.Telemetry.ILogger
    {
        /// <summary>
        /// ClientLogger instance.
        /// </summary>
        private readonly VideoOS.Diagnostics.Logging.ILog _logger;

        /// <summary>
        /// Default class constructor.
        /// </summary>
        /// <param name="logger">ClientLogger on which calls are forwarded.</param>
        public TelemetryLogger(VideoOS.Diagnostics.Logging.ILog logger)
        {
            // Fails fast at construction, so the forwarding methods never need a null check.
            this._logger = logger ?? throw new ArgumentNullException("logger");
        }

        /// <summary>
        /// Log a Debug message.
        /// </summary>
        /// <param name="entry">Log message.</param>
        /// <param name="args">Additional entry data.</param>
        public void LogDebug(string entry, params object[] args)
        {
            this._logger.LogDebug(entry, args);
        }

        /// <summary>
        /// Log a Error message.
        /// </summary>
        /// <param name="entry">Log message.</param>
        /// <param name="args">Additional entry data.</param>
        public void LogError(string entry, params object[] args)
        {
            this._logger.LogError(entry, args);
        }

        /// <summary>
        /// Log a Info message.
        /// </summary>
        /// <param name="entry">Log message.</param>
        /// <param name="args">Additional entry data.</param>
        public void LogInfo(string entry, params object[] args)
        {
            this._logger.LogInfo(entry, args);
        }

        /// <summary>
        /// Log a Warning message.
        /// </summary>
        /// <param name="entry">Log message.</param>
        /// <param name="args">Additional entry data.</param>
        public void LogWarning(string entry, params object[] args)
        {
            this._logger.LogWarning(entry, args);
        }
    }
}
