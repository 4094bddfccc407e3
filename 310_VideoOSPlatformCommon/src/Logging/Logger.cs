using System;
using Microsoft.Extensions.Logging;

namespace VideoOS.Platform.Common.Logging
{
    /// <summary>
    /// A <see cref="ILogger"/> of one category that writes each entry to the environment's log, under the
    /// category name; entries of level Error and above are written as errors.
    /// </summary>
    public class Logger : ILogger
    {
        private readonly string _categoryName;

        public Logger(string categoryName)
        {
            _categoryName = categoryName;
        }

        public IDisposable BeginScope<TState>(TState state) => null;

        public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
            {
                return;
            }
            string text = formatter(state, exception);
            EnvironmentManager.Instance?.Log(logLevel >= LogLevel.Error, _categoryName, exception == null ? text : text + " " + exception);
        }
    }
}
