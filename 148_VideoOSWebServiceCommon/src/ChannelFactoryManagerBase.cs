using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.WebService.Common
{
    /// <summary>
    /// Manages a WCF channel and a channel factory.
    /// </summary>
    /// <typeparam name="TChannel">The type of channel.</typeparam>
    /// <remarks>https://msdn.microsoft.com/en-us/library/ms789040(v=vs.110).aspx</remarks>
    public class ChannelFactoryManagerBase<TChannel> : Framework.ManagerBaseFramework<ChannelFactory<TChannel>, TChannel>, IDisposable, IChannelFactoryManager<TChannel> where TChannel : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelFactoryManagerBase{TChannel}"/> class.
        /// </summary>
        /// <param name="serverUrl">The base service Uri.</param>
        /// <param name="namespaceName">Namespace used for all web service calls.</param>
        /// <param name="tokenCache">Bearer token source</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <exception cref="ArgumentNullException"><b>serverUrl</b> or <b>namespaceName</b> is <b>null</b>.</exception>
        public ChannelFactoryManagerBase(Uri serverUrl, string namespaceName, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, tokenCache, exceptionHandler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelFactoryManagerBase{TChannel}"/> class.
        /// </summary>
        /// <param name="serverUrl">The base service Uri.</param>
        /// <param name="namespaceName">Namespace used for all web service calls.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <exception cref="ArgumentNullException"><b>serverUrl</b> or <b>namespaceName</b> is <b>null</b>.</exception>
        public ChannelFactoryManagerBase(Uri serverUrl, string namespaceName, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, exceptionHandler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelFactoryManagerBase{TChannel}"/> class.
        /// </summary>
        /// <param name="serverUrl">The base service Uri.</param>
        /// <param name="namespaceName">Namespace used for all web service calls.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <param name="domain">Domain.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <exception cref="ArgumentNullException"><b>serverUrl</b> or <b>namespaceName</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException"><b>userName</b> or <b>password</b> is <see cref="string.Empty" /> or <b>null</b>.</exception>
        public ChannelFactoryManagerBase(Uri serverUrl, string namespaceName, string userName, string password, string domain, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, userName, password, domain, exceptionHandler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelFactoryManagerBase{TChannel}"/> class.
        /// </summary>
        /// <param name="serverUrl">The base service Uri.</param>
        /// <param name="namespaceName">Namespace used for all web service calls.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <exception cref="ArgumentNullException"><b>serverUrl</b> or <b>namespaceName</b> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException"><b>userName</b> or <b>password</b> is <see cref="string.Empty" /> or <b>null</b>.</exception>
        public ChannelFactoryManagerBase(Uri serverUrl, string namespaceName, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler = null)
            : base(serverUrl, namespaceName, userName, password, exceptionHandler)
        {
        }

        /// <summary>
        /// Gets the WCF channel factory.
        /// </summary>
        public ChannelFactory<TChannel> Factory
        {
            get { return CommunicationObject; }
            protected set { CommunicationObject = value; }
        }

        /// <summary>
        /// Gets the WCF channel.
        /// </summary>
        public new TChannel Channel
        {
            get { return base.Channel; }
            private set { base.Channel = value; }
        }

        /// <summary>
        /// Ends connection to server.
        /// </summary>
        private void Disconnect()
        {
            // Closes before the references are dropped, so the open factory and channel are still
            // reachable when they are shut down.
            CloseConnection();
            // Clears the channel before the factory, so no caller is left holding a channel whose
            // factory is gone.
            Channel = null;
            Factory = null;
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        protected internal override void Initialize()
        {
            // Each call builds a new factory from the current binding and endpoint address, so a
            // reconnect picks up any changed settings.
            var factory = new ChannelFactory<TChannel>(GetBinding(), GetEndpointAddress());
            // Endpoint and credentials are set up before the factory is published. Once
            // CreateChannel has been called, the factory's settings are used as they stand.
            ConfigureEndpoint(factory.Endpoint);
            ConfigureCredentials(factory.Credentials);
            // Assigned last, so Factory never points at a half-configured factory if setup throws.
            Factory = factory;
        }

        /// <summary>
        /// Connect to service channel.
        /// </summary>
        protected internal override void Connect()
        {
            // Connect always rebuilds the factory through Initialize, so every connect starts from
            // a fresh factory and not a reused one.
            Initialize();
            // The channel is created but not opened here; in WCF it opens on first use.
            Channel = Factory.CreateChannel();
        }

        /// <summary>
        /// Closes the channel.
        /// </summary>
        public void Dispose()
        {
            // The base type's finalizer, if any, is skipped after an explicit Dispose because
            // Disconnect has already released everything.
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
            // Disconnect runs only on an explicit Dispose. From a finalizer, the managed WCF
            // objects may already be finalized.
            if (disposing)
            {
                Disconnect();
            }
        }
    }
}
