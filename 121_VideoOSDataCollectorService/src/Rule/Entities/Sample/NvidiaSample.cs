namespace VideoOS.DataCollector.Service.Rule.Entities.Sample;

/// <summary>
/// Sample from an NVIDIA GPU
/// </summary>
public record NvidiaSample
{
    /// <summary>
    /// Normalized value
    /// </summary>
    public uint Value { get; init; }
}
