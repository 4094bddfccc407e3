/*
 * Provides an awaitable auto-reset signal. Set leaves at most one pending signal, and each
 * completed WaitAsync consumes it, so the event resets for the next waiter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public sealed class AsyncAutoResetEvent : IDisposable
    {
        /// <summary>
        /// Starts unsignaled with a count of 0 and a maximum of 1, so the count is the signaled
        /// flag.
        /// </summary>
        private SemaphoreSlim _inner = new SemaphoreSlim(0, 1);
        private object _lock = new object();

        public void Set()
        {
            lock (_lock)
            {
                // The lock makes the check and Release one step, so back-to-back Sets keep the
                // count at 1 instead of exceeding the maximum.
                if (_inner.CurrentCount < 1)
                {
                    _inner.Release();
                }
                else
                {
                    // The event was already in a signaled state
                    // nothing needed to be done.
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
