/*
 * Wraps a caller-supplied System.Threading.Timer and controls when it fires, with a default period
 * of 20 minutes. Every schedule change reads the period through TimerPeriod, which can replace the
 * stored period with a number from a test file. Start fires the callback at once and then repeats
 * it. Reset and ResetIfDifferent wait one full period before the first tick. Stop pauses the timer
 * without releasing it, and Dispose releases it.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using VideoOS.CUDAPlugin.CUDAComm;
using VideoOS.CUDAPlugin.Database;
using VideoOS.CUDAPlugin.Messages;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Utilities.Diagnostics.Logging;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class CUDATimer : ICUDATimer
    {
        private Timer _timer;
        private long _period = (long)TimeSpan.FromMinutes(20).TotalMilliseconds;
        private IEnvironmentProvider _environmentProvider;
        bool _disposed;

        public long TimerPeriod
        {
            get
            {
                // The test file is checked on each read. If its first line parses as an integer,
                // that number is returned instead of _period, even after a setter call. For
                // example, a first line of "5000" gives 5000 ms.
                if(_environmentProvider.CudaTestFileExists(out var testFile))
                {
                    var allLines = File.ReadAllLines(testFile);
                    if(allLines.Any())
                    {
                        var line = allLines[0];
                        if (int.TryParse(line, out var newInterval))
                        {
                            return newInterval;
                        }
                    }
                }
                return _period;
            }

            set { _period = value; }
        }
        public CUDATimer(Timer timer) : this(timer, new EnvironmentProvider(new Logger())) { }
        public CUDATimer(Timer timer, IEnvironmentProvider environmentProvider)
        {
            _timer = timer;
            _environmentProvider = environmentProvider;
        }
        public void Start()
        {
            // A due time of 0 runs the callback immediately, then every TimerPeriod milliseconds.
            _timer.Change(0, TimerPeriod);
        }

        public void Stop()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Reset()
        {
            _timer.Change(TimerPeriod, TimerPeriod);
        }

        public bool ResetIfDifferent(TimeSpan nextTime)
        {
            // For example, with the default 1,200,000 ms and a nextTime of 10 minutes, the values
            // differ. The period becomes 600,000 and the timer restarts with a full wait, so the
            // method returns true. Equal values leave the schedule untouched.
            if (Math.Abs(TimerPeriod - nextTime.TotalMilliseconds) > 0.0001)
            {
                TimerPeriod = (long)nextTime.TotalMilliseconds;
                _timer.Change(TimerPeriod, TimerPeriod);
                return true;
            }
            return false;
        }
        
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed is set only on the disposing path, so repeated Dispose calls do nothing.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_timer != null)
                    {
                        _timer.Dispose();
                        _timer = null;
                    }

                    _disposed = true;
                }
            }
        }
    }
}
