namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector
{
    /// <summary>
    /// Caches the registration so repeated calls do not register again; disposable, so it may hold
    /// resources.
    /// </summary>
    public interface IConfigurationCache : IDisposable
    {
        /// <summary>
        /// If we haven't already registered, registers Data Collector server and stores configuration
        /// If we already have registered, returns previous registration 
        /// </summary>
        /// <returns>Data Collector ID, -1 if the registration fails</returns>
        Task<int> GetOrAddDataCollectorIdAsync(CancellationToken cancellationToken);
    }
}
