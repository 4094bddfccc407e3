using VideoOS.DataCollector.Service.Common.Models;

namespace VideoOS.DataCollector.Service.Common
{
    /// <summary>
    /// Represents a request message that, when received, will generate a response. This object will not be sent but is immediately issued to all subscribers
    /// rather than driven to an endpoint.
    /// </summary>
    /// <typeparam name="TResponse"></typeparam>
    public abstract record ReceiveRequestBase<TResponse>: ILoggingRequest<TResponse>
    {
        /// <summary>
        /// The Message is always replaced with "Received:", so any message passed in is discarded
        /// while its log level is kept.
        /// </summary>
        private readonly LogSettings _logSettings;

        protected ReceiveRequestBase(LogSettings logSettings = null)
        {
            // The with expression copies the settings, so the caller's LogSettings object is never
            // altered.
            _logSettings = (logSettings ?? new LogSettings()) with { Message = "Received:"};
        }

        public virtual LogSettings GetLogSettings()
        {
            return _logSettings;
        }
    }
}
