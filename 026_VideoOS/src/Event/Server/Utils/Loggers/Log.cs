/*
 * Collects log entries from any thread into one concurrent queue, and a single background thread
 * started by Start and stopped by Close writes them out. They go to a daily log file, to an
 * optional DRARIVEL file and, while tracing is on, to a separate trace file. The static Info,
 * Warning, Error, Debug and DRARIVEL methods only build entries and queue them; the Error methods
 * also write to the Windows event log once it exists. Run rolls the files over when the local day
 * of month changes, writes header lines, reopens the trace file and repeats log retention.
 * SetTraceFlag and the writer thread share the trace file under _traceLock. Start must run first,
 * because the root path it sets is the base of every file location.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Management;
using VideoOS.Central.Util;
using VideoOS.EventServer.Util.Resources;
using VideoOS.EventServer.Utils.Loggers;

namespace VideoOS.Event.Server.Utils.Loggers
{
    /// <summary>
    /// Logging.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// The one instance returned by Instance. The entry points are static, but Start, Close and
        /// SetTraceFlag run on this object, and the writer thread belongs to it.
        /// </summary>
        private static readonly Log log = new Log();
        /// <summary>
        /// Created by Run on the writer thread. Until then it is null, and the Error overloads skip
        /// the event log.
        /// </summary>
        private static EventLog _eventLog;
        /// <summary>
        /// Set by Start before the writer thread begins. The log, trace and fallback DRARIVEL paths
        /// are all combined under it.
        /// </summary>
        private static string _rootPath = "";
        /// <summary>
        /// Volatile because any thread reads it on every log call while SetTraceFlag may change it.
        /// When it is false, Debug returns at once and no stack traces are taken.
        /// </summary>
        private static volatile bool _traceFlag = false;
        /// <summary>
        /// Open only while tracing is on, and replaced by a new timestamped file at each daily
        /// rollover. It is closed and written under _traceLock.
        /// </summary>
        private static StreamWriter _traceFile = null;
        private static readonly object _traceLock = new object();
        /// <summary>
        /// Read once when the type initializes. When it is true, SetTraceFlag keeps tracing on even
        /// when asked to turn it off.
        /// </summary>
        private static readonly bool IsForcedTraceLoggingEnabled = ForcedTraceLoggingEnabled();

        /// <summary>
        /// Any thread may enqueue; Run is the only consumer. The queue holds both SimpleLogEntry
        /// and DRARIVELLogEntry objects, which Run tells apart with an as cast.
        /// </summary>
        private static ConcurrentQueue<SimpleLogEntry> _entries = new ConcurrentQueue<SimpleLogEntry>();
        /// <summary>
        /// Set by Close and polled by the writer thread after each drain. It is volatile so the
        /// change is seen without a lock.
        /// </summary>
        private volatile bool _close;
        /// <summary>
        /// Cached by GetDRARIVELLoggerSettings. It stays null when the configuration section is
        /// absent, which leaves no DRARIVEL file open and skips DRARIVEL cleanup.
        /// </summary>
        private static DRARIVELLoggerSettings _drarivelLoggerSettings;
        private Thread _thread;

        /// <summary>
        /// get access to the single instance of this class
        /// </summary>
        /// <returns></returns>
        public static Log Instance()
        {
            return log;
        }

        /// <summary>
        /// Informational event that happaned in a service
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="text"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void Info(object origin, string text)
        {
            // Everything must be logged, because of filtering for Logs that can be done.
            try
            {
                // The class name is the origin's runtime type name, except that a string origin is
                // used as the name itself: passing "Startup" logs "Startup", not "String". A null
                // origin throws here, and the catch below drops the entry.
                string className = origin.GetType().Name;
                if (origin is string)
                    className = origin.ToString();

                string methodName = null;
                if (_traceFlag)
                {
                    // Frame 0 is this method and frame 1 is its caller, so the recorded name is
                    // the caller's. Through TransactLogger that is its forwarding method. The
                    // stack walk costs time only while tracing.
                    StackTrace strace = new StackTrace(true);
                    if (strace.FrameCount >= 2)
                    {
                        methodName = strace.GetFrame(1).GetMethod().Name;
                    }
                }

                // Timestamps are stored in UTC. LogDateTime turns them into local time with an
                // offset when the writer thread formats the line.
                _entries.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Info, text, DateTime.UtcNow, className, methodName));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unexpected behavior that should be notified somehow
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="text"></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void Warning(object origin, string text)
        {
            // Everything must be logged, because of filtering for Logs that can be done.
            try
            {
                // Uses the same origin naming and caller lookup as Info; a null origin is likewise
                // swallowed by the catch.
                string className = origin.GetType().Name;
                if (origin is string)
                    className = origin.ToString();

                string methodName = null;
                if (_traceFlag)
                {
                    StackTrace strace = new StackTrace(true);
                    if (strace.FrameCount >= 2)
                    {
                        methodName = strace.GetFrame(1).GetMethod().Name;
                    }
                }

                _entries.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Warning, text, DateTime.UtcNow, className, methodName));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unexpected exception stopping the flow of control
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="text"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void Error(object origin, string text)
        {
            // Everything must be logged, because of filtering for Logs that can be done.
            if (_eventLog != null)
            {
                // The event log write runs synchronously on the caller's thread before queueing. A
                // failure there is swallowed, so the entry is still queued.
                try
                {
                    _eventLog.WriteEntry(text, System.Diagnostics.EventLogEntryType.Error);
                }
                catch (Exception)
                {
                }
            }
            try
            {
                string className = origin.GetType().Name;
                if (origin is string)
                    className = origin.ToString();
                string methodName = null;
                if (_traceFlag)
                {
                    StackTrace strace = new StackTrace(true);
                    if (strace.FrameCount >= 2)
                    {
                        methodName = strace.GetFrame(1).GetMethod().Name;
                    }
                }

                // Error entries reach the daily file, and while tracing they reach the trace file
                // as well.
                _entries.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Error, text, DateTime.UtcNow, className, methodName));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unexpected exception stopping the flow of control
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="text"></param>
        /// <param name="exception"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void Error(object origin, string text, Exception exception)
        {
            // Everything must be logged, because of filtering for Logs that can be done.
            if (_eventLog != null)
            {
                try
                {
                    // The event log message carries the full exception text after the message. The
                    // queued entry keeps the Exception object instead, and Run expands it when
                    // writing.
                    StringBuilder sb = new StringBuilder(text);
                    if (exception != null)
                    {
                        sb.AppendLine("Exception details:");
                        sb.AppendLine(exception.ToString());
                        sb.AppendLine();
                    }
                    _eventLog.WriteEntry(sb.ToString(), System.Diagnostics.EventLogEntryType.Error);
                }
                catch (Exception)
                {
                }
            }
            try
            {
                string className = origin.GetType().Name;
                if (origin is string)
                    className = origin.ToString();

                string methodName = null;
                if (_traceFlag && exception != null)
                {
                    // Here the method name comes from frame 0 of the exception's own trace, which
                    // is the method where it was thrown, not the caller of Error. A null
                    // exception, or one that was never thrown and so has no frames, leaves no
                    // method name even while tracing.
                    StackTrace strace = new StackTrace(exception, true);
                    if (strace.FrameCount > 0)
                        methodName = strace.GetFrame(0).GetMethod().Name;
                }

                _entries.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Error, text, DateTime.UtcNow, className, methodName, exception));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// May contain content that should be used for debugging purposes
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="text"></param>
        public static void Debug(object origin, string text)
        {
            // Debug entries exist only while tracing. They get type Trace, which Run writes to the
            // trace file and never to the daily log.
            if (!_traceFlag)
                return;

            string className = origin.GetType().Name;
            if (origin is string)
                className = origin.ToString();

            string methodName = null;
            // Unlike Info, the caller's frame is always looked up here, because this point is
            // reached only with tracing on.
            StackTrace strace = new StackTrace(true);
            if (strace.FrameCount >= 2)
            {
                methodName = strace.GetFrame(1).GetMethod().Name;
            }

            _entries.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, text, DateTime.UtcNow, className, methodName));
        }

        /// <summary>
        /// May contain content that should be used for debugging purposes
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="text"></param>
        /// <param name="exception"></param>
        public static void Debug(object origin, string text, Exception exception)
        {
            if (!_traceFlag)
                return;

            string className = origin.GetType().Name;
            if (origin is string)
                className = origin.ToString();

            string methodName = null;
            // The method name comes from where the exception was thrown. Without an exception the
            // entry has none.
            if (exception != null)
            {
                StackTrace strace = new StackTrace(exception, true);
                if (strace.FrameCount > 0)
                    methodName = strace.GetFrame(0).GetMethod().Name;
            }

            _entries.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, text, DateTime.UtcNow, className, methodName, exception));
        }

        /// <summary>
        /// Info entries, which goes into the DRARIVELLog (No filtering)
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="text"></param>
        public static void DRARIVELInfo(string origin, string text)
        {
            // Everything must be logged, because of filtering for Logs that can be done.
            _entries.Enqueue(new DRARIVELLogEntry(GetDRARIVELLoggerSettings(), SimpleLogEntry.LogContent.Info, text, DateTime.UtcNow, origin));
        }

        /// <summary>
        /// Errors entries, which goes into the DRARIVELLog (No filtering)
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="text"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void DRARIVELError(string origin, string text)
        {
            // Everything must be logged, because of filtering for Logs that can be done.
            try
            {
                // Before Run has created the event log this call throws, and the catch absorbs it,
                // so the entry below is still queued.
                _eventLog.WriteEntry(text, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception)
            {
            }
            // DRARIVEL entries ignore the trace flag and take the cached section. When the section
            // is absent, Run discards them because no DRARIVEL file is open.
            _entries.Enqueue(new DRARIVELLogEntry(GetDRARIVELLoggerSettings(), SimpleLogEntry.LogContent.Error, text, DateTime.UtcNow, origin));
        }

        /// <summary>
        /// Starts up the logging system
        /// </summary>
        /// <param name="rootPath"></param>
        internal void Start(string rootPath)
        {
            // The root must be set before the thread starts, because Run reads it straight away to
            // create the logs folder and open files.
            _rootPath = rootPath;
            _close = false;
            _thread = new Thread(Run, ThreadConstants.DefaultThreadStackSize);
            _thread.Name = "LogThread";
            // The thread keeps the default foreground mode, so it keeps the process alive until
            // Close stops it.
            _thread.Start();
        }

        /// <summary>
        /// Closes log system
        /// </summary>
        internal void Close()
        {
            // Does nothing if Start was never called or the writer thread has already ended, for
            // example after an exception in Run.
            if (_thread != null && _thread.IsAlive)
            {
                _close = true;
                // Join waits for Run's last drain and for the closing of its files. Clearing
                // _thread makes a second Close return at once.
                _thread.Join();
                _thread = null;
            }
        }

        /// <summary>
        /// Forces a trace file to be written to logs or just write method is ignored 
        /// </summary>
        /// <param name="newTrace"></param>
        internal void SetTraceFlag(bool newTrace)
        {
            // Forced trace logging from configuration overrides a request to turn tracing off. For
            // example, newTrace false with the setting true still leaves tracing on.
            bool combinedPossibleTraceFlag = newTrace || IsForcedTraceLoggingEnabled;
            _traceFlag = combinedPossibleTraceFlag;
            if (_traceFlag)
            {
                // There is only one trace file at a time, so turning tracing on while a file is
                // open keeps that file.
                if (_traceFile == null)
                {
                    DateTime timeLogging = DateTime.Now;
                    DateTime utcTimeLogging = timeLogging.ToUniversalTime();
                    // At 14:05:09 on 5 March 2024 this gives trace2024-03-05-14-05-09.log. Because
                    // the time is part of the name, a file reopened at a daily rollover gets a new
                    // name.
                    string traceName = string.Format(CultureInfo.InvariantCulture, "trace{0}-{1}.log", GetDateString(DateTime.Now), GetTimeString(DateTime.Now));
                    // The logs folder must already exist, since Run creates it; otherwise this
                    // throws to the caller. A StreamWriter built from a path alone overwrites any
                    // file of the same name.
                    _traceFile = new StreamWriter(Path.Combine(_rootPath, "logs", traceName));
                    string className = GetType().Name;
                    StackTrace strace = new StackTrace(true);
                    // Frame 0 here is SetTraceFlag itself, so the header entries name it as their
                    // method.
                    string methodName = strace.GetFrame(0).GetMethod().Name;
                    // The header entries are queued as Trace, so they reach only the trace file,
                    // and only if tracing is still on when Run writes them.
                    SimpleLogEntry se = new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, string.Format(CultureInfo.InvariantCulture, "-------------------------- Version: {0}", "21.2.1414.1"), DateTime.UtcNow, className, methodName);
                    _entries.Enqueue(se);
                    se = new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, string.Format(CultureInfo.InvariantCulture, "Local time is now: {0}", timeLogging.ToLongTimeString()), DateTime.UtcNow, className, methodName);
                    _entries.Enqueue(se);
                    se = new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, string.Format(CultureInfo.InvariantCulture, "UTC time is now: {0}", utcTimeLogging.ToLongTimeString()), DateTime.UtcNow, className, methodName);
                    _entries.Enqueue(se);
                }
            }
            else if (_traceFile != null)
            {
                // Checked again inside the lock, because Run may close and clear the file at the
                // same moment during a rollover.
                lock (_traceLock)
                {
                    if (_traceFile != null)
                    {
                        _traceFile.Flush();
                        _traceFile.Close();
                        _traceFile = null;
                    }
                }
            }
        }

        /// <summary>
        /// Write log entry to log file
        /// </summary>
        private void Run()
        {
            // note that we have now a source defined for the Windows event log
            _eventLog = new EventLog();
            // If the source cannot be registered or set, _eventLog has no source, and later
            // WriteEntry calls fail inside their own try blocks.
            try
            {
                if (!EventLog.SourceExists(OemResources.EventServerServiceDisplayName))
                {
                    // If registration of log source fails - windows event log will not be available
                    EventLog.CreateEventSource(OemResources.EventServerServiceDisplayName, "Application");
                }
                _eventLog.Source = OemResources.EventServerServiceDisplayName;
            }
            catch (Exception)
            {
            }

            try
            {
                // The folder is created before any file is opened. A failure here, such as missing
                // write rights, ends the writer thread through the catches at the end.
                if (!Directory.Exists(Path.Combine(_rootPath, "logs")))
                {
                    Directory.CreateDirectory(Path.Combine(_rootPath, "logs"));
                }

                // This call caches the settings and fixes their Path from _rootPath, which Start
                // has already set.
                DRARIVELLoggerSettings drarivelLoggerSettings = GetDRARIVELLoggerSettings();

                if (drarivelLoggerSettings != null && !Directory.Exists(drarivelLoggerSettings.Path))
                {
                    Directory.CreateDirectory(drarivelLoggerSettings.Path);
                }

                // Day 0 never matches a real day of month, which runs from 1 to 31, so the first
                // pass always opens the files.
                int day = 0;
                StreamWriter logFile = null;
                StreamWriter drarivelLogFile = null;
                // Column widths: the level is padded to 7 characters and the class name to 28,
                // which keeps the daily file aligned.
                const int logType = 7;
                const int className = 28;

                while (true)
                {
                    // Rollover compares only the local day of month, so the files change at local
                    // midnight.
                    if (day != DateTime.Now.Day)
                    {
                        if (logFile != null)
                        {
                            logFile.Close();
                        }
                        if (drarivelLogFile != null)
                        {
                            drarivelLogFile.Close();
                        }
                        string timeString = GetDateString(DateTime.Now);
                        day = DateTime.Now.Day;
                        string logText = "C" + timeString + ".log";

                        // Opened in append mode, so a restart on the same day continues that day's
                        // file, for example C2024-03-05.log, instead of replacing it.
                        logFile = new StreamWriter(Path.Combine(_rootPath, "logs", logText), true);
                        // drarivelLogFile stays null when the DRARIVELLoggerSettings section is absent, so
                        // the DRARIVEL writes, Flush and Close calls below are skipped then.
                        if (drarivelLoggerSettings != null)
                        {
                            string drarivelLogText = Path.Combine(drarivelLoggerSettings.Path, string.Format(CultureInfo.InvariantCulture, "DRARIVEL{0}.log", timeString));
                            drarivelLogFile = new StreamWriter(drarivelLogText, true);
                        }
                        DateTime timeLogging = DateTime.Now;
                        DateTime utcTimeLogging = timeLogging.ToUniversalTime();
                        // The header lines are written directly, not queued, so they come before
                        // any entry drained on this pass.
                        logFile.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0} {1}  {2}  {3}", LogDateTime(utcTimeLogging), "Info".PadRight(logType), "Log".PadRight(className), String.Format(CultureInfo.InvariantCulture, "-------------------------- Version: {0}", "21.2.1414.1")));
                        try
                        {
                            // Queries the network adapters; each IP-enabled adapter with a MAC
                            // address adds one header line. Only a COMException is handled here,
                            // and any other failure ends the writer thread through the outer
                            // catch.
                            using (ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
                            {
                                if (mc != null)
                                {
                                    ManagementObjectCollection moc = mc.GetInstances();
                                    foreach (ManagementObject mo in moc)
                                    {
                                        if ((Boolean)mo["IPEnabled"] == true && mo["MacAddress"] != null)
                                        {
                                            logFile.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0} {1}  {2}  {3}", LogDateTime(utcTimeLogging), "Info".PadRight(logType), "Log".PadRight(className), "Available MAC address:" + mo["MacAddress"].ToString()));
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Runtime.InteropServices.COMException)
                        {
                            logFile.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0} {1}  {2}  {3}", LogDateTime(utcTimeLogging), "Error".PadRight(logType), "Log".PadRight(className), "Error retrieving network adapters"));
                        }
                        logFile.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0} {1}  {2}  {3}", LogDateTime(utcTimeLogging), "Info".PadRight(logType), "Log".PadRight(className), String.Format(CultureInfo.InvariantCulture, "Local time is now: {0}", timeLogging.ToLongTimeString())));
                        logFile.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0} {1}  {2}  {3}", LogDateTime(utcTimeLogging), "Info".PadRight(logType), "Log".PadRight(className), String.Format(CultureInfo.InvariantCulture, "UTC time is now: {0}", utcTimeLogging.ToLongTimeString())));

                        // The trace file is closed here and, through SetTraceFlag, reopened under
                        // a new timestamped name if tracing is still on, so trace files also split
                        // at each rollover.
                        lock (_traceLock)
                        {
                            if (_traceFile != null)
                            {
                                _traceFile.Flush();
                                _traceFile.Close();
                                _traceFile = null;
                            }
                        }
                        SetTraceFlag(_traceFlag);

                        try
                        {
                            // Retention runs once per rollover, with the days the general settings
                            // last applied (GeneralSettings.LoadConfiguration calls DeleteLog);
                            // until they are loaded no files are deleted.
                            if (_daysToKeepLog.HasValue)
                            {
                                DeleteLog(_daysToKeepLog.Value);
                            }
                        }
                        catch (Exception)
                        {
                            // no config (yet)
                        }
                    }
                    SimpleLogEntry entry;
                    // Drains everything queued so far. If TryDequeue fails, the loop just checks
                    // the count again.
                    while (_entries.Count > 0 && logFile != null)
                    {
                        if (!_entries.TryDequeue(out entry))
                            continue;

                        // DRARIVEL entries go only to their own file and never to the daily or
                        // trace file. With no DRARIVEL file open they are dropped.
                        DRARIVELLogEntry drarivelEntry = entry as DRARIVELLogEntry;
                        if (drarivelEntry != null)
                        {
                            if (drarivelLogFile != null)
                                drarivelEntry.WriteLine(drarivelLogFile);
                        }
                        else
                        {
                            // Line layout: local time with its UTC offset, the padded level, the
                            // padded class name, then the text.
                            string logContent = String.Format(CultureInfo.InvariantCulture, "{0} {1}  {2}  {3}", LogDateTime(entry.Timestamp), entry.LogType.ToString().PadRight(logType), entry.OriginClass.PadRight(className), entry.Text);
                            if (logContent != null && entry.LogType != SimpleLogEntry.LogContent.Trace)  //Force no trace in log-file and let only complete trace file contain them
                            {
                                logFile.WriteLine(logContent);
                                if (entry.Exception != null)
                                {
                                    logFile.WriteLine("Exception details:");
                                    logFile.WriteLine(entry.Exception.ToString());
                                    logFile.WriteLine();
                                }
                            }

                            lock (_traceLock)
                            {
                                if (_traceFlag && _traceFile != null)
                                {
                                    // While tracing, every entry except DRARIVEL ones is copied to
                                    // the trace file, including Trace entries. The method name
                                    // follows the class name in brackets, and the pair is padded
                                    // to 50 characters.
                                    string output = entry.OriginClass;
                                    if (entry.OriginMethod != null)
                                        output = String.Format(CultureInfo.InvariantCulture, "{0}[{1}]", entry.OriginClass,
                                            entry.OriginMethod);

                                    string traceLogContent = String.Format(CultureInfo.InvariantCulture, "{0} {1}  {2}  {3}", LogDateTime(entry.Timestamp), entry.LogType.ToString().PadRight(logType), output.PadRight(50), entry.Text);
                                    _traceFile.WriteLine(traceLogContent);
                                    if (entry.Exception != null)
                                    {
                                        _traceFile.WriteLine("Exception details:");
                                        _traceFile.WriteLine(entry.Exception.ToString());
                                        _traceFile.WriteLine();
                                    }
                                    // The trace file is flushed after every entry, so the file on
                                    // disk keeps pace with each line at the cost of one flush per
                                    // entry.
                                    _traceFile.Flush();
                                }
                            }
                        }
                    }
                    // The daily and DRARIVEL files are flushed only once per drain.
                    logFile.Flush();
                    drarivelLogFile?.Flush();
                    // Close is checked only after a drain and flush, so entries queued before that
                    // drain are on disk when the thread ends. Otherwise the thread polls every 50
                    // ms.
                    if (_close)
                    {
                        break;
                    }
                    Thread.Sleep(50);
                }
                // On normal shutdown the files are closed once the loop breaks. The trace file is
                // closed under the lock because SetTraceFlag may touch it.
                logFile.Close();
                drarivelLogFile?.Close();

                lock (_traceLock)
                {
                    if (_traceFile != null)
                    {
                        _traceFile.Flush();
                        _traceFile.Close();
                    }
                    _traceFile = null;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                try
                {
                    // An UnauthorizedAccessException, such as no write access to a log folder,
                    // ends the writer thread. It is reported only to the event log, and that write
                    // is guarded too.
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                        "Error writing to log file with message: {0}", ex.Message));
                    sb.AppendLine("Stacktrace:");
                    sb.AppendLine(ex.StackTrace);
                    _eventLog.WriteEntry(sb.ToString(), EventLogEntryType.Error);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception e)
            {
                try
                {
                    // Any other failure also ends the writer thread and is reported in the same
                    // way.
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                        "Error in log manager with message: {0}", e.Message));
                    sb.AppendLine("Stacktrace:");
                    sb.AppendLine(e.StackTrace);
                    _eventLog.WriteEntry(sb.ToString(), EventLogEntryType.Error);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Remembered so that each daily rollover in Run can repeat the cleanup with the same
        /// retention.
        /// </summary>
        private static int? _daysToKeepLog;

        /// <summary>
        /// Cleans out old log files
        /// </summary>
        /// <param name="daysAgo"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal static void DeleteLog(int daysAgo)
        {
            // Stored before the cleanup, so the value is kept even if this pass fails.
            _daysToKeepLog = daysAgo;
            try
            {
                // An exception from the first folder, such as a file that cannot be deleted, skips
                // the DRARIVEL folder for this call.
                DeleteLogFiles(daysAgo, Path.Combine(_rootPath, "logs"));
                // Reads the cached field directly, so DRARIVEL files are cleaned only after
                // GetDRARIVELLoggerSettings has loaded the section.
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
            // DirectoryInfo.GetFiles throws if the folder does not exist, and DeleteLog absorbs
            // that.
            DirectoryInfo dir = new DirectoryInfo(directory);
            // Only top-level .log files are removed; the DRARIVELLogs subfolder is handled by its own
            // call.
            FileInfo[] logFileList = dir.GetFiles("*.log");
            // With daysAgo 7, files last written more than 7 × 24 hours before now are deleted.
            // With daysAgo 0, every file written before this moment qualifies. A failed delete
            // throws out of the loop and leaves the later files in place.
            foreach (FileInfo file in logFileList)
            {
                // 1 day 864000000000 ticks
                if (file.LastWriteTime.Ticks < (DateTime.Now.Ticks - (864000000000L * daysAgo)))
                {
                    file.Delete();
                }
            }
        }

        internal static DRARIVELLoggerSettings GetDRARIVELLoggerSettings()
        {
            // Loaded once. If the section is missing, the field stays null and the lookup is
            // repeated on every call.
            if (_drarivelLoggerSettings == null)
            {
                // The as cast yields null both for a missing section and for a section of another
                // type.
                _drarivelLoggerSettings = System.Configuration.ConfigurationManager.GetSection("DRARIVELLoggerSettings") as DRARIVELLoggerSettings;
                if (_drarivelLoggerSettings != null)
                {
                    // Falls back to logs\DRARIVELLogs under the root when Archive is empty or points to
                    // a missing folder.
                    if (String.IsNullOrEmpty(_drarivelLoggerSettings.Archive) || !Directory.Exists(_drarivelLoggerSettings.Archive))
                    {
                        // Path is set only here, from _rootPath at the first successful load.
                        // Calling this before Start sets the root would base this fallback on an
                        // empty root, which gives a relative logs folder.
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

        private static string LogDateTime(DateTime timestamp)
        {
            // Expects a UTC timestamp. Every caller passes DateTime.UtcNow or a ToUniversalTime
            // result.
            DateTime local = timestamp.ToLocalTime();
            // The offset is in whole seconds. For UTC+05:30, local minus UTC is 19800 s, so the
            // hours are 19800/3600 = 5 and the minutes (19800/60) % 60 = 30, printed as UTC+05:30.
            // A zero offset uses the first format section and prints UTC+00:00.
            long tzSkew = (local.Ticks - timestamp.Ticks) / 10000000;
            string logFile = String.Format(CultureInfo.InvariantCulture, "{0} {1} UTC{2:+0#;-0#}:{3:0#} ", local.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), local.ToLongTimeString(), tzSkew / 3600, (tzSkew / 60) % 60);
            return logFile;
        }

        private static string GetDateString(DateTime timestamp)
        {
            // Zero-padded date, e.g. 2024, 3, 5 becomes "2024-03-05"; it forms part of the daily
            // and DRARIVEL file names.
            return string.Format(CultureInfo.InvariantCulture, "{0:000#}-{1:0#}-{2:0#}", timestamp.Year, timestamp.Month, timestamp.Day);
        }

        private static string GetTimeString(DateTime timestamp)
        {
            // Zero-padded 24-hour time with dashes, so 9:05:03 becomes "09-05-03" and can sit in a
            // file name.
            return string.Format(CultureInfo.InvariantCulture, "{0:0#}-{1:0#}-{2:0#}", timestamp.Hour, timestamp.Minute, timestamp.Second);
        }

        private static bool ForcedTraceLoggingEnabled()
        {
            bool enabled = false;
            string setting = System.Configuration.ConfigurationManager.AppSettings["EnableForcedTraceLogging"];
            // Boolean.TryParse accepts "true" or "false" in any letter case. A missing or
            // unparsable value, such as "yes", leaves the flag false.
            if (Boolean.TryParse(setting, out bool val))
            {
                enabled = val;
            }

            return enabled;
        }
    }
}
