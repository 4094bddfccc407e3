/*
 * Adapts a Microsoft.Extensions.Logging ILogger to the legacy ILog interface, so legacy callers
 * can write through it. Each level check asks the ILogger for the matching LogLevel, and each
 * plain Log method forwards the text to the matching ILogger extension. The format overloads first
 * turn every argument into a string and then build the text with the invariant culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Microsoft.Extensions.Logging;

using VideoOS.Diagnostics.Logging;

namespace VideoOS.Utilities.Telemetry
{
    public sealed class LegacyILogAdapter : ILog
    {
        private readonly ILogger _logger;

        public LegacyILogAdapter(ILogger logger)
        {
            _logger = logger;
        }

        public bool IsDebugEnabled => _logger.IsEnabled(LogLevel.Debug);

        public bool IsInfoEnabled => _logger.IsEnabled(LogLevel.Information);

        public bool IsWarningEnabled => _logger.IsEnabled(LogLevel.Warning);

        public bool IsErrorEnabled => _logger.IsEnabled(LogLevel.Error);

        /// <summary>
        /// ILogger has no flush call, so there is nothing to forward here.
        /// </summary>
        public void Flush()
        {
            //do nothing.
        }

        public void LogDebug(string entry)
        {
            _logger.LogDebug(entry);
        }

        /// <summary>
        /// Returns null for a null sequence; otherwise, for example, {null, 5} becomes {"", "5"},
        /// so format specifiers such as {0:N2} see a string rather than a number.
        /// </summary>
        private object[] ConvertNullsToBLank(IEnumerable<object> args)
        {
            if (args == null)
            {
                return null;
            }
            object[] converted = args.Select(x => x == null ? string.Empty : x.ToString()).ToArray();
            return converted;
        }

        public void LogDebug(string entryFormat, params object[] args)
        {
            LogDebug(string.Format(CultureInfo.InvariantCulture, entryFormat, ConvertNullsToBLank(args)));
        }

        public void LogError(string entry)
        {
            _logger.LogError(entry);
        }

        public void LogError(string entryFormat, params object[] args)
        {
            LogError(string.Format(CultureInfo.InvariantCulture, entryFormat, ConvertNullsToBLank(args)));
        }

        public void LogInfo(string entry)
        {
            _logger.LogInformation(entry);
        }

        public void LogInfo(string entryFormat, params object[] args)
        {
            LogInfo(string.Format(CultureInfo.InvariantCulture, entryFormat, ConvertNullsToBLank(args)));
        }

        public void LogWarning(string entry)
        {
            _logger.LogWarning(entry);
        }

        public void LogWarning(string entryFormat, params object[] args)
        {
            LogWarning(string.Format(CultureInfo.InvariantCulture, entryFormat, ConvertNullsToBLank(args)));
        }
    }
}
