using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ViewerClientWallClient
{
    /// <summary>
    /// Base for management server service clients: builds endpoints, bindings and credentials from
    /// the shared ConnectionSettings and maps WCF exceptions to client exceptions.
    /// </summary>
    public abstract class ProxyClientBase
    {
        private ServerVersion _serverVersion;

        public abstract ICommunicationObject CommunicationObject { get; }
        public abstract string ServiceName { get; }
        public abstract Uri ServiceAddress { get; }
        public abstract void Initialize();

        protected ConnectionSettings ConnectionSettings { get; private set; }

        public bool IsInitialized { get; set; }

        protected ServerVersion ServerVersion
        {
            get
            {
                return _serverVersion;
            }
        }

        internal ProxyClientBase(ConnectionSettings connectionSettings)
        {
            ConnectionSettings = connectionSettings;
        }

        /// <summary>
        /// The server version must be set before Initialize runs, because endpoint choice depends
        /// on it.
        /// </summary>
        public void Initialize(ServerVersion serverVersion)
        {
            _serverVersion = serverVersion;
            Initialize();
        }

        protected Binding GetBinding()
        {
            return ConnectionSettings.GetBinding();
        }

        /// <summary>
        /// From server version 3.1 with secure login, the logical address is the service's own
        /// ServiceAddress; otherwise the server address is used. The SPN always comes from the
        /// server URI.
        /// </summary>
        protected EndpointAddress GetEndpointAddress()
        {
            Uri uri;
            if (ServerVersion >= new ServerVersion(3, 1) && ConnectionSettings.LoginSecure)
            {
                // V3.1 of the service uses wshttpbinding and windows credentials
                uri = ServiceAddress;
            }
            else
            {
                uri = GetServerAddress();
            }

            string spn = SpnFactory.GetSpn(ConnectionSettings.ServerUri);

            return new EndpointAddress(uri, EndpointIdentity.CreateSpnIdentity(spn));
        }

        /// <summary>
        /// Get the endpoint address of the server (the one used to construct the proxy)
        /// </summary>
        /// <returns>A valid endpoint address</returns>
        protected Uri GetServerAddress()
        {
            var builder = new UriBuilder(ConnectionSettings.ServerUri);
            builder.Path = "/ManagementServer/" + ServiceName;
            return builder.Uri;
        }

        /// <summary>
        /// Unlike ConnectionSettings.GetNetworkCredential, the user name is not split into domain
        /// and user here.
        /// </summary>
        protected NetworkCredential GetClientCredentials()
        {
            NetworkCredential result;
            if (ConnectionSettings.ConnectAsUser)
            {
                result = new NetworkCredential();
                result.UserName = ConnectionSettings.ConnectAsUserName;
                result.Password = ConnectionSettings.ConnectAsUserPassword;
            }
            else
            {
                return result = CredentialCache.DefaultCredentials as NetworkCredential;
            }
            return result;
        }

        /// <summary>
        /// Setup credentials for a service client
        /// </summary>
        internal void ConfigureCredentials(ClientCredentials clientCredentials)
        {
            if (ConnectionSettings.LoginSecure)
            {
                clientCredentials.Windows.ClientCredential = GetClientCredentials();
            }
            else
            {
                clientCredentials.UserName.UserName = ConnectionSettings.ConnectAsUserName;
                clientCredentials.UserName.Password = ConnectionSettings.ConnectAsUserPassword;
                clientCredentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication { CertificateValidationMode = X509CertificateValidationMode.ChainTrust };
            }
        }

        /// <summary>
        /// Setup endpoints for a service client
        /// </summary>
        internal void ConfigureEndpoint(ServiceEndpoint serviceEndpoint)
        {
            // Pairs with GetEndpointAddress: when the logical address is ServiceAddress, messages
            // are still physically sent to the server address.
            if (ServerVersion >= new ServerVersion(3, 1) && ConnectionSettings.LoginSecure)
            {
                // V3.1 of the service uses wshttpbinding and windows credentials
                serviceEndpoint.Behaviors.Add(new ClientViaBehavior(GetServerAddress()));
            }
        }

        /// <summary>
        /// Returns, without throwing, the exception to raise. Timeouts become VmoTimeoutException
        /// and faults pass through unchanged. Endpoint-not-found and server-busy errors become
        /// connection failures naming server:port; any other communication error becomes
        /// VmoException.
        /// </summary>
        protected Exception HandleException(Exception ex)
        {
            if (ex is TimeoutException)
            {
                return new VmoTimeoutException("Operation Timed out", ex);
            }

            var fex1 = ex as FaultException<VMOExceptionDetail>;
            if (fex1 != null)
            {
                return fex1;
            }

            var fex2 = ex as FaultException<ExceptionDetail>;
            if (fex2 != null)
            {
                return fex2;
            }

            var fex = ex as FaultException;
            if (fex != null)
            {
                return fex;
            }

            var cex = ex as CommunicationException;
            if (cex != null)
            {
                if (ex is EndpointNotFoundException)
                {
                    return new ConnectionFailureException(ConnectionSettings.ServerName + ":" + ConnectionSettings.ServerPort, ex);
                }

                if (ex is ServerTooBusyException)
                {
                    return new ConnectionFailureException(ConnectionSettings.ServerName + ":" + ConnectionSettings.ServerPort, ex);
                }

                if (ex is SecurityNegotiationException)
                {
                    return new ConnectionFailureException(ex.Message);
                }

                return new VmoException(ex.Message, ex);
            }


            return ex;
        }

        /// <summary>
        /// Close can throw on a faulted channel, so Abort is used as a fallback. Out-of-memory is
        /// rethrown rather than hidden by Abort.
        /// </summary>
        public void Dispose()
        {
            // Close the service client
            // If an error occurs during Close, abort
            if (CommunicationObject != null)
            try
            {
                CommunicationObject.Close();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                CommunicationObject.Abort();
            }
            IsInitialized = false;
        }
    }

    public abstract class ProxyClientServiceBase<TClient> : ProxyClientBase, IDisposable where TClient : class, new()
    {
        protected TClient ServiceClient { get; set; }
        internal ProxyClientServiceBase(ConnectionSettings connectionSettings) : base(connectionSettings)
        {
        }

        /// <summary>
        /// Initializes this object.
        /// </summary>
        /// <param name="serviceClient">The service client.</param>
        internal void Initialize(TClient serviceClient)
        {
            ServiceClient = serviceClient;
        }

        /// <summary>
        /// Perform a service call, with one call retry if needed
        /// </summary>
        /// <param name="call">Delegate containing the service call</param>
        protected void Call(Action call)
        {
            try
            {
                call();
            }
            catch (CommunicationException)
            {
                Initialize();
                call();
            }
        }

        /// <summary>
        /// Perform a service call, with one call retry if needed
        /// </summary>
        /// <typeparam name="TResult">Return type of the call</typeparam>
        /// <param name="call">Delegate containing the service call</param>
        /// <returns>Result of the call</returns>
        protected TResult Call<TResult>(Func<TResult> call)
        {
            try
            {
                return call();
            }
            catch (CommunicationException)
            {
                Initialize();
                return call();
            }
        }

        /// <summary>
        /// Perform a service call, with one call retry if needed
        /// Faults reported by the service are not retried
        /// </summary>
        /// <param name="call">Delegate containing the service call</param>
        protected void CallWithRetry(Action call)
        {
            try
            {
                call();
            }
            catch (FaultException)
            {
                throw;
            }
            catch (CommunicationException)
            {
                Initialize();
                call();
            }
        }

        /// <summary>
        /// Perform a service call, with one call retry if needed
        /// Faults reported by the service are not retried
        /// </summary>
        /// <typeparam name="TResult">Return type of the call</typeparam>
        /// <param name="call">Delegate containing the service call</param>
        /// <returns>Result of the call</returns>
        protected TResult CallWithRetry<TResult>(Func<TResult> call)
        {
            try
            {
                return call();
            }
            catch (FaultException)
            {
                throw;
            }
            catch (CommunicationException)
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
