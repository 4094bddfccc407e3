/*
 * Counts requests in progress against Configuration.MaxConcurrentRequests under one lock, and
 * mirrors whether room is left in AllowRequestNotification, which starts set. Each true from
 * AllowRequestToBeProcessed must be paired with exactly one later RequestProcessingDone, or the
 * count stays raised and fewer requests get through.
 */
#define CODE_ANALYSIS
namespace VideoOS.Platform.Util.Queue {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;

    internal class LimitManager : IDisposable
    {
        internal virtual QueueConfiguration Configuration { get; }
        internal virtual int ConcurrentRequests { get; private set; }

        internal virtual ManualResetEventSlim AllowRequestNotification { get; } = new ManualResetEventSlim(true);

        private readonly object _concurrentRequestsLock = new object();
        private bool _disposed;

        public LimitManager(QueueConfiguration configuration) {
            Configuration = configuration;
        }

        internal virtual Boolean AllowRequestToBeProcessed() {
            lock (_concurrentRequestsLock) {
                // do not allow the limits to exceed the configured maximums
                if (ConcurrentRequests >= Configuration.MaxConcurrentRequests) {
                    // Resetting marks the limit as reached so callers can block on the event. With
                    // a maximum of 2, the third call returns false and resets it; the next
                    // RequestProcessingDone drops the count to 1 and sets it again.
                    if (AllowRequestNotification.IsSet) {
                        AllowRequestNotification.Reset();
                    }
                    return false;
                }

                ConcurrentRequests += 1;

                return true;
            }
        }

        internal virtual void RequestProcessingDone() {
            lock (_concurrentRequestsLock) {
                ConcurrentRequests -= 1;
                AllowRequestNotification.Set();
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<AllowRequestNotification>k__BackingField", Justification = "Known FxCop issue. Backing field is not visible, thus cannot be explicitly disposed. Property is being disposed, so not a problem.")]
        protected virtual void Dispose(Boolean disposing) {
            if (_disposed) return;
            // A repeated Dispose call returns here without disposing the event twice.
            _disposed = true;
            // First, lock is held to ensure the notification object would not disposed while some other threads still use it
            lock (_concurrentRequestsLock) {
                AllowRequestNotification.Dispose();
            }
        }
    }
}
