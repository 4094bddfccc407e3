using System;
using System.Threading;

namespace VideoOS.UI.Common.Facilitators
{
    /// <summary>
    /// Hands the last event of each delay on to its action: the first event starts the delay, later ones replace the
    /// waiting data, and when the delay ends the action gets the newest data (on a thread-pool thread). So the action
    /// runs at most once per delay. Disposing drops data that still waits.
    /// </summary>
    public class EventDrivenBufferWithDelay<T> : IEventDrivenBufferWithDelay<T>
    {
        private readonly Action<T> _action;
        private readonly int _delayMilliseconds;
        private readonly object _lock = new object();
        private Timer _timer;
        private T _pendingData;
        private bool _isPending;
        private bool _disposed;

        public EventDrivenBufferWithDelay(Action<T> action, int delayMilliseconds)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));
            _delayMilliseconds = delayMilliseconds;
            _timer = new Timer(OnDelayElapsed, null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Execute(T data)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
                _pendingData = data;
                if (!_isPending)
                {
                    _isPending = true;
                    _timer.Change(_delayMilliseconds, Timeout.Infinite);
                }
            }
        }

        private void OnDelayElapsed(object state)
        {
            T data;
            lock (_lock)
            {
                if (_disposed || !_isPending)
                {
                    return;
                }
                data = _pendingData;
                _pendingData = default(T);
                _isPending = false;
            }
            _action(data);
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                _isPending = false;
                _pendingData = default(T);
                _timer.Dispose();
                _timer = null;
            }
        }
    }
}
