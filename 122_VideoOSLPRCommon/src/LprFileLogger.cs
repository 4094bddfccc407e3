/*
 * Implements ILprLog by sending each message to three places in order: a Trace line tagged with
 * the level, a file logger obtained from LogManager under the name "ServiceLogger", and the static
 * LogOccurred event. Init must run before any log method, and Close flushes and then drops the
 * file logger. The event is raised only when it has subscribers and the file logger reports that
 * level as enabled. The overloads that take a service forward just the message to the matching
 * one-argument method.
 */
using System;
using System.Diagnostics;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.LPR.Common
{
    #region LPR File Loggging

    /// <summary>
    /// LPR file logger implementation of the generic <see cref="ILprLog"/>
    /// </summary>
    public class LprFileLogger : ILprLog
    {
        /// <summary>
        /// Levels carried in LogEventArgs so subscribers can tell which log method raised the
        /// event.
        /// </summary>
        internal enum LogLevel
        {
            Debug,
            Info,
            Warning,
            Error
        }
        internal class LogEventArgs : EventArgs
        {
            internal DateTime Time { get; }
            internal string Message { get; }
            internal LogLevel LogLevel { get; }
            internal LogEventArgs(DateTime time, string message, LogLevel logLevel)
            {
                Time = time;
                Message = message;
                LogLevel = logLevel;
            }
        }

        internal delegate void LogOccurredEventHandler(object sender, LogEventArgs e);
        /// <summary>
        /// Static, so one subscription receives entries from every LprFileLogger instance; handlers
        /// run synchronously inside the log call, after the file write.
        /// </summary>
        internal static event LogOccurredEventHandler LogOccurred;

        /// <summary>
        /// Null until Init and again after Close; every log method uses it without a null check, so
        /// calling one outside that window throws.
        /// </summary>
        private VideoOS.Diagnostics.Logging.ILog _fileLogger;

        /// <summary>
        /// Initialize the logger
        /// </summary>
        public void Init()
        {
            _fileLogger = VideoOS.Diagnostics.Logging.LogManager.GetLogger("ServiceLogger");
        }
        /// <summary>
        /// Close the logger
        /// </summary>
        public void Close()
        {
            _fileLogger.Flush();
            _fileLogger = null;
        }

        /// <summary>
        /// Log debug
        /// </summary>
        /// <param name="message"></param>
        public void LogDebug(string message)
        {
            // Written to Trace on every call, whether or not the file logger has debug enabled.
            Trace.WriteLine("## LogDebug ## " + message);

            _fileLogger.LogDebug(message);
            // The null check skips invoking an event with no handlers; the enabled check means
            // subscribers see debug entries only when the file logger reports debug enabled.
            if (LogOccurred != null && _fileLogger.IsDebugEnabled)
                LogOccurred.Invoke(this, new LogEventArgs(DateTime.Now, message, LogLevel.Debug));
        }

        public void LogDebug(string service, string message)
        {
            LogDebug(message);
        }

        /// <summary>
        /// Log Information
        /// </summary>
        /// <param name="message"></param>
        public void LogInfo(string message)
        {
            Trace.WriteLine("## LogInfo ## " + message);

            _fileLogger.LogInfo(message);
            if (LogOccurred != null && _fileLogger.IsInfoEnabled)
                LogOccurred.Invoke(this, new LogEventArgs(DateTime.Now, message, LogLevel.Info));
        }

        public void LogInfo(object service, string message)
        {
            LogInfo(message);
        }

        /// <summary>
        /// Log Warning
        /// </summary>
        /// <param name="message"></param>
        public void LogWarning(string message)
        {
            Trace.WriteLine("## LogWarning ## " + message);

            _fileLogger.LogWarning(message);
            if (LogOccurred != null && _fileLogger.IsWarningEnabled)
                LogOccurred.Invoke(this, new LogEventArgs(DateTime.Now, message, LogLevel.Warning));
        }

        public void LogWarning(object service, string message)
        {
            LogWarning(message);
        }

        /// <summary>
        /// Log Error
        /// </summary>
        /// <param name="message"></param>
        public void LogError(string message)
        {
            Trace.WriteLine("## LogError ## " + message);

            _fileLogger.LogError(message);
            if (LogOccurred != null && _fileLogger.IsErrorEnabled)
                LogOccurred.Invoke(this, new LogEventArgs(DateTime.Now, message, LogLevel.Error));
        }

        public void LogError(object service, string message, Exception error)
        {
            LogError(message);
        }
    }

    #endregion
}
