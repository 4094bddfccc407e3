/*
 * Maps the plain text values used by the legacy log handler for severity, status and log type onto
 * the client and log reader enums. Each mapping is a switch expression that falls back to a
 * default value for any text it does not match, so none of them throws on unknown input.
 */
using VideoOS.Log;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using LogType = VideoOS.LogServer.Communication.LogReaderServiceReference.LogType;

namespace VideoOS.Platform.Common.Logging
{
    internal static class LegacyHandlerExtensions
    {
        internal static Severity ToClientSeverity(this string severity)
        {
            // Matching is exact and case-sensitive, so "error", null and any unknown text all fall
            // through to Debug.
            return severity switch
            {
                "Error" => Severity.Error,
                "Warning" => Severity.Warning,
                "Info" => Severity.Info,
                "Debug" => Severity.Debug,
                _ => Severity.Debug,
            };
        }

        /// <summary>
        /// Unrecognized text maps to StatusQuo.
        /// </summary>
        internal static Status ToClientStatus(this string status)
        {
            return status switch
            {
                "Success" => Status.Success,
                "Failure" => Status.Failure,
                "StatusQuo" => Status.StatusQuo,
                _ => Status.StatusQuo,
            };
        }

        /// <summary>
        /// Unrecognized text maps to System; "Rules" maps to Rule.
        /// </summary>
        internal static LogType ToLogReaderLogType(this string logType)
        {
            return logType switch
            {
                "Audit" => LogType.Audit,
                "Rules" => LogType.Rule,
                "System" => LogType.System,
                _ => LogType.System,
            };
        }
    }
}
