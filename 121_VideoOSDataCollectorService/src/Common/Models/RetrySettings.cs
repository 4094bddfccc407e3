namespace VideoOS.DataCollector.Service.Common.Models
{
    /// <summary>
    /// Defines how we will retry sending the request after the initial attempt. By default the message is attempted once and never retried, and a delay time of 0 ms
    /// meaning perform an immediate retry.
    /// </summary>
    /// <param name="MaxRetryAttempts"></param>
    /// <param name="MaxRetryDelayMilliseconds"></param>
    /// <param name="RetryDelayMilliseconds"></param>
    public record RetrySettings(int MaxRetryAttempts = 1, int MaxRetryDelayMilliseconds = 0, int RetryDelayMilliseconds = 0);
}
