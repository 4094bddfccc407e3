/*
 * Publishes the log server's certificate to the management server's service registry. A
 * certificate is found in the local machine's personal store, and its public part is Base64
 * encoded. That text is then written as service data on the registered log server entry.
 * UpdatePublicKeyInRegisteredServices runs find, encode, then the remote call, so a missing or
 * ambiguous certificate fails before any network traffic. The remote call uses a WCF client built
 * for a fixed path on the management server host, over WS-HTTP with Windows message credentials.
 */
namespace VideoOS.LogServer.Registrars
{
    using System;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;

    using VideoOS.WebService.Common;
    using VideoOS.WebService.Common.ServiceRegistrationService;
    
    public class CustomDataUpdater : ICustomDataUpdater
    {
        /// <summary>
        /// Service type id compared with each registered service's type to pick the log server
        /// entry.
        /// </summary>
        private static Guid LogServerServiceType = new Guid("3D6F1153-92AD-43F1-B467-9482FFD291B2");
        private const string ServiceRegistrationServicePath = "/ManagementServer/ServiceRegistrationService.svc";

        public void UpdatePublicKeyInRegisteredServices(Uri managementServerUri, X509FindType findType, string findValue)
        {
            SetRegisteredServiceServiceData(
                GetBase64PublicKeyFromCertificate(FindCertificate(findType, findValue)),
                managementServerUri);
        }

        private static void SetRegisteredServiceServiceData(string serviceData, Uri managementServerUri)
        {
            using (var serviceRegistrationService = CreateClient(managementServerUri))
            {
                // First throws InvalidOperationException when no registered service has this type;
                // with several matches, only the first returned is updated. The client is disposed
                // when the using block ends, also after an exception.
                var serverEventHandlerServiceId =
                    serviceRegistrationService.GetServices().First(x => x.type == LogServerServiceType);
                serviceRegistrationService.SetServiceData(serverEventHandlerServiceId.instance, serviceData);
            }
        }

        private static string GetBase64PublicKeyFromCertificate(X509Certificate2 x509Certificate2)
        {
            // Export with X509ContentType.Cert yields the DER-encoded certificate without the
            // private key, so only public data is sent.
            return Convert.ToBase64String(x509Certificate2.Export(X509ContentType.Cert));
        }

        private static X509Certificate2 FindCertificate(X509FindType findType, string findValue)
        {
            using (var certificateStore = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                certificateStore.Open(OpenFlags.ReadOnly);
                // validOnly is false, so expired or untrusted certificates also match; exactly one
                // match is required, and zero or several throw.
                var certificateCollection = certificateStore.Certificates.Find(findType, findValue, false);
                if (certificateCollection.Count == 1)
                {
                    return certificateCollection[0];
                }

                if (certificateCollection.Count == 0)
                {
                    throw new InvalidOperationException("Could not find correct certificate");
                }

                throw new InvalidOperationException("Found two or more certificates, cannot decide which one to choose.");
            }
        }

        private static ServiceRegistrationServiceClient CreateClient(Uri managementServerUri)
        {
            var uri = new UriBuilder(managementServerUri)
            {
                Path = ServiceRegistrationServicePath
            }.Uri;
            var binding = CreateWsHttpBinding();

            // The endpoint identity is an SPN derived from the final URI, which Windows
            // authentication checks the server against.
            var endpointAddress = new System.ServiceModel.EndpointAddress(
                uri,
                System.ServiceModel.EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(uri)));

            return new ServiceRegistrationServiceClient(binding, endpointAddress);
        }

        private static System.ServiceModel.Channels.Binding CreateWsHttpBinding()
        {
            // Size limits and reader quotas are at their maximum, so no message is rejected for
            // size; every timeout is two minutes.
            return new System.ServiceModel.WSHttpBinding
            {
                MaxBufferPoolSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                CloseTimeout = TimeSpan.FromMinutes(2),
                ReceiveTimeout = TimeSpan.FromMinutes(2),
                SendTimeout = TimeSpan.FromMinutes(2),
                BypassProxyOnLocal = false,
                TransactionFlow = false,
                HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard,
                MessageEncoding = System.ServiceModel.WSMessageEncoding.Text,
                TextEncoding = System.Text.Encoding.UTF8,
                UseDefaultWebProxy = true,
                AllowCookies = false,
                ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max,
                Security =
                {
                    Message = { ClientCredentialType = System.ServiceModel.MessageCredentialType.Windows }
                }
            };
        }
    }
}
