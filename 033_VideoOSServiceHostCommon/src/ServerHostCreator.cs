/*
 * Builds WCF service hosts around singleton service instances, all listening on this machine at
 * the configured port. Whether a certificate is installed is read once into a static, and that
 * value then decides the https or http scheme, HTTPS or HTTP metadata, and which binding each
 * endpoint gets. A host is first created with metadata and throttling behaviours. One of the
 * Add...Endpoint methods then adds a contract endpoint and raises MaxItemsInObjectGraph on its
 * operations.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using VideoOS.Utilities.Validation;

namespace VideoOS.ServiceHost.Common
{
    using ServiceHost = System.ServiceModel.ServiceHost;

    /// <summary>
    /// Used as base class for services which needs to create servicehosts.
    /// </summary>
    public abstract class ServerHostCreator
    {
        /// <summary>
        /// Shared by all instances: null until the first constructor runs, then fixed for the life
        /// of the process.
        /// </summary>
        private static bool? _hasCertificate;

        protected IWebServiceUtils WebServiceUtils { get; }
        protected static bool HasCertificate { 
            // Reads false while the cache is still unset.
            get => _hasCertificate != null && _hasCertificate.Value; 
            private set => _hasCertificate = value; 
        }
        protected IWebServiceSettings WebServiceSettings { get; }

        /// <summary>
        /// The setting is in milliseconds, so 30000 becomes a 30 second TimeSpan.
        /// </summary>
        protected virtual TimeSpan ReceiveTimeout
        {
            get => TimeSpan.FromMilliseconds(WebServiceSettings.ReceiveTimeout);
        }

        /// <summary>
        /// Applied to every DataContractSerializer operation on the endpoints passed to
        /// SetMaxItemsInObjectGraph. A subclass can override it to change the limit.
        /// </summary>
        protected virtual int MaxItemsInObjectGraph
        {
            get => 1000000;
        }
        
        protected ServerHostCreator(ICertificateRepository certificateRepository, IWebServiceSettings webServiceSettings)
        {
            certificateRepository.NullCheck(nameof(certificateRepository), ".ctor");
            webServiceSettings.NullCheck(nameof(webServiceSettings), ".ctor");
            // Only the first constructed instance queries its repository. A different repository
            // passed to a later instance is never read.
            if (!_hasCertificate.HasValue)
            {
                HasCertificate = certificateRepository.HasCertificate;
            }
            WebServiceSettings = webServiceSettings;
            // The helper is built from the same settings object, so the throttling limits follow
            // WebServiceSettings.
            WebServiceUtils = new WebServiceUtils(WebServiceSettings);
        }

        /// <summary>
        /// The base address is the machine root or relativeUrl under it. Metadata publishing
        /// follows HasCertificate, and throttling comes from the overridable factory. No endpoint
        /// is added here, so callers must add one afterwards.
        /// </summary>
        protected ServiceHost CreateServiceHost(object serviceInstance, string relativeUrl = null)
        {
            serviceInstance.NullCheck(nameof(serviceInstance), nameof(CreateServiceHost));
            try
            {
                var address = GetAddress(relativeUrl);
            
                // Hosting a given instance means that one object serves every call on this host.
                var serviceHost = new ServiceHost(serviceInstance, address);

                var metadataBehaviour = WebServiceUtils.CreateServiceMetadataBehavior(HasCertificate);
                serviceHost.Description.Behaviors.Add(metadataBehaviour);

                var serviceThrottlingBehaviour = CreateServiceThrottlingBehavior();
                serviceHost.Description.Behaviors.Add(serviceThrottlingBehaviour);

                return serviceHost;
            }
            catch (Exception e)
            {
                // The exception is echoed to the console and rethrown unchanged, so callers still
                // see the original failure.
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Creates the host and adds an endpoint for contract T that uses Windows client
        /// credentials. It uses HTTPS with message credentials when a certificate exists, and
        /// message security otherwise.
        /// </summary>
        protected ServiceHost CreateServiceWithCredentials<T>(string relativeUrl, string spnName,
            T commandCredentialsInstance, bool enableGetForMetadataBehaviour)
        {
            relativeUrl.NullCheck(nameof(relativeUrl), nameof(CreateServiceWithCredentials));
            spnName.NullCheck(nameof(spnName), nameof(CreateServiceWithCredentials));
            // relativeUrl serves as both the host base address and the endpoint address, so the
            // two are identical.
            var serviceHost = CreateServiceHost(commandCredentialsInstance, relativeUrl);
            AddCredentialAuthenticatedHostEndpoint<T>(serviceHost, relativeUrl, spnName);
            return serviceHost;
        }

        /// <summary>
        /// Same flow as CreateServiceWithCredentials but with a BasicHttpBinding endpoint: HTTPS
        /// transport security when a certificate exists, and no binding security without one.
        /// </summary>
        protected ServiceHost CreateServiceWithToken<T>(string relativeUrl, string spnName, T commandTokenInstance)
        {
            relativeUrl.NullCheck(nameof(relativeUrl), nameof(CreateServiceWithToken));
            spnName.NullCheck(nameof(spnName), nameof(CreateServiceWithToken));
            var serviceHost = CreateServiceHost(commandTokenInstance, relativeUrl);
            AddTokenAuthenticatedHostEndpoint<T>(serviceHost, relativeUrl, spnName);
            return serviceHost;
        }

        /// <summary>
        /// The endpoint expects certificate client credentials. The caller's ServiceCredentials
        /// behaviour is added after the endpoint, alongside the metadata and throttling behaviours
        /// from CreateServiceHost.
        /// </summary>
        protected ServiceHost CreateServiceWithCertificateCredentials<T>(string relativeUrl, string spnName,
            T commandCredentialsInstance, ServiceCredentials serviceCredentials)
        {
            relativeUrl.NullCheck(nameof(relativeUrl), nameof(CreateServiceWithCertificateCredentials));
            spnName.NullCheck(nameof(spnName), nameof(CreateServiceWithCertificateCredentials));
            var serviceHost = CreateServiceHost(commandCredentialsInstance, relativeUrl);
            AddHostEndpointForCertificateCredentials<T>(serviceHost, relativeUrl, spnName);    
            serviceHost.Description.Behaviors.Add(serviceCredentials);
            return serviceHost;
        }

        protected void AddCredentialAuthenticatedHostEndpoint<T>(ServiceHost host, string relativeUrl, string spnName)
        {
            host.NullCheck(nameof(host), nameof(AddCredentialAuthenticatedHostEndpoint));
            relativeUrl.NullCheck(nameof(relativeUrl), nameof(AddCredentialAuthenticatedHostEndpoint));
            spnName.NullCheck(nameof(spnName), nameof(AddCredentialAuthenticatedHostEndpoint));
            // The branch depends on the cached static, so every host in the process gets the same
            // kind of security.
            if (HasCertificate)
            {
                AddHostEndpointForUserCredentialsAndCertificate<T>(host, relativeUrl, spnName);
            }
            else
            {
                AddHostEndpointForUserCredentialsAndNoCertificate<T>(host, relativeUrl, spnName);
            }
        }

        protected void AddTokenAuthenticatedHostEndpoint<T>(ServiceHost host, string relativeUrl, string spnName)
        {
            host.NullCheck(nameof(host), nameof(AddTokenAuthenticatedHostEndpoint));
            relativeUrl.NullCheck(nameof(relativeUrl), nameof(AddTokenAuthenticatedHostEndpoint));
            spnName.NullCheck(nameof(spnName), nameof(AddTokenAuthenticatedHostEndpoint));
            if (HasCertificate)
            {
                AddHostEndpointForTokenAndCertificate<T>(host, relativeUrl, spnName);
            }
            else
            {
                // Without a certificate, the endpoint gets no SPN identity.
                AddHostEndpointForTokenAndNoCertificate<T>(host, relativeUrl);
            }
        }

        private void AddHostEndpointForTokenAndNoCertificate<T>(ServiceHost host, string relativeUrl)
        {
            host.NullCheck(nameof(host), nameof(AddHostEndpointForTokenAndNoCertificate));
            relativeUrl.NullCheck(nameof(relativeUrl), nameof(AddHostEndpointForTokenAndNoCertificate));
            var address = GetAddress(relativeUrl);
            // BasicHttpBinding defaults to no security, so this endpoint is plain HTTP with no
            // binding-level protection.
            var httpBinding = WebServiceUtils.CreateBasicHttpBinding(ReceiveTimeout);
            var httpEndpoint = host.AddServiceEndpoint(typeof(T), httpBinding, address);
            SetMaxItemsInObjectGraph(httpEndpoint);
        }

        private void AddHostEndpointForTokenAndCertificate<T>(ServiceHost host, string relativeUrl, string spnName)
        {
            host.NullCheck(nameof(host), nameof(AddHostEndpointForTokenAndCertificate));
            relativeUrl.NullCheck(nameof(relativeUrl), nameof(AddHostEndpointForTokenAndCertificate));
            spnName.NullCheck(nameof(spnName), nameof(AddHostEndpointForTokenAndCertificate));
            var address = GetAddress(relativeUrl);
            var basicHttpsBinding = WebServiceUtils.CreateBasicHttpBinding(ReceiveTimeout);
            // Transport mode requires the https scheme, which GetAddress has already chosen
            // because a certificate exists.
            basicHttpsBinding.Security.Mode = BasicHttpSecurityMode.Transport;
            var httpsEndpoint = host.AddServiceEndpoint(typeof(T), basicHttpsBinding, address);
            // The address is rebuilt with the same URI only to attach the SPN identity that
            // clients can check.
            httpsEndpoint.Address = new EndpointAddress(address, EndpointIdentity.CreateSpnIdentity(spnName));
            SetMaxItemsInObjectGraph(httpsEndpoint);
        }

        private void AddHostEndpointForUserCredentialsAndNoCertificate<T>(ServiceHost host, string relativeUrl, string spnName)
        {
            host.NullCheck(nameof(host), nameof(AddHostEndpointForUserCredentialsAndNoCertificate));
            relativeUrl.NullCheck(nameof(relativeUrl), nameof(AddHostEndpointForUserCredentialsAndNoCertificate));
            spnName.NullCheck(nameof(spnName), nameof(AddHostEndpointForUserCredentialsAndNoCertificate));
            var httpAddress = GetAddress(relativeUrl);
            // Message mode picks up Windows client credentials, negotiation and no security
            // context from WebServiceUtils, so plain http still carries message-level protection.
            var wsHttpBinding = WebServiceUtils.CreateWSHttpBinding(SecurityMode.Message, ReceiveTimeout, WSMessageEncoding.Text);
            var endpoint = host.AddServiceEndpoint(typeof(T), wsHttpBinding, httpAddress);
            endpoint.Address = new EndpointAddress(httpAddress, EndpointIdentity.CreateSpnIdentity(spnName));
            SetMaxItemsInObjectGraph(endpoint);
        }

        private void AddHostEndpointForUserCredentialsAndCertificate<T>(ServiceHost host, string relativeUrl, string spnName)
        {
            host.NullCheck(nameof(host), nameof(AddHostEndpointForUserCredentialsAndCertificate));
            relativeUrl.NullCheck(nameof(relativeUrl), nameof(AddHostEndpointForUserCredentialsAndCertificate));
            spnName.NullCheck(nameof(spnName), nameof(AddHostEndpointForUserCredentialsAndCertificate));
            var httpsAddress = GetAddress(relativeUrl);
            // The binding is created as Message so the Windows message settings are applied, then
            // switched to TransportWithMessageCredential. Those settings survive the switch, and
            // HTTPS transport security is added on top.
            var wsHttpBinding = WebServiceUtils.CreateWSHttpBinding(SecurityMode.Message, ReceiveTimeout, WSMessageEncoding.Text);
            wsHttpBinding.Security.Mode = SecurityMode.TransportWithMessageCredential;
            var endpoint = host.AddServiceEndpoint(typeof(T), wsHttpBinding, httpsAddress);
            endpoint.Address = new EndpointAddress(httpsAddress, EndpointIdentity.CreateSpnIdentity(spnName));
            SetMaxItemsInObjectGraph(endpoint);
        }

        private void AddHostEndpointForCertificateCredentials<T>(ServiceHost host, string relativeUrl, string spnName)
        {
            host.NullCheck(nameof(host), nameof(AddHostEndpointForCertificateCredentials));
            relativeUrl.NullCheck(nameof(relativeUrl), nameof(AddHostEndpointForCertificateCredentials));
            spnName.NullCheck(nameof(spnName), nameof(AddHostEndpointForCertificateCredentials));
            var httpsAddress = GetAddress(relativeUrl);
            // The security mode pairs with the scheme GetAddress picks:
            // TransportWithMessageCredential needs https, while Message works over http.
            var securityMode = HasCertificate ? SecurityMode.TransportWithMessageCredential : SecurityMode.Message; 
            var wsHttpBinding = WebServiceUtils.CreateWSHttpBinding(securityMode, ReceiveTimeout,
                MessageCredentialType.Certificate);
            var endpoint = host.AddServiceEndpoint(typeof(T), wsHttpBinding, httpsAddress);
            endpoint.Address = new EndpointAddress(httpsAddress, EndpointIdentity.CreateSpnIdentity(spnName));
            SetMaxItemsInObjectGraph(endpoint);
        }

        private Uri GetAddress(string relativeUrl = null)
        {
            var httpAddress = new UriBuilder(HasCertificate ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
                Environment.MachineName, WebServiceSettings.WebServicePort);
            if (!string.IsNullOrEmpty(relativeUrl))
            {
                httpAddress.Path = relativeUrl;
            }
            return httpAddress.Uri;
        }

        /// <summary>
        /// Virtual so a subclass can replace the settings-based limits. CreateServiceHost calls
        /// this method rather than WebServiceUtils directly.
        /// </summary>
        protected virtual ServiceThrottlingBehavior CreateServiceThrottlingBehavior()
        {
            return WebServiceUtils.CreateServiceThrottlingBehavior();
        }

        /// <summary>
        /// Only endpoints already in the description are covered, so call this after all endpoints
        /// have been added.
        /// </summary>
        protected void SetMaxItemsInObjectGraph(ServiceHostBase host)
        {
            host.NullCheck(nameof(host), nameof(SetMaxItemsInObjectGraph));
            foreach (var endpoint in host.Description.Endpoints)
            {
                SetMaxItemsInObjectGraph(endpoint);
            }
        }

        /// <summary>
        /// Operations without a DataContractSerializerOperationBehavior, such as those using
        /// XmlSerializer, keep their existing limit.
        /// </summary>
        private void SetMaxItemsInObjectGraph(ServiceEndpoint endpoint)
        {
            endpoint.NullCheck(nameof(endpoint), nameof(SetMaxItemsInObjectGraph));
            foreach (var operation in endpoint.Contract.Operations)
            {
                var dataContractSerializerOperationBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();

                if (dataContractSerializerOperationBehavior != null)
                {
                    dataContractSerializerOperationBehavior.MaxItemsInObjectGraph = MaxItemsInObjectGraph;
                }
            }
        }
    }
}
