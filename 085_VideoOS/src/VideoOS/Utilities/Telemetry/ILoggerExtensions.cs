namespace VideoOS.Utilities.Telemetry;

using global::VideoOS.Diagnostics.Logging.Configuration;
using global::VideoOS.Utilities.Telemetry.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.Logging;
using System.Diagnostics;

public static class ILoggerExtensions
{
    /// <summary>
    /// Returns the lowest level the logger has enabled, or None when none of the checked levels is
    /// enabled.
    /// </summary>
    public static LogLevel LowestEnabledLogLevel(this ILogger logger)
    {
        LogLevel lowestLogLevel = LogLevel.None;
        // the Log Levels are 0 to 5
        for (int level = (int)LogLevel.Critical; level >= (int)LogLevel.Trace; level--)
        {
            // The loop counts down, so the last enabled level found is the lowest one. The loop
            // includes Trace, so every level from Critical down to Trace is checked.
            if (logger.IsEnabled((LogLevel)level))
            {
                lowestLogLevel = (LogLevel)level;
            }
        }
        return lowestLogLevel;
    }
}
