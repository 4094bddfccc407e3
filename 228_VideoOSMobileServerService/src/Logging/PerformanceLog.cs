using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Windows.Log;

namespace VideoOS.Mobile.Server.Service.Logging
{
    /// <summary>
    /// A static logger class.
    /// </summary>
    public class PerformanceLog
    {
        /// <summary> logger instance </summary>
        public static readonly BaseLogger Logger = new BaseLogger
        {
            DaysToKeepLog = 3,
            FilePrefix = "PerformanceMobileServer",
            FileSufix = "log",
            OnSeparatorChange = OnSeparatorChange,
            Separator = ";"
        };

        /// <summary>
        /// Logs the specified method name.
        /// </summary>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="durationMs">The duration ms.</param>
        public static void Log(string methodName, uint durationMs)
        {
                // Entries are dropped while the logger is not running.
                if (Logger.IsRunning())
                {
                PerformanceLogEntry entry = new PerformanceLogEntry
                {
                    MethodName = methodName,
                        DurationMs = durationMs
                };

                Logger.Enqueue(entry);
            }
        }

        /// <summary>
        /// Event on change of the log-separator
        /// </summary>
        /// <param name="separator">separator </param>
        internal static void OnSeparatorChange(string separator)
        {
            PerformanceLogEntry.OnSeparatorChange(separator);
        }
    }
}
