namespace VideoOS.DataCollector.Service.Common.Hosting
{
    /// <summary>
    /// Exposes only the all-services-started token; registering and notifying are done on the
    /// implementation.
    /// </summary>
    public interface INotifyComplete : IDisposable
    {
        /// <summary>
        /// Return the cancellation token that's set after all services are initialized
        /// </summary>
        CancellationToken StartupComplete { get; }
    }
}
