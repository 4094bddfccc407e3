using Microsoft.Extensions.Logging;

namespace VideoOS.Server
{
    internal static class LogLevelExtensions
    {
        /// <summary>
        /// The lowest level that the logger writes, or None when it writes no level at all.
        /// </summary>
        public static LogLevel LowestEnabledLogLevel(this ILogger logger)
        {
            for (var level = LogLevel.Trace; level < LogLevel.None; level++)
            {
                if (logger.IsEnabled(level))
                {
                    return level;
                }
            }
            return LogLevel.None;
        }
    }
}
