using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using VideoOS.Platform.Util.Security;

namespace VideoOS.Platform.Util.Svc
{
    /// <summary>
    /// WCF client pool.
    /// </summary>
    internal sealed class ClientPool<T> : IDisposable where T : class, ICommunicationObject
    {
        /// <summary>
        /// Idle clients are kept in a set, so the same client instance cannot be pooled twice.
        /// </summary>
        private readonly Func<T> _createClient;
        private readonly int _defaultRetryCount;
        private bool _closed;
        private HashSet<T> _clients = new HashSet<T>();

        public ClientPool(Func<T> createClient, int defaultRetryCount)
        {
            _createClient = createClient;
            _defaultRetryCount = defaultRetryCount;
        }

        /// <summary>
        /// forceNew bypasses the pool, so a retry always uses a freshly created client instead of
        /// another pooled one that may be stale.
        /// </summary>
        private T TakeClient(bool forceNew)
        {
            lock (_clients)
            {
                if (forceNew || _clients.Count == 0)
                {
                    return _createClient();
                }
                var client = _clients.First();
                _clients.Remove(client);
                return client;
            }
        }

        private void PutClient(T client)
        {
            // Clients that are closing, closed or faulted, and any client returned after Dispose,
            // are shut down instead of being pooled. This check runs outside the lock.
            if (_closed || client.State == CommunicationState.Closing || client.State == CommunicationState.Closed
                || client.State == CommunicationState.Faulted)
            {
                ShutdownClient(client);
                return;
            }
            lock (_clients)
            {
                _clients.Add(client);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void ShutdownClient(T client)
        {
            if (client == null)
                return;

            try
            {
                // Close is not attempted on a faulted channel, and a Close that throws falls back
                // to Abort. The finally block makes sure the client ends up closed or aborted.
                if (client.State != CommunicationState.Faulted)
                    client.Close();
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                if (client.State != CommunicationState.Closed)
                    client.Abort();
            }
        }

        #region New method for CallWithRetry
        /// <summary>
        /// Provide a WCF proxy client from a pool accessible for send a request with a default retry number.
        /// </summary>
        /// <typeparam name="TRet">Result data type of the calling method.</typeparam>
        /// <param name="method">Method for sending the proxy client for a server request.</param>
        /// <returns>Return the reply data from the calling method.</returns>
        public TRet CallWithRetry<TRet>(Func<T, TRet> method)
        {
            return CallWithRetry<TRet>(method, _defaultRetryCount);
        }

        /// <summary>
        /// Provide a WCF proxy client from a pool accessible for send a request with a default retry number.
        /// </summary>
        /// <typeparam name="TRet">Result data type of the calling method.</typeparam>
        /// <param name="method">Method for sending the proxy client for a server request.</param>
        /// <param name="retryCount">Retry number for creating a new proxy client for a server request.</param>
        /// <returns>Return the reply data from the calling method.</returns>
        public TRet CallWithRetry<TRet>(Func<T, TRet> method, int retryCount)
        {
            if (method == null)
                throw new ArgumentNullException(nameof(method));
            if (retryCount < 0)
                throw new ArgumentOutOfRangeException("retryCount", "retryCount should be greater than or equal to 0");

            // With retryCount N there are at most N+1 attempts. The first uses a pooled client;
            // every later one uses a new client.
            int retries = retryCount;
            while (true)
            {
                T client = null;
                try
                {
                    client = TakeClient(retries != retryCount);
                    var retValue = method(client);
                    return retValue;
                }
                catch (CommunicationException ex)
                {
                    // A typed VMO fault is a reply from the service, not a transport failure. It
                    // is rethrown at once and the client goes back to the pool.
                    if (ex is FaultException<VMOExceptionDetail>)
                        throw;
                    // A client that fails on communication is discarded and not returned. Setting
                    // client to null stops the finally block from putting it back in the pool.
                    ShutdownClient(client);
                    client = null;
                    if (retries > 0)
                        retries--;
                    else
                        throw;
                }
                finally
                {
                    // Any exception other than CommunicationException leaves the client non-null
                    // here, so it is put back in the pool unless its state rules that out.
                    if (client != null)
                        PutClient(client);
                }
            }
        }

        /// <summary>
        /// Provide a WCF proxy client from a pool accessible for send a request with a default retry number.
        /// </summary>
        /// <param name="method">Method for sending the proxy client for a server request.</param>
        public void CallWithRetry(Action<T> method)
        {
            this.CallWithRetry(method, this._defaultRetryCount);
        }

        /// <summary>
        /// Provide a WCF proxy client from a pool accessible for send a request with a default retry number.
        /// </summary>
        /// <param name="method">Method for sending the proxy client for a server request.</param>
        /// <param name="retryCount">Retry number for creating a new proxy client for a server request.</param>
        public void CallWithRetry(Action<T> method, int retryCount)
        {
            if (method == null)
                throw new ArgumentNullException(nameof(method));
            if (retryCount < 0)
                throw new ArgumentOutOfRangeException("retryCount", "retryCount should be greater than or equal to 0");

            // This mirrors the retry loop in the value-returning overload: a first attempt from
            // the pool, then N retries on new clients.
            int retries = retryCount;
            while (true)
            {
                T client = null;
                try
                {
                    client = TakeClient(retries != retryCount);
                    method(client);
                    break;
                }
                catch (CommunicationException ex)
                {
                    if (ex is FaultException<VMOExceptionDetail>)
                        throw;
                    ShutdownClient(client);
                    client = null;
                    if (retries > 0)
                        retries--;
                    else
                        throw;
                }
                finally
                {
                    if (client != null)
                        PutClient(client);
                }
            }
        }

        #endregion

        /// <summary>
        /// Logoff and cleanup all client references in the client pool.
        /// </summary>
        public void Logoff()
        {
            // Only idle pooled clients are shut down; clients currently lent out are shut down
            // later, when PutClient sees them.
            lock (this._clients)
            {
                foreach (T client in _clients)
                {
                    ShutdownClient(client);
                }
                _clients.Clear();
            }
        }

        /// <summary>
        /// Dispose and cleanup client pool.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // _closed is set before Logoff, so that clients returned after disposal are shut
                // down rather than pooled again.
                _closed = true;
                Logoff();
            }
        }
    }
}
