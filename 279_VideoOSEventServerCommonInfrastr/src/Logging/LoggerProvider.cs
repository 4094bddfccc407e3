/*
 * Supplies a named ILogger from Telemetry and, by handling LogManager's ModifyLogParameter event,
 * moves file-log paths under a root folder given at construction. The constructor checks the root
 * for null, attaches the handler and then fetches the logger, all under one lock shared by every
 * instance. When LogManager raises the event for a file log's Filename or Archive setting, the
 * handler rewrites the path taken from Value2 and writes the combined path back into Value.
 */
using Microsoft.Extensions.Logging;

using VideoOS.Diagnostics.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.Utilities.Telemetry;
using VideoOS.Utilities.Validation;

namespace VideoOS.EventServer.Common.Infrastructure.Logging
{
    public class LoggerProvider
    {
        /// <summary>
        /// Static, so one lock covers construction and the getter's check across all instances.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly string _loggerPath;
        private string _logfile;
        private readonly ILogger _logger;

        public ILogger Logger
        {
            get
            {
                // This is reached only if Telemetry.GetILogger returned null, because the field is
                // set once in the constructor; callers then get an exception instead of a null
                // logger.
                if (_logger == null)
                {
                    lock (_lock)
                    {
                        if (_logger == null)
                        {
                            throw new System.InvalidOperationException("Logger has not been instantiated.");
                        }
                    }
                }

                return _logger;
            }
        }

        public LoggerProvider(string loggerPath, string loggerName)
        {
            loggerPath.NullCheck(nameof(loggerPath));

            lock (_lock)
            {
                _logger = null;
                _loggerPath = loggerPath;
                // Removing before adding keeps this instance's handler attached at most once.
                LogManager.ModifyLogParameter -= new LogManager.InitializeLogParameterEventHandler(LogManager_ModifyLogParameter);
                LogManager.ModifyLogParameter += new LogManager.InitializeLogParameterEventHandler(LogManager_ModifyLogParameter);

                _logger = Telemetry.GetILogger(loggerName);
            }
        }

        private void LogManager_ModifyLogParameter(object sender, LogManager.LogInitializeParameterEventArgs logManagerEvents)
        {
            if (logManagerEvents.LogType == "File")
            {
                if (logManagerEvents.Key == "Filename" || logManagerEvents.Key == "Archive")
                {
                    var filePath = (string)logManagerEvents.Value2;
                    // Example: "~/logs/app.log" becomes "\logs\app.log", which counts as rooted,
                    // so its leading backslash is trimmed to give "logs\app.log". Path.Combine
                    // then appends it to the root instead of discarding the root.
                    filePath = filePath.Replace("~", "").Replace("/", "\\");
                    if (System.IO.Path.IsPathRooted(filePath))
                    {
                        filePath = filePath.TrimStart('\\');
                    }

                    if (logManagerEvents.Key == "Filename")
                    {
                        // Only the Filename path is also kept in _logfile. Archive paths are only
                        // written back to the event args.
                        _logfile = System.IO.Path.Combine(_loggerPath, filePath);
                        logManagerEvents.Value = _logfile;
                    }
                    else
                    {
                        logManagerEvents.Value = System.IO.Path.Combine(_loggerPath, filePath);
                    }
                }
            }
        }
    }
}
