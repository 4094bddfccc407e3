/*
 * Times one operation at a time and feeds an average: StopAndIncrement adds the elapsed stopwatch
 * ticks to the main counter and 1 to a companion " Base" counter. After operations of 100 and 300
 * ticks, the counters hold 400 and 2, an average of 200.
 */
using System.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Diagnostics;

namespace VideoOS.Event.Server.Diagnostics
{
    class AveragePerformanceCounter : StandardPerformanceCounter
    {
        protected PerformanceCounter _baseCounter;
        protected Stopwatch _stopwatch = new Stopwatch();

        public AveragePerformanceCounter(string category, string counterName) : base(category, counterName)
        {                                                      
            _baseCounter = new PerformanceCounter(category, counterName + " Base", readOnly: false);
            _baseCounter.RawValue = 0;
        }

        public override void StartStopwatch()
        {
            // Reset before Start so a new measurement never includes the previous one's ticks.
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        public override void StopAndIncrement()
        {
            _stopwatch.Stop();
            _counter.IncrementBy(_stopwatch.ElapsedTicks);
            _baseCounter.Increment();
        }

        public override void Dispose()
        {
            _baseCounter.Dispose();
            base.Dispose();
        }
    }   
}
