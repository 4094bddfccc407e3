/*
 * Hosts the license service over WCF on this machine, using the port of the first URI registered
 * for Configuration.MAPServiceId on the current server. The constructor builds the host with one
 * BasicHttpBinding endpoint at /LicenseService and turns on HTTP GET metadata. Open starts
 * listening, and IsOpen reports whether the host is still listening. Close shuts the host down,
 * aborting it when it is faulted.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using VideoOS.Platform;

namespace LicenseService.Background
{
    internal class WebService
    {
        private ServiceHost _serviceHost;
        private int _port = 22331;  // Default
        private Guid _licenseServiceGuid = new Guid("6B584B34-BFCD-4619-A9DB-F5A38474125D");

        internal WebService()
        {
            List<Configuration.ServiceURIInfo> list = Configuration.Instance.GetRegisteredServiceUriInfo(Configuration.MAPServiceId, Configuration.Instance.ServerFQID.ServerId);
            // When no registered URI exists, construction throws. The background loop catches that
            // and tries again later.
            if (list.Count == 0 || list[0].UriArray.Count == 0)
            {
                throw new DRARIVELException("Event server not found in registered services");
            }
            Configuration.ServiceURIInfo info = list[0];
            if (info.UriArray.Count > 0)
            {
                Uri uri = new Uri(info.UriArray[0]);
                _port = uri.Port;
            }

            string baseAddress = "http://" + Environment.MachineName + String.Format(":{0}/LicenseService", _port);
            EnvironmentManager.Instance.Log(false, "LicenseServer:URL", baseAddress);

            Uri baseAddressUri = new Uri(baseAddress);
            _serviceHost = new ServiceHost(typeof(Background.LicenseService), baseAddressUri);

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

        internal void Open()
        {
            if (_serviceHost != null)
            {
                _serviceHost.Open();
            }
        }

        internal bool IsOpen
        {
            // Any state other than Opened, such as Faulted or Closed, counts as not open, and the
            // background loop then replaces the host.
            get { return _serviceHost != null && _serviceHost.State == CommunicationState.Opened; }
        }

        internal void Close()
        {
            try
            {
                if (_serviceHost != null)
                {
                    // A faulted host cannot be closed gracefully, so it is aborted. Errors while
                    // stopping are reported and not thrown, so the caller can go on to create a
                    // new host.
                    if (_serviceHost.State == CommunicationState.Faulted)
                    {
                        _serviceHost.Abort();
                    }
                    else
                    {
                        _serviceHost.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("WebService: Error stopping service: ", ex);
            }
        }
    }

}
