/*
 * Writes log entries to one file per UTC day from a background thread. Callers on any thread push
 * entries through the static Log helpers into BaseLogger's synchronized queue. The thread started
 * by LogInit drains that queue every 50 ms, writes each formatted line to the file and to Trace,
 * and opens a new file and prunes old ones when the UTC day changes. Close stops and joins the
 * thread, and entries arriving while no thread runs are dropped. TRACE is defined here so the
 * Trace.WriteLine calls are compiled in.
 */
#define TRACE
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Reflection;

namespace VideoOS.Mobile.Windows.Log
{
    public class BaseLogger
    {
        /// <summary>
        /// OnNewDayLog runs with the open stream after each new file is opened, and OnLogEnd runs
        /// once when the thread stops. The constructor points them at NewDayLog and LogClose.
        /// </summary>
        public delegate void LogOnEvent(System.IO.StreamWriter stream);
        public LogOnEvent OnNewDayLog;
        public LogOnEvent OnLogEnd;
        /// <summary>
        /// Raised by the Separator setter with the new value, after both formats are rebuilt.
        /// </summary>
        public delegate void SeparatorChange(string separator);
        public SeparatorChange OnSeparatorChange;
        /// <summary>
        /// _entries wraps _baseEntries in a synchronized Queue so producers can enqueue while the
        /// log thread dequeues.
        /// </summary>
        private readonly Queue _baseEntries;
        private readonly Queue _entries;
        private Thread _thread;
        /// <summary>
        /// Set by Close and read by the log thread, which exits only after draining the queue once
        /// more.
        /// </summary>
        private bool _shutDown;
        private string _separator;
        private string _dateTimeFormat;
        private string _newLogFormat;
        private string _systemName = "";
        private string _root = "";
        public bool LoggingEnabled;
        public bool TraceFlag = true;
        private int _daysToKeepLog = 3;
        public string FilePrefix = "Mobile";
        public string FileSufix = "log";
        private string _dailyLogFileName = "";
        private string _dailyLogDirectory = "";

        /// <summary>
        /// Separator is assigned here so _dateTimeFormat and _newLogFormat exist before any entry
        /// is formatted.
        /// </summary>
        public BaseLogger()
        {
            _baseEntries = new Queue();
            _entries = Queue.Synchronized(_baseEntries);
            Separator = " ";
            OnNewDayLog = new LogOnEvent(NewDayLog);
            OnLogEnd = new LogOnEvent(LogClose);
        }
        public string DailyLogFileName
        {
            get
            {
                return _dailyLogFileName;
            }
        }
        public int DaysToKeepLog
        {
            get
            {
                return _daysToKeepLog;
            }
            // A changed value prunes files at once using the new age, before the field is updated.
            // Setting the same value does nothing.
            set
            {
                if (value != _daysToKeepLog)
                    DeleteLog(value);
                _daysToKeepLog = value;
            }
        }
        public string DailyLogDirectory
        {
            get
            {
                return _dailyLogDirectory;
            }
        }
        public bool LoggerInitialized { get; private set; }
        /// <summary>
        /// Does nothing when rootPath equals the current root, so repeated calls with one path keep
        /// the running thread. A new valid path stops the old thread first, then starts a new one
        /// writing there.
        /// </summary>
        public void LogInit(string rootPath)
        {
            if (_root != rootPath)
            {
                if (CheckFolderIsValid(rootPath) && rootPath != string.Empty)
                {
                    Close();
                    _root = rootPath;
                    _dailyLogDirectory = _root;
                    LoggerInitialized = true;
                    Start();
                }
            }
        }
        /// <summary>
        /// Creates the folder if it is missing. A failure goes to Log.Error, which reaches a file
        /// only if a log thread is already running.
        /// </summary>
        public bool CheckFolderIsValid(string rootPath)
        {
            var folderIsValid = false;
            try
            {
                Directory.CreateDirectory(rootPath);
                folderIsValid = true;
            }
            catch (Exception ex)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, ex.Message);
            }
            return folderIsValid;
        }
        /// <summary>
        /// Starts at most one thread, and clears _shutDown first so the new thread does not exit at
        /// once.
        /// </summary>
        private void Start()
        {
            if (!IsRunning())
            {
                _shutDown = false;
                _thread = new Thread(Run);
                _thread.Name = "LogThread";
                _thread.Start();
            }
        }
        /// <summary>
        /// Writes two header lines, a version marker and the local clock time, each stamped with
        /// the current UTC time through LogDateTime.
        /// </summary>
        public void NewDayLog(StreamWriter stream)
        {
            var utcNow = DateTime.UtcNow;
            var now = DateTime.Now;
            stream.WriteLine(string.Format(_newLogFormat, LogDateTime(utcNow), "Info".PadRight(8), "Log".PadRight(20), "-------------------------- Version:10.1.3100.1"));
            stream.WriteLine(string.Format(_newLogFormat, LogDateTime(utcNow), "Info".PadRight(8), "Log".PadRight(20), "Local time is now:" + now.ToLongTimeString()));
        }
        public void LogClose(StreamWriter stream)
        {
            stream.WriteLine(string.Format(_newLogFormat, LogDateTime(DateTime.UtcNow), "Info".PadRight(8), "Log".PadRight(20), "-------------------------- Session End"));
        }

        /// <summary>
        /// Entries are dropped, not buffered, while no log thread runs, for example before LogInit
        /// or after Close.
        /// </summary>
        public void Enqueue(object entry)
        {
            if (IsRunning())
            {
                _entries.Enqueue(entry);
            }
        }

        /// <summary>
        /// Each pass opens the day's file on a UTC day change, drains the queue, flushes, then
        /// stops if asked or sleeps 50 ms. Any exception ends the thread silently, and the stream
        /// is closed after the catch.
        /// </summary>
        private void Run()
        {
            var dayOfMonth = 0;
            StreamWriter sw = null;
            try
            {
                while (true)
                {
                    // dayOfMonth starts at 0, so the first pass always opens a file.
                    if (dayOfMonth != DateTime.UtcNow.Day)
                    {
                        // New day - close any old stream
                        if (sw != null)
                            sw.Close();

                        // and start new log file
                        string dateStr = GetDateStr(DateTime.UtcNow);
                        dayOfMonth = DateTime.UtcNow.Day;
                        String fileName = FilePrefix + "." + dateStr + "." + FileSufix;
                        // CreateDirectory returns the full path, which replaces _root so a
                        // relative root is kept as an absolute one.
                        var info = Directory.CreateDirectory(_root);
                        if (!_root.Equals(info.FullName))
                        {
                            _root = info.FullName;
                            _dailyLogDirectory = _root;
                        }

                        // Opened in append mode, so restarting on the same day adds to the
                        // existing file.
                        sw = new StreamWriter(_root + "\\" + fileName, true);
                        // The stored name avoids a doubled backslash when _root already ends with
                        // one.
                        _dailyLogFileName = _root + (_root.Trim().EndsWith("\\") ? fileName : "\\" + fileName);

                        // Tell subscribers
                        if (OnNewDayLog != null)
                            OnNewDayLog(sw);
                        // Runs after the new file is opened, so today's file has the newest write
                        // time and is kept.
                        DeleteLog(DaysToKeepLog);
                    }

                    // Log content output
                    while (_entries.Count > 0 && sw != null)
                    {
                        var entry = _entries.Dequeue();

                        var logEntry = entry as ILogEntry;
                        string l;
                        // ILogEntry items format themselves, any other object uses ToString, and
                        // null results are skipped.
                        if (logEntry != null)
                        {
                            l = logEntry.GetLogEntry();
                        }
                        else
                        {
                            l = entry.ToString();
                        }

                        if (l != null)
                        {
                            sw.WriteLine(l);
                            System.Diagnostics.Trace.WriteLine(l);
                        }
                    }

                    sw.Flush();

                    // Checked after draining, so entries enqueued before Close are still written.
                    if (_shutDown)
                        break;


                    Thread.Sleep(50);


                }

                // Execute the dump by request (always)
                if (OnLogEnd != null)
                {
                    OnLogEnd(sw);
                    sw.Flush();
                }
            }
            catch (Exception)
            {
                // logger should not throw exception
            }
            if (sw != null)
                sw.Close();
        }

        /// <summary>
        /// Deletes files with the log suffix in _root whose last write is more than daysAgo days
        /// old. Any error, such as an unset root, is ignored.
        /// </summary>
        internal void DeleteLog(int daysAgo)
        {
            try
            {
                var di = new DirectoryInfo(_root);
                FileInfo[] files = di.GetFiles("*." + FileSufix);

                foreach (var fi in files)
                {
                    if ((DateTime.UtcNow - fi.LastWriteTime).TotalDays > daysAgo)
                        fi.Delete();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Converts a UTC time to local and appends the offset. At UTC+2, difference is 7200
        /// seconds, giving hours 2 and minutes 0, so the time ends with UTC+02:00.
        /// </summary>
        public string LogDateTime(DateTime dt)
        {
            DateTime local = dt.ToLocalTime();
            long difference = (local.Ticks - dt.Ticks) / TimeSpan.TicksPerSecond;

            string log = string.Format(_dateTimeFormat, local.ToString("yyyy-MM-dd"), local.ToLongTimeString(), difference / 3600, difference / 60 % 60);

            return log;
        }

        /// <summary>
        /// Produces the same output as LogDateTime, but takes the input as local time and converts
        /// it to UTC to find the offset.
        /// </summary>
        public string LogDateTimeLocal(DateTime local)
        {
            DateTime dt = local.ToUniversalTime();
            long difference = (local.Ticks - dt.Ticks) / TimeSpan.TicksPerSecond;

            string log = string.Format(_dateTimeFormat, local.ToString("yyyy-MM-dd"), local.ToLongTimeString(), difference / 3600, difference / 60 % 60);

            return log;
        }

        public static string GetDateStr(DateTime t)
        {
            // Pads the year to four digits and the month and day to two, so month 3 and day 7
            // become 03 and 07.
            return string.Format("{0:000#}-{1:0#}-{2:0#}", t.Year, t.Month, t.Day);
        }

        public static string GetTimeStr(DateTime t)
        {
            return string.Format("{0:0#}-{1:0#}-{2:0#}", t.Hour, t.Minute, t.Second);
        }

        /// <summary>
        /// Blocks until the log thread finishes. Clearing _root lets a later LogInit with the same
        /// path start again.
        /// </summary>
        public void Close()
        {
            _shutDown = true;

            if (IsRunning())
                _thread.Join();

            _thread = null;
            _root = "";
        }

        public bool IsRunning()
        {
            return ((_thread != null) && (_thread.IsAlive));
        }

        public string Separator
        {
            get { return _separator; }
            set
            {
                _separator = value;
                // The hour offset always carries a sign and the minutes are padded to two digits.
                // Both formats join their parts with the current separator.
                _dateTimeFormat = "{0}" + _separator + "{1}" + _separator + "UTC{2:+0#;-0#}:{3:0#}";
                _newLogFormat = "{0}" + _separator + "{1}" + _separator + "{2}" + _separator + "{3}";
                if (OnSeparatorChange != null)
                    OnSeparatorChange(_separator);
            }
        }

    }

    public class Log
    {
        /// <summary>
        /// The shared logger used by all the static helpers and by SimpleLogEntry formatting.
        /// </summary>
        public static readonly BaseLogger Logger = new BaseLogger { DaysToKeepLog = 3, FilePrefix = "Mobile", FileSufix = "log", Separator = " " };

        /// <summary>
        /// Affects only the Debug overloads; Info and Error are always enqueued.
        /// </summary>
        public static bool TraceFlag = true;

        public static void Entry(SimpleLogEntry sle)
        {
            Logger.Enqueue(sle);
        }

        public static void Info(string origin, string tx)
        {
            Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Info, tx, DateTime.UtcNow, origin));
        }

        public static void Error(string origin, string tx)
        {
            Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Error, tx, DateTime.UtcNow, origin));
        }

        public static void Debug(string origin, string tx)
        {
            if (TraceFlag)
                Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, tx, DateTime.UtcNow, origin));
        }

        /// <summary>
        /// Enqueues tx, then one row per 16 bytes: a four-digit hex offset, the bytes as characters
        /// with values below 32 shown as dots and padded to 16, then the hex values. Each row is
        /// enqueued when the next starts and the last after the loop, so 20 bytes give tx, row 0000
        /// and row 0010 holding 4 bytes. An empty dump enqueues only tx.
        /// </summary>
        public static void Debug(string origin, string tx, byte[] dump)
        {
            if (TraceFlag)
            {
                string line = tx;

                for (int i = 0; line != null && i < dump.Length; i += 16)
                {
                    Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, line, DateTime.UtcNow, origin));
                    line = "   " + string.Format("{0:x4}: ", i);

                    for (int j = 0; j < 16; j++)
                    {
                        if (j + i < dump.Length)
                        {
                            if (dump[i + j] < 32)
                                line += ".";
                            else
                                line += Convert.ToChar(dump[i + j]);
                        }
                        else
                            line += ' ';
                    }
                    line += "    ";

                    for (int j = 0; j < 16; j++)
                    {
                        if (j + i < dump.Length)
                            line += string.Format("{0:x2} ", dump[i + j]);
                    }
                }

                if (line != null)
                    Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, line, DateTime.UtcNow, origin));
            }
        }

        /// <summary>
        /// Logs one dated line with tx and the raw string, then maps each char to a byte and passes
        /// the bytes to the byte overload. Chars above 255 become '7' and also log an error.
        /// </summary>
        public static void Debug(string origin, string tx, string dump)
        {
            if (TraceFlag)
            {
                var line = DateTime.UtcNow.ToString("yyyy-MM-dd") + " " + DateTime.UtcNow.ToLongTimeString() + "  " + tx;
                Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, line + dump, DateTime.UtcNow, origin));

                byte[] dumpBytes = new byte[dump.Length];
                for (int i = 0; i < dump.Length; i++)
                {
                    char ch = dump[i];
                    try
                    {
                        dumpBytes[i] = Convert.ToByte(ch);
                    }
                    catch (Exception)
                    {
                        dumpBytes[i] = (byte)'7'; // We don't expect to ever have real bytes > 255 in our string.
                        Log.Error("Log::Debug", "Byte too big:" + Convert.ToInt32(ch));
                    }
                }

                Debug(origin, tx, dumpBytes);
            }
        }

        /// <summary>
        /// A non-empty fileName replaces the file prefix before the logger starts.
        /// </summary>
        public static void LogInit(string rootParm, string fileName = null)
        {
            if (!string.IsNullOrEmpty(fileName))
                Logger.FilePrefix = fileName;
            Logger.LogInit(rootParm);
        }
        public static void Close()
        {
            Logger.Close();
        }

    }

    /// <summary>
    /// Formats one log line: the time through Log.Logger.LogDateTime, the type padded to 8, the
    /// origin padded to 20, then the text, joined by single spaces.
    /// </summary>
    public class SimpleLogEntry : ILogEntry
    {
        public enum LogContent { Info, Debug, Audit, Config, Error, Trace, Other };

        public LogContent LogType;
        public string Text;
        public DateTime DateTime;
        public string Origin;

        public SimpleLogEntry(LogContent logType, string text, DateTime dateTime, string origin)
        {
            LogType = logType;
            Text = text;
            DateTime = dateTime;
            Origin = origin;
        }

        public string GetLogEntry()
        {
            return String.Format("{0} {1} {2} {3}", Log.Logger.LogDateTime(DateTime), LogType.ToString().PadRight(8), Origin.PadRight(20), Text);
        }
    }
}
