using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.WebService.Common
{
    /// <summary>
    /// Base class for managers.
    /// </summary>
    /// <typeparam name="TClient">Client implementation type used to support the service contract of type <typeparamref name="TChannel">TChannel</typeparamref>.</typeparam>
    /// <typeparam name="TChannel">Type of channel.</typeparam>
    public abstract class WebServiceManagerBase<TClient, TChannel> : Framework.ManagerBaseFramework<TClient, TChannel>, IDisposable, IWebServiceManager<TClient, TChannel> where TClient : ClientBase<TChannel> where TChannel : class
    {
        /// <summary>
        /// Creates the client object needed for the service manager.
        /// </summary>
        /// <param name="binding">Our binding.</param>
        /// <param name="remoteAddress">Service destination.</param>
        /// <returns>Specific client type.</returns>
        protected abstract TClient CreateClientObject(Binding binding, EndpointAddress remoteAddress);

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceManagerBase{TClient,TChannel}"/> class.
        /// </summary>
        /// <param name="serverUrl">The base service Uri.</param>
        /// <param name="namespaceName">Namespace used for all web service calls.</param>
        /// <param name="tokenCache">Bearer token source</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <exception cref="ArgumentNullException"><b>serverUrl</b> or <b>namespaceName</b> is <b>null</b>.</exception>
        protected WebServiceManagerBase(Uri serverUrl, string namespaceName, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, tokenCache, exceptionHandler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceManagerBase{TClient,TChannel}"/> class.
        /// </summary>
        /// <param name="serverUrl">The base service Uri.</param>
        /// <param name="namespaceName">Namespace used for all web service calls.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <exception cref="ArgumentNullException"><b>serverUrl</b> or <b>namespaceName</b> is <b>null</b>.</exception>
        protected WebServiceManagerBase(Uri serverUrl, string namespaceName, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, exceptionHandler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceManagerBase{TClient,TChannel}"/> class.
        /// </summary>
        /// <param name="serverUrl">The base service Uri.</param>
        /// <param name="namespaceName">Namespace used for all web service calls.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <param name="domain">Domain.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <exception cref="ArgumentNullException"><b>serverUrl</b> or <b>namespaceName</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException"><b>userName</b> or <b>password</b> is <see cref="string.Empty" /> or <b>null</b>.</exception>
        protected WebServiceManagerBase(Uri serverUrl, string namespaceName, string userName, string password, string domain, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, userName, password, domain, exceptionHandler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceManagerBase{TClient,TChannel}"/> class.
        /// </summary>
        /// <param name="serverUrl">The base service Uri.</param>
        /// <param name="namespaceName">Namespace used for all web service calls.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <exception cref="ArgumentNullException"><b>serverUrl</b> or <b>namespaceName</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException"><b>userName</b> or <b>password</b> is <see cref="string.Empty" /> or <b>null</b>.</exception>
        protected WebServiceManagerBase(Uri serverUrl, string namespaceName, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, userName, password, exceptionHandler)
        {
        }

        /// <summary>
        /// Gets the WCF client instance.
        /// </summary>
        public TClient Instance
        {
            get { return CommunicationObject; }
            protected set { CommunicationObject = value; }
        }

        /// <summary>
        /// Ends connection to service.
        /// </summary>
        private void Disconnect()
        {
            // Closes before the reference is dropped, so the client is still reachable when it is
            // shut down.
            CloseConnection();
            Instance = null;
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        protected internal override void Initialize()
        {
            // A new client is built on every call through the subclass factory method, so a
            // reconnect never reuses a faulted client.
            var client = CreateClientObject(GetBinding(), GetEndpointAddress());
            // Endpoint and credentials are configured before Open. WCF locks a client's settings
            // once it is opened.
            ConfigureEndpoint(client.Endpoint);
            ConfigureCredentials(client.ClientCredentials);
            // Assigned only after configuration, so Instance is never set to a half-configured
            // client if setup throws.
            Instance = client;
        }

        /// <summary>
        /// Connects to service.
        /// </summary>
        protected internal override void Connect()
        {
            Initialize();
            // The client is opened right away, so connection and authentication failures surface
            // in Connect and not on the first call.
            Open();

            // Uses the client directly as the channel when it also implements the contract, as the
            // generated clients do.
            if (CommunicationObject is TChannel channel)
            {
                Channel = channel;
            }
            else
            {
                // Falls back to the client's InnerChannel, which implements the contract through
                // WCF's channel proxy.
                var c = (ClientBase<TChannel>)CommunicationObject;
                Channel = (TChannel)c.InnerChannel;
            }
        }

        /// <summary>
        /// Perform open call.
        /// </summary>
        protected internal virtual void Open()
        {
            // Virtual, so subclasses can change how or whether the client is opened.
            Instance.Open();
        }

        /// <summary>
        /// Closes the client.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // http://msdn.microsoft.com/en-us/library/b1yfkh5e%28v=vs.100%29.aspx
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disconnect runs only on an explicit Dispose, never from a finalizer, where the
            // managed client may already be gone.
            if (disposing)
            {
                Disconnect();
            }
        }
    }
}
