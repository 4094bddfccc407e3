/*
 * Sends every admin log call to the static VideoOS.Installer.Logging.LogManager. All level checks
 * return true and Enable ignores assignments, so callers never filter anything out. LogDebug,
 * LogInfo, LogWarning and LogError all end in WriteDebugLog, so their level is not passed on. Only
 * Write forwards a severity.
 */
using System.Diagnostics;
using System.Globalization;
using VideoOS.Server.Admin;

namespace VideoOS.GatewayService.Utilities
{
    public class LogManagerWrapper : ILogManagerWrapper
    {
        public LogManagerWrapper() { }

        /// <summary>
        /// Always reads true; assigned values are discarded, so logging cannot be turned off
        /// through this property.
        /// </summary>
        public bool Enable { get => true; set { } }

        /// <summary>
        /// Asks LogManager for its file name on each read rather than caching it.
        /// </summary>
        public string FilePath => VideoOS.Installer.Logging.LogManager.GetLogFilename();

        public void WriteDebugLog(string log)
        {
            VideoOS.Installer.Logging.LogManager.Write(log);
        }

        public bool IsDebugEnabled => true;

        public bool IsInfoEnabled => true;

        public bool IsWarningEnabled => true;

        public bool IsErrorEnabled => true;

        /// <summary>
        /// Does nothing, so callers get no guarantee that entries have been written out when it
        /// returns.
        /// </summary>
        public void Flush() { }

        public void LogDebug(string entry)
        {
            WriteDebugLog(entry);
        }

        public void LogDebug(string entryFormat, params object[] args)
        {
            // Formats with the invariant culture, so LogDebug("{0:N1}", 1234.5) yields "1,234.5"
            // whatever the machine's locale.
            LogDebug(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void LogError(string entry)
        {
            WriteDebugLog(entry);
        }

        public void LogError(string entryFormat, params object[] args)
        {
            LogError(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void LogInfo(string entry)
        {
            WriteDebugLog(entry);
        }

        public void LogInfo(string entryFormat, params object[] args)
        {
            LogInfo(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void LogWarning(string entry)
        {
            WriteDebugLog(entry);
        }

        public void LogWarning(string entryFormat, params object[] args)
        {           
            LogWarning(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        public void Write(string logMessage, string details, TraceEventType severity)
        {
            // The only path here that keeps the details text and severity separate from the
            // message.
            VideoOS.Installer.Logging.LogManager.Write(logMessage, details, severity);
        }
    }
}
