/*
 * Wraps a System.Threading.Timer that is created stopped. Once Start applies the stored due time
 * and period, it raises OnTimeEvent on a thread-pool thread at each tick. Stop parks the timer
 * again, and Start can be called again to restart the schedule.
 */
using System;
using System.Threading;

namespace VideoOS.RemoteClient.Application.Controllers.PtzSessionController
{
    public class PtzSessionTimer : IPtzSessionTimer, IDisposable
    {
        Timer _ptzSessionTimer;
        TimeSpan _dueTime;
        TimeSpan _period;
        bool _disposed;

        public PtzSessionTimer(TimeSpan dueTime, TimeSpan period)
        {
            _ptzSessionTimer = new Timer(OnTimer, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);

            _dueTime = dueTime;
            _period = period;
        }

        public void Start()
        {
            _ptzSessionTimer.Change(_dueTime, _period);
        }

        public void Stop()
        {
            _ptzSessionTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        public event EventHandler OnTimeEvent;

        private void OnTimer(object state)
        {
            // Handlers receive null event args, not EventArgs.Empty.
            OnTimeEvent?.Invoke(this, null);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls release the underlying timer only once.
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;
                    _ptzSessionTimer.Dispose();
                }
            }
        }
    }
}
