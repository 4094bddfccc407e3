namespace VideoOS.DataCollector.Service.Rule.Entities.Sample;

/// <summary>
///     samples performance counter values
/// <see>
///     it is recommended to be run at a specific interval
/// </see>
/// </summary>
public interface IPerformanceCounterValueSampler : IRuleSampler
{
    /// <summary>
    /// The counter path picks the counter to read; each call returns one sample.
    /// </summary>
    Task<Sample.PerformanceCounterSample> Sample(string counterPath);
}
