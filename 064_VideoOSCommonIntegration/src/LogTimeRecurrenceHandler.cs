/*
 * Throttles log entries by time. The first CheckLog call returns Log, and later calls return Log
 * only once the interval has passed since the last logged call, otherwise Nothing. setState is
 * ignored, so clear states are throttled too, and Clone gives the same interval with no history.
 */
using System;

namespace VideoOS.Common.Integration
{
    public class LogTimeRecurrenceHandler : ILogRecurrence
    {
        private readonly TimeSpan _timeBetweenLog;
        private DateTime _lastRun;
        private bool _initiated;

        public LogTimeRecurrenceHandler(TimeSpan timeBetweenLog)
        {
            _timeBetweenLog = timeBetweenLog;
        }

        /// <inheritdoc cref="ILogRecurrence.CheckLog"/>
        public LogCheckResult CheckLog(LogEntry logEntry, bool setState)
        {
            if (_initiated)
            {
                DateTime timeNow = DateTime.Now;
                // With a 5 s interval and a last log at t=0, a call at t=3 s returns Nothing.
                // _lastRun moves only when logging, so suppressed calls don't extend the wait.
                if (timeNow >= _lastRun.Add(_timeBetweenLog))
                {
                    _lastRun = timeNow;
                    return LogCheckResult.Log;
                }

                return LogCheckResult.Nothing;
            }

            _initiated = true;
            _lastRun = DateTime.Now;
            return LogCheckResult.Log;
        }

        /// <inheritdoc cref="ILogRecurrence.Clone"/>
        public ILogRecurrence Clone()
        {
            return new LogTimeRecurrenceHandler(_timeBetweenLog);
        }
    }
}
