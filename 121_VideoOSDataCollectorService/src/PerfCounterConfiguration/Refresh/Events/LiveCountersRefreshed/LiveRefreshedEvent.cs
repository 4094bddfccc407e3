/*
 * Notification carrying the live counter collectors that remain after inactive ones were removed;
 * Item holds the same dictionary instance it was given.
 */
using System.Collections.Concurrent;
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Entities;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.Events.LiveCountersRefreshed;

public class LiveRefreshedEvent : BaseEvent
{
    public LiveRefreshedEvent(ConcurrentDictionary<string, PerformanceCounterCollector> item)
    {
        Item = item;
    }

    public ConcurrentDictionary<string, PerformanceCounterCollector> Item { get; }
}
