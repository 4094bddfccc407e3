using System;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace VideoOS.GatewayService.Common.Helpers;

public static partial class LoggerMessageExtension
{
    /// <summary>
    /// Writes trace stack-frame.
    /// </summary>
    /// <param name="logger">Logger to use for logging.</param>
    /// <param name="message">Message.</param>
    /// <param name="where">The calling method.</param>
    /// <param name="sourceLineNumber">The line where it is called.</param>
    [LoggerMessage(
    EventId = 0,
    Level = LogLevel.Trace,
    Message = "{Where}[{SourceLineNumber}]: {Message}")]
    public static partial void LogTrace(this ILogger logger,
                                        String message,
                                        [CallerMemberName] String where = "",
                                        [CallerLineNumber] Int32 sourceLineNumber = 0);

    /// <summary>
    /// Callers should pass only the message. Supplying where or sourceLineNumber explicitly
    /// replaces the compiler-filled caller name and line.
    /// </summary>
    [LoggerMessage(
    EventId = 0,
    Level = LogLevel.Debug,
    Message = "{Where}[{SourceLineNumber}]: {Message}")]
    public static partial void LogDebug(this ILogger logger,
                                        String message,
                                        [CallerMemberName] String where = "",
                                        [CallerLineNumber] Int32 sourceLineNumber = 0);

    /// <summary>
    /// Information-level variant. Because the template is structured, Where and SourceLineNumber
    /// are also kept as named properties that log sinks can filter on.
    /// </summary>
    [LoggerMessage(
    EventId = 0,
    Level = LogLevel.Information,
    Message = "{Where}[{SourceLineNumber}]: {Message}")]
    public static partial void LogInformation(this ILogger logger,
                                              String message,
                                              [CallerMemberName] String where = "",
                                              [CallerLineNumber] Int32 sourceLineNumber = 0);

    /// <summary>
    /// Warning-level variant with the same template, so entries at every level can be grouped by
    /// caller.
    /// </summary>
    [LoggerMessage(
    EventId = 0,
    Level = LogLevel.Warning,
    Message = "{Where}[{SourceLineNumber}]: {Message}")]
    public static partial void LogWarning(this ILogger logger,
                                          String message,
                                          [CallerMemberName] String where = "",
                                          [CallerLineNumber] Int32 sourceLineNumber = 0);

    /// <summary>
    /// The Exception parameter has no placeholder in the template. The generator passes it to the
    /// logger as the entry's exception, and when it is null the message is logged without one.
    /// </summary>
    [LoggerMessage(
    EventId = 0,
    Level = LogLevel.Error,
    Message = "{Where}[{SourceLineNumber}]: {Message}")]
    public static partial void LogError(this ILogger logger,
                                        String message,
                                        Exception ex = null,
                                        [CallerMemberName] String where = "",
                                        [CallerLineNumber] Int32 sourceLineNumber = 0);

    /// <summary>
    /// Critical-level variant that handles the exception argument the same way as LogError.
    /// </summary>
    [LoggerMessage(
    EventId = 0,
    Level = LogLevel.Critical,
    Message = "{Where}[{SourceLineNumber}]: {Message}")]
    public static partial void LogCritical(this ILogger logger,
                                           String message,
                                           Exception ex = null,
                                           [CallerMemberName] String where = "",
                                           [CallerLineNumber] Int32 sourceLineNumber = 0);
}
