namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    /// <summary>
    /// How a failed database operation is retried.
    /// </summary>
    public enum RetryType
    {
        /// <summary>
        /// Retry at once.
        /// </summary>
        Instant = 0,
        /// <summary>
        /// Retry after a delay.
        /// </summary>
        Delayed = 1
    }
}
