/*
 * Builds a WCF service host for the license contract at the URI registered for the license service
 * on the master site. When the lookup fails or finds nothing, it falls back to a localhost address
 * on port 25401. Open starts the host, and Close stops it only when it is open.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using LicenseService.Background;

namespace LicenseService.Proxy
{
    public class WebServiceProxy
    {
        private ServiceHost _serviceHost;
        Guid _licenseServiceGuid = new Guid("6B584B34-BFCD-4619-A9DB-F5A38474125D");

        public WebServiceProxy()
        {
            String baseAddress = "http://localhost:25401/LicenseService";
            try
            {
                // Any lookup error is swallowed, which leaves the localhost default in place.
                var list = ServiceUtil.GetRegisteredServiceUriInfo(_licenseServiceGuid, EnvironmentManager.Instance.MasterSite.ServerId, EnvironmentManager.Instance.LoginNetworkCredential);
                if (list.Count > 0)
                {
                    // Only the first URI of the first entry is used. An entry with an empty
                    // UriArray throws here, is caught, and keeps the default.
                    baseAddress = list[0].UriArray[0];
                }
            }
            catch (Exception)
            {
            }

            Uri baseAddressUri = new Uri(baseAddress);
            _serviceHost = new ServiceHost(typeof(ILicenseService), baseAddressUri);

            // We bind to basicHttpBinding, however all types should work

            BasicHttpBinding binding = new BasicHttpBinding();
            _serviceHost.AddServiceEndpoint(typeof(ILicenseService), binding, baseAddressUri);

            ServiceBehaviorAttribute behaviorAttribute = _serviceHost.Description.Behaviors.Find<ServiceBehaviorAttribute>();
            if (behaviorAttribute == null)
            {
                behaviorAttribute = new ServiceBehaviorAttribute();
            }

            behaviorAttribute.InstanceContextMode = InstanceContextMode.Single;

            ServiceMetadataBehavior behavior = new ServiceMetadataBehavior();
            behavior.HttpGetEnabled = true;
            _serviceHost.Description.Behaviors.Add(behavior);
        }

        public void Open()
        {
            try
            {
                _serviceHost.Open();
            }
            catch (AddressAccessDeniedException)
            {
                // The exception is rethrown unchanged, so an access-denied error on the address
                // reaches the caller like any other failure.
                throw;
            }
        }

        public void Close()
        {
            // A host that never opened, or that has faulted, is left as it is.
            if (_serviceHost.State == CommunicationState.Opened)
                _serviceHost.Close();
        }
    }

}
