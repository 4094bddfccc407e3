/*
 * Reads four optional command timeouts from the application's appSettings once, at construction,
 * and exposes them as read-only values. Each setting is parsed on its own. A missing or
 * non-integer value logs a warning and yields null, meaning no value was configured. A bad value
 * in one setting never affects the other three.
 */
using System;
using System.Configuration;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.LogServer.DB
{
    public class TimeoutConfiguration : ITimeoutConfiguration
    {
        private readonly ILog _logger;

        /// <summary>
        /// A null logger throws; it is needed because ReadTimeoutFromConfig logs warnings while the
        /// constructor runs.
        /// </summary>
        public TimeoutConfiguration(ILog logger)
        {
            if (logger != null)
            {
                _logger = logger;
            }
            else
            {
                throw new ArgumentNullException("logger");
            }

            (int? filterValuesReadTimeout, int? logsReadTimeout, int? logsWriteTimeout, int? logConfigurationTimeout) = ReadTimeoutFromConfig();
            FilterValuesReadTimeout = filterValuesReadTimeout;
            LogsReadTimeout = logsReadTimeout;
            LogsWriteTimeout = logsWriteTimeout;
            LogConfigurationTimeout = logConfigurationTimeout;
        }

        public int? FilterValuesReadTimeout { get; }

        public int? LogsReadTimeout { get; }

        public int? LogsWriteTimeout { get; }

        public int? LogConfigurationTimeout { get; }

        /// <summary>
        /// Builds the tuple with every entry null, then fills each one independently from its own
        /// appSettings key.
        /// </summary>
        private (int? filterValuesReadTimeout, int? logsReadTimeout, int? logsWriteTimeout, int? logConfigurationTimeout) ReadTimeoutFromConfig()
        {
            (int? filterValuesReadTimeout, int? logsReadTimeout, int? logsWriteTimeout, int? logConfigurationTimeout) timeout = (null, null, null, null);

            // int.TryParse returns false for a missing key, which reads as null, for an empty
            // string, or for text like "abc", so all of these fall to the warning. Surrounding
            // whitespace is accepted: " 45 " parses to 45. Negative numbers are not rejected.
            if (int.TryParse(ConfigurationManager.AppSettings["FilterValuesReadTimeout"], out var temp1))
            {
                timeout.filterValuesReadTimeout = temp1;
            }
            else
            {
                _logger.LogWarning("Failed to read FilterValuesReadTimeout. Reverting to default value");
                // Leaves the entry null.
                timeout.filterValuesReadTimeout = null;
            }

            if (int.TryParse(ConfigurationManager.AppSettings["LogsReadTimeout"], out var temp2))
            {
                timeout.logsReadTimeout = temp2;
            }
            else
            {
                _logger.LogWarning("Failed to read LogsReadTimeout. Reverting to default value");
                timeout.logsReadTimeout = null;
            }

            if (int.TryParse(ConfigurationManager.AppSettings["LogsWriteTimeout"], out var temp3))
            {
                timeout.logsWriteTimeout = temp3;
            }
            else
            {
                _logger.LogWarning("Failed to read LogsWriteTimeout. Reverting to default value");
                timeout.logsWriteTimeout = null;
            }

            if (int.TryParse(ConfigurationManager.AppSettings["LogConfigurationTimeout"], out var temp4))
            {
                timeout.logConfigurationTimeout = temp4;
            }
            else
            {
                _logger.LogWarning("Failed to read LogConfigurationTimeout. Reverting to default value");
                timeout.logConfigurationTimeout = null;
            }

            // For example, with only LogsReadTimeout set to "60", three warnings are logged and
            // the result is (null, 60, null, null).
            return timeout;
        }
    }
}
