/*
 * Turns a System.Threading.Timer into awaitable ticks: the timer callback signals an
 * AsyncAutoResetEvent, and WaitForNextTickAsync awaits that signal. The event holds at most one
 * pending signal. Ticks that fire while nobody waits therefore collapse into one, and a slow
 * consumer sees a single tick rather than a backlog.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.EnvironmentServices
{
    public class PeriodicTimerService : IPeriodicTimerService, IDisposable
    {
        private Timer _timer = null;
        private AsyncAutoResetEvent _timerSyncEvent = new AsyncAutoResetEvent();
        private bool _disposedValue;

        public PeriodicTimerService(TimeSpan period)
        {
            // Timer rejects periods of UInt32.MaxValue milliseconds or more. Negative periods,
            // including Timeout.InfiniteTimeSpan, are refused here too. A zero period passes and
            // makes the timer fire only once.
            if (period.TotalMilliseconds < 0 || period.TotalMilliseconds >= UInt32.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(period));
            }

            // Due time zero fires the first tick at once, so the first wait completes almost
            // immediately; with a 5 s period later ticks arrive at 5 s, 10 s and so on.
            _timer = new Timer(x => _timerSyncEvent.Set(), null, TimeSpan.Zero, period);
        }

        public Task<bool> WaitForNextTickAsync() => WaitForNextTickAsync(new CancellationToken());

        public async Task<bool> WaitForNextTickAsync(CancellationToken cancellationToken)
        {
            try
            {
                await _timerSyncEvent.WaitAsync(cancellationToken);
                return true;
            }
            catch (Exception)
            {
                // Cancellation of the token, or any other failure while waiting, ends the wait
                // with false instead of an exception.
                return false;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                _timer.Dispose();
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }

    internal sealed class AsyncAutoResetEvent : IDisposable
    {
        /// <summary>
        /// Initial count 0 and maximum 1: a waiter blocks until Set, and at most one unconsumed
        /// signal is kept.
        /// </summary>
        private SemaphoreSlim _inner = new SemaphoreSlim(0, 1);
        private object _lock = new object();

        public void Set()
        {
            // The lock makes the count check and Release a single step; two unlocked Sets could
            // both see 0, and the second Release would exceed the maximum of 1 and throw.
            lock (_lock)
            {
                if (_inner.CurrentCount < 1)
                {
                    _inner.Release();
                }
            }
        }

        public async Task WaitAsync()
        {
            await _inner.WaitAsync();
        }

        public async Task WaitAsync(CancellationToken cancellationToken)
        {
            await _inner.WaitAsync(cancellationToken);
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }
}
