namespace VideoOS.DataCollector.Service.Rule.Entities.Sample;

/// <summary>
///     samples Nvidia GPU values
/// <see>
///     it is recommended to be run at a specific interval
/// </see>
/// </summary>
public interface INvidiaSampler : IRuleSampler
{
    /// <summary>
    /// Async, since a GPU read can be slow; None means no particular value type is asked for.
    /// </summary>
    Task<Rule.Entities.Sample.NvidiaSample> Sample(NvidiaSampleType type);
}
