/*
 * Provides one shared timer that raises ProcessSignal about every 20 ms while anything is
 * subscribed. It also holds a throttler that lets an update through at most once per interval. The
 * timer is created stopped; the first subscriber starts it and removing the last one stops it,
 * both under a lock on the instance. A tick raises the event only if the previous tick's handlers
 * have finished, so overlapping ticks are dropped rather than queued. Handlers run on thread pool
 * threads with a null sender.
 */
using System;
using System.Threading;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Data.Datasources;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    public class MetadataProcessSignaller : IDisposable
    {
        private void Timer_Tick(object state)
        {
            // TryEnter does not wait, so a tick that arrives while an earlier callback still holds
            // the lock is skipped.
            if (Monitor.TryEnter(_callbackLockObject))
            {
                try
                {
                    // The delegate is copied locally, so a concurrent remove cannot clear it
                    // between the null check and the call.
                    EventHandler e = _processSignal;
                    e?.Invoke(null, new EventArgs());
                }
                finally
                {
                    Monitor.Exit(_callbackLockObject);
                }
            }
        }

        private bool _disposed;
        private static MetadataProcessSignaller _instance;

        private readonly System.Threading.Timer _timer;
        private bool _timerStarted;
        private EventHandler _processSignal;
        private readonly TimeSpan TimerInterval = TimeSpan.FromMilliseconds(20);
        private object _callbackLockObject = new object();

        /// <summary>
        /// Created on first access and returned on every later access.
        /// </summary>
        public static MetadataProcessSignaller Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MetadataProcessSignaller();
                }

                return _instance;
            }
        }

        private MetadataProcessSignaller()
        {

            // A due time and period of -1 keep the timer stopped until a subscriber arrives.
            _timer = new System.Threading.Timer(Timer_Tick, null, -1, -1);
            _timerStarted = false;
        }

        public event EventHandler ProcessSignal
        {
            add
            {
                lock (this)
                {
                    _processSignal += value;

                    // The schedule starts only if it is not already running, so later subscribers
                    // do not reset it.
                    if (!_timerStarted)
                    {
                        _timer.Change(TimerInterval, TimerInterval);
                        _timerStarted = true;
                    }
                }
            }

            remove
            {
                lock (this)
                {
                    _processSignal -= value;
                    // The delegate becomes null only when its last handler is removed, and that
                    // stops the timer.
                    if (_processSignal == null)
                    {
                        _timer.Change(-1, -1);
                        _timerStarted = false;
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_timer != null)
                    {
                        _timer.Dispose();
                    }
                }
            }

            _disposed = true;
        }
    }

    /// <summary>
    /// Ensures a minimum elapsed between updates being handled.
    /// </summary>
    class UpdateThrottler
    {
        public TimeSpan UpdateInterval { get; set; }
        private DateTime _lastUpdateTime = DateTime.MinValue;

        public UpdateThrottler()
        {
            UpdateInterval = TimeSpan.Zero;
        }

        public UpdateThrottler(TimeSpan updateInterval)
        {
            UpdateInterval = updateInterval;
        }

        /// <summary>
        /// Returns true and records the time when at least UpdateInterval has passed since the last
        /// true result; otherwise it returns false and keeps the old record. The first call always
        /// passes, because the record starts at DateTime.MinValue. With a 100 ms interval, calls at
        /// 0, 60 and 120 ms return true, false, true.
        /// </summary>
        public bool TimeToUpdate()
        {
            var now = DateTime.UtcNow;
            if (now - _lastUpdateTime < UpdateInterval)
            {
                return false;
            }

            _lastUpdateTime = now;
            return true;
        }
    }
}
