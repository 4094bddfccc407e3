namespace VideoOS.RemoteClient.Application.PerformanceCounters
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="PerformanceProbesCollection"/>.
    /// </summary>
    public interface IPerformanceProbesCollection
    {
    }
}
