/*
 * Wraps a performance counter description with polling state: last sample time, last live request
 * and whether it is active. Callers check ShouldSample with the current time, call SampleData to
 * have the reader sample the counter's category, and read this counter through GetValue. For
 * multi-instance categories, IsCounterActive checks that the instance still exists, using an
 * instance-name cache shared across calls.
 */
using System.Diagnostics;

using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Sample.Services;

namespace VideoOS.DataCollector.Service.Entities;

/// <summary>
/// Extends PerformanceCounterInstance with sampling state.
/// </summary>
public class PerformanceCounterCollector : PerformanceCounterInstance
{
    internal DateTime LastSampleTime { get; set; }
    internal DateTime LastLiveRequest { get; set; }
    internal bool Active { get; set; }
    internal bool InitValuesSent { get; set; }

    public PerformanceCounterCollector(PerformanceCounterInstance instance) : base(instance.InstanceName, instance.CounterName, instance.CategoryName)
    {
        CounterType = instance.CounterType;
        CategoryType = instance.CategoryType;
        CounterDirection = instance.CounterDirection;
        EnableHistory = instance.EnableHistory;
        TriggerStatePerValue = instance.TriggerStatePerValue;
        SampleFrequency = instance.SampleFrequency;

        // MinValue makes the first ShouldSample call return true, so a new collector is sampled at
        // once.
        LastSampleTime = DateTime.MinValue;
        Active = true;
    }

    // A counter should be sampled if the last sample time is older than its sample frequency.
    internal bool ShouldSample(DateTime currentTime)
    {
        // Example: with SampleFrequency 5 and the last sample at time t, a check at t+4s returns
        // false and one at t+5s returns true.
        return LastSampleTime.AddSeconds(SampleFrequency) <= currentTime;
    }

    internal void SampleData(PerformanceCounterReaderService reader)
    {
        // This overload leaves LastSampleTime unchanged, so it does not affect ShouldSample; the
        // timed overload below records the time.
        reader.DoSample(CategoryName);
    }

    internal void SampleData(DateTime currentTime, PerformanceCounterReaderService reader)
    {
        SampleData(reader);
        LastSampleTime = currentTime;
    }

    internal PerformanceCounterValue GetValue(PerformanceCounterReaderService reader)
    {
        LastLiveRequest = DateTime.UtcNow;

        // Single-instance categories are read with an empty instance name rather than
        // InstanceName.
        string instance = CategoryType == PerformanceCounterCategoryType.SingleInstance ? "" : InstanceName;
        return reader.GetValue(CategoryName, CounterName, instance);
    }

    internal PerformanceCounterInstance GetInstance()
    {
        return new PerformanceCounterInstance(InstanceName, CounterName, CategoryName)
        {
            EnableHistory = EnableHistory,
            TriggerStatePerValue = TriggerStatePerValue,
            CounterDirection = CounterDirection,
            CounterType = CounterType
        };
    }

    internal bool CheckInstanceExists(ref Dictionary<string, HashSet<string>>? cache)
    {
        // Created lazily; the ref parameter lets later calls and other collectors reuse one cache,
        // so each category's instance names are fetched once.
        cache ??= new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        if (!cache.TryGetValue(CategoryName, out var instances))
        {
            var category = new PerformanceCounterCategory(CategoryName);

            instances = new HashSet<string>(category.GetInstanceNames(), StringComparer.OrdinalIgnoreCase);
            cache[CategoryName] = instances;
        }

        return instances.Contains(InstanceName);
    }

    internal bool IsCounterActive(ref Dictionary<string, HashSet<string>>? cache)
    {
        if (CategoryType != PerformanceCounterCategoryType.MultiInstance)
        {
            return true;
        }

        if (!CheckInstanceExists(ref cache))
        {
            // After construction, nothing in this class sets Active back to true.
            Active = false;
            return false;
        }

        return true;
    }
}
