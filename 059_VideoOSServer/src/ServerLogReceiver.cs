using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Server.Libraries.LogServer.DataAccess;

namespace VideoOS.Server
{
    /// <summary>
    /// The management server's log receiver: entries of the enabled logs are queued and written to
    /// the log server at the shortest of the logs' database write intervals, and after each write the
    /// audit entries that the database queued are sent on. Entries that could not be written stay
    /// queued for the next round; skipQueue writes at once.
    /// </summary>
    internal sealed class ServerLogReceiver : ILogReceiver
    {
        private readonly Dictionary<LogType, LogDefinition> _logs;
        private readonly int _numberOfLogsToRead;
        private readonly List<LogEntry> _queue = new List<LogEntry>();
        private Timer _timer;

        public ServerLogReceiver(Dictionary<LogType, LogDefinition> logs, int numberOfLogsToRead)
        {
            _logs = logs;
            _numberOfLogsToRead = numberOfLogsToRead;
        }

        public void Initialize()
        {
            int interval = _logs.Values.Select(log => log.MillisecondsBetweenDatabaseWrites).Where(ms => ms > 0).DefaultIfEmpty(1000).Min();
            _timer = new Timer(_ => WriteQueuedEntries(), null, interval, interval);
        }

        public void Close()
        {
            _timer?.Dispose();
            _timer = null;
            WriteQueuedEntries();
        }

        public void AddLogEntry(LogEntry logEntry)
        {
            AddLogEntries(new[] { logEntry }, false);
        }

        public void AddLogEntry(LogEntry logEntry, bool skipQueue)
        {
            AddLogEntries(new[] { logEntry }, skipQueue);
        }

        public void AddLogEntries(LogEntry[] logEntries)
        {
            AddLogEntries(logEntries, false);
        }

        public void AddLogEntries(LogEntry[] logEntries, bool skipQueue)
        {
            if (logEntries == null)
                throw new ArgumentNullException(nameof(logEntries));

            var enabled = logEntries.Where(IsLogged).ToArray();
            if (skipQueue)
            {
                LogDataAccessor.CreateLogEntries(enabled);
                return;
            }

            lock (_queue)
            {
                _queue.AddRange(enabled);
            }
        }

        /// <summary>
        /// An entry is logged when the log of its kind is configured and enabled.
        /// </summary>
        internal bool IsLogged(LogEntry logEntry)
        {
            LogType logType = logEntry is LogEntryAudit ? LogType.AuditLog : logEntry is LogEntryRule ? LogType.RuleLog : LogType.SystemLog;
            return _logs.TryGetValue(logType, out LogDefinition definition) && definition.Enabled;
        }

        private void WriteQueuedEntries()
        {
            LogEntry[] entries;
            lock (_queue)
            {
                entries = _queue.ToArray();
                _queue.Clear();
            }

            int written = 0;
            try
            {
                foreach (var logEntry in entries)
                {
                    LogDataAccessor.CreateLogEntry(logEntry);
                    written++;
                }

                using (var logDataQueueManager = new LogDataQueueManager(_numberOfLogsToRead))
                {
                    while (logDataQueueManager.PopQueueAndSendToLogSvc(LogType.AuditLog))
                    {
                    }
                }
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                Server.Instance?.Logger?.LogWarning("Log entries not written to the log server: {0}", e.Message);
            }
            finally
            {
                lock (_queue)
                {
                    _queue.InsertRange(0, entries.Skip(written));
                }
            }
        }
    }
}
