/*
 * Positional records carry the data collector's settings and data: sampled counters, per-counter
 * warning and critical thresholds, rule updates, machine properties, and historic sample requests
 * and results. Their properties are init-only and they compare by value.
 */
using System;
using VideoOS.DataCollector.Service.Configuration;

namespace VideoOS.DataCollector.Service.Entities.DataCollection
{
    public record DataCollectorConfiguration(PerformanceCounterConfiguration[] ConfiguredCounters);

    public record CounterStateRuleConfiguration(
        string CounterPath,
        float WarningThreshold,
        float CriticalThreshold,
        int TimeWindow,
        string CounterRuleId,
        string Name,
        string CategoryName,
        string CounterName)
    {
    }
    /// <summary>
    /// Equality on this record, as on DataCollectorConfiguration, compares the array reference, not
    /// the array's elements.
    /// </summary>
    public record CounterStateRulesConfiguration(
        CounterStateRuleConfiguration[] CounterStateRules)
    {
    }
    /// <summary>
    /// Pairs one rule configuration with a Deleted flag.
    /// </summary>
    public record CounterStateRulesConfigurationUpdate(
        bool Deleted,
        CounterStateRuleConfiguration RuleConfig)
    {
    }


    public record MachineProperty(string Name, string Value);

    public record PerformanceCounterConfiguration(
        PerformanceCounterInstance CounterInstance,
        int SampleFrequency);

    public record HistoricSampleRequestData(
        int DataCollectorId,
        string CounterPath,
        DateTime FromTime,
        int MaxSampleCount);

    public record HistoricSample(DateTime Time, float Value);
}
