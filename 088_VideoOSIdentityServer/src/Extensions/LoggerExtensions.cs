/*
 * Writes one log message with the user-identification filter switched off. The filter is removed
 * from the logger, the message is logged, and then the filter is added back.
 */
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.NLogConfiguration;

namespace VideoOS.IdentityServer.Extensions
{
    public static class LoggerExtensions
    {
        public static void LogWithOutUserNameIgnore(this ILogger logger, LogLevel level, string message)
        {
            var nlogConfigurator = new NLogConfigurator();
            nlogConfigurator.RemoveFilter<IgnoreUserIdentificationFilter>(logger);
            logger.Log(level, message);
            nlogConfigurator.AddFilter<IgnoreUserIdentificationFilter>(logger);
        }
    }
}
