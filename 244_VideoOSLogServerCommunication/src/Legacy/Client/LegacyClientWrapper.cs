/*
 * Wraps calls on a WCF client so callers share one client instance, get a bounded retry on faulted
 * channels and see a fixed set of CommunicationServiceException codes instead of raw WCF
 * exceptions. A caller passes a delegate to CallWithRetry or CallWithRetryAsync. Each attempt
 * reads the Client property, which asks the injected factory for a new instance when the cached
 * one is missing, faulted, closing or closed. A failed client is aborted, which moves it to
 * Closed, so the next Client read replaces it.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.LogServer.Communication.Legacy.Client
{
    internal class LegacyClientWrapper<T> where T : ICommunicationObject
    {
        private readonly CommunicationFactory.IClientFactory<T> _clientFactory;
        private readonly ILog _logger;
        /// <summary>
        /// Extra attempts allowed after a faulted communication error. With the default of 1, a
        /// call runs at most twice; 0 disables retries.
        /// </summary>
        private int _retryCount = 1;
        /// <summary>
        /// Shared by all calls and only read or replaced under _clientLock.
        /// </summary>
        private T _client;
        private readonly object _clientLock = new object();

        public int RetryCount
        {
            get => _retryCount;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "Retry count cannot be less than 0");
                }

                _retryCount = value;
            }
        }

        private T Client
        {
            get
            {
                // The lock makes concurrent callers see the same instance. A second thread that
                // arrives after a replacement gets the new client instead of creating another.
                lock (_clientLock)
                {
                    // Equals with default(T) covers a null reference. Closing and Closed clients
                    // are replaced along with Faulted ones because a closed WCF channel cannot be
                    // reused.
                    if (Equals(_client, default(T)) || _client.State == CommunicationState.Faulted || _client.State == CommunicationState.Closing || _client.State == CommunicationState.Closed)
                    {
                        _client = _clientFactory.Create();
                    }

                    return _client;
                }
            }
        }

        public LegacyClientWrapper(CommunicationFactory.IClientFactory<T> clientFactory, ILog logger)
        {
            if (clientFactory == null)
            {
                throw new ArgumentNullException(nameof(clientFactory));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            _clientFactory = clientFactory;
            _logger = logger;
        }

        public async Task<TRes> CallWithRetryAsync<TRes>(Func<T, Task<TRes>> func)
        {
            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }

            var count = RetryCount;
            T localClient;
            while (true)
            {
                // localClient keeps the instance used by this attempt, so the Abort calls below
                // hit it even if another thread has already replaced _client.
                localClient = Client;
                try
                {
                    return await func.Invoke(localClient);
                }
                catch (TimeoutException timeoutException)
                {
                    // TimeoutException is not a CommunicationException, so it needs its own catch,
                    // and timeouts are never retried.
                    _logger.LogError("Timeout error: {0}", timeoutException);
                    localClient.Abort();
                    throw new CommunicationServiceException(CommunicationExceptionMessage.TimeoutError);
                }
                catch (FaultException faultException) when (faultException.Message.Contains("Method not supported"))
                {
                    // FaultException derives from CommunicationException, so both fault catches
                    // must stay above the CommunicationException catches. A fault is a server
                    // answer, so the client is not aborted; LegacyLogClient uses
                    // MethodNotSupported to fall back to an older operation.
                    throw new CommunicationServiceException(CommunicationExceptionMessage.MethodNotSupported);
                }
                catch (FaultException faultException)
                {
                    _logger.LogError("Fault error: {0}", faultException);
                    throw new CommunicationServiceException(CommunicationExceptionMessage.FaultError);
                }
                catch (CommunicationException communicationException) when (
                    communicationException.Message == "An HTTP Content-Type header is required for SOAP messaging and none was found." ||
                    communicationException.Message == "The one-way operation returned a non-null message with Action=''.")
                {
                    // These two exact messages map to InvalidResponse without a retry, and
                    // LegacyLogClient treats that code as success.
                    throw new CommunicationServiceException(CommunicationExceptionMessage.InvalidResponse);
                }
                catch (CommunicationException communicationException)
                {
                    // ShouldRetry must run before Abort, because Abort moves the client to Closed
                    // and the Faulted check would then fail. With RetryCount 1, the first faulted
                    // failure sees count 1, so it retries with count 0 on a fresh client. A second
                    // failure sees count 0, so the error is logged and thrown.
                    var retry = ShouldRetry(count, localClient);
                    localClient.Abort();
                    if (retry)
                    {
                        count--;
                        continue;
                    }

                    _logger.LogError("Communication error: {0}", communicationException);
                    throw new CommunicationServiceException(CommunicationExceptionMessage.CommunicationError);
                }
                catch (Exception exception)
                {
                    _logger.LogError("Unexpected error occurred: {0}", exception);
                    localClient.Abort();
                    // The bare throw keeps the original exception and stack trace; only the known
                    // WCF exceptions are translated.
                    throw;
                }
            }
        }

        /// <summary>
        /// Synchronous counterpart of CallWithRetryAsync, with the same catch order and outcomes
        /// plus warning logs for InvalidResponse and for each retry.
        /// </summary>
        public TRes CallWithRetry<TRes>(Func<T, TRes> func)
        {
            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }

            var count = RetryCount;
            T localClient;
            while (true)
            {
                localClient = Client;
                try
                {
                    return func.Invoke(localClient);
                }
                catch (TimeoutException timeoutException)
                {
                    _logger.LogError("Timeout error: {0}", timeoutException);
                    localClient.Abort();
                    throw new CommunicationServiceException(CommunicationExceptionMessage.TimeoutError);
                }
                catch (FaultException faultException) when (faultException.Message.Contains("Method not supported"))
                {
                    throw new CommunicationServiceException(CommunicationExceptionMessage.MethodNotSupported);
                }
                catch (FaultException faultException)
                {
                    _logger.LogError("Fault error: {0}", faultException);
                    throw new CommunicationServiceException(CommunicationExceptionMessage.FaultError);
                }
                catch (CommunicationException communicationException) when (
                    communicationException.Message == "An HTTP Content-Type header is required for SOAP messaging and none was found." ||
                    communicationException.Message == "The one-way operation returned a non-null message with Action=''.")
                {
                    _logger.LogWarning("Communication error: {0}", communicationException);
                    throw new CommunicationServiceException(CommunicationExceptionMessage.InvalidResponse);
                }
                catch (CommunicationException communicationException)
                {
                    var retry = ShouldRetry(count, localClient);
                    localClient.Abort();
                    if (retry)
                    {
                        _logger.LogWarning("Communication error (retry): {0}", communicationException);
                        count--;
                        continue;
                    }

                    _logger.LogError("Communication error: {0}", communicationException);
                    throw new CommunicationServiceException(CommunicationExceptionMessage.CommunicationError);
                }
                catch (Exception exception)
                {
                    _logger.LogError("Unexpected error occurred: {0}", exception);
                    localClient.Abort();
                    throw;
                }
            }          
        }

        private static bool ShouldRetry(int count, T client)
        {
            // Retries only while attempts remain and the client is Faulted, so an error on a
            // client that is still open is not retried. The null check guards the State read.
            return count > 0 && !Equals(client, null) && client.State == CommunicationState.Faulted;
        }
    }
}
