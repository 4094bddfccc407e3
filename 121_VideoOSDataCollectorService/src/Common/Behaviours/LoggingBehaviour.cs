/*
 * Logs each request before handing it on: the request chooses the log level and message, and the
 * response passes through unchanged.
 */
using VideoOS.DataCollector.Service.Common.Models;

namespace VideoOS.DataCollector.Service.Common.Behaviours;

public class LoggingBehaviour<TRequest, TResponse> : IPipelineBehavior<TRequest, TResponse> where TRequest : ILoggingRequest<TResponse>
{
    private readonly ILogger<TRequest> _logger;

    public LoggingBehaviour(ILogger<TRequest> logger)
    {
        ArgumentNullException.ThrowIfNull(logger);
        _logger = logger;
    }

    public Task<TResponse> Handle(TRequest request, RequestHandlerDelegate<TResponse> next, CancellationToken cancellationToken)
    {
        LogSettings settings = request.GetLogSettings();

        // The request's own string form follows the message, separated by a space.
        _logger.Log(settings.LogLevel, $"{settings.Message} {request}");

        return next();
    }
}
