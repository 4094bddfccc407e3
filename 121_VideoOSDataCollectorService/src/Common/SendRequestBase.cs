using VideoOS.DataCollector.Service.Common.Models;

namespace VideoOS.DataCollector.Service.Common
{
    /// <summary>
    /// SendRequestBase<Response> represents a send event which is a request with a response. This is meant to facilitate things like posting to a SignalR hub,
    /// making requests to an endpoint, or storing data into a network file location.... etc
    /// </summary>
    /// <typeparam name="TResponse"></typeparam>
    public abstract record SendRequestBase<TResponse>: ISendRequest<TResponse>
    {
        /// <summary>
        /// Without a retry argument the defaults give one attempt and no delay.
        /// </summary>
        private readonly RetrySettings _retrySettings;
        private readonly LogSettings _logSettings;

        protected SendRequestBase(RetrySettings retrySettings = null, LogSettings logSettings = null)
        {
            _retrySettings = retrySettings ?? new RetrySettings();
            // Message is overwritten with "Sending:", discarding any message passed in; only the
            // log level from the caller survives.
            _logSettings = (logSettings ?? new LogSettings()) with { Message = "Sending:"};
        }

        /// <summary>
        /// Virtual so a request type can supply its own retry policy instead of the one passed to
        /// the constructor.
        /// </summary>
        public virtual RetrySettings GetRetrySettings()
        {
            return _retrySettings;
        }
        public virtual LogSettings GetLogSettings()
        {
            return _logSettings;
        }
    }
}
