/*
 * Times a possibly nested operation in milliseconds. Overlapping Start calls are counted, and the
 * stopwatch restarts only when the count is zero or below. Only the Finish that brings the count
 * back to exactly zero stops the stopwatch and publishes the elapsed time. Start(true) drops
 * pending starts first, so timing begins afresh.
 */
using System.Diagnostics;

using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.Application.PerformanceCounters
{
    public class OperationTimeWithLatchPerfProbe : PerformanceProbeBase
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();

        private readonly object _startsCountLock = new object();
        private int _startsCount;

        public OperationTimeWithLatchPerfProbe(string id, string counterName, string counterCategory)
            : base(id, counterName, counterCategory, true)
        {
        }

        public override bool Start(bool cancelLastStart)
        {
            lock (_startsCountLock)
            {
                if (cancelLastStart)
                {
                    _startsCount = 0;
                }
            }
            return Start();
        }

        public override bool Start()
        {
            lock (_startsCountLock)
            {

                if (_startsCount <= 0)
                {
                    _stopwatch.Reset();
                    _stopwatch.Start();

                    _startsCount = 0;
                }

                _startsCount++;
            }

            return true;
        }

        public override void Finish()
        {
            lock (_startsCountLock)
            {
                // Example: Start, Start, Finish leaves the count at 1 and returns early, and the
                // next Finish reaches 0 and publishes. A Finish with no prior Start makes the
                // count -1 and also returns early.
                if ((--_startsCount) != 0)
                {
                    return;
                }
            }

            _stopwatch.Stop();

            // Zeroing the counter before adding makes it hold only the latest elapsed time, not a
            // running total.
            _counter.RawValue = 0L;
            _counter.IncrementBy(_stopwatch.ElapsedMilliseconds);
        }

        public override void Reset()
        {
            _counter.RawValue = 0L;
        }
    }
}
