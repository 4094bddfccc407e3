/*
 * Adds ILogger extension methods, one for each level from Trace to Critical. The LoggerMessage
 * source generator writes their bodies from the attributes. Each method puts the calling member
 * and source line in front of the message.
 */
using System;
using System.Runtime.CompilerServices;

using Microsoft.Extensions.Logging;

namespace VideoOS.GatewayService.Helpers
{
    public static partial class LoggerMessageExtension
    {

        [LoggerMessage(Level = LogLevel.Trace, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogTrace(this ILogger logger, string message,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = 0);

        [LoggerMessage(Level = LogLevel.Debug, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogDebug(this ILogger logger, string message,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = 0);

        [LoggerMessage(Level = LogLevel.Information, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogInformation(this ILogger logger, string message,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = 0);

        [LoggerMessage(Level = LogLevel.Warning, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogWarning(this ILogger logger, string message,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = 0);

        /// <summary>
        /// The generator hands an Exception parameter to the logger as the entry's exception
        /// instead of putting it in the template, so ex is logged next to the message text, and
        /// null logs no exception.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Error, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogError(this ILogger logger, string message, Exception? ex = null,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = 0);

        [LoggerMessage(Level = LogLevel.Critical, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogCritical(this ILogger logger, string message, Exception? ex = null,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = 0);
    }
}
