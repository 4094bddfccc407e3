namespace VideoOS.Common.Integration.WebApi
{
    using System;
    using System.Web.Http.ExceptionHandling;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Web Api's exception logger for a service's self-hosted Web Api (the recording and failover
    /// servers): unhandled exceptions go to the service's log.
    /// </summary>
    public sealed class UnhandledExceptionLogger : ExceptionLogger
    {
        private readonly ILogger _logger;

        public UnhandledExceptionLogger(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Calls with no context or no exception are ignored.
        /// </summary>
        public override void Log(ExceptionLoggerContext context)
        {
            if (context != null && context.Exception != null)
            {
                _logger.LogError("An unhandled exception occurred : {Exception}", context.Exception);
            }
        }
    }
}
