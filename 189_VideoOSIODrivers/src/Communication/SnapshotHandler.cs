using System;
using System.Diagnostics;
using System.Threading;

namespace VideoOS.IO.Drivers.Communication
{
    /// <summary>
    /// Runs a periodic timer; each tick raises Timer and then calls RecordSnapshot on the timer's
    /// thread.
    /// </summary>
    public class SnapshotHandler : IDisposable
    {
        private bool disposedValue;

        public bool Stopped { get; private set; }

        public delegate void SnapshotTimerEventHandler(object sender, EventArgs e);

        public event SnapshotTimerEventHandler Timer;

        protected virtual void OnSnapshotTimerEvent(EventArgs args)
        {
            Timer?.Invoke(this, args);
        }

        private SnapshotTimer internalTimer = new SnapshotTimer();

        public SnapshotHandler()
        {
            // The handler runs on a thread-pool thread, not the thread that called Start.
            internalTimer.Elapsed += (s, e) =>
            {
                RecordSnapshotEntry();
            };
        }

        /// <summary>
        /// Definition of snapshot recording.
        /// Should be implemented by the user of the class.
        /// This method implementation is responsible for storing snapshot data.
        /// </summary>
        protected virtual void RecordSnapshot()
        {
        }

        /// <summary>
        /// Starts the snapshot timer and begins to periodically snapshot the
        /// internal recorded trace points.
        /// </summary>
        public void Start(int waitTimeout)
        {
            // Stopping first lets Start be called again without the "already started" exception;
            // the first tick comes after waitTimeout, and then every waitTimeout.
            Stop();
            internalTimer.Start(waitTimeout, waitTimeout);
            Stopped = false;
        }

        /// <summary>
        /// Stops the snapshot timer
        /// </summary>
        public void Stop()
        {
            // Guarded because SnapshotTimer.Stop throws when the timer is not running.
            if (internalTimer.IsStarted)
            {
                internalTimer.Stop();
            }
            Stopped = true;

        }

        /// <summary>
        /// Records a snapshot entry.
        /// </summary>
        private void RecordSnapshotEntry()
        {
            // Subscribers are notified before the subclass records its snapshot.
            OnSnapshotTimerEvent(EventArgs.Empty);
            RecordSnapshot();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    internalTimer?.Dispose();
                    internalTimer = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A simple high precision timer.
        /// </summary>
        private class SnapshotTimer : IDisposable
        {
            /// <summary>
            /// The thread timer is set to fire this many milliseconds early, and the callback
            /// spin-waits the rest of the way to hit the exact time.
            /// </summary>
            private const long timerPrecision = 50;
            private const int minDueTime = 1;

            private Timer internalTimer;
            private Stopwatch stopWatch;
            private long nextElapseTime;
            private int registeredPeriod;
            private volatile bool stopping;
            private bool disposedValue;

            public event EventHandler<EventArgs> Elapsed;

            /// <summary>
            /// Indicate whether timer is started.
            /// </summary>
            public bool IsStarted { get; private set; }

            public void OnElapsed(EventArgs args)
            {
                Elapsed?.Invoke(this, args);
            }

            private object sync = new object();

            /// <summary>
            /// Initializes a new instance of the <see cref="SnapshotTimer"/> class.
            /// </summary>
            public SnapshotTimer()
            {
                stopWatch = new Stopwatch();
                nextElapseTime = 0;
            }

            /// <summary>
            /// Ticks are scheduled against one stopwatch, so late callbacks do not push later ticks
            /// back.
            /// </summary>
            private void InternalTimerCallback(object state)
            {
                while (stopWatch.ElapsedMilliseconds < nextElapseTime)
                {
                    Thread.SpinWait(32);
                }

                OnElapsed(EventArgs.Empty);

                // The lock means Stop cannot run between reading stopping and rescheduling the
                // timer.
                lock (sync)
                {
                    if (stopping)
                    {
                        return;
                    }

                    nextElapseTime += registeredPeriod;
                    // For period 200 and a next tick at 400 ms with 205 ms elapsed, the due time
                    // is 400-205-50 = 145 ms.
                    var internalTimerDueTime = (int)(nextElapseTime - stopWatch.ElapsedMilliseconds - timerPrecision);
                    // At least 1 ms, so a late callback reschedules at once instead of passing a
                    // negative time.
                    internalTimer.Change(Math.Max(minDueTime, internalTimerDueTime), Timeout.Infinite);
                }
            }

            /// <summary>
            /// Starts the Snapshot timer.
            /// </summary>
            /// <param name="dueTime">How long to wait before starting the first time this timer is invoked, in millisceonds.</param>
            /// <param name="period">How often to invoke the this timer, in milliseconds.</param>
            public void Start(int dueTime, int period)
            {
                // A dueTime of 0 is allowed and fires right away; the period must be positive.
                if (dueTime < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(dueTime));
                }

                if (period <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(period));
                }

                if (IsStarted)
                {
                    throw new InvalidOperationException("Timer is already started.");
                }

                lock (sync)
                {
                    internalTimer = new Timer(InternalTimerCallback);

                    registeredPeriod = period;
                    nextElapseTime = dueTime;
                    stopWatch.Restart();
                    // A one-shot timer; each callback re-arms it, so callbacks never overlap.
                    internalTimer.Change(dueTime, Timeout.Infinite);

                    IsStarted = true;
                    stopping = false;
                }
            }

            /// <summary>
            /// Stops the SnapShot timer.
            /// </summary>
            public void Stop()
            {
                if (!IsStarted)
                {
                    throw new InvalidOperationException("Timer is not started.");
                }

                lock (sync)
                {
                    stopping = true;
                }

                // Disposing with a wait handle and then waiting makes Stop block until any running
                // callback has finished.
                using (WaitHandle handle = new AutoResetEvent(false))
                {
                    internalTimer.Dispose(handle);

                    // Calling Stop from inside an Elapsed handler would wait on its own callback.
                    WaitHandle.WaitAll(new WaitHandle[] { handle });

                    internalTimer = null;
                }

                IsStarted = false;
            }

            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        if (IsStarted)
                        {
                            Stop();
                        }
                    }

                    disposedValue = true;
                }
            }

            public void Dispose()
            {
                Dispose(true);
            }
        }
    }
}
