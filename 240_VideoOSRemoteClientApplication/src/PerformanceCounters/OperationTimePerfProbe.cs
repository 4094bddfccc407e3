/*
 * Drives a performance counter paired with a writable companion counter whose name adds a " Base"
 * suffix, setting both to zero on construction. Start and Finish each write the current Stopwatch
 * timestamp as the raw value and add 10 to the base counter; Lap just calls Finish.
 */
using System.Diagnostics;
namespace VideoOS.RemoteClient.Application.PerformanceCounters
{
    public class OperationTimePerfProbe : PerformanceProbeBase
    {
        private PerformanceCounter _baseCounter { get; set; }

        public OperationTimePerfProbe(string id, string counterName, string counterCategory, PerformanceCounterType counterType) : base(id, counterName, counterCategory, true)
        {
            _baseCounter = new PerformanceCounter(counterCategory, counterName + " Base", false);
            _counter.RawValue = 0;
            _baseCounter.RawValue = 0;
        }

        public override bool Start()
        {
            _counter.RawValue = Stopwatch.GetTimestamp();
            _baseCounter.IncrementBy(10);
            return true;
        }

        public override void Lap()
        {
            Finish();
        }

        public override void Finish()
        {
            _counter.RawValue = Stopwatch.GetTimestamp();
            _baseCounter.IncrementBy(10);
        }
        protected override void Dispose(bool disposing)
        {
            // The base counter is disposed only while _disposed, which the base class keeps, is
            // false.
            if(disposing && !_disposed)
            {
                // Free other state (managed objects).
                _baseCounter.Dispose();
                _baseCounter = null;
            }
            base.Dispose(disposing);
        }
    }
}
