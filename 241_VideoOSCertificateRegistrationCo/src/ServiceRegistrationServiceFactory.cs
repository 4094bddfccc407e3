/*
 * Builds a WCF client for the management server's service registration endpoint. Create puts a
 * fixed service path on the given server address, pairs it with the WSHttpBinding from
 * CreateWsHttpBinding, and attaches an SPN endpoint identity derived from the final uri. The
 * caller's credential becomes the Windows client credential, which matches the binding's Windows
 * message security.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.CertificateRegistration.Common.ServiceRegistrationService;
using VideoOS.Utilities;
using VideoOS.WebService.Common;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Responsible for creating the service registration service
    /// </summary>
    public class ServiceRegistrationServiceFactory : IServiceRegistrationServiceFactory
    {
        /// <summary>
        /// Creates the service registration service
        /// </summary>
        /// <param name="managementServerAddress">The management server address</param>
        /// <param name="networkCredential">The network credentials</param>
        public IServiceRegistrationService Create(Uri managementServerAddress, NetworkCredential networkCredential)
        {
            const string serviceRegistrationServicePath = "/ManagementServer/ServiceRegistrationService.svc";

            UriBuilder builder = new UriBuilder(managementServerAddress) { Path = serviceRegistrationServicePath };
            Uri uri = builder.Uri;

            Binding binding = CreateWsHttpBinding();

            // The SPN is taken from the rebuilt uri, so the identity names the same host the
            // request goes to.
            EndpointAddress endpointAddress = new EndpointAddress(uri, EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(uri)));

            // The credential is set on the channel factory in the initializer, before any call
            // opens a channel.
            return new ServiceRegistrationServiceClient(binding, endpointAddress)
            {
                ChannelFactory = { Credentials = { Windows = { ClientCredential = networkCredential } } }
            };
        }

        private static Binding CreateWsHttpBinding()
        {
            var binding = new WSHttpBinding();

            // 2147483647 is int.MaxValue; with the Max reader quotas this lifts size limits, so
            // large replies such as GetServices arrays are not rejected.
            binding.MaxBufferPoolSize = 2147483647;
            binding.MaxReceivedMessageSize = 2147483647;
            binding.CloseTimeout = TimeSpan.FromMinutes(2);
            binding.ReceiveTimeout = TimeSpan.FromMinutes(2);
            binding.SendTimeout = TimeSpan.FromMinutes(2);
            binding.BypassProxyOnLocal = false;
            binding.TransactionFlow = false;
            binding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            binding.MessageEncoding = WSMessageEncoding.Text;
            binding.TextEncoding = System.Text.Encoding.UTF8;
            binding.UseDefaultWebProxy = true;
            binding.AllowCookies = false;
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;

            return binding;
        }
    }
}
