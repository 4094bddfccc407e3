namespace VideoOS.DataCollector.Service.Rule.Entities.Sample;

/// <summary>
/// Callers ask the factory rather than build samplers, so the implementation chosen by
/// configuration stays in one place.
/// </summary>
public interface ISamplerFactory
{
    /// <summary>
    ///     Depending on configuration may return the perfmon or pdh implementation, but returns the correct one
    /// </summary>
    IPerformanceCounterValueSampler GetPerformanceCounterValueSampler();

    IServiceSampler GetServiceSampler();

    INvidiaSampler GetNvidiaSampler();
}
