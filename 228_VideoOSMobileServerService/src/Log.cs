using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace VideoOS.Mobile.Server.Service
{
    /// <summary>
    /// The mobile server's log: one logger from the telemetry logger factory that Main makes, written to by
    /// the Microsoft.Extensions.Logging calls on Instance and by the older (origin, text) calls.
    /// </summary>
    public static class Log
    {
        public static ILogger Instance { get; private set; } = NullLogger.Instance;

        /// <summary>
        /// Makes the logger factory (telemetry settings file, else a log file in logFolder) and the server's
        /// logger; the caller disposes the factory when the service ends.
        /// </summary>
        public static ILoggerFactory LogInit(string logFolder, string telemetrySettingsFile, string loggerName, string serviceName)
        {
            var loggerFactory = VideoOS.Common.Telemetry.Telemetry.GetILoggerFactory(loggerName, logFolder, NullLogger.Instance, telemetrySettingsFile, serviceName);
            VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance = loggerFactory;
            Instance = loggerFactory.CreateLogger(loggerName);
            return loggerFactory;
        }

        public static void TraceBegin(this ILogger logger, [CallerMemberName] string memberName = "")
        {
            logger.LogTrace("{Member} begin", memberName);
        }

        public static void TraceEnd(this ILogger logger, [CallerMemberName] string memberName = "")
        {
            logger.LogTrace("{Member} end", memberName);
        }

        public static void Error(string origin, string text)
        {
            Instance.LogError("{Origin}: {Text}", origin, text);
        }

        public static void Info(string origin, string text)
        {
            Instance.LogInformation("{Origin}: {Text}", origin, text);
        }

        public static void Debug(string origin, string text)
        {
            Instance.LogDebug("{Origin}: {Text}", origin, text);
        }
    }
}
