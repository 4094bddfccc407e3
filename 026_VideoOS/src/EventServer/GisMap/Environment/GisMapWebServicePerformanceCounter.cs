/*
 * Feeds the map module's web-service request metrics into the event server's MapRequestsPerSec
 * counter, forwarding each operation one-to-one. Initialize installs one shared instance if none
 * exists.
 */
namespace VideoOS.EventServer.GisMap.Environment
{
    using VideoOS.Event.Server.Diagnostics;
    using VideoOS.EventServer.GisMap.Interface;

    public class GisMapWebServicePerformanceCounter : WebServicePerformanceCounter
    {
        public static void Initialize()
        {
            if (Instance == null)
                Instance = new GisMapWebServicePerformanceCounter();
        }

        public override void Increment()
        {
            PerformanceCounters.MapRequestsPerSec.Increment();
        }

        public override void IncrementBy(long value)
        {
            PerformanceCounters.MapRequestsPerSec.IncrementBy(value);
        }

        public override void Decrement()
        {
            PerformanceCounters.MapRequestsPerSec.Decrement();
        }

        public override void SetValue(long value)
        {
            PerformanceCounters.MapRequestsPerSec.SetValue(value);
        }

        /// <summary>
        /// The stopwatch calls are forwarded like the others, and any timing state lives in
        /// MapRequestsPerSec, not in this class.
        /// </summary>
        public override void StartStopwatch()
        {
            PerformanceCounters.MapRequestsPerSec.StartStopwatch();
        }

        public override void StopAndIncrement()
        {
            PerformanceCounters.MapRequestsPerSec.StopAndIncrement();
        }
    }
}
