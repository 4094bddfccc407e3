using System;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// True on every tick of the Windows Forms timer, and on every _highLowRate-th tick of the
    /// thread timer.
    /// </summary>
    internal class PlaybackTimerTickEventArgs : EventArgs
    {
        public bool IsLowResolutionTick { get; private set; }

        public PlaybackTimerTickEventArgs(bool idLowResolutionTick)
        {
            IsLowResolutionTick = idLowResolutionTick;
        }
    }

    internal static class PlaybackTimerFactory
    {
        public static PlaybackTimer CreatePlaybackTimer(int interval, bool newType)
        {
            // The thread timer always uses 50 ms as its low-resolution period.
            var playbackTimer = newType ? (PlaybackTimer) new PlaybackTimerBasedOnThreadSleep(interval, 50) : new PlaybackTimerOldFashion(interval);
            return playbackTimer;

        }
    }

    /// <summary>
    /// Created to be used in place of the Windows.Forms timer in the playback controls. It has the ability to tick at a high speed without any noticeable differece in CPU performance.
    /// It is an easy replacement to the Windows.Forms.Timer, but only the operations availble in the base class is avaialble in this implementation.
    /// The event is raised at the given rate, but there is a lower rate limit implemented where only each lowFequency event is raised. 
    /// This can be used in situations where the normal GUI update rate do not need to be fulfilled.
    /// Note that the high frequency is the frequency that the timer is enabled with, and the low frequency (always 50ms) is a low freqency. E.g. Using highfrequency of 5 will raise an event each 5ms, where
    /// each 10th event is a low frequency event (raised each 50ms).
    /// This class is thread safe compared with the Windows.Forms.Timer, that need to have the Timer.Tick raised on the GUI thread.
    /// </summary>
    abstract class PlaybackTimer : IDisposable
    {
        public abstract bool Enabled { internal get; set; }
        /// <summary>
        /// This is a public field, not an event. It starts as an empty delegate so it can be
        /// invoked without a null check, and assigning to it replaces all handlers.
        /// </summary>
        public EventHandler<PlaybackTimerTickEventArgs> Tick = (sender, args) => { };
        abstract public int Interval { get; }
        public abstract void Dispose();
    }

    class PlaybackTimerOldFashion : PlaybackTimer
    {
        private Timer _timer;
        public override bool Enabled
        {
            internal get
            {
                return _timer.Enabled;
            }
            set
            {
                _timer.Enabled = value;
            }
        }

        public override int Interval
        {
            get
            {
                return _timer.Interval;
            }
        }

        public PlaybackTimerOldFashion(int interval)
        {
            _timer = new Timer();
            _timer.Interval = interval;
            _timer.Tick += _timer_Tick;
        }

        public override void Dispose()
        {
            _timer.Dispose();
        }

        void _timer_Tick(object sender, EventArgs e)
        {
            // Raised on the UI thread, and every tick counts as low-resolution.
            Tick(null, new PlaybackTimerTickEventArgs(true));
        }
    }

    class PlaybackTimerBasedOnThreadSleep : PlaybackTimer
    {
        private Thread _timerThread;
        private readonly object _syncObject = new object();
        private volatile bool _enabled;
        private volatile bool _running = true;
        private readonly int _interval;
        private readonly int _highLowRate;
        private int _numberOfHighResolutionEvents;

        public override bool Enabled
        {
            internal get
            {
                return _enabled;
            }
            set
            {
                if (value)
                {
                    // The thread is created on first enable and reused afterwards. As a background
                    // thread it does not keep the process alive.
                    if (_timerThread == null)
                    {
                        _timerThread = new Thread(ThreadMethod);
                        _timerThread.Name = "PlaybackTimerBasedOnThreadSleep tick thread";
                        _timerThread.IsBackground = true;
                        _timerThread.Start();
                    }
                    lock (_syncObject)
                    {
                        _enabled = true;
                        Monitor.Pulse(_syncObject);
                    }
                }
                else
                {
                    lock (_syncObject)
                    {
                        _enabled = false;
                        Monitor.Pulse(_syncObject);
                    }
                    // When a cycle is partly done, disabling raises one extra low-resolution tick
                    // on the calling thread.
                    if (_numberOfHighResolutionEvents != 0)
                    {
                        EventHandler<PlaybackTimerTickEventArgs> handler2 = Tick;
                        if (handler2 != null)
                            handler2(null, new PlaybackTimerTickEventArgs(true));
                    }
                }
            }
        }

        public override int Interval
        {
            get
            {
                return _interval;
            }
        }

        public PlaybackTimerBasedOnThreadSleep(int highFrequency, int lowFrequency)
        {
            _interval = highFrequency;
            // This uses integer division. For example, 5 and 50 give 10; an interval above 50
            // gives 0, which makes every tick low-resolution. highFrequency must be nonzero.
            _highLowRate = lowFrequency / highFrequency;
            _running = true;
        }

        public override void Dispose()
        {
            // Clearing _running and pulsing ends the loop. A thread that is currently sleeping
            // finishes that sleep first.
            _running = false;
            lock (_syncObject)
            {
                _enabled = false;
                Monitor.Pulse(_syncObject);
            }
        }

        private void ThreadMethod()
        {
            while (_running)
            {
                if (_enabled)
                {
                    bool idLowResolutionTick = false;
                    Interlocked.Increment(ref _numberOfHighResolutionEvents);
                    if (_numberOfHighResolutionEvents >= _highLowRate)
                    {
                        idLowResolutionTick = true;
                        Interlocked.Exchange(ref _numberOfHighResolutionEvents, 0);
                    }
                    // Raised on the timer thread, not the UI thread. The real period is the
                    // handler time plus _interval.
                    Tick(null, new PlaybackTimerTickEventArgs(idLowResolutionTick));
                    Thread.Sleep(_interval);
                }
                else
                {
                    lock (_syncObject)
                    {
                        // The flags are rechecked under the lock so a Pulse from Enabled or
                        // Dispose is not lost. The 5000 ms timeout re-runs the loop in any case.
                        if (_running)
                        {
                            if (!_enabled)
                                Monitor.Wait(_syncObject, 5000);
                        }
                    }
                }
            }
        }
    }
}
