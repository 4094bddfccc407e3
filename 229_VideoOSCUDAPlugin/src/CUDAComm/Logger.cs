using Microsoft.Extensions.Logging;
using System;
using VideoOS.Platform;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    /// <summary>
    /// Forwards ILogger calls to the platform log; every level is enabled and scopes do nothing.
    /// It is also the plug-in's VideoOS.Utilities logger, which its data, state and sending parts take.
    /// </summary>
    public class Logger : ILogger, VideoOS.Utilities.Diagnostics.Logging.ILogger
    {
        private readonly object _scopeToken = new object();

        /// <summary>
        /// Always returns null, since a plain object is not IDisposable.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state) => _scopeToken as IDisposable;

        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(
            LogLevel logLevel,
            EventId eventId,
            TState state,
            Exception exception,
            Func<TState, Exception, string> formatter)
        {
            // Only Warning and above pass true first; the source name carries the level, e.g.
            // CUDAPlugin:Information.
            EnvironmentManager.Instance.Log(logLevel >= LogLevel.Warning, "CUDAPlugin:" + logLevel, formatter(state, exception));
        }

        public void Log(bool isError, string text)
        {
            EnvironmentManager.Instance.Log(isError, "CUDAPlugin", text);
        }
    }
}
