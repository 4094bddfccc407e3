using System;
using VideoOS.Diagnostics.Logging;
using I = VideoOS.Telemetry;

namespace VideoOS.Platform.Common.Telemetry
{
    /// <summary>
    /// A wrapper class that implements <see cref="I.ILogger"/>
    /// </summary>
    public class TelemetryLogger : I.ILogger
    {
        private VideoOS.Diagnostics.Logging.ILog _logger;

        /// <summary>
        /// Creates a wrapper around <paramref name="logger"/>
        /// </summary>
        /// <param name="logger">The <see cref="VideoOS.Diagnostics.Logging.ILog"/> to wrap.</param>
        public TelemetryLogger(ILog logger)
        {
            // A null logger is rejected here, so every later call can use the wrapped log without
            // a check.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <inheritdoc/>
        public void LogDebug(string entry, params object[] args)
        {
            // The entry and arguments pass straight through, and any formatting is left to the
            // wrapped log.
            _logger.LogDebug(entry, args);
        }

        /// <inheritdoc/>
        public void LogError(string entry, params object[] args)
        {
            _logger.LogError(entry, args);
        }

        /// <inheritdoc/>
        public void LogInfo(string entry, params object[] args)
        {
            _logger.LogInfo(entry, args);
        }

        /// <inheritdoc/>
        public void LogWarning(string entry, params object[] args)
        {
            _logger.LogWarning(entry, args);
        }
    }
}
