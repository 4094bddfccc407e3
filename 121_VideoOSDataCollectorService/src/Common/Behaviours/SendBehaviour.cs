/*
 * Retries a request's handler when it throws a communication, timeout or thread-interrupt
 * exception, waiting a back-off delay between attempts; other exceptions propagate. The attempt
 * limit and the delays come from the request. On exhaustion or cancellation, the collected errors
 * become a failure response built through the response type's From method.
 */
using System.Reflection;
using System.ServiceModel;
using VideoOS.DataCollector.Service.Common.ResultResponse;

namespace VideoOS.DataCollector.Service.Common.Behaviours
{
    using BackOff;

    public class SendBehaviour<TRequest, TResponse> : IPipelineBehavior<TRequest, TResponse> where TRequest : ISendRequest<TResponse>
        where TResponse : IResult
    {
        private readonly IBackOffFactory _factory;
        private readonly ILogger<TRequest> _logger;
        /// <summary>
        /// When the request's attempt limit equals this value, the counter never advances. Failures
        /// then retry until success, cancellation or an unfiltered exception. By default that value
        /// is int.MaxValue.
        /// </summary>
        private readonly int _customMaxRetryValue = int.MaxValue;
        internal SendBehaviour(IBackOffFactory factory,  ILogger<TRequest> logger, int customMaxRetryValue) : this(factory, logger)
        {
            _customMaxRetryValue = customMaxRetryValue;
        }
        public SendBehaviour(IBackOffFactory factory, ILogger<TRequest> logger)
        {
            ArgumentNullException.ThrowIfNull(factory);
            _factory = factory;
            
            ArgumentNullException.ThrowIfNull(logger);
            _logger = logger;
        }

        public async Task<TResponse> Handle(TRequest request, RequestHandlerDelegate<TResponse> next, CancellationToken cancellationToken)
        {
            var (maxRetryAttempts, delayMilliseconds, maxDelayMilliseconds) = request.GetRetrySettings();

            IBackOffProvider backOff = _factory.Create(maxDelayMilliseconds, delayMilliseconds);

            Exception? lastException = null;

            var exceptions = new List<Error>();

            var retry = 0;

            var response = default(TResponse);

            // A limit of zero or less skips the loop and returns the default response.
            while (retry < maxRetryAttempts)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    exceptions.Add(Error.Failure("Request was cancelled"));
                    return CreateResponse(exceptions);
                }

                // The counter advances before the attempt, so with a limit of 3 the third failure
                // sees retry 3 and returns its three errors without waiting.
                if (maxRetryAttempts != _customMaxRetryValue)
                {
                    retry++;
                }

                try
                {
                    response = await next();
                    break;
                }
                catch (Exception ex) when (ex is ThreadInterruptedException or CommunicationException or TimeoutException)
                {
                    exceptions.Add(Error.Failure(ex.Message));

                    // Only the first failure, or a change of exception type, is logged; every
                    // failure still joins the error list.
                    if (lastException is null || lastException.GetType() != ex.GetType())
                    {
                        _logger.LogError($"Failed: {request.GetType().Name} - {ex}");
                        lastException = ex;
                    }

                    if (retry >= maxRetryAttempts)
                    {
                        return CreateResponse(exceptions);
                    }

                    _logger.LogInformation("Retrying: " + request.GetType().Name);

                    // Cancellation during this wait throws instead of producing a failure
                    // response, since that exception isn't caught here.
                    await backOff.Delay(cancellationToken);
                }
            }

            return response;
        }

        private static TResponse CreateResponse(List<Error> exceptions)
        {
            // TResponse must declare a public static From taking List<Error>.
            var response = (TResponse) typeof(TResponse).GetMethod("From", BindingFlags.Public | BindingFlags.Static, [typeof(List<Error>)])?.Invoke(null, [exceptions])!;

            return response;
        }
    }
}
