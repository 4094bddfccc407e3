/*
 * Gives ILogger one extension method per log level, each with a body produced by the
 * Microsoft.Extensions.Logging LoggerMessage source generator. The caller-info attributes fill in
 * the calling member's name and source line at each call site, so callers pass only the message
 * and, for Error and Critical, an optional exception.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace VideoOS.GatewayService.Session
{
    internal static partial class LoggerMessageExtension
    {
        [LoggerMessage(LogLevel.Trace, "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogTrace(this ILogger logger, string message,
            [CallerMemberName] string where = "",
            [CallerLineNumber] int sourceLineNumber = 0);
        [LoggerMessage(LogLevel.Debug, "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogDebug(this ILogger logger, string message,
            [CallerMemberName] string where = "",
            [CallerLineNumber] int sourceLineNumber = 0);
        [LoggerMessage(LogLevel.Information, "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogInformation(this ILogger logger, string message,
            [CallerMemberName] string where = "",
            [CallerLineNumber] int sourceLineNumber = 0);
        [LoggerMessage(LogLevel.Warning, "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogWarning(this ILogger logger, string message,
            [CallerMemberName] string where = "",
            [CallerLineNumber] int sourceLineNumber = 0);
        /// <summary>
        /// The generator hands the Exception parameter to the logger as the entry's exception
        /// rather than putting it into the template text.
        /// </summary>
        [LoggerMessage(LogLevel.Error, "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogError(this ILogger logger, string message, Exception? ex = null,
            [CallerMemberName] string where = "",
            [CallerLineNumber] int sourceLineNumber = 0);
        [LoggerMessage(LogLevel.Critical, "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogCritical(this ILogger logger, string message, Exception? ex = null,
            [CallerMemberName] string where = "",
            [CallerLineNumber] int sourceLineNumber = 0);
    }
}
