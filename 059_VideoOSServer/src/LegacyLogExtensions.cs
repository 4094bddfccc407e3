using Microsoft.Extensions.Logging;

namespace VideoOS.Server
{
    /// <summary>
    /// The calls of the legacy log (VideoOS.Diagnostics.Logging.ILog: LogInfo, LogDebug, LogWarning,
    /// LogError with one entry) that files written for it make on the server's logger, which is an
    /// <see cref="ILogger"/>. An entry is written as it is, not as a message template.
    /// </summary>
    internal static class LegacyLogExtensions
    {
        public static void LogInfo(this ILogger logger, string entry)
        {
            logger.Log(LogLevel.Information, 0, entry, null, (state, exception) => state);
        }

        public static void LogDebug(this ILogger logger, string entry)
        {
            logger.Log(LogLevel.Debug, 0, entry, null, (state, exception) => state);
        }

        public static void LogWarning(this ILogger logger, string entry)
        {
            logger.Log(LogLevel.Warning, 0, entry, null, (state, exception) => state);
        }

        public static void LogError(this ILogger logger, string entry)
        {
            logger.Log(LogLevel.Error, 0, entry, null, (state, exception) => state);
        }

        // Entries with arguments ("{0}"-style formats, as ILog took them) go through the logger's
        // own message formatting, which fills positional and named placeholders alike.

        public static void LogInfo(this ILogger logger, string format, params object[] args) => LoggerExtensions.LogInformation(logger, format, args);

        public static void LogDebug(this ILogger logger, string format, params object[] args) => LoggerExtensions.LogDebug(logger, format, args);

        public static void LogWarning(this ILogger logger, string format, params object[] args) => LoggerExtensions.LogWarning(logger, format, args);

        public static void LogError(this ILogger logger, string format, params object[] args) => LoggerExtensions.LogError(logger, format, args);
    }
}
