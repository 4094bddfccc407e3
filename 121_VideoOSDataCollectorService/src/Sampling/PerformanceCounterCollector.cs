/*
 * Wraps one counter instance copied from the configuration, together with the state the engine's
 * sampling loop needs: when the counter was last sampled, when it was last read, and whether it is
 * active. ShouldSample decides when a sample is due, and SampleData asks the shared
 * DataCollectorEngine.CounterReader to sample the whole category. GetValue reads the computed
 * value back from that reader.
 */
using System;
using System.Diagnostics;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// A configured or live counter instance with its sampling state, read through the engine's
    /// counter reader. The newer worker's version of this class is
    /// Entities/PerformanceCounterCollector.cs.
    /// </summary>
    internal class PerformanceCounterCollector : PerformanceCounterInstance
    {
        internal PerformanceCounterCollector(PerformanceCounterInstance instance)
        {
            // The configured fields are copied one by one, so a new field on
            // PerformanceCounterInstance must be added here to be kept.
            CategoryName = instance.CategoryName;
            CounterName = instance.CounterName;
            InstanceName = instance.InstanceName;
            CounterType = instance.CounterType;
            CategoryType = instance.CategoryType;
            CounterDirection = instance.CounterDirection;
            EnableHistory = instance.EnableHistory;
            TriggerStatePerValue = instance.TriggerStatePerValue;
            SampleFrequency = instance.SampleFrequency;
            // MinValue makes the first check sample at once.
            LastSampleTime = DateTime.MinValue;
            Active = true;
        }

        internal DateTime LastSampleTime { get; set; }
        internal DateTime LastLiveRequest { get; set; }
        internal bool Active { get; set; }
        internal bool InitValuesSent { get; set; }

        /// <summary>
        /// Due when the last sample is at least SampleFrequency seconds old.
        /// </summary>
        internal bool ShouldSample(DateTime currentTime)
        {
            // With SampleFrequency 10 and a last sample at 12:00:00, the counter is due from
            // 12:00:10 on.
            return LastSampleTime.AddSeconds(SampleFrequency) <= currentTime;
        }

        internal void SampleData()
        {
            // The reader samples each category at most once per minimum interval, so this call may
            // take no new reading.
            DataCollectorEngine.CounterReader.DoSample(CategoryName);
        }

        internal void SampleData(DateTime currentTime)
        {
            SampleData();
            LastSampleTime = currentTime;
        }

        internal PerformanceCounterValue GetValue()
        {
            LastLiveRequest = DateTime.UtcNow;
            // Single-instance categories are read with an empty instance name, whatever
            // InstanceName holds.
            string instance = CategoryType == PerformanceCounterCategoryType.SingleInstance ? "" : InstanceName;
            return DataCollectorEngine.CounterReader.GetValue(CategoryName, CounterName, instance);
        }

        internal PerformanceCounterInstance GetInstance()
        {
            // The copy leaves out CategoryType and SampleFrequency.
            return new PerformanceCounterInstance
            {
                CategoryName = CategoryName,
                CounterName = CounterName,
                InstanceName = InstanceName,
                EnableHistory = EnableHistory,
                TriggerStatePerValue = TriggerStatePerValue,
                CounterDirection = CounterDirection,
                CounterType = CounterType
            };
        }
    }
}
