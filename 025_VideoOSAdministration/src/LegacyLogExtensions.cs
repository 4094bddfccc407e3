using Microsoft.Extensions.Logging;

namespace VideoOS.Administration
{
    /// <summary>
    /// The calls of the legacy log (LogInfo, LogDebug, LogError with a "{0}"-style format) that the
    /// main window makes on the client's logger, which is an <see cref="ILogger"/>: they go through
    /// the logger's own message formatting (an entry without arguments is written as it is).
    /// </summary>
    internal static class LegacyLogExtensions
    {
        public static void LogInfo(this ILogger logger, string format, params object[] args) => LoggerExtensions.LogInformation(logger, format, args);

        public static void LogDebug(this ILogger logger, string format, params object[] args) => LoggerExtensions.LogDebug(logger, format, args);

        public static void LogError(this ILogger logger, string format, params object[] args) => LoggerExtensions.LogError(logger, format, args);
    }
}
