/*
 * Exposes a thread-safe map of performance counter collectors keyed by string.
 */
using System.Collections.Concurrent;

using VideoOS.DataCollector.Service.Entities;

namespace VideoOS.DataCollector.Service.Persistence;

public interface IActivePerformanceCounterRepository
{
    ConcurrentDictionary<string, PerformanceCounterCollector> Counters { get; }
}
