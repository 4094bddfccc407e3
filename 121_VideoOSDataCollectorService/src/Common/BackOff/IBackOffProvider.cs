namespace VideoOS.DataCollector.Service.Common.BackOff
{
    /// <summary>
    /// Holds retry state, so an instance belongs to one sequence of retries.
    /// </summary>
    public interface IBackOffProvider
    {
        /// <summary>
        /// The initial backoff utilized when the operation is being retried for the first time.
        /// </summary>
        int RetryDelayMilliseconds { get; set; }

        /// <summary>
        /// The maximum delay, in milliseconds, used in retry calculations.
        /// </summary>
        int MaxRetryDelayMilliseconds { get; set; }

        /// <summary>
        /// Create delay based on the number of retries
        /// </summary>
        Task Delay(CancellationToken cancellationToken);
    }
}
