/*
 * Adds ILogger extension methods whose bodies the LoggerMessage source generator writes: one for
 * each fixed level, plus one that takes the level at run time. Each method puts the calling
 * member's name and source line in front of the message. The compiler fills these in through the
 * caller-info attributes, so callers should leave the where and sourceLineNumber arguments out. If
 * a caller passes them, the caller's values replace the real location in the log text.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace VideoOS.WebRTC.Helpers
{
    internal static partial class LoggerMessageExtension
    {
        [LoggerMessage(Level = LogLevel.Trace, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogTrace(this ILogger logger, string message,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = default(int));

        [LoggerMessage(Level = LogLevel.Debug, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogDebug(this ILogger logger, string message,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = default(int));

        [LoggerMessage(Level = LogLevel.Information, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogInformation(this ILogger logger, string message,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = default(int));

        [LoggerMessage(Level = LogLevel.Warning, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogWarning(this ILogger logger, string message,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = default(int));

        /// <summary>
        /// The generator treats the Exception parameter as the entry's exception, so it is attached
        /// to the log entry rather than formatted into the text.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Error, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogError(this ILogger logger, string message, Exception ex = null,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = default(int));

        [LoggerMessage(Level = LogLevel.Critical, Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void LogCritical(this ILogger logger, string message, Exception ex = null,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = default(int));

        /// <summary>
        /// The attribute gives no level, so the generator takes it from the logLevel argument on
        /// each call.
        /// </summary>
        [LoggerMessage(Message = "{Where}[{SourceLineNumber}]: {Message}")]
        public static partial void Log(this ILogger logger, LogLevel logLevel, string message,
            [CallerMemberName] string where = "", [CallerLineNumber] int sourceLineNumber = default(int));
    }
}
