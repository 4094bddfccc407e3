namespace VideoOS.DataCollector.Service.Common.Hosting
{
    /// <summary>
    /// Signals startup in two stages: each registered service cancels its own source when it has
    /// initialized, and the shared StartupComplete token is cancelled once every registered source
    /// has been cancelled.
    /// </summary>
    public class NotifyCompleteService : INotifyComplete
    {
        private readonly ILogger<NotifyCompleteService> _logger;
        private readonly CancellationTokenSource _startupSource = new();
        private readonly ConcurrentDictionary<string, CancellationTokenSource> _cancellationSources = new();

        public NotifyCompleteService(ILogger<NotifyCompleteService> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Return the cancellation token that's set after all services are initialized
        /// </summary>
        public CancellationToken StartupComplete => _startupSource.Token;

        /// <summary>
        /// Register a cancellation token source for a specific service
        /// </summary>
        /// <param name="name">Name of service</param>
        /// <param name="source">The cancellation token source</param>
        /// <exception cref="InvalidOperationException">Throws if failing to register</exception>
        public void RegisterSource(string name, CancellationTokenSource source)
        {
            // A duplicate name is rejected, so each service name maps to exactly one source.
            if (!_cancellationSources.TryAdd(name, source))
            {
                throw new InvalidOperationException("An error occurred register notify event.");
            }
        }

        /// <summary>
        /// Specify that the notifying service is done with initialization
        /// </summary>
        /// <param name="name">Name of service to notify about, it needs to registered before notifying.</param>
        /// <exception cref="InvalidOperationException">If failing to notify.</exception>
        public void NotifyComplete(string name)
        {
            // Notifying an unregistered name throws, so RegisterSource must run before
            // NotifyComplete for the same name.
            if (!_cancellationSources.TryGetValue(name, out var cancel))
            {
                throw new InvalidOperationException("An error occurred notify complete event.");
            }

            try
            {
                ExecuteHandlers(cancel);

                // See if every service called `NotifyComplete`
                if (_cancellationSources.All(c => c.Value.IsCancellationRequested))
                {
                    ExecuteHandlers(_startupSource);
                }
            }
            catch (Exception e)
            {
                _logger.LogError("An error occurred starting the application: {ex}", e);
                throw;
            }
        }

        /// <summary>
        /// Cancelling runs the registered callbacks synchronously, so a callback that throws
        /// surfaces here and is logged and rethrown by the caller.
        /// </summary>
        private static void ExecuteHandlers(CancellationTokenSource cancel)
        {
            // Skipping sources that are already cancelled makes a repeated NotifyComplete for the
            // same name a no-op.
            if (cancel.IsCancellationRequested)
                return;
            cancel.Cancel();
        }

        /// <summary>
        /// Only the shared startup source is disposed; the registered sources belong to the
        /// services that passed them in.
        /// </summary>
        public void Dispose()
        {
            _startupSource.Dispose();
        }
    }
}
