/*
 * Hands out the three samplers it receives at construction, so rules reach them through one
 * ISamplerFactory instead of separate dependencies. Each getter returns the same injected instance
 * on every call; nothing is created here, so each sampler's lifetime is whatever the container
 * gave it.
 */
using VideoOS.DataCollector.Service.Rule.Entities.Sample;

namespace VideoOS.DataCollector.Service.Sample.Factory;

public class SamplerFactory : ISamplerFactory
{
    private readonly IServiceSampler _serviceSampler;
    private readonly INvidiaSampler _nvidiaSampler;
    private readonly IPerformanceCounterValueSampler _performanceCounterValueSampler;

    public SamplerFactory(IServiceSampler serviceSampler, INvidiaSampler nvidiaSampler, IPerformanceCounterValueSampler performanceCounterValueSampler)
    {
        _serviceSampler = serviceSampler;
        _nvidiaSampler = nvidiaSampler;
        _performanceCounterValueSampler = performanceCounterValueSampler;
    }

    public INvidiaSampler GetNvidiaSampler() => _nvidiaSampler;
    public IPerformanceCounterValueSampler GetPerformanceCounterValueSampler() => _performanceCounterValueSampler;
    public IServiceSampler GetServiceSampler() => _serviceSampler;
}
