using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace VideoOS.Mobile.Portable.Log
{
    /// <summary>
    /// Base of the file logger. Callers enqueue entries from any thread; one background thread
    /// writes them to a daily file named Prefix.yyyy-MM-dd.Suffix under the root folder.
    /// </summary>
    public class BaseLogger
    {
        //For using throughout the server.
        private readonly Queue _baseEntries;
        /// <summary>
        /// Synchronized wrapper over _baseEntries, so producers and the log thread can share it;
        /// use this one, not the raw queue.
        /// </summary>
        private readonly Queue _entries;

        private Thread _thread;
        private bool _shutDown;
        private string _separator;

        public bool LoggingEnabled;

        public delegate void LogOnEvent(StreamWriter stream);

        public delegate void SeparatorChange(string separator);

        public LogOnEvent OnNewDayLog;
        public LogOnEvent OnLogEnd;
        public SeparatorChange OnSeparatorChange;

        private string _dateTimeFormat;
        private string _newLogFormat;
        private Queue _internalMessagesSynced;
        private LogContent _logLevel;

        private string _root = "";
        public bool TraceFlag = true;
        /// <summary>
        /// Holds logger messages such as level changes; drained into the file by the log thread
        /// through _internalMessagesSynced.
        /// </summary>
        private Queue _internalMessagesQueue = new Queue();
        public string FilePrefix = "Mobile";
        public string FileSufix = "log";
        private int _daysToKeepLog = 3;
        private string _dailyLogFileName = "";
        private string _dailyLogDirectory = "";

        public LogContent LogLevel
        {
            get { return _logLevel; }

            set
            {
                // Queued rather than written at once, so the change lands in the file on the next
                // loop pass, or when the next day's file opens.
                _internalMessagesSynced.Enqueue($"{LogDateTime(DateTime.UtcNow)}{_separator}LogLevel set to: {value}");
                _logLevel = value;
            }
        }


        //For using throughout the server.
        public BaseLogger()
        {
            _baseEntries = new Queue();
            _entries = Queue.Synchronized(_baseEntries);
            // The synchronized wrapper must exist before LogLevel is set, because the setter
            // enqueues into it.
            _internalMessagesSynced = Queue.Synchronized(_internalMessagesQueue);
            // Going through the property also builds the date-time format strings, so LogDateTime
            // cannot run with a null format.
            Separator = " ";

            OnNewDayLog = NewDayLog;
            OnLogEnd = LogClose;
        }
        public string DailyLogFileName
        {
            get { return _dailyLogFileName; }
        }

        public int DaysToKeepLog
        {
            get { return _daysToKeepLog; }
            set
            {
                bool changed = (value != _daysToKeepLog);
                // Values below 1 become 1, so at least one day of logs is kept.
                _daysToKeepLog = (value >= 1 ? value : _daysToKeepLog = Math.Max(value, 1));
                // Retention is applied at once only when the value changes; otherwise it runs when
                // the day's file opens.
                if (changed)
                    DeleteLog(_daysToKeepLog);
            }
        }
        public string DailyLogDirectory
        {
            get { return _dailyLogDirectory; }
        }

        public bool LoggerInitialized { get; private set; }

        /// <summary>
        /// Acts only for a new, non-empty path that can be created. Any running thread is stopped
        /// first, then a new one starts at Info level.
        /// </summary>
        public void LogInit(string rootPath)
        {
            // CheckFolderIsValid creates the folder as a side effect, even when the later
            // empty-path test fails.
            if ((_root != rootPath) && CheckFolderIsValid(rootPath) && rootPath != String.Empty)
            {
                // Close clears _root, so the new root must be assigned after it.
                Close();
                _root = rootPath;
                _dailyLogDirectory = _root;

                LoggerInitialized = true;
                LogLevel = LogContent.Info;
                Start();
            }
        }

        /// <summary>
        /// Returns true if the folder exists or was created. A failure is logged through the static
        /// Log and returns false.
        /// </summary>
        public bool CheckFolderIsValid(string rootPath)
        {
            bool retVal = false;
            try
            {
                Directory.CreateDirectory(rootPath);
                retVal = true;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }

            return retVal;
        }
        private void Start()
        {
            if (!IsRunning())
            {
                _shutDown = false;
                _thread = new Thread(Run) { Name = "LogThread" };
                _thread.Start();
            }
        }

        /// <summary>
        /// Default header for a new file: a version line, then local time and the UTC offset. For
        /// example, a 90-minute offset gives diff 5400, shown as "UTC+01:30".
        /// </summary>
        public void NewDayLog(StreamWriter stream)
        {
            DateTime currentTime = DateTime.UtcNow;
            DateTime localTime = DateTime.Now;
            var diff = (localTime.Ticks - currentTime.Ticks) / TimeSpan.TicksPerSecond;
            stream.WriteLine(LogDateTime(currentTime) + _separator + "-------------------------- Version" + _separator + "23.2.34.1");
            stream.WriteLine(string.Format("{0}{1}Local time is now: {2}{3}Time Zone: UTC{4:+0#;-0#}:{5:0#}", LogDateTime(currentTime), _separator, localTime.ToLongTimeString(), _separator, diff / 3600, (diff / 60) % 60));
        }
        /* Time to log session to log file */

        public void LogClose(StreamWriter stream)
        {
            DateTime currentTime = DateTime.UtcNow;
            stream.WriteLine(LogDateTime(currentTime) + _separator + "-------------------------- Session End");
        }


        /* This method is used by the log clients so that they can enqueue their */
        // Log messages to the common queue.
        public void Enqueue(object entry)
        {
            // Entries are dropped silently while no log thread runs, so nothing logged before
            // LogInit is kept.
            if (IsRunning())
            {
                //Only store entries if log level allows it.
                ILogEntry logEntry = entry as ILogEntry;
                // Higher LogContent values are more verbose; anything above the current level, or
                // not an ILogEntry, is discarded.
                if (logEntry == null || logEntry.LogLevel > _logLevel)
                {
                    return;
                }
                _entries.Enqueue(entry);
            }
        }
        /// <summary>
        /// Opens today's file in append mode. On access denial it tries Prefix.date.0.Suffix, then
        /// .1; if all three attempts fail it throws.
        /// </summary>
        private string TryCreateStreamWriter(out StreamWriter writer)
        {
            writer = null;
            string dateStr = BaseLogger.GetDateStr(DateTime.Now);
            string fileName = FilePrefix + "." + dateStr + "." + FileSufix;

            for (int i = 0; i < 3; i++)
            {
                try
                {
                    writer = new StreamWriter(_root + "\\" + fileName, true);
                }
                catch (UnauthorizedAccessException)
                {
                    fileName = FilePrefix + "." + dateStr + String.Format(".{0}.", i) + FileSufix;
                    continue;
                }
                break;
            }

            if (writer == null)
            {
                throw new UnauthorizedAccessException("Failed 3 attempts to write in todays log file.");
            }

            return fileName;
        }
        /// <summary>
        /// Log thread loop: it opens a new file when the local day changes, drains the queues,
        /// flushes and sleeps 50 ms until _shutDown is set. Any exception ends the thread silently.
        /// </summary>
        private void Run()
        {
            int currentDay = 0;
            StreamWriter logFile = null;
            try
            {
                for (; ; )
                {
                    // Compares only the day of the month, so the day is tracked by local calendar
                    // day.
                    if (currentDay != DateTime.Now.Day)
                    {
                        //Previous log file need to be closed.
                        if (logFile != null)
                        {
                            logFile.Close();
                        }
                        //Creates new log file.
                        currentDay = DateTime.Now.Day;
                        DirectoryInfo d = Directory.CreateDirectory(_root);
                        // Stores the absolute form of the root, so DailyLogFileName gives a full
                        // path.
                        if (!_root.Equals(d.FullName))
                        {
                            _root = d.FullName;
                            _dailyLogDirectory = _root;
                        }

                        string logFileName = TryCreateStreamWriter(out logFile);
                        //Internal messages.
                        _dailyLogFileName = _root + (_root.Trim().EndsWith("\\") ? logFileName : ("\\" + logFileName));

                        // The header goes before queued internal messages, so it is the first text
                        // in every daily file.
                        OnNewDayLog?.Invoke(logFile);

                        WriteInternalMessages(logFile);
                        // Old files are pruned once per day, when each new file opens.
                        DeleteLog(DaysToKeepLog);
                    }
                    while (_entries.Count > 0 && logFile != null)
                    {
                        var item = _entries.Dequeue();

                        string test = null;
                        ILogEntry logEntry = item as ILogEntry;
                        // The level is checked again here, since it may have been lowered after
                        // the entry was queued.
                        if (logEntry?.LogLevel <= LogLevel)
                        {
                            test = logEntry.GetLogEntry();
                        }

                        if (test != null)
                        {
                            logFile.WriteLine(test);
                            System.Diagnostics.Trace.WriteLine(test);
                        }
                    }

                    WriteInternalMessages(logFile);

                    logFile.Flush();
                    // The shutdown check comes after the drain and flush, so entries queued before
                    // Close are still written.
                    if (_shutDown)
                    {
                        break;
                    }
                    Thread.Sleep(50);
                }

                // The session-end line is written only on normal shutdown, not when an exception
                // ends the loop.
                if (OnLogEnd != null)
                {
                    OnLogEnd(logFile);
                    logFile.Flush();
                }
            }
            catch (Exception)
            {
            }
            logFile?.Close();
        }
        private void WriteInternalMessages(StreamWriter logWriter)
        {
            while (_internalMessagesSynced.Count > 0)
            {
                var msg = _internalMessagesSynced.Dequeue();
                logWriter.WriteLine(msg);
            }
        }
        /// <summary>
        /// Deletes every *.Suffix file in the root older than daysAgo days by last write time.
        /// Files that cannot be deleted, and folder errors, are skipped.
        /// </summary>
        internal void DeleteLog(int daysAgo)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(_root);
                var files = di.GetFiles("*." + FileSufix);
                foreach (FileInfo file in files)
                {
                    try
                    {
                        double delta = (DateTime.Now - file.LastWriteTime).TotalDays;
                        if (delta > daysAgo)
                        {
                            file.Delete();
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Formats as local date, separator, local long time. Example with ";":
        /// "2024-01-05;14:03:07". The offset arguments are ignored by the two-slot format.
        /// </summary>
        public string LogDateTime(DateTime dt)
        {
            //Log file time should be local time. This affects how log file is opened.
            DateTime localDt = dt.ToLocalTime();

            //However time zone must also be logged. 
            var diff = (localDt.Ticks - dt.Ticks) / TimeSpan.TicksPerSecond;

            return string.Format(_dateTimeFormat, localDt.ToString("yyyy-MM-dd"), localDt.ToLongTimeString(), diff / 3600, (diff / 60) % 60);
        }

        public static string GetDateStr(DateTime t)
        {
            // Pads to four-digit year and two-digit month and day, for example 2024-01-05; used in
            // the daily file name.
            return string.Format("{0:000#}-{1:0#}-{2:0#}", t.Year, t.Month, t.Day);
        }
        public static string GetTimeStr(DateTime t)
        {
            return string.Format("{0:0#}-{1:0#}-{2:0#}", t.Hour, t.Minute, t.Second);
        }
        /// <summary>
        /// Rebuilds the format strings and notifies OnSeparatorChange, so a change affects lines
        /// written later.
        /// </summary>
        public string Separator
        {
            get { return _separator; }
            set
            {
                _separator = value;
                _dateTimeFormat = "{0}" + _separator + "{1}";
                _newLogFormat = "{0}" + _separator + "{1}" + _separator + "{2}" + _separator + "{3}";
                OnSeparatorChange?.Invoke(_separator);
            }
        }
        /// <summary>
        /// Blocks until the log thread has written what was queued. Clearing _root lets a later
        /// LogInit with the same path start again.
        /// </summary>
        public void Close()
        {
            _shutDown = true;
            if (IsRunning()) _thread.Join();

            _thread = null;
            _root = "";
            LoggerInitialized = false;
        }
        public bool IsRunning()
        {
            return _thread != null && _thread.IsAlive;
        }
    }

    /// <summary>
    /// General log class that uses the static instance of the SimpleLogger class.
    /// This can be used for smaller projects where it is not needed to create one or more instances with different configurations of the SimpleLogger.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Process-wide logger behind the static Log facade. It writes with ";" and stays idle
        /// until LogInit is called.
        /// </summary>
        private static readonly SimpleLogger Logger = new SimpleLogger() { DaysToKeepLog = 3, FilePrefix = "MobileServer", FileSufix = "log", Separator = ";" };

        public static bool LoggerInitialized
        {
            get { return Logger.LoggerInitialized; }
        }
        public static int DaysToKeepLogging
        {
            get { return Logger.DaysToKeepLog; }
            set { Logger.DaysToKeepLog = value; }
        }
        public static LogContent LogLevel
        {
            get { return Logger.LogLevel; }
            set { Logger.LogLevel = value; }
        }

        public static string DailyLogDirectory
        {
            get { return Logger.DailyLogDirectory; }
        }

        public static string DailyLogFileName
        {
            get { return Logger.DailyLogFileName; }
        }

        public static string LogDateTime(DateTime dt)
        {
            return Logger.LogDateTime(dt);
        }

        public static string Separator
        {
            get { return Logger.Separator; }
        }

        /// <summary>
        /// This function uses the static instance of the SimpleLogger class to log an Exception
        /// </summary>
        /// <param name="exception"></param>
        public static void Exception(Exception exception)
        {
            // Message and stack trace are passed with sanitizing off, so they are not cut to 512
            // characters.
            Error(exception.GetType()?.ToString() + ": " + exception.Message, exception.StackTrace, null, false);
        }

        public static void Internal(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            Logger.Internal(origin, tx, multipleMessages);
        }
        public static void Error(string origin, string tx, IEnumerable<string> multipleMessages = null, bool sanitized = true)
        {
            Logger.Error(origin, tx, multipleMessages, sanitized);
        }
        public static void Warning(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            Logger.Warning(origin, tx, multipleMessages);
        }
        public static void Info(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            Logger.Info(origin, tx, multipleMessages);

        }
        public static void Debug(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            Logger.Debug(origin, tx, multipleMessages);
        }

        /// <summary>
        /// This function uses the static instance of the SimpleLogger class to log a begin trace. All arguments are automatically set to the values of the caller.
        /// </summary>
        /// <param name="memberName">
        /// The calling function. This parameter is optional!
        /// </param>
        /// <param name="sourceFilePath">
        /// The calling files name. This parameter is optional!
        /// </param>
        /// <param name="sourceLineNumber">
        /// The calling line in source file. This parameter is optional!
        /// </param>
        public static void TraceBegin([System.Runtime.CompilerServices.CallerMemberName] string memberName = "", [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "", [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            TraceMessage("Begin", memberName, sourceFilePath, sourceLineNumber);
        }


        /// <summary>
        /// This function uses the static instance of the SimpleLogger class to log a end trace. All arguments are automatically set to the values of the caller.
        /// </summary>
        /// <param name="memberName">
        /// The calling function. This parameter is optional!
        /// </param>
        /// <param name="sourceFilePath">
        /// The calling files name. This parameter is optional!
        /// </param>
        /// <param name="sourceLineNumber">
        /// The calling line in source file. This parameter is optional!
        /// </param>
        public static void TraceEnd([System.Runtime.CompilerServices.CallerMemberName] string memberName = "", [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "", [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            TraceMessage("End", memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// This function uses the static instance of the SimpleLogger class to log a message as a trace.  All arguments are automatically set to the values of the caller.
        /// </summary>
        /// <param name="message">
        /// The message returned by the trace call.
        /// </param>
        /// <param name="memberName">
        /// The calling function. This parameter is optional!
        /// </param>
        /// <param name="sourceFilePath">
        /// The calling files name. This parameter is optional!
        /// </param>
        /// <param name="sourceLineNumber">
        /// The calling line in source file. This parameter is optional!
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static void TraceMessage(string message, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "", [System.Runtime.CompilerServices.CallerFilePath] string srcFilePath = "", [System.Runtime.CompilerServices.CallerLineNumber] int srcLineNum = 0)
            
        {
            string fileName = Path.GetFileName(srcFilePath);
            // Origin is "File.cs : Member" and the text is "message (line)".
            Logger.Trace(fileName + " : " + memberName, string.Format("{0} ({1})", message, srcLineNum), null);
        }

        /// <summary>
        /// This function uses the static instance of the SimpleLogger class to log a string as a trace.
        /// </summary>
        /// <param name="origin">
        /// A string describing the origin of the message
        /// </param>
        /// <param name="tx">
        /// The text to log
        /// </param>
        /// <param name="multipleMessages">
        /// Extra parameter to log any amount of strings at once
        /// </param>
        public static void Trace(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            Logger.Trace(origin, tx, multipleMessages);
        }

        /// <summary>
        /// This function uses the static instance of the SimpleLogger class to log a string as communication.
        /// </summary>
        /// <param name="origin">
        /// A string describing the origin of the message
        /// </param>
        /// <param name="tx">
        /// The text to log
        /// </param>
        /// <param name="multipleMessages">
        /// Extra parameter to log any amount of strings at once
        /// </param>
        public static void Communication(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            Logger.Communication(origin, tx, multipleMessages);
        }



        /// <summary>
        /// This function initializes the static Logger and defines where, how and for how long it shall log to file.
        /// </summary>
        /// <param name="rootParm">
        /// Directory where the log file will be saved.
        /// </param>
        /// <param name="daysToKeep">
        /// Days that the log should be kept.
        /// </param>
        /// <param name="fileName">
        /// Filename prefix. This parameter is optional. If left out the logfile is named "MobileServer"
        /// </param>
        public static void LogInit(string rootParm, int daysToKeep, string fileName = null)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                Logger.FilePrefix = fileName;
            }
            Logger.LogInit(rootParm);
            // Set after init so that retention pruning runs against the new root.
            Logger.DaysToKeepLog = daysToKeep;
        }
        public static void Close()
        {
            Logger.Close();
        }
    }

    /// <summary>
    /// This class is the central instance for logging in the server. 
    /// It handles what implementer is determined (along with what should be logged), by a default LogImplementer, or from received LogEvents.
    /// </summary>
    public class Logger : ILog
    {
        /// <summary>
        /// Singleton instance of the Logger class.
        /// </summary>
        public static Logger Instance = new Logger();

        /// <summary>
        /// Private constructor.
        /// </summary>
        private Logger()
        {
            Implementer = LogImplementer.Instance;
        }

        /// <summary>
        /// The ILog instance which is the object to forward Log events to.
        /// </summary>
        /// <value>The ILog isntance to which Log events being forwarded.</value>
        public ILog Implementer { private get; set; }

        /// <summary>
        /// Forwards the Log request to the Implementer object.
        /// </summary>
        /// <param name="content">The log content.</param>
        /// <param name="origin">The origin.</param>
        /// <param name="text">The text.</param>
        /// <param name="dump">The dump.</param>
        public void Log(LogContent content, string origin, string text, object dump = null)
        {
            // Setting Implementer to null turns logging off through this instance.
            if (Implementer != null)
            {
                Implementer.Log(content, origin, text, dump);
            }
        }
    }
    /// <summary>
    /// Concrete logger. Each level method wraps the text in a SimpleLogEntry stamped with UTC time
    /// and enqueues it.
    /// </summary>
    public class SimpleLogger : BaseLogger, ILog
    {
        public SimpleLogger()
        {
        }
        /// <summary>
        /// Constructor which also initializes the log. This constructor should not be used with the static Logger instance.
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="logFileName"></param>
        public SimpleLogger(string rootPath, string logFileName)
        {
            DaysToKeepLog = 3; //Keep 3 last days.
            if (!string.IsNullOrEmpty(logFileName))
            {
                FilePrefix = logFileName;
            }

            FileSufix = "log";

            Separator = ";";

            LogInit(rootPath);
            
        }
        public void Log(LogContent content, string origin, string text, object dump = null)
        {
            Enqueue(new SimpleLogEntry(content, text, DateTime.UtcNow, origin));
        }
        public void Exception(Exception exception)
        {
            Error(exception.GetType()?.ToString() + ": " + exception.Message, exception.StackTrace, null, false);
        }
        public void Internal(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            // Disabled is used as the level for internal entries; with the lowest value, it passes
            // every level filter.
            Enqueue(new SimpleLogEntry(LogContent.Disabled, tx, DateTime.UtcNow, origin, multipleMessages));

        }
        public void Error(string origin, string tx, IEnumerable<string> multipleMessages = null, bool sanitized = true)
        {
            Enqueue(new SimpleLogEntry(LogContent.Error, tx, DateTime.UtcNow, origin, multipleMessages, sanitized));
        }
        public void Warning(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            Enqueue(new SimpleLogEntry(LogContent.Warning, tx, DateTime.UtcNow, origin, multipleMessages));
        }
        public void Info(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            Enqueue(new SimpleLogEntry(LogContent.Info, tx, DateTime.UtcNow, origin, multipleMessages));

        }
        public void Debug(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            Enqueue(new SimpleLogEntry(LogContent.Debug, tx, DateTime.UtcNow, origin, multipleMessages));

        }
        public void Trace(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            Enqueue(new SimpleLogEntry(LogContent.Trace, tx, DateTime.UtcNow, origin, multipleMessages));

        }
        public void Communication(string origin, string tx, IEnumerable<string> multipleMessages = null)
        {
            Enqueue(new SimpleLogEntry(LogContent.Communication, tx, DateTime.UtcNow, origin, multipleMessages));
        }
    }

    /// <summary>
    /// This class is the implementer of logging instance for logging in the server. It is used as default ILog Implementer for any Logger instance.
    /// </summary>
    public class LogImplementer : ILog
    {
        /// <summary>
        /// Singleton instance of the LogImplementer class.
        /// </summary>
        public static ILog Instance = new LogImplementer();

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LogImplementer()
        {
        }

        /// <summary>
        /// Forwards to the static Log facade by level; dump is not used. Unknown levels throw.
        /// </summary>
        public void Log(LogContent content, string origin, string text, object dump = null)
        {
            switch (content)
            {
                case LogContent.Disabled:
                    VideoOS.Mobile.Portable.Log.Log.Internal(origin, text);
                    break;
                case LogContent.Error:
                    VideoOS.Mobile.Portable.Log.Log.Error(origin, text);
                    break;
                case LogContent.Warning:
                    VideoOS.Mobile.Portable.Log.Log.Warning(origin, text);
                    break; 
                case LogContent.Info:
                    VideoOS.Mobile.Portable.Log.Log.Info(origin, text);
                    break;
                case LogContent.Debug:
                    VideoOS.Mobile.Portable.Log.Log.Debug(origin, text);
                    break;
                case LogContent.Trace:
                    VideoOS.Mobile.Portable.Log.Log.Trace(origin, text);
                    break;
                case LogContent.Communication:
                    VideoOS.Mobile.Portable.Log.Log.Communication(origin, text);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(content));
            }
        }
    }

    /// <summary>
    /// This class is a LogEntry meant for the SimpleLogger class.
    /// </summary>
    public class SimpleLogEntry : ILogEntry
    {
        /// <summary>
        /// Cap in characters for Text and Origin when sanitizing is on.
        /// </summary>
        private const int _sanitizedStringLenght = 512;
        private LogContent _logLevel;
        public string Text;
        public DateTime DateTime;
        public string Origin;

        /// <summary>
        /// Constructor for this concrete SimpleLogEntry class
        /// </summary>
        /// <param name="loglevel">
        /// The LogLevel of the LogEntry
        /// </param>
        /// <param name="text">
        /// The LogEntry text
        /// </param>
        /// <param name="dateTime">
        /// The date and time the LogEntry is written
        /// </param>
        /// <param name="origin">
        /// The LogEntry origin
        /// </param>
        /// <param name="multipleMessages">
        /// The entries in this List will be added to the LogEntryText and separated with the Log SeparatorString
        /// </param>
        /// <param name="sanitized">
        /// Should the function run a sanitize of the LogEntry or not
        /// </param>
        public SimpleLogEntry(LogContent loglevel, string text, DateTime dateTime, string origin, IEnumerable<string> multipleMessages = null, bool sanitized = true)
        {
            LogLevel = loglevel;
            Text = text;
            if (multipleMessages != null)
            {
                foreach (var str in multipleMessages)
                {
                    // Extra messages are joined with the static Log separator. A null text with
                    // extra messages throws here.
                    Text = Text.Equals("") ? Text + str : Text + Log.Separator + str;
                }
            }

            DateTime = dateTime;

            if (sanitized)
            {
                // Text is cut after the extra messages are joined, so the 512 limit covers the
                // whole line.
                Text = Text?.Length > _sanitizedStringLenght ? Text?.Substring(0, _sanitizedStringLenght) : Text;
                Origin = (origin?.Length > _sanitizedStringLenght) ? origin?.Substring(0, _sanitizedStringLenght) : origin;
            }
            else
            {
                Origin = origin;
            }
        }
        public string GetLogEntry()
        {
            // Line layout: time;level;origin;text, using the static Log separator and time format,
            // even for other SimpleLogger instances.
            return string.Format("{0}{1}{2}{3}{4}{5}{6}", Log.LogDateTime(DateTime), Log.Separator, _logLevel, Log.Separator, Origin, Log.Separator, Text);
        }

        public LogContent LogLevel
        {
            get { return _logLevel; }
            set { _logLevel = value; }
        }
    }
    
}
