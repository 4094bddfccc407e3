using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Diagnostics;
using System.Reflection;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Logger
{
    /// <summary>
    /// Drarivel compliant Logger wrapper.
    /// </summary>
    internal class DrarivelLoggerWrapper : ILogger
    {
        private static void Log(bool error, string text)
        {
            try
            {
                // Frame 1 is the caller of this helper, which is the generic Log method, so its
                // name is used as the log source.
                var methodBase = new StackTrace().GetFrame(1).GetMethod();
                VideoOS.Platform.EnvironmentManager.Instance.Log(error, methodBase.Name, text);
            }
            catch (Exception ex)
            {
                // If resolving the frame fails, the text itself is not logged, only the error.
                VideoOS.Platform.EnvironmentManager.Instance.Log(true, "Logger.Log", $"Logging error : {ex.Message}");
            }
        }

        /// <summary>
        /// Scopes are not supported; the null logger's scope is returned.
        /// </summary>
        /// <typeparam name="TState"></typeparam>
        /// <param name="state"></param>
        /// <returns></returns>
        public IDisposable BeginScope<TState>(TState state) => NullLogger.Instance.BeginScope(state);

        /// <summary>
        /// Logging is enabled for all <see cref="Microsoft.Extensions.Logging.LogLevel"/> values.
        /// </summary>
        /// <param name="logLevel"></param>
        /// <returns></returns>
        public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel) => true;

        /// <summary>
        /// Logs to the DRARIVEL logging backend.
        /// </summary>
        /// <typeparam name="TState">State.</typeparam>
        /// <param name="logLevel"><see cref="Microsoft.Extensions.Logging.LogLevel"/>; only Error is logged as an error.</param>
        /// <param name="eventId"><see cref="EventId"/>, prefixed to the text when not 0.</param>
        /// <param name="state">State passed to the formatter.</param>
        /// <param name="exception"><see cref="Exception"/> passed to the formatter.</param>
        /// <param name="formatter">The log formatter - must return a string.</param>
        public void Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // Always true here, since IsEnabled accepts every level.
            if (!IsEnabled(logLevel)) return;

            var text = formatter(state, exception);
            // A non-zero event id prefixes the text, e.g. id 5 gives "5 text"; EventId's string
            // form is used.
            if (eventId.Id != 0) text = $"{eventId} {text}";
            // Every level other than Error, including Critical, is logged as a non-error.
            Log(logLevel == Microsoft.Extensions.Logging.LogLevel.Error, text);
        }
    }
}
