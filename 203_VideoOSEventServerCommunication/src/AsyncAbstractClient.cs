/*
 * Keeps a pool of WCF clients of type T, created on demand by the subclass's CreateClient, and
 * runs asynchronous calls on them with retry. Each CallWithRetryAsync attempt takes a pooled
 * client or makes a new one and awaits the supplied method. The client always goes back through
 * PutClient, which pools healthy clients and shuts down closing, closed or faulted ones. A
 * CommunicationException is retried on another client only when the client that raised it is
 * faulted. Dispose marks the pool closed and shuts down pooled clients, and clients returned after
 * that are shut down instead of pooled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Configuration;
using VideoOS.Platform;
using VideoOS.EventServer.Shared.SessionHeader;

namespace VideoOS.EventServer.Communication
{
    public abstract class AsyncAbstractClient<T, TChannel> : IDisposable where T : ClientBase<TChannel> where TChannel : class
    {
        private const int MAX_ITEMS_IN_GRAPH = 1000000;
        /// <summary>
        /// Counts retries after the first attempt, so by default a call runs at most three times.
        /// </summary>
        private const int DEFAULT_RETRY_COUNT = 2;

        /// <summary>
        /// Idle clients ready for reuse. Every access locks on the set itself because calls can run
        /// concurrently.
        /// </summary>
        private HashSet<T> _clients = new HashSet<T>();
        /// <summary>
        /// Set by Dispose; once true, PutClient shuts returned clients down instead of pooling
        /// them.
        /// </summary>
        private bool _closed;

        protected abstract T CreateClient();

        protected ServerId ServerId { get; private set; }
        protected Uri Uri { get; private set; }
        protected Version EventServerVersion { get; private set; }

        protected AsyncAbstractClient(ServerId serverId, Version eventServerVersion, Uri uri)
        {
            ServerId = serverId;
            EventServerVersion = eventServerVersion;
            Uri = uri;
        }

        /// <summary>
        /// Removes whichever client the set enumerates first; which one is not meaningful. A new
        /// client is created outside the lock, so CreateClient does not hold up other callers.
        /// </summary>
        private T TakeClient()
        {
            T client = null;
            lock (_clients)
            {
                var enumerator = _clients.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    client = enumerator.Current;
                    _clients.Remove(client);
                }
            }

            if(client == null)
            {
                client = CreateClient();
            }

            return client;
        }

        private void PutClient(T client)
        {
            // Once the pool is closed, or when the client is closing, closed or faulted, the
            // client is shut down rather than pooled. As a result, TakeClient only hands out
            // clients that were in none of these states when returned.
            if (_closed || client.State == CommunicationState.Closing || client.State == CommunicationState.Closed || client.State == CommunicationState.Faulted)
            {
#pragma warning disable 0168
                ShutdownClient(client);
#pragma warning restore 0168
                return;
            }

            lock (_clients)
            {
                _clients.Add(client);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void ShutdownClient(T client)
        {
            if (client == null)
                return;

#pragma warning disable 0168
            try
            {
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
#pragma warning restore 0168
        }

        protected static void EnsureLargeObjectGraphsAllowed(T client)
        {
            if (client == null)
                throw new ArgumentNullException("client");

            foreach (OperationDescription operation in client.Endpoint.Contract.Operations)
            {
                var behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (behavior != null)
                    behavior.MaxItemsInObjectGraph = MAX_ITEMS_IN_GRAPH;
            }
        }

        protected static void AddClientSessionIdHeaderBehavior(T client)
        {
            if (client == null)
                throw new ArgumentException("client was null");

            // Adds an endpoint behavior built from
            // ClientSessionManager.CreateClientSessionIdHeader, so the client-session-id header is
            // added to this client's calls.
            client.ChannelFactory.Endpoint.Behaviors.Add(new CustomHeaderEndpointBehavior(ClientSessionManager.CreateClientSessionIdHeader));
        }

        protected async Task CallWithRetryAsync(Func<T, Task> method)
        {
            await CallWithRetryAsync(method, DEFAULT_RETRY_COUNT).ConfigureAwait(false);
        }

        /// <summary>
        /// retryCount counts extra attempts: with 2 the method may run three times, and with 0 it
        /// runs once. The finally block returns the client even on failure. PutClient then shuts
        /// down a faulted client, and the next loop iteration takes a different one.
        /// </summary>
        protected async Task CallWithRetryAsync(Func<T, Task> method, int retryCount)
        {
            if (method == null)
                throw new ArgumentNullException("method");

            if (retryCount < 0)
                throw new ArgumentOutOfRangeException("retryCount should be greater than or equal to 0", "retryCount");


            int retryAttempts = retryCount;
            while (true)
            {
                T client = null;
                try
                {
                    client = TakeClient();
                    await method(client).ConfigureAwait(false);
                    return;
                }
                catch (CommunicationException ex)
                {
                    // Retries only when the failure left this client Faulted. Other communication
                    // errors, and any non-communication exception, propagate after the client has
                    // been returned.
                    if (retryAttempts > 0 && client != null && client.State == CommunicationState.Faulted)
                    {
                        retryAttempts--;
                        continue;
                    }
                    throw;
                }
                finally
                {
                    if (client != null)
                        PutClient(client);
                }
            }
        }

        protected Task<TRet> CallWithRetryAsync<TRet>(Func<T, Task<TRet>> method) where TRet : class
        {
            return CallWithRetryAsync(method, DEFAULT_RETRY_COUNT);
        }

        /// <summary>
        /// Same loop as the non-generic overload but returns the method's result. Callers reach it
        /// only through the protected overload with the default count.
        /// </summary>
        private async Task<TRet> CallWithRetryAsync<TRet>(Func<T, Task<TRet>> method, int retryCount) where TRet : class
        {
            if (method == null)
                throw new ArgumentNullException("method");

            if (retryCount < 0)
                throw new ArgumentOutOfRangeException("retryCount should be greater than or equal to 0", "retryCount");


            int retryAttempts = retryCount;
            while (true)
            {
                T client = null;
                try
                {
                    client = TakeClient();
                    return await method(client).ConfigureAwait(false);
                }
                catch (CommunicationException ex)
                {
                    if (retryAttempts > 0 && client != null && client.State == CommunicationState.Faulted)
                    {
                        retryAttempts--;
                        continue;
                    }
                    throw;
                }
                finally
                {
                    if (client != null)
                        PutClient(client);
                }
            }
        }

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path does work: pooled clients are shut down under the lock. Clients
        /// still held by running calls are shut down later, when PutClient sees _closed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _closed = true;
                lock (_clients)
                {
                    foreach (T client in _clients)
                    {
#pragma warning disable 0168
                        ShutdownClient(client);
#pragma warning restore 0168
                    }
                }
            }
        }
        #endregion
    }
}
