/*
 * Notification carrying the dictionary of active performance counter collectors, keyed by string,
 * so handlers can act on the refreshed set.
 */
using System.Collections.Concurrent;
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Entities;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.Events.ActivePerformanceCountersRefreshed;

public class ActiveRefreshedEvent : BaseEvent
{
    public ActiveRefreshedEvent(ConcurrentDictionary<string, PerformanceCounterCollector> item)
    {
        Item = item;
    }

    public ConcurrentDictionary<string, PerformanceCounterCollector> Item { get; }
}
