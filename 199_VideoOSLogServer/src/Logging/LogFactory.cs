using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Utilities.Oem;

namespace VideoOS.LogServer.Logging
{
    /// <summary>
    /// Factory creating logger instances.
    /// </summary>
    internal class LogFactory : IDisposable
    {
        private readonly ILogServerOemResources _oemResources;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogFactory"/> class.
        /// </summary>
        /// <param name="oemResources">Instance of OEM specific resource strings.</param>
        public LogFactory(ILogServerOemResources oemResources)
        {
            _oemResources = oemResources;
            // The handler is attached to a static event and never detached, so the factory stays
            // referenced by LogManager for the process lifetime.
            LogManager.ModifyLogParameter += ModifyLogParameter;
        }

        /// <summary>
        /// Creates the default logger instance.
        /// </summary>
        /// <returns>Log instance.</returns>
        public ILog CreateDefaultLogger()
        {
            // When the logging framework cannot be set up, this method still returns a usable
            // logger so callers need no null check.
            try
            {
                return LogManager.GetLogger("LogServer");
            }
            catch(Exception e) when (!(e is OutOfMemoryException))
            {
                try
                {
                    // The failure is reported to the Windows event log under the OEM display name,
                    // since the file logger is not available.
                    using (EventLog eventLog = new EventLog())
                    {
                        eventLog.Source = _oemResources.LogServerDisplayName;

                        var errorPrint = new StringBuilder();
                        errorPrint.AppendLine(string.Format(CultureInfo.InvariantCulture, "Error writing to log file with message: {0}", e.Message));
                        errorPrint.AppendLine("Stacktrace:");
                        errorPrint.AppendLine(e.StackTrace);
                        eventLog.WriteEntry(errorPrint.ToString(), EventLogEntryType.Error);
                    }
                }
                catch (Exception eventLogException) when (!(eventLogException is OutOfMemoryException))
                {
                    // ignore
                }

                return new EmptyLogger(); // Use an empty logger, since logging fails anyway
            }                
        }

        private void ModifyLogParameter(object sender, LogManager.LogInitializeParameterEventArgs e)
        {
            // Only file logger settings for the log and archive paths are rewritten; other keys
            // pass through unchanged.
            if (e.LogType == "File")
            {
                if (e.Key == "Filename" || e.Key == "Archive")
                {
                    string fileName = (string)e.Value2;
                    // Example: "~/Logs/server.log" becomes "\Logs\server.log", then the leading
                    // backslash is trimmed to "Logs\server.log" so Path.Combine does not discard
                    // the base folder.
                    fileName = fileName.Replace("~", "").Replace("/", @"\");
                    if (Path.IsPathRooted(fileName))
                    {
                        fileName = fileName.TrimStart('\\');
                    }
                    e.Value = Path.Combine(_oemResources.CommonApplicationDataFolder, fileName);
                }
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Loggers are flushed before they are closed so pending entries are written out.
                LogManager.FlushAllLoggers();
                LogManager.CloseAllLoggers();
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
        }
    }

}
