using System;
using System.Globalization;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.SqlUpdate.Core.Logger
{
    /// <summary>
    /// Writes every enabled message to standard output with Console.WriteLine. Error messages are
    /// written whatever level was chosen.
    /// </summary>
    public class ConsoleLogger : ILog
    {
        private readonly LogLevel _logLevel;
        public bool IsDebugEnabled => _logLevel <= LogLevel.Debug;
        public bool IsInfoEnabled => _logLevel <= LogLevel.Information;
        public bool IsWarningEnabled => _logLevel <= LogLevel.Warning;
        /// <summary>
        /// Errors cannot be turned off by the configured level.
        /// </summary>
        public bool IsErrorEnabled => true;

        public ConsoleLogger(LogLevel logLevel)
        {
            _logLevel = logLevel;
        }

        public void LogDebug(string entry)
        {
            if (IsDebugEnabled)
            {
                Console.WriteLine(entry);
            }
        }

        public void LogDebug(string entryFormat, params object[] args)
        {
            LogDebug(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void LogInfo(string entry)
        {
            if (IsInfoEnabled)
            {
                Console.WriteLine(entry);
            }
        }

        public void LogInfo(string entryFormat, params object[] args)
        {
            // Formats with the current culture, unlike the other formatted overloads, which use
            // the invariant culture.
            LogInfo(string.Format(entryFormat, args));
        }

        public void LogWarning(string entry)
        {
            if (IsWarningEnabled)
            {
                Console.WriteLine(entry);
            }
        }

        public void LogWarning(string entryFormat, params object[] args)
        {
            LogWarning(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void LogError(string entry)
        {
            if (IsErrorEnabled)
            {
                Console.WriteLine(entry);
            }
        }

        public void LogError(string entryFormat, params object[] args)
        {
            LogError(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void Flush()
        {
        }
    }
}
