using VideoOS.EventServer.Common.Domain.Diagnostics;

namespace VideoOS.EventServer.Alarms.Domain.Diagnostics
{
    /// <summary>
    /// Alarms component performance counters.
    /// </summary>
    public interface IAlarmsPerformanceCounters
    {
        /// <summary>
        /// The alarm requests performance counter.
        /// </summary>
        IPerformanceCounter AlarmRequestsPerSec { get; }

        /// <summary>
        /// The alarms performance counter.
        /// </summary>
        IPerformanceCounter AlarmsPerSec { get; }
        
        /// <summary>
        /// The alarm updates performance counter.
        /// </summary>
        IPerformanceCounter AlarmUpdatesPerSec { get; }

        /// <summary>
        /// The alarm queue size performance counter.
        /// </summary>
        IPerformanceCounter AlarmQueueSize { get; }

        /// <summary>
        /// The alarm sessions performance counter.
        /// </summary>
        IPerformanceCounter AlarmSessions { get; }
       
    }
}
