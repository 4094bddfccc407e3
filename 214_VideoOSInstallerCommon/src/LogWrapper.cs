/*
 * Adapts the Microsoft.Extensions.Logging ILogger interface to the installer's own LogManager. Log
 * turns the state into text with the caller's formatter, maps the LogLevel onto a TraceEventType,
 * and hands both to WriteLog. IsEnabled accepts every level and BeginScope gives back null, so no
 * scope is tracked.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace VideoOS.Installer.Common
{
    public class LogWrapper : ILogger
    {
        #region ILogger Members

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
                return;

            // eventId is never written; the exception reaches the log only if the formatter puts
            // it into the text.
            string resultMessage = formatter(state, exception);
            // Trace and None have no case of their own, so they fall to Verbose.
            switch (logLevel)
            {
                case LogLevel.Critical:
                    WriteLog(TraceEventType.Critical, resultMessage);
                    break;
                case LogLevel.Debug:
                    WriteLog(TraceEventType.Verbose, resultMessage);
                    break;
                case LogLevel.Error:
                    WriteLog(TraceEventType.Error, resultMessage);
                    break;
                case LogLevel.Information:
                    WriteLog(TraceEventType.Information, resultMessage);
                    break;
                case LogLevel.Warning:
                    WriteLog(TraceEventType.Warning, resultMessage);
                    break;
                default:
                    WriteLog(TraceEventType.Verbose, resultMessage);
                    break;
            }
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // Returning true for every level means the check at the top of Log never filters
            // anything.
            return true;
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }

        #endregion
        private static void WriteLog(TraceEventType eventType, string entry)
        {
            Logging.LogManager.Write(entry, eventType);
        }
    }
}
