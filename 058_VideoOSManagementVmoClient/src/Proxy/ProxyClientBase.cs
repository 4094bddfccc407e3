/*
 * Provides the shared base for WCF proxies to a management server, deriving the binding, endpoint
 * address, SPN identity, credentials and bearer-token behavior from the connection settings.
 * Derived classes supply the communication object, service name and address, and implement the
 * abstract Initialize to build their client. ConfigureEndpoint attaches behaviors to a given
 * endpoint, one of which adds an inspector that writes the stored custom SOAP headers into every
 * outgoing request. The header dictionary is passed by reference, so headers added after
 * configuration still reach later requests. The generic subclass runs service calls through a
 * one-time retry after reinitializing, then passes failures to an exception converter.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.Management.Proxy.FaultWrapper;
using VideoOS.Management.VmoClient.Proxy.Exceptions;
using ClientCredentials = System.ServiceModel.Description.ClientCredentials;
using X509ServiceCertificateAuthentication = System.ServiceModel.Security.X509ServiceCertificateAuthentication;
using X509CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode;
using ClientViaBehavior = System.ServiceModel.Description.ClientViaBehavior;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;
using System.ServiceModel.Channels;

namespace VideoOS.Management.VmoClient.Proxy
{
    public abstract class ProxyClientBase : IDisposable
    {
        private bool _disposed;

        /// <summary>
        /// Keys are header names compared case-insensitively, so two headers with the same name but
        /// different namespaces replace each other. This dictionary itself, not a copy, is handed
        /// to each AdditionalHeaderBehaviour.
        /// </summary>
        private readonly Dictionary<string, MessageHeader> _extraHeaders =
                new Dictionary<string, MessageHeader>(StringComparer.OrdinalIgnoreCase);
        private ServerVersion _serverVersion;

        public abstract ICommunicationObject CommunicationObject { get; }

        public abstract string ServiceName { get; }

        public abstract Uri ServiceAddress { get; }

        internal ProxyClientBase(ConnectionSettings connectionSettings)
        {
            ConnectionSettings = connectionSettings;
        }

        public abstract void Initialize();
        /// <summary>
        /// Stores the version before calling the abstract Initialize, so GetEndpointAddress and
        /// ConfigureEndpoint see it during setup. The parameterless overload keeps whatever version
        /// was stored earlier.
        /// </summary>
        public void Initialize(ServerVersion serverVersion)
        {
            _serverVersion = serverVersion;
            Initialize();
        }

        #region Properties

        protected ConnectionSettings ConnectionSettings { get; private set; }

        public bool IsInitialized { get; set; }

        protected ServerVersion ServerVersion { get { return _serverVersion; } }

        #endregion

        #region Additional headers

        #region AdditionalHeaderBehaviour

        /// <summary>
        /// Its only active hook registers an AdditionalHeaderInspector on the client runtime; the
        /// binding, dispatch and validation hooks do nothing.
        /// </summary>
        private class AdditionalHeaderBehaviour : IEndpointBehavior
        {
            IDictionary<string, MessageHeader> _extraHeaders;
            public AdditionalHeaderBehaviour(IDictionary<string, MessageHeader> extraHeaders)
            {
                _extraHeaders = extraHeaders;
            }
            #region IEndpointBehavior Members

            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
            {
                //This method is not implemented
            }

            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
                clientRuntime.ClientMessageInspectors.Add(
                    new AdditionalHeaderInspector(_extraHeaders));
            }

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
                //This method is not implemented
            }

            public void Validate(ServiceEndpoint endpoint)
            {
                //This method is not implemented
            }
            #endregion
        }
        #endregion

        #region AdditionalHeaderInspector
        private class AdditionalHeaderInspector : IClientMessageInspector
        {
            IDictionary<string, MessageHeader> _extraHeaders;
            public AdditionalHeaderInspector(IDictionary<string, MessageHeader> extraHeaders)
            {
                _extraHeaders = extraHeaders;
            }

            #region IClientMessageInspector Members

            /// <summary>
            /// Any header already on the message with the same name and namespace is removed before
            /// the stored one is added, so the stored value takes its place. It returns null
            /// because AfterReceiveReply uses no correlation state.
            /// </summary>
            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                foreach (MessageHeader header in _extraHeaders.Values)
                {
                    // Check for pre-existing header
                    int idx = request.Headers.FindHeader(header.Name, header.Namespace);
                    if (idx > -1) request.Headers.RemoveAt(idx);
                    // Add new header
                    request.Headers.Add(header);
                }
                return null;
            }

            public void AfterReceiveReply(ref Message reply, object correlationState)
            {
                //This method is not implemented
            }

            #endregion
        }
        #endregion

        /// <summary>
        /// Replaces any header stored under the same name, whatever its namespace. For example,
        /// adding ("a", "Token", x) and then ("b", "token", y) leaves one header, in namespace b.
        /// </summary>
        protected void AddMessageHeader<T>(string ns, string name, T content)
        {
            if (_extraHeaders.ContainsKey(name))
            {
                _extraHeaders[name] = BuildMessageHeader(ns, name, content);
            }
            else
            {
                _extraHeaders.Add(name, BuildMessageHeader(ns, name, content));
            }
        }

        /// <summary>
        /// Serializes the content through the typed MessageHeader&lt;T&gt; into an untyped header
        /// with the given name and namespace.
        /// </summary>
        private static MessageHeader BuildMessageHeader<T>(string ns, string name, T content)
        {
            MessageHeader<T> messageHeader = new MessageHeader<T>(content);
            return messageHeader.GetUntypedHeader(name, ns);
        }

        #endregion

        protected Binding GetBinding()
        {
            return ConnectionSettings.GetBinding();
        }

        /// <summary>
        /// From server version 3.1 with Windows login, the logical address is the derived
        /// ServiceAddress, while ConfigureEndpoint adds a ClientViaBehavior that sends the traffic
        /// to the server URL. Otherwise the server URL is used directly. In both cases the identity
        /// is an SPN built from the server URI.
        /// </summary>
        protected EndpointAddress GetEndpointAddress()
        {
            Uri address = null;
            if (ServerVersion >= ServerVersions.v3_1 && ConnectionSettings.IsWindowsLogin)
            {
                // Impersonate trick
                address = ServiceAddress;
            }
            else
            {
                address = GetServerAddress();
            }

            EndpointIdentity spnIdentityIdentity = EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(ConnectionSettings.ServerUri));
            return new EndpointAddress(address, spnIdentityIdentity);
        }

        /// <summary>
        /// Only the path of ServerUri is replaced, becoming /ManagementServer/ followed by
        /// ServiceName; scheme, host and port stay as they were.
        /// </summary>
        protected Uri GetServerAddress()
        {
            UriBuilder uriBuilder = new UriBuilder(ConnectionSettings.ServerUri);
            uriBuilder.Path = "/ManagementServer/" + ServiceName;
            return uriBuilder.Uri;
        }

        protected NetworkCredential GetClientCredentials()
        {
            NetworkCredential result;

            if (ConnectionSettings.ConnectAsUser)
            {
                result = new NetworkCredential();

                string[] split = ConnectionSettings.ConnectAsUserName.Split(new[] { '\\' });
                if (split.Length == 2)
                {
                    result.Domain = split[0];
                    result.UserName = split[1];
                }
                else
                {
                    result.UserName = ConnectionSettings.ConnectAsUserName;
                }

                result.Password = ConnectionSettings.ConnectAsUserPassword;
            }
            else
            {
                result = (NetworkCredential)CredentialCache.DefaultCredentials;
            }

            return result;
        }

        /// <summary>
        /// A token cache selects the OAuth endpoint: "Config" becomes "ConfigOAuth.svc" when a
        /// cache exists and "Config.svc" when it does not.
        /// </summary>
        protected string ResolveServiceName(string serviceName)
        {
            if (ConnectionSettings.TokenCache != null)
            {
                return serviceName + "OAuth.svc";
            }
            return serviceName + ".svc";
        }

        /// <summary>
        /// Nothing is set when a token cache exists, because ConfigureEndpoint then adds the bearer
        /// token behavior. Otherwise Windows login receives a NetworkCredential, and any other
        /// login receives the stored user name and password.
        /// </summary>
        internal void ConfigureCredentials(ClientCredentials clientCredentials)
        {
            if (ConnectionSettings.TokenCache == null)
            {
                if (ConnectionSettings.IsWindowsLogin)
                {
                    clientCredentials.Windows.ClientCredential = GetClientCredentials();
                }
                else
                {
                    clientCredentials.UserName.UserName = ConnectionSettings.ConnectAsUserName;
                    clientCredentials.UserName.Password = ConnectionSettings.ConnectAsUserPassword;
                }
            }
        }

        internal void ConfigureEndpoint(ServiceEndpoint serviceEndpoint)
        {
            // This condition must match the one in GetEndpointAddress, so that the logical address
            // and the physical destination pair up.
            if (ServerVersion >= ServerVersions.v3_1 && ConnectionSettings.IsWindowsLogin)
            {
                // Impersonate trick
                serviceEndpoint.Behaviors.Add(new ClientViaBehavior(GetServerAddress()));
            }

            if (ConnectionSettings.TokenCache != null)
            {
                serviceEndpoint.AddBearerTokenBehavior(ConnectionSettings.TokenCache);
            }

            serviceEndpoint.EndpointBehaviors.Add(new AdditionalHeaderBehaviour(_extraHeaders));
        }

        /// <summary>
        /// Returns normally when the converter yields null, which leaves the caller to rethrow the
        /// original exception. The last argument tells the converter whether the connection runs
        /// without a token cache.
        /// </summary>
        protected void ThrowConvertedExceptionIfNeeded(Exception ex)
        {
            Exception convertedException = ExceptionConverter.GetConnectionConvertedException(ex, ConnectionSettings.ServerName, ConnectionSettings.ServerPort, (ConnectionSettings.TokenCache == null));
            if (convertedException != null)
                throw convertedException;
        }

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing. Close is tried first, and if it
        /// throws, Abort tears the channel down. The null check is needed because
        /// CommunicationObject is null until Initialize has created the client.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                try
                {
                    if (CommunicationObject != null) // To be controversal we check the property of the inherited classes because client is null until Initialize
                    {
                        CommunicationObject.Close();
                    }
                }
                catch (Exception)
                {
                    CommunicationObject.Abort();
                }

                IsInitialized = false;
            }

            _disposed = true;
        }
        #endregion
    }

    public abstract class ProxyClientServiceBase<TClient> : ProxyClientBase
        where TClient : class, new()
    {
        protected TClient ServiceClient { get; set; }

        internal ProxyClientServiceBase(ConnectionSettings connectionSettings)
            : base(connectionSettings)
        {

        }

        /// <summary>
        /// Only stores the client; it neither sets IsInitialized nor configures an endpoint.
        /// </summary>
        internal void Initialize(TClient serviceClient)
        {
            ServiceClient = serviceClient;
        }

        /// <summary>
        /// A call with retry whose failure reaches the caller as the client's converted exception
        /// where there is one.
        /// </summary>
        protected TResult Call<TResult>(Func<TResult> call)
        {
            try
            {
                return CallWithRetry(call);
            }
            catch (Exception ex)
            {
                // A converted exception, if there is one, is thrown from here. Otherwise the bare
                // throw rethrows the original exception with its stack trace.
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }
        }

        /// <summary>
        /// Wraps the action in a Func that returns a dummy false, so void calls share the same
        /// retry and conversion path.
        /// </summary>
        protected void Call(Action call)
        {
            Call(() =>
            {
                call();
                return false;
            });
        }

        /// <summary>
        /// Same wrapping as Call(Action), but with retry only and no exception conversion.
        /// </summary>
        protected void CallWithRetry(Action call)
        {
            CallWithRetry(() =>
            {
                call();
                return false;
            });
        }

        /// <summary>
        /// At most two attempts are made. Faults, security negotiation failures and communication
        /// errors caused by identity-provider exceptions propagate at once. Other communication
        /// errors, connection failures and disposed objects trigger Initialize and one second
        /// attempt, whose exceptions are not caught here.
        /// </summary>
        protected TResult CallWithRetry<TResult>(Func<TResult> call)
        {
            if (call == null)
            {
                throw new ArgumentNullException(nameof(call));
            }

            try
            {
                return call();
            }
            catch (FaultException)
            {
                throw;
            }
            catch (System.ServiceModel.Security.SecurityNegotiationException)
            {
                throw;
            }
            catch (CommunicationException ce)
            {
                if (ce.InnerException != null)
                {
                    //Client could not connect to an IdpServer, probably not reachable
                    //Don't need to Initialize and try again, just pass the exception on.
                    if (ce.InnerException is IdpException || ce.InnerException is IdentityServerTokenException)
                    {
                        throw;
                    }
                }
                // Rebuilds the client through the derived Initialize before the second attempt; an
                // exception thrown by Initialize itself also propagates.
                Initialize();
                return call();
            }
            catch (ConnectionFailureException)
            {
                Initialize();
                return call();
            }
            catch (ObjectDisposedException)
            {
                Initialize();
                return call();
            }
        }
    }
}
