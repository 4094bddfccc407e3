using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.PerformanceCounters
{
    /// <summary>
    /// The performance probes by name (implemented by <see cref="PerformanceProbesManager.PerformanceProbesCollection"/>).
    /// </summary>
    public interface IPerformanceProbesCollection : IEnumerable<IPerformanceProbe>
    {
        IPerformanceProbe this[string key] { get; }
    }
}
