/*
 * Wraps one WCF client of type T, made by an IClientFactory, and runs service calls on it with
 * retry and error mapping. The Client property hands out the current client under _clientLock and
 * replaces it when it is missing, faulted, closing or closed, so each attempt in
 * CallWithRetryAsync starts on a usable object. CallWithRetryAsync retries only on
 * CommunicationException and turns timeouts and service faults into a
 * CommunicationServiceException that carries a CommunicationExceptionMessage. Dispose closes the
 * shared client under the same lock.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VideopsDiag = VideoOS.Diagnostics;

using VideoOS.LogServer.Communication.CommunicationFactory;

namespace VideoOS.LogServer.Communication
{
    /// <summary>
    /// One client instance is shared by all callers of a wrapper, so concurrent calls can run on
    /// the same object.
    /// </summary>
    internal class ClientWrapper<T> : IDisposable, IClientWrapper<T> where T : ICommunicationObject
    {
        /// <summary>
        /// The default of 1 allows one extra attempt after the first CommunicationException, so two
        /// attempts in all.
        /// </summary>
        private int _retryCount = 1;
        public int RetryCount
        {
            get => _retryCount;
            set
            {
                // Zero is allowed and turns retries off; negative values are rejected here, before
                // they can reach the loop's countdown.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "Retry count cannot be less than 0");
                }

                _retryCount = value;
            }
        }

        private readonly IClientFactory<T> _clientFactory;
        private readonly VideopsDiag.Logging.ILog _logger;

        private T _client;
        private readonly object _clientLock = new object();

        public ClientWrapper(IClientFactory<T> clientFactory, VideopsDiag.Logging.ILog logger)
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

        private T Client
        {
            get
            {
                lock (_clientLock)
                {
                    // A faulted channel can't be reused, so it is aborted and dropped before a new
                    // one is made.
                    if (_client != null && _client.State == CommunicationState.Faulted)
                    {
                        _client.Abort();
                        _client = default(T);
                    }

                    // This also covers a client that was closed elsewhere; a client in the
                    // Created, Opening or Opened state is returned as it is.
                    if (_client == null || _client.State == CommunicationState.Faulted || _client.State == CommunicationState.Closing || _client.State == CommunicationState.Closed)
                    {
                        _client = _clientFactory.Create();
                    }

                    return _client;
                }
            }
        }

        /// <summary>
        /// Catch order matters: the typed FaultException&lt;T&gt; handlers must come before plain
        /// FaultException, which must come before its base class CommunicationException, so that
        /// faults are mapped and never retried.
        /// </summary>
        public async Task<TRes> CallWithRetryAsync<TRes>(Func<T, Task<TRes>> func)
        {
            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }

            // A local copy of the retry budget, so changing RetryCount doesn't affect a call
            // already running; with RetryCount 2 a call makes at most 3 attempts.
            var count = RetryCount;

            while (true)
            {
                // Taken on each pass so that the catch blocks abort the client this attempt used,
                // and so that a retry after an abort gets a fresh client from the factory.
                var localClient = Client;
                try
                {
                    /*
                       If the operation was timed out, 
                       the connection to the service is 
                       put on the faulted state and cannot be used. 
                       In this situation, Abort should be called on the client.
                    */
                    return await func(localClient);
                }
                catch (TimeoutException timeoutException)
                {
                    _logger.LogError("Timeout error: {0}", timeoutException);
                    localClient.Abort();
                    throw new CommunicationServiceException(CommunicationExceptionMessage.TimeoutError);
                }
                catch (FaultException<LogWriterServiceReference.UserValidationFault> userValidationException)
                {
                    // Service faults don't abort the client and aren't retried; the caller gets
                    // only the mapped message, and the original fault goes to the log.
                    _logger.LogError("LogWriterServiceReference.UserValidationFault: {0}", userValidationException);
                    throw new CommunicationServiceException(CommunicationExceptionMessage.UserValidationError);
                }
                catch (FaultException<LogReaderServiceReference.UserValidationFault> userValidationException)
                {
                    _logger.LogError("LogReaderServiceReference.UserValidationFault: {0}", userValidationException);
                    throw new CommunicationServiceException(CommunicationExceptionMessage.UserValidationError);
                }
                catch (FaultException<LogReaderServiceReference.UnknownSessionFault> unknownSessionException)
                {
                    _logger.LogError("LogReaderServiceReference.UnknownSessionFault: {0}", unknownSessionException);
                    throw new CommunicationServiceException(CommunicationExceptionMessage.UnknownSessionError);
                }
                catch (FaultException<LogReaderServiceReference.QueryTimeoutFault> queryTimeoutException)
                {
                    _logger.LogError("LogReaderServiceReference.QueryTimeoutFault: {0}", queryTimeoutException);
                    throw new CommunicationServiceException(CommunicationExceptionMessage.QueryTimeoutError);
                }
                catch (FaultException faultException)
                {
                    _logger.LogError("Fault error: {0}", faultException);
                    throw new CommunicationServiceException(CommunicationExceptionMessage.FaultError);
                }
                catch (CommunicationException communicationException)
                {
                    // Aborted first so the next Client read builds a new channel; a warning is
                    // logged for each retry and an error only once the budget is used up.
                    localClient.Abort();

                    if (count > 0)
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

        #region IDisposable Support
        /// <summary>
        /// Calls after the first return at once. Close throws on a faulted client, so that case
        /// falls back to Abort; either way _client is cleared afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                lock (_clientLock)
                {
                    try
                    {
                        _client?.Close();
                    }
                    catch (CommunicationObjectFaultedException)
                    {
                        _client?.Abort();
                    }
                    finally
                    {
                        _client = default(T);
                    }
                }
            }

            disposed = true;
            // No unmanaged resources to release.
        }

        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
