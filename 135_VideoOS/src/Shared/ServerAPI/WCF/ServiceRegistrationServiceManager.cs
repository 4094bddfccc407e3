using System;
using System.ServiceModel.Channels;

using VideoOS.Common.Proxy.ServiceRegistration.WCF;

using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI.WCF
{
    /// <summary>
    /// WebServiceManager for ServiceRegistration
    /// </summary>
    public class ServiceRegistrationServiceManager: AsyncWebServiceManager<ServiceRegistrationServiceClient, IServiceRegistrationService>, IServiceRegistrationServiceManager
    {
        /// <summary>
        /// The contract namespace passed to the base class; it must match the service's namespace
        /// for calls to bind.
        /// </summary>
        private const string NAMESPACE_NAME = @"http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01";

        /// <summary>
        /// Constructor for Anonymous
        /// </summary>
        public ServiceRegistrationServiceManager([NotNull] Uri serverUrl)
            : base(serverUrl, NAMESPACE_NAME)
        {
        }
        /// <summary>
        /// Constructor for TokenCache
        /// </summary>
        public ServiceRegistrationServiceManager([NotNull] Uri serverUrl, [NotNull] ITokenCache tokenCache)
            : base(serverUrl, NAMESPACE_NAME, tokenCache)
        {
        }

        /// <summary>
        /// Constructor for Basic
        /// </summary>
        public ServiceRegistrationServiceManager([NotNull] Uri serverUrl, [NotNull] string userName, [NotNull] string password)
            : base(serverUrl, NAMESPACE_NAME, userName, password)
        {
        }

        /// <summary>
        /// Constructor for Windows
        /// </summary>
        public ServiceRegistrationServiceManager([NotNull] Uri serverUrl, [NotNull] string userName, [NotNull] string password, [NotNull] string domain)
            : base(serverUrl, NAMESPACE_NAME, userName, password, domain)
        {
        }

        /// <summary>
        /// Create client proxy
        /// </summary>
        /// <param name="binding">The binding information.</param>
        /// <param name="remoteAddress">The remote address.</param>
        /// <returns></returns>
        protected override ServiceRegistrationServiceClient CreateClientObject(Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
        {
            // Timeouts come from application configuration and are written onto the binding before
            // the proxy is created, so every call through this proxy uses them.
            binding.SendTimeout = ClientApplicationConfiguration.WCFCommunication_SendTimeout;
            binding.OpenTimeout = ClientApplicationConfiguration.WCFCommunication_OpenTimeout;
            binding.CloseTimeout = ClientApplicationConfiguration.WCFCommunication_CloseTimeout;
            binding.ReceiveTimeout = ClientApplicationConfiguration.WCFCommunication_ReceiveTimeout;
            return new ServiceRegistrationServiceClient(binding, remoteAddress);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Explicit implementation so the interface method reaches the base connection logic.
        /// </summary>
        void IWebServiceManager<IServiceRegistrationService>.EnsureConnection()
        {
            base.EnsureConnection();
        }
    }
}
