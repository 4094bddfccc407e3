/*
 * Static logging front end for the event server. Start must run first: it creates the application
 * and DRARIVEL loggers from the process logger factory, writes a startup banner and registers a
 * Windows Event Log source. Info, Warning and Error write a line to the application logger, with
 * the origin name padded to 28 characters. Error also writes to the Event Log. While the trace
 * flag is on, each call also writes a copy tagged with a stack-frame method name to the trace
 * logger. Info, Warning, Error and DeleteLog swallow every exception they meet, and DeleteLog
 * prunes old .log files from the log folder and the DRARIVEL folder.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Platform.Metadata;

namespace VideoOS.EventServer.Common.Infrastructure.Logging
{
    public static class Log
    {
        #region Private fields

        // gets the current path of the log folder; must be set on start.
        private static string _rootPath = "";
        /// <summary>
        /// Created in Start and null before it, in which case Error skips the Event Log write. If
        /// source registration in Start fails, the instance has no Source, so WriteEntry throws and
        /// Error catches that.
        /// </summary>
        private static EventLog _eventLog;
        /// <summary>
        /// Read by every logging call on any thread and changed by SetTraceFlag; volatile so each
        /// read sees the latest value without locks.
        /// </summary>
        private static volatile bool _traceFlag;
        /// <summary>
        /// Filled lazily by GetDRARIVELLoggerSettings; DeleteLog cleans the DRARIVEL folder only
        /// after that method has loaded a settings section.
        /// </summary>
        private static DRARIVELLoggerSettings _drarivelLoggerSettings;

        /// <summary>
        /// Read once, when the class is first used, so later changes to the app setting are not
        /// picked up. While it is true, SetTraceFlag cannot switch tracing off.
        /// </summary>
        private static readonly bool IsForcedTraceLoggingEnabled = ForcedTraceLoggingEnabled();

        #endregion Private fields

        #region Private loggers

        /// <summary>
        /// Application logger, null until Start. Info, Warning and Error calls made before Start
        /// hit a NullReferenceException that their catch blocks swallow, and the line is lost.
        /// </summary>
        private static ILogger _EVSLogger;
        private static ILogger _DRARIVELLogger;
        /// <summary>
        /// Created only when SetTraceFlag turns tracing on, and kept afterwards; each use is
        /// guarded by _traceFlag.
        /// </summary>
        private static ILogger _traceLogger;

        #endregion Private loggers

        #region Public methods

        /// <summary>
        /// Writes the padded origin line at information level, plus the trace copy only while
        /// tracing is on. Any exception, such as a null origin or a call before Start, is
        /// swallowed.
        /// </summary>
        public static void Info(object origin, string text)
        {
            try
            {
                _EVSLogger.LogInformation(GetLine(origin, text));
                if (_traceFlag)
                {
                    _traceLogger.LogInformation(LogInfoWarningTrace(origin, text));
                }
            }
            catch (Exception)
            {
            }
        }

        public static void Warning(object origin, string text)
        {
            try
            {
                _EVSLogger.LogWarning(GetLine(origin, text));
                if (_traceFlag)
                {
                    _traceLogger.LogWarning(LogInfoWarningTrace(origin, text));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the trace line "Origin[Method]  text". The stack trace is captured here, so frame
        /// 1 is the method that called this one, normally Info or Warning; a missing frame gives an
        /// empty method name.
        /// </summary>
        public static string LogInfoWarningTrace(object origin, string text)
        {
            var stackTrace = new StackTrace(true);
            var methodName = GetStackTraceMethodName(stackTrace);
            return string.Format(CultureInfo.InvariantCulture, @"{0}[{1}]  {2}", GetOriginClassName(origin), methodName, text);
        }

        public static void Error(object origin, string text)
        {
            Error(origin, text, null);
        }

        /// <summary>
        /// Writes to the Windows Event Log first, in its own try block, so a failure there does not
        /// stop the application log write and the reverse.
        /// </summary>
        public static void Error(object origin, string text, Exception exception)
        {
            if (_eventLog != null)
            {
                try
                {
                    var sb = new StringBuilder(text);
                    if (exception != null)
                    {
                        sb.AppendLine("Exception details:");
                        sb.AppendLine(exception.ToString());
                        sb.AppendLine();
                    }

                    _eventLog.WriteEntry(sb.ToString(), EventLogEntryType.Error);
                }
                catch (Exception)
                {
                }
            }

            try
            {
                string originClass = GetOriginClassName(origin);

                string textToLog = null;
                if (exception == null)
                {
                    // The origin is padded to 28 characters so message text lines up in a column;
                    // longer names are not cut. Example: origin "Db" gives "Db", 26 spaces, two
                    // more spaces, then the text.
                    textToLog = string.Format(CultureInfo.InvariantCulture, "{0}  {1}", originClass.PadRight(28), text);
                }
                else
                {
                    // With an exception, the message, an "Exception details:" header and the
                    // exception's ToString output go on separate lines.
                    textToLog = string.Format(CultureInfo.InvariantCulture, "{0}  {1}\n{2}\n{3}\n",
                                                originClass.PadRight(28), text, "Exception details:", exception.ToString());
                }

                _EVSLogger.LogError(textToLog);

                if (_traceFlag)
                {
                    _traceLogger.LogError(LogErrorDebugTrace(exception, originClass, text));
                }
            }
            catch (Exception)
            {
            }
        }

        public static void Debug(object origin, string text)
        {
            Debug(origin, text, null);
        }

        /// <summary>
        /// Debug output exists only while tracing is on. The line then goes both to the application
        /// logger at debug level and to the trace logger.
        /// </summary>
        public static void Debug(object origin, string text, Exception exception)
        {
            if (_traceFlag)
            {
                var originClass = GetOriginClassName(origin);
                var textToLog = string.Format(CultureInfo.InvariantCulture, "{0}  {1}", originClass.PadRight(28), text);

                _EVSLogger.LogDebug(textToLog);
                _traceLogger.LogDebug(LogErrorDebugTrace(exception, originClass, text));
            }
        }

        /// <summary>
        /// With no exception, the method name comes from frame 1, the caller (normally Error or
        /// Debug). With an exception, it comes from frame 0, which is this method itself.
        /// </summary>
        public static string LogErrorDebugTrace(Exception exception, string originClass, string text)
        {
            var stackTrace = new StackTrace(true);
            string methodName = null;
            if (exception == null)
            {
                methodName = GetStackTraceMethodName(stackTrace);
            }
            else
            {
                methodName = GetStackTraceMethodNameWhenException(stackTrace);
            }
            return string.Format(CultureInfo.InvariantCulture, @"{0}[{1}]  {2}", originClass, methodName, text);
        }

        #region DRARIVEL Logging

        /// <summary>
        /// Uses the DRARIVEL logger created in Start; the origin is padded to 20 characters, not 28
        /// as in the application log.
        /// </summary>
        public static void DRARIVELInfo(string origin, string text)
        {
            string textToLog = string.Format(CultureInfo.InvariantCulture, @"{0}  {1}", origin.PadRight(20), text);
            _DRARIVELLogger.LogInformation(textToLog);
        }

        public static void DRARIVELError(string origin, string text)
        {
            string textToLog = string.Format(CultureInfo.InvariantCulture, @"{0}  {1}", origin.PadRight(20), text);
            _DRARIVELLogger.LogError(textToLog);
        }
        #endregion DRARIVEL Logging

        /// <summary>
        /// Initializes log file system
        /// Called at service start. Creates or loads log file definitions
        /// </summary>
        /// <param name="rootPath">Path to the log file root directory</param>
        public static void Start(string rootPath)
        {
            // Stored for DeleteLog and GetDRARIVELLoggerSettings, which build log folder paths
            // under it.
            _rootPath = rootPath;
            _EVSLogger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Application");
            // Writes the startup banner as the first lines of the application log.
            OnEVSLoggerStart();

            _DRARIVELLogger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("DRARIVEL");
            _eventLog = new EventLog();
            // Checking or creating an event source usually needs administrative rights. Any
            // failure is swallowed, and later Event Log writes in Error then fail and are ignored.
            try
            {
                if (!EventLog.SourceExists(OemResources.EventServerServiceDisplayName))
                {
                    EventLog.CreateEventSource(OemResources.EventServerServiceDisplayName, @"Application");
                }

                // register this component with Windows Event Log
                _eventLog.Source = OemResources.EventServerServiceDisplayName;
            }
            catch (Exception)
            {
            }
        }

        public static void SetTraceFlag(bool newTrace)
        {
            // The forced setting overrides the request: with EnableForcedTraceLogging set to true,
            // SetTraceFlag(false) still leaves tracing on.
            var flag = newTrace || IsForcedTraceLoggingEnabled;

            _traceFlag = flag;

            // A new trace logger is created on every call that leaves tracing on. Turning tracing
            // off keeps the old instance but stops all use of it.
            if (_traceFlag)
            {
                _traceLogger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Trace");
            }
        }
        #endregion Public methods

        #region Internal methods

        /// <summary>
        /// Deletes log files older than the given days
        /// </summary>
        /// <param name="daysAgo">Days before which log files will be deleted</param>
        internal static void DeleteLog(int daysAgo)
        {
            // Any failure, such as a missing folder, ends the cleanup. If the main folder fails,
            // the DRARIVEL folder is not cleaned either.
            try
            {
                DeleteLogFiles(daysAgo, System.IO.Path.Combine(_rootPath, "logs"));

                if (_drarivelLoggerSettings != null)
                {
                    DeleteLogFiles(daysAgo, _drarivelLoggerSettings.Path);
                }
            }
            catch (Exception)
            {
            }
        }

        private static void DeleteLogFiles(int daysAgo, string directory)
        {
            DirectoryInfo dir = new DirectoryInfo(directory);
            // Only *.log files directly in the folder are considered; subfolders are not searched.
            var fis = dir.GetFiles("*.log");
            foreach (var fi in fis)
            {
                // A file is deleted when its last write is more than daysAgo whole days before
                // now, with both times in local time. Example: daysAgo 7 at noon deletes files
                // written before noon seven days earlier; daysAgo 0 deletes every .log file last
                // written before now.
                if (fi.LastWriteTime.Ticks < DateTime.Now.Ticks - (long)TimeSpan.TicksPerDay * daysAgo)
                    fi.Delete();
            }
        }

        public static DRARIVELLoggerSettings GetDRARIVELLoggerSettings()
        {
            // Loaded once. A missing or mistyped section leaves the field null, so each later call
            // reads the configuration again.
            if (_drarivelLoggerSettings == null)
            {
                _drarivelLoggerSettings = ConfigurationManager.GetSection("DRARIVELLoggerSettings") as DRARIVELLoggerSettings;

                if (_drarivelLoggerSettings != null)
                {
                    // Archive is used only when it names an existing directory. Otherwise DRARIVEL
                    // logs go to logs\DRARIVELLogs under the root path set by Start, which is a
                    // relative path if Start has not run.
                    if (string.IsNullOrEmpty(_drarivelLoggerSettings.Archive) || !Directory.Exists(_drarivelLoggerSettings.Archive))
                    {
                        _drarivelLoggerSettings.Path = Path.Combine(_rootPath, "logs", "DRARIVELLogs");
                    }
                    else
                    {
                        _drarivelLoggerSettings.Path = _drarivelLoggerSettings.Archive;
                    }
                }
            }

            return _drarivelLoggerSettings;
        }

        #endregion Internal methods

        #region Private Methods

        private static bool ForcedTraceLoggingEnabled()
        {
            var value = false;
            // A missing key, or a value bool.TryParse rejects, leaves tracing unforced; "true" in
            // any letter case turns it on.
            if (bool.TryParse(ConfigurationManager.AppSettings["EnableForcedTraceLogging"], out var valueAppSetting))
            {
                value = valueAppSetting;
            }

            return value;
        }
        /// <summary>
        /// A string origin is used as given; any other object contributes its runtime type name. A
        /// null origin throws a NullReferenceException here.
        /// </summary>
        private static string GetOriginClassName(object origin)
        {
            var CommonOrigin = origin.GetType().Name;
            if (origin is string)
            {
                CommonOrigin = origin.ToString();
            }

            return CommonOrigin;
        }

        private static string GetLine(object origin, string text)
        {
            string originClass = GetOriginClassName(origin);
            return string.Format(CultureInfo.InvariantCulture, "{0}  {1}", originClass.PadRight(28), text);
        }

        private static void OnEVSLoggerStart()
        {
            // Startup banner, each line under the origin "Log": the product version, then the MAC
            // addresses of IP-enabled adapters from WMI, then the local and UTC clock time.
            _EVSLogger.LogInformation(string.Format(CultureInfo.InvariantCulture, "{0}  {1}", "Log".PadRight(28), string.Format(CultureInfo.InvariantCulture, "-------------------------- Version: {0}", AssemblyInfo.Version)));

            //Log the available MAC addresses
            try
            {
                // WMI query. Only COMException is handled here, and in that case a single error
                // line replaces the address list.
                using (ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
                {
                    if (mc != null)
                    {
                        foreach (ManagementObject mo in mc.GetInstances())
                        {
                            if ((bool)mo["IPEnabled"])
                            {
                                if (mo["MacAddress"] != null)
                                {
                                    _EVSLogger.LogInformation(string.Format(CultureInfo.InvariantCulture, "{0}  {1}", "Log".PadRight(28), "Available MAC address:" + mo["MacAddress"].ToString()));
                                }
                            }
                        }
                    }
                }
            }
            catch (COMException)
            {
                _EVSLogger.LogError(String.Format(CultureInfo.InvariantCulture, "{0}  {1}", "Log".PadRight(28), "Error retrieving network adapters"));
            }

            _EVSLogger.LogInformation(string.Format(CultureInfo.InvariantCulture, "{0}  {1}", "Log".PadRight(28),
                string.Format(CultureInfo.InvariantCulture, "Local time is now: {0}", DateTime.Now.ToLongTimeString())));

            _EVSLogger.LogInformation(string.Format(CultureInfo.InvariantCulture, "{0}  {1}", "Log".PadRight(28),
                string.Format(CultureInfo.InvariantCulture, "UTC time is now: {0}", DateTime.Now.ToUniversalTime().ToLongTimeString())));
        }

        private static string GetStackTraceMethodName(StackTrace stackTrace)
        {
            // Fewer than two frames yields null, which string.Format renders as an empty method
            // name.
            if (stackTrace.FrameCount < 2)
                return null;

            return stackTrace.GetFrame(1).GetMethod().Name;
        }

        private static string GetStackTraceMethodNameWhenException(StackTrace stackTrace)
        {
            return stackTrace.GetFrame(0).GetMethod().Name;
        }

        #endregion Private Methods
    }
}
