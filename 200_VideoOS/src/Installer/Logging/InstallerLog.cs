/*
 * Every level except None is enabled, scopes are not supported, and Trace, Debug and any other
 * level fall to Verbose.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace VideoOS.Installer.Logging
{
    /// <summary>
    /// The installer's log as an ILogger: each entry goes to LogManager.Write with the matching
    /// severity, so it lands in the same log file.
    /// </summary>
    public class InstallerLog : ILogger
    {
        public IDisposable BeginScope<TState>(TState state)
        {
            // A null scope is harmless in a using statement, so callers may still open scopes.
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            return logLevel != LogLevel.None;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
            {
                return;
            }
            // Uses the formatter's text when one is given, otherwise the state as text. The
            // exception is passed separately as its full ToString, stack included.
            string message = formatter != null ? formatter(state, exception) : Convert.ToString(state);
            LogManager.Write(message, exception?.ToString(), ToSeverity(logLevel));
        }

        private static TraceEventType ToSeverity(LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Critical:
                    return TraceEventType.Critical;
                case LogLevel.Error:
                    return TraceEventType.Error;
                case LogLevel.Warning:
                    return TraceEventType.Warning;
                case LogLevel.Information:
                    return TraceEventType.Information;
                default:
                    // Covers Trace, Debug and any unlisted value.
                    return TraceEventType.Verbose;
            }
        }
    }
}
