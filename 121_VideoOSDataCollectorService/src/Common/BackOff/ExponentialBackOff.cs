namespace VideoOS.DataCollector.Service.Common.BackOff
{
    /// <summary>
    /// Delay doubles on each call and never exceeds the cap. With an initial delay of 100 and a cap
    /// of 1000, the waits are 100, 200, 400, 800, 1000 and then 1000.
    /// </summary>
    public class ExponentialBackOff : IBackOffProvider
    {
        private int _currentDelayMilliseconds;

        private int _retries;

        /// <inheritdoc />
        public Task Delay(CancellationToken cancellationToken)
        {
            ++_retries;

            // current delay is increased from initial delay as 2 pow ( retry-1 )
            if (_currentDelayMilliseconds <= MaxRetryDelayMilliseconds)
            {
                _currentDelayMilliseconds = Convert.ToInt32(Math.Floor(RetryDelayMilliseconds*Math.Pow(2, _retries-1)));
            }
            
            var delay = Math.Min(_currentDelayMilliseconds, MaxRetryDelayMilliseconds);

            // Wait for a period of time based on the retry number with a cap for maximum wait time
            return TaskDelay(delay, cancellationToken);
        }

        /// <summary>
        /// Virtual so the wait can be replaced without real time passing.
        /// </summary>
        internal virtual Task TaskDelay(int delay, CancellationToken cancellationToken)
        {
            return Task.Delay(delay, cancellationToken);
        }

        /// <inheritdoc />
        public int RetryDelayMilliseconds { get; set; }

        /// <inheritdoc />
        public int MaxRetryDelayMilliseconds { get; set; }
    }
}
