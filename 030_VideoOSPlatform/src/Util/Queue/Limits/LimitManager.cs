using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace VideoOS.Platform.Util.Queue.Limits
{
    /// <summary>
    /// This is a helper class for limiting the resources.
    /// It can be expanded to also monitor how many resources that are used, but this is not necessary, since the limits are mainly equal to available resources.
    /// </summary>
    internal class LimitManager : IDisposable
    {
        internal virtual ConfiguredLimits ConfiguredLimits { get; }
        internal virtual int ConcurrentRequests { get; private set; }
        internal virtual ManualResetEventSlim AllowRequestNotification { get; } = new ManualResetEventSlim(true);

        private readonly object _concurrentRequestsLock = new object();

        public LimitManager(ConfiguredLimits configuredLimits)
        {
            ConfiguredLimits = configuredLimits;
        }

        /// <summary>
        /// Counts one more running request when under MaxConcurrentRequests. When refused, it
        /// resets AllowRequestNotification so callers can wait for a free slot. Every true return
        /// must be matched by exactly one RequestProcessingDone.
        /// </summary>
        internal virtual bool AllowRequestToBeProcessed()
        {
            lock (_concurrentRequestsLock)
            {
                if (ConcurrentRequests >= ConfiguredLimits.MaxConcurrentRequests)
                {
                    if (AllowRequestNotification.IsSet)
                    {
                        AllowRequestNotification.Reset();
                    }
                    return false;
                }
                ConcurrentRequests++;
                return true;
            }
        }

        internal virtual void RequestProcessingDone()
        {
            lock (_concurrentRequestsLock)
            {
                ConcurrentRequests--;
                // Always signals after a release, so waiters can retry AllowRequestToBeProcessed.
                // The retry can still fail if another caller takes the slot first.
                AllowRequestNotification.Set();
            }
        }

        #region disposal of resources
        /// <summary>
        /// Dispoase one time usage resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed;

        /// <summary>
        /// Performes the dispoase operation. Override to dispose reasources not covered by this implementation.
        /// </summary>
        /// <param name="disposing">True if this is a disposal, and not a finalization.</param>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<AllowRequestNotification>k__BackingField",
            Justification = "Known FxCop issue. Backing field is not visible, thus cannot be explicitly disposed. Property is being disposed, so not a problem.")]
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            // Disposed under the counting lock so it cannot happen in the middle of a Reset or
            // Set.
            lock (_concurrentRequestsLock)
            {
                AllowRequestNotification.Dispose();
            }
        }
        #endregion
    }
}
