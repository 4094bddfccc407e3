/*
 * Keeps a pool of idle WCF proxies for one server and runs each service call through a retry loop.
 * CallWithRetry and CallWithRetryAsync take a proxy from the pool, or build one through the
 * derived CreateClient, and run the operation the caller's factory builds for it. In finally they
 * hand the proxy back, and proxies that are closed, faulted or returned after disposal are shut
 * down instead of pooled. Derived classes supply the service name, security mode, encoding and
 * CreateClient, using the helpers here for the binding, FinalUri, the token header and the
 * serializer graph limit. Dispose marks the pool closed and then shuts down the idle proxies.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading.Tasks;
using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.GisMapSharedData;
using VideoOS.GisMapSharedData.CustomHeader;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.GisMapCommunication
{
    /// <summary>
    /// AbstractClient
    /// </summary>
    /// <typeparam name="T">Client type</typeparam>
    /// <typeparam name="TChannel">Channel type</typeparam>
    public abstract class AbstractClient<T, TChannel> : IDisposable where T : ClientBase<TChannel> where TChannel : class
    {
        /// <summary>
        /// Extra attempts after a CommunicationException when callers pass no count; 1 means at
        /// most two calls in total.
        /// </summary>
        private const int DEFAULT_RETRY_COUNT = 1;
        /// <summary>
        /// Holds idle proxies only: a proxy is removed while a call uses it, so two calls never
        /// share one. The set itself is the lock object.
        /// </summary>
        private readonly HashSet<T> _clients = new HashSet<T>();
        /// <summary>
        /// Set by Dispose; PutClient reads it so that proxies coming back after disposal are shut
        /// down, not pooled.
        /// </summary>
        private bool _closed;

        protected AbstractClient(ServerId serverId, TimeSpan requestTimeout, Uri uri)
        {
            ServerId = serverId;
            RequestTimeout = requestTimeout;
            Uri = uri;
        }

        protected abstract string Name { get; }

        protected abstract SecurityMode CurrentSecurityMode { get; }

        protected abstract WSMessageEncoding CurrentMessageEncoding { get; }

        protected abstract T CreateClient();

        protected ServerId ServerId { get; private set; }

        protected TimeSpan RequestTimeout { get; private set; }

        protected Uri Uri { get; private set; }

        private T TakeClient()
        {
            var client = default(T);

            lock (_clients)
            {
                // Takes an arbitrary element and breaks right after Remove, because enumerating a
                // HashSet further after changing it throws.
                foreach (T client1 in _clients)
                {
                    client = client1;
                    _clients.Remove(client);
                    break;
                }
            }

            // CreateClient runs outside the lock, so a slow construction does not block other
            // callers taking or returning proxies.
            if (client == null)
            {
                client = CreateClient();
            }

            return client;
        }

        /// <summary>
        /// A proxy that is closing, closed or faulted, or returned after Dispose, is shut down
        /// here, and a later TakeClient builds a fresh one instead.
        /// </summary>
        private void PutClient(T client)
        {
            if (_closed
                || client.State == CommunicationState.Closing
                || client.State == CommunicationState.Closed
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

        /// <summary>
        /// Close is skipped for a faulted proxy because it would fail there. A Close that throws
        /// falls back to Abort, and the finally aborts anything still not Closed. A null proxy is
        /// ignored.
        /// </summary>
        private static void ShutdownClient(T client)
        {
            if (client == null)
            {
                return;
            }

            try
            {
                if (client.State != CommunicationState.Faulted)
                {
                    client.Close();
                }
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                if (client.State != CommunicationState.Closed)
                {
                    client.Abort();
                }
            }
        }

        /// <summary>
        /// Reads the cached login settings on every call, so the token is the one current at that
        /// moment; missing settings raise LoginSettingsNotFoundException.
        /// </summary>
        private static string GetLoginToken(ServerId serverId)
        {
            LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(serverId);

            if (loginSettings == null)
            {
                throw new LoginSettingsNotFoundException(serverId);
            }

            return loginSettings.Token;
        }

        protected async Task<TRet> CallWithRetryAsync<TRet>(Func<T, Func<Task<TRet>>> methodFactory)
        {
            return await CallWithRetryAsync(methodFactory, DEFAULT_RETRY_COUNT).ConfigureAwait(false);
        }

        protected TRet CallWithRetry<TRet>(Func<T, Func<TRet>> methodFactory)
        {
            return CallWithRetry(methodFactory, DEFAULT_RETRY_COUNT);
        }

        /// <summary>
        /// methodFactory gets the proxy for this attempt and returns a function that starts the
        /// call, so each attempt binds to whichever proxy TakeClient returns. With retryCount 1,
        /// the first CommunicationException drops the count to 0 and loops, and a second one is
        /// rethrown. Other exceptions propagate after finally has returned the proxy.
        /// </summary>
        protected async Task<TRet> CallWithRetryAsync<TRet>(Func<T, Func<Task<TRet>>> methodFactory, int retryCount)
        {
            if (methodFactory is null)
            {
                throw new ArgumentNullException(nameof(methodFactory));
            }

            if (retryCount < 0)
            {
                throw new ArgumentException("retryCount should be greater than or equal to 0", nameof(retryCount));
            }

            TRet ret;
            while (true)
            {
                T client = TakeClient();
                try
                {
                    ret = await methodFactory.Invoke(client)().ConfigureAwait(false);
                    break;
                }
                catch (FaultException<GisMapServiceFault> fex)
                {
                    // FaultException<GisMapServiceFault> derives from CommunicationException, so
                    // its catch must come first; otherwise service faults would be counted as
                    // transport failures and retried.
                    FaultExceptionHandler.HandleFaultException(fex);
                }
                catch (CommunicationException)
                {
                    if (retryCount == 0)
                    {
                        throw;
                    }

                    retryCount--;
                }
                finally
                {
                    // Runs on success, fault and rethrow alike, so every proxy taken goes back
                    // through PutClient.
                    PutClient(client);
                }
            }

            return ret;
        }

        /// <summary>
        /// Blocking twin of CallWithRetryAsync, with the same attempt counting and exception order.
        /// </summary>
        protected TRet CallWithRetry<TRet>(Func<T, Func<TRet>> methodFactory, int retryCount)
        {
            if (methodFactory is null)
            {
                throw new ArgumentNullException(nameof(methodFactory));
            }

            if (retryCount < 0)
            {
                throw new ArgumentException("retryCount should be greater than or equal to 0", nameof(retryCount));
            }

            TRet ret;
            while (true)
            {
                T client = TakeClient();
                try
                {
                    ret = methodFactory.Invoke(client)();
                    break;
                }
                catch (FaultException<GisMapServiceFault> fex)
                {
                    FaultExceptionHandler.HandleFaultException(fex);
                }
                catch (CommunicationException)
                {
                    if (retryCount == 0)
                    {
                        throw;
                    }

                    retryCount--;
                }
                finally
                {
                    PutClient(client);
                }
            }

            return ret;
        }

        protected WSHttpBinding CreateWSHttpBindingCredentials()
        {
            // Only the two message-security modes get Windows message credentials; None and
            // Transport leave the Message settings at their defaults.
            var binding = new WSHttpBinding(CurrentSecurityMode);
            if (CurrentSecurityMode == SecurityMode.Message || CurrentSecurityMode == SecurityMode.TransportWithMessageCredential)
            {
                binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                binding.Security.Message.NegotiateServiceCredential = true;
                binding.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default;
                // Without a security context session, each message is authenticated on its own
                // rather than through a session token set up first.
                binding.Security.Message.EstablishSecurityContext = false;
            }

            binding.MessageEncoding = CurrentMessageEncoding;
            // Every size and reader quota shares WebServiceConstants.MessageSize, so no single
            // lower default limit rejects a large message.
            binding.MaxReceivedMessageSize = WebServiceConstants.MessageSize;
            binding.MaxBufferPoolSize = WebServiceConstants.MessageSize;
            binding.ReaderQuotas.MaxArrayLength = WebServiceConstants.MessageSize;
            binding.ReaderQuotas.MaxBytesPerRead = WebServiceConstants.MessageSize;
            binding.ReaderQuotas.MaxNameTableCharCount = WebServiceConstants.MessageSize;
            binding.ReaderQuotas.MaxDepth = WebServiceConstants.MessageSize;
            binding.ReaderQuotas.MaxStringContentLength = WebServiceConstants.MessageSize;
            // The send timeout is the request timeout this client was created and cached with.
            binding.SendTimeout = RequestTimeout;
            return binding;
        }

        /// <summary>
        /// Raises the object-graph limit on each operation that has a
        /// DataContractSerializerOperationBehavior and leaves the others unchanged; CreateClient
        /// calls it before the proxy is used.
        /// </summary>
        protected static void EnsureLargeObjectGraphsAllowed(T client)
        {
            foreach (OperationDescription operation in client.Endpoint.Contract.Operations)
            {
                var behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();

                if (behavior != null)
                {
                    behavior.MaxItemsInObjectGraph = WebServiceConstants.MaxItemsInObjectGraph;
                }
            }
        }

        /// <summary>
        /// Keeps the scheme, host and port of Uri and replaces the path. For example, Name
        /// GisRepositoryService with SecurityMode.Message gives
        /// MapService/GisRepositoryService/Message, so the security mode is part of the address.
        /// </summary>
        protected Uri FinalUri
        {
            get
            {
                var builder = new UriBuilder(Uri)
                {
                    Path = string.Format(System.Globalization.CultureInfo.InvariantCulture, "MapService/{0}/{1}", Name, CurrentSecurityMode.ToString())
                };

                return builder.Uri;
            }
        }

        /// <summary>
        /// Adds a string header named Token in the GisMapCommand namespace. The delegate calls
        /// GetLoginToken each time it runs, not when the behavior is added.
        /// </summary>
        protected void AddClientHeaderBehavior(T client)
        {
            if (client == null)
            {
                throw new ArgumentException("client was null");
            }

            var customHeaderEndpointBehavior = new CustomHeaderEndpointBehavior(
                new Func<MessageHeader>[]
                {
                    () =>
                    {
                        var tokenHeader = new MessageHeader<string>(GetLoginToken(ServerId));
                        return tokenHeader.GetUntypedHeader("Token", "http://videoos.net/2/GisMapCommand");
                    }
                });

            client.ChannelFactory.Endpoint.EndpointBehaviors.Add(customHeaderEndpointBehavior);
        }

        protected EndpointIdentity CreateSpnIdentity(string spnName)
        {
            return EndpointIdentity.CreateSpnIdentity(spnName);
        }

        /// <summary>
        /// _closed is set before the idle proxies are shut down, so a proxy handed back by a call
        /// still running is shut down by PutClient instead of re-entering the pool.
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
                        ShutdownClient(client);
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
