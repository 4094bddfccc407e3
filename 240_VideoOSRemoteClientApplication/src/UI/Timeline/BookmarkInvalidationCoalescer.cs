/*
 * Merges bookmark change notifications into one time range per device and passes each merged range
 * to the invalidate callback once changes pause for the quiet period, or at once when an Add
 * arrives after the maximum postponement has passed. Each Add widens or creates the device's range
 * and restarts the DispatcherTimer, whose tick calls Flush. Flush empties the pending state before
 * it makes any callback. Stop detaches the tick and drops pending ranges, after which Add does
 * nothing. The dictionary has no locking, and the timer ticks on the dispatcher of the thread that
 * built this object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    /// <summary>
    /// Coalesces bookmark invalidation requests per camera so a burst of bookmark changes
    /// results in one timeline refresh request per camera.
    /// </summary>
    internal sealed class BookmarkInvalidationCoalescer
    {
        // Time to wait after the last change before refreshing.
        private static readonly TimeSpan QuietPeriod = TimeSpan.FromMilliseconds(300);

        // Maximum delay for a continuous stream of changes, so open timelines update promptly.
        private static readonly TimeSpan MaximumPostponement = TimeSpan.FromSeconds(2);

        private readonly Action<Guid, DateTime, DateTime> _invalidate;
        private readonly DispatcherTimer _timer;
        private readonly Dictionary<Guid, PendingRange> _pendingByDevice = new Dictionary<Guid, PendingRange>();
        /// <summary>
        /// DateTime.MaxValue means nothing is pending; Flush sets it back to this value.
        /// </summary>
        private DateTime _firstPendingUtc = DateTime.MaxValue;
        /// <summary>
        /// Set once by Stop and never cleared, so a stopped instance cannot be restarted.
        /// </summary>
        private bool _stopped;

        internal BookmarkInvalidationCoalescer(Action<Guid, DateTime, DateTime> invalidate)
        {
            if (invalidate == null)
            {
                throw new ArgumentNullException(nameof(invalidate));
            }

            _invalidate = invalidate;
            // Background priority makes the tick run only after higher-priority dispatcher work.
            _timer = new DispatcherTimer(DispatcherPriority.Background);
            _timer.Interval = QuietPeriod;
            _timer.Tick += Timer_Tick;
        }

        internal void Add(Guid deviceId, DateTime timeBegin, DateTime timeEnd)
        {
            if (_stopped)
            {
                return;
            }

            // Repeated changes for one device merge: a pending 10:00–10:05 plus a new 10:03–10:10
            // becomes 10:00–10:10.
            if (_pendingByDevice.TryGetValue(deviceId, out PendingRange existing))
            {
                existing.Widen(timeBegin, timeEnd);
            }
            else
            {
                _pendingByDevice.Add(deviceId, new PendingRange(timeBegin, timeEnd));
            }

            DateTime now = DateTime.UtcNow;
            // The first change of a batch starts the postponement clock.
            if (_firstPendingUtc == DateTime.MaxValue)
            {
                _firstPendingUtc = now;
            }

            // With a change every 100 ms, the 300 ms timer never fires; the first Add at least 2 s
            // after the batch began flushes it. The check runs only here, so the last changes of a
            // burst still wait for the quiet period.
            if (now - _firstPendingUtc >= MaximumPostponement)
            {
                Flush();
                return;
            }

            // Stop followed by Start restarts the full interval from now.
            _timer.Stop();
            _timer.Start();
        }

        internal void Flush()
        {
            _timer.Stop();
            if (_pendingByDevice.Count == 0)
            {
                _firstPendingUtc = DateTime.MaxValue;
                return;
            }

            // Copying and clearing before any callback means an Add made from inside a callback
            // starts a new batch instead of changing the dictionary during enumeration.
            var pending = new List<KeyValuePair<Guid, PendingRange>>(_pendingByDevice);
            _pendingByDevice.Clear();
            _firstPendingUtc = DateTime.MaxValue;
            foreach (KeyValuePair<Guid, PendingRange> item in pending)
            {
                _invalidate(item.Key, item.Value.TimeBegin, item.Value.TimeEnd);
            }
        }

        internal void Stop()
        {
            if (_stopped)
            {
                return;
            }

            // Pending ranges are discarded without being passed to the callback.
            _stopped = true;
            _timer.Tick -= Timer_Tick;
            _timer.Stop();
            _pendingByDevice.Clear();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            Flush();
        }

        private sealed class PendingRange
        {
            internal PendingRange(DateTime timeBegin, DateTime timeEnd)
            {
                TimeBegin = timeBegin;
                TimeEnd = timeEnd;
            }

            internal DateTime TimeBegin { get; private set; }

            internal DateTime TimeEnd { get; private set; }

            /// <summary>
            /// Only widens the range; a narrower or contained range leaves it unchanged.
            /// </summary>
            internal void Widen(DateTime timeBegin, DateTime timeEnd)
            {
                if (timeBegin < TimeBegin)
                {
                    TimeBegin = timeBegin;
                }

                if (timeEnd > TimeEnd)
                {
                    TimeEnd = timeEnd;
                }
            }
        }
    }
}
