/*
 * Process-wide singleton that appends timestamped, separator-joined lines to files whose names may
 * carry a date mask. WriteLine queues entries per resolved file name under a mutex. In timer mode
 * a periodic Timer flushes the queue; in direct write mode the caller's thread flushes after each
 * line. A flush has three steps: under the lock, unwritten entries are marked PendingWrite and
 * grouped into per-file batches; outside the lock, each batch is appended to its file; under the
 * lock again, written entries are removed and failed ones are unmarked for retry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using System.Linq;

namespace VideoOS.SCH.Base
{
    public class TextLoggerBase
    {
        #region Private inner classes
        /// <summary>
        /// Per-file queue in the live dictionary, and also the per-flush batch type; a batch holds
        /// the same LogEntry objects as the queue, not copies.
        /// </summary>
        private sealed class LogFile
        {
            public LogFile(string logFileName)
            {
                LogFileName = logFileName;
                LogEntries = new List<LogEntry>();
            }

            public string LogFileName { get; set; }
            public List<LogEntry> LogEntries { get; set; }
        }

        /// <summary>
        /// An entry with neither flag waits for the next flush. PendingWrite means a batch being
        /// written holds it, and WrittenToFile marks a successful append, after which the entry is
        /// removed from the queue.
        /// </summary>
        private sealed class LogEntry
        {
            public LogEntry(string logFileName, DateTime timestamp, string logLine)
            {
                LogFileName = logFileName;
                Timestamp = timestamp;
                LogLine = logLine;
                PendingWrite = false;
                WrittenToFile = false;
            }

            public string LogFileName { get; set; }
            public DateTime Timestamp { get; set; }
            public string LogLine { get; set; }
            public bool PendingWrite { get; set; }
            public bool WrittenToFile { get; set; }
        }
        #endregion

        #region Constants

        public const string LineItemSeparatorDefault = ";";
        public const int WriteTimeIntervalInMilliSecDefault = 1000;

        #endregion

        #region Static
        /// <summary>
        /// The sole instance, created by the static constructor and reached through Current; the
        /// instance constructor is private.
        /// </summary>
        private static readonly TextLoggerBase _theLogger;
        #endregion

        #region private instance variables

        /// <summary>
        /// Guards _logFiles, the entry flags and the timer fields. A Mutex must be released by the
        /// thread that acquired it and can be re-acquired by that thread, which
        /// ActivateIndirectWriteMode and WriteLine rely on when they read
        /// WriteTimeIntervalInMilliSec while holding it.
        /// </summary>
        private readonly Mutex _loggerLock;
        private Timer _logWriteTimer;
        private bool _useLogWriteTimer;
        private bool _logWriteTimerActive;
        private int _writeTimeIntervalInMilliSec;

        /// <summary>
        /// Keyed by the file name after mask replacement, so lines whose masks resolve to different
        /// names go to different files.
        /// </summary>
        private Dictionary<string, LogFile> _logFiles;

        #endregion

        static TextLoggerBase()
        {
            _theLogger = new TextLoggerBase();
        }

        public static TextLoggerBase Current
        {
            get { return _theLogger; }
        }
        
        /// <summary>
        /// Inits instance variables.
        /// </summary>
        private void InitData()
        {
            _logFiles = new Dictionary<string, LogFile>();
            // Created stopped; WriteLine and ActivateIndirectWriteMode start it, and the callback
            // stops it when the queue empties.
            _logWriteTimer = new Timer(HandleLogWriteTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            _logWriteTimerActive = false;
            _useLogWriteTimer = true;
            _writeTimeIntervalInMilliSec = WriteTimeIntervalInMilliSecDefault;
        }

        /// <summary>
        /// Private constructor for singleton
        /// </summary>
        private TextLoggerBase()
        {
            _loggerLock = new Mutex(false);
            InitData();
        }

        /// <summary>
        /// Appends the batch's PendingWrite entries to the file in a single write. Any exception is
        /// swallowed, and true is returned only when the write and flush succeeded and the writer
        /// then closed without error.
        /// </summary>
        private bool PersistLogLines(LogFile logToWrite)
        {
            // An empty batch counts as written, which happens often because every known file gets
            // a batch.
            if (logToWrite.LogEntries.Count == 0)
            {
                return true;
            }
            bool success = false;
            bool written = false;

            StringBuilder outputLines = new StringBuilder();
            StreamWriter streamWriter = null;
            try
            {
                streamWriter = new StreamWriter(logToWrite.LogFileName, true);
                foreach (LogEntry le in logToWrite.LogEntries)
                {
                    if (le.PendingWrite)
                    {
                        outputLines.Append(le.LogLine + streamWriter.NewLine);
                    }
                }
                streamWriter.Write(outputLines.ToString());
                streamWriter.Flush();
                written = true;
            }
            catch
            {
            }
            finally
            {
                try
                {
                    if (streamWriter != null)
                    {
                        streamWriter.Close();
                        success = written;
                    }
                    
                }
                catch
                {
                }
            }

            return success;
        }

        /// <summary>
        /// On success, the batch's entries move from PendingWrite to WrittenToFile. On failure they
        /// keep PendingWrite, which UpdateWriteQueue clears so the next flush retries them. The
        /// return value is always true.
        /// </summary>
        private bool PersistLogLines(List<LogFile> logsToWrite)
        {
            foreach (LogFile logFileToWrite in logsToWrite)
            {
                if (PersistLogLines(logFileToWrite))
                {
                    foreach (LogEntry le in logFileToWrite.LogEntries)
                    {
                        if (le.PendingWrite)
                        {
                            le.PendingWrite = false;
                            le.WrittenToFile = true;
                        }
                    }
                }
            }
            return true;

        }

        /// <summary>
        /// Runs on a timer thread in timer mode, or on the caller's thread from WriteLine and
        /// ActivateDirectWriteMode. Overlapping runs cannot take the same entry twice, because
        /// entries already marked PendingWrite are skipped when batches are built.
        /// </summary>
        private void HandleLogWriteTimerCallback(object data)
        {
            _loggerLock.WaitOne();
            List<LogFile> logsToWrite;
            try
            {
                logsToWrite = GetLogEntriesToWrite();
                // In direct mode the timer is switched off on every run, and an empty snapshot
                // ends the run early.
                if (!_useLogWriteTimer)
                {
                    _logWriteTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _logWriteTimerActive = false;
                    if (logsToWrite.Count == 0)
                    {
                        return;
                    }
                }
            }
            finally
            {
                _loggerLock.ReleaseMutex();
            }

            DateTime t0 = DateTime.UtcNow;

            // File I/O happens with the mutex released, so WriteLine callers are not held up by
            // the disk.
            if (PersistLogLines(logsToWrite))
            {
                _ = DateTime.UtcNow.Subtract(t0);
                // Can log elapsed ticks if that is desirable

            }
            // Log info is flushed to disk. Mark the log as complete in memeory
            _loggerLock.WaitOne();
            try
            {
                UpdateWriteQueue(logsToWrite);
                // The timer is stopped only when nothing is queued; the next WriteLine restarts
                // it.
                if (_useLogWriteTimer && _logFiles.Count == 0)
                {
                    _logWriteTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _logWriteTimerActive = false;
                }
            }
            finally
            {
                _loggerLock.ReleaseMutex();
            }


        }

        /// <summary>
        /// Entries are removed by reference from the live bucket, which holds the same objects as
        /// the batch. Entries added during the flush carry no flag and stay queued. A bucket left
        /// empty is dropped from the dictionary.
        /// </summary>
        private void UpdateWriteQueue(List<LogFile> logsToWrite)
        {
            foreach (LogFile logFileToWrite in logsToWrite)
            {
                if (_logFiles.ContainsKey(logFileToWrite.LogFileName))
                {
                    foreach (LogEntry le in logFileToWrite.LogEntries)
                    {
                        if (le.WrittenToFile)
                        {
                            _logFiles[logFileToWrite.LogFileName].LogEntries.Remove(le);
                        }
                        else if (le.PendingWrite)
                        {
                            // PendingWrite flag may be set if operation failes. Reset flag so that it will be retried.
                            le.PendingWrite = false;
                        }
                    }
                    if (_logFiles[logFileToWrite.LogFileName].LogEntries.Count == 0)
                    {
                        _logFiles.Remove(logFileToWrite.LogFileName);
                    }
                }

            }
        }

        /// <summary>
        /// Marks every unflagged entry PendingWrite and groups the entries by file, creating a
        /// batch for each known file even when it gets no entries. If no file has new entries, the
        /// list is cleared. For example, file a with 2 new lines and file b with none give two
        /// batches, with b's empty.
        /// </summary>
        private List<LogFile> GetLogEntriesToWrite()
        {
            List<LogFile> logsToWriteToFile = new List<LogFile>();
            LogFile currentLogBucket;
            bool nothingToLog = true;

            foreach (LogFile logFile in _logFiles.Values)
            {
                currentLogBucket = new LogFile(logFile.LogFileName);
                logsToWriteToFile.Add(currentLogBucket);
                foreach (LogEntry logEntry in logFile.LogEntries)
                {
                    if (!logEntry.WrittenToFile && !logEntry.PendingWrite)
                    {
                        logEntry.PendingWrite = true;
                        currentLogBucket.LogEntries.Add(logEntry);
                        nothingToLog = false;
                    }
                }
            }

            if (nothingToLog)
            {
                logsToWriteToFile.Clear();
            }

            return logsToWriteToFile;
        }

        /// <summary>
        /// The text of the first %word% group is used as a DateTime format string, and Replace puts
        /// that one formatted value in place of every %word% group. For example,
        /// "app_%yyyyMMdd%.log" becomes app_ followed by the UTC timestamp's year, month and day
        /// digits. Only word characters may appear between the percent signs.
        /// </summary>
        private string ReplaceFileNameMask(DateTime timestamp, string fileNameMask)
        {
            //%DATE% -> %timestamp.ToString(..%)%
            // Regular expression to seek for %...% and replace it..
            Regex r;
            Match m = null;
            r = new Regex(@"%(?<DATE>\w+)%");
            m = r.Match(fileNameMask);
            if (m.Success)
            {
                if (m.Groups["DATE"].Success)
                {
                    return r.Replace(fileNameMask, timestamp.ToString(m.Groups["DATE"].Value));
                }
            }
            return fileNameMask;
        }

        /// <summary>
        /// Changing the interval reschedules the timer only while it is running; otherwise the new
        /// value applies at the next start.
        /// </summary>
        public int WriteTimeIntervalInMilliSec
        {
            get
            {
                _loggerLock.WaitOne();
                try
                {
                    return _writeTimeIntervalInMilliSec;
                }
                finally
                {
                    _loggerLock.ReleaseMutex();
                }
            }
            set
            {
                _loggerLock.WaitOne();
                try
                {
                    _writeTimeIntervalInMilliSec = value;
                    if (_logWriteTimerActive)
                    {
                        // Update any log timer that is active
                        _logWriteTimer.Change(_writeTimeIntervalInMilliSec, _writeTimeIntervalInMilliSec);
                    }
                }
                finally
                {
                    _loggerLock.ReleaseMutex();
                }
            }
        }

        public bool DirectWriteMode
        {
            get
            {
                _loggerLock.WaitOne();
                try
                {
                    return !_useLogWriteTimer;
                }
                finally
                {
                    _loggerLock.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// The immediate run writes anything queued and, because timer mode is now off, stops the
        /// timer.
        /// </summary>
        public void ActivateDirectWriteMode()
        {
            _loggerLock.WaitOne();
            try
            {
                _useLogWriteTimer = false;
            }
            finally
            {
                _loggerLock.ReleaseMutex();
            }
            HandleLogWriteTimerCallback(null);
        }

        /// <summary>
        /// Starts the timer even when the queue is empty; the first callback that finds nothing
        /// queued stops it again.
        /// </summary>
        public void ActivateIndirectWriteMode()
        {
            _loggerLock.WaitOne();
            try
            {
                _useLogWriteTimer = true;
                _logWriteTimer.Change(WriteTimeIntervalInMilliSec, WriteTimeIntervalInMilliSec);
                _logWriteTimerActive = true;
            }
            finally
            {
                _loggerLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Each line is the UTC timestamp with milliseconds and a GMT suffix, then the separator,
        /// then the items joined by it; with the default ";", items a and b give
        /// "&lt;timestamp&gt;;a;b". The file name is resolved from the same timestamp before the
        /// lock is taken.
        /// </summary>
        public void WriteLine(string logFileNameMask, IEnumerable<string> lineItems, string itemSeparator)
        {
            DateTime timestamp = DateTime.UtcNow;
            LogEntry l = new LogEntry(null,
                                      timestamp,
                                      timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff 'GMT'") + // Required milli secs precision
                                      itemSeparator +
                                      String.Join(itemSeparator, lineItems.ToArray()));
            l.LogFileName = ReplaceFileNameMask(l.Timestamp, logFileNameMask);
            _loggerLock.WaitOne();
            try
            {
                if (!_logFiles.ContainsKey(l.LogFileName))
                {
                    _logFiles.Add(l.LogFileName, new LogFile(l.LogFileName));
                }
                _logFiles[l.LogFileName].LogEntries.Add(l);

                // In timer mode the method returns here after the finally releases the mutex, and
                // the timer does the writing.
                if (_useLogWriteTimer)
                {
                    if (!_logWriteTimerActive)
                    {
                        // Start wite timer again
                        _logWriteTimer.Change(WriteTimeIntervalInMilliSec, WriteTimeIntervalInMilliSec);
                        _logWriteTimerActive = true;
                    }
                    return;
                }
            }
            finally
            {
                _loggerLock.ReleaseMutex();
            }
            // Not in indirect write mode. Log file information directly to disk (via log file queue)
            HandleLogWriteTimerCallback(null);
        }

        public void WriteLine(string logFileNameMask, IEnumerable<string> lineItems)
        {
            WriteLine(logFileNameMask, lineItems, LineItemSeparatorDefault);
        }

        public void WriteLine(string logFileNameMask, string line)
        {
            WriteLine(logFileNameMask, new string[] { line });
        }
    }
}
