using System;
using System.ServiceModel;
using VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
    // Service registration proxy for the .asmx version of the service registration service.
    public class ServiceRegistrationProxyAsmx : ClientBase<IServiceRegistration>, IServiceRegistration
    {
        #region Constructors

        /// <summary>
        /// Takes its endpoint from configuration, as ClientBase does when given no arguments.
        /// </summary>
        public ServiceRegistrationProxyAsmx()
        {
        }

        public ServiceRegistrationProxyAsmx(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Builds the proxy in code from a binding and address, without configuration.
        /// </summary>
        public ServiceRegistrationProxyAsmx(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        #endregion

        #region IServiceRegistration methods

        // Directly forward the method..
        public bool RegisterService(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData)
        {
            return Channel.RegisterService(type, instance, uri, name, description, customData);
        }

        // Directly forward the method..
        public void UnregisterService(Guid instance)
        {
            Channel.UnregisterService(instance);
        }

        // Keep only the uris with the http scheme..
        public ServiceInfo[] GetServices()
        {
            ServiceInfo[] asmxServiceInfoArr = Channel.GetServices();
            // Each ServiceInfo in the received array is modified in place, so the array returned
            // is the same one the channel produced.
            foreach (ServiceInfo serviceInfo in asmxServiceInfoArr)
            {
                ArrayOfString correctScheme = new ArrayOfString();
                foreach (string uri in serviceInfo.uri)
                {
                    // A malformed entry makes UriBuilder throw, which fails the whole call. An
                    // entry with no scheme is treated as http by UriBuilder and is therefore kept.
                    UriBuilder uriInfo = new UriBuilder(uri);
                    if (uriInfo.Uri.Scheme.ToUpperInvariant() == "HTTP")
                    {
                        correctScheme.Add(uriInfo.Uri.ToString());
                    }
                }

                // An entry with no http address ends up with an empty list rather than being
                // removed.
                serviceInfo.uri = correctScheme;
            }
            return asmxServiceInfoArr;
        }

        // Directly forward the method..
        public bool SetServiceData(Guid instance, string customData)
        {
            return Channel.SetServiceData(instance, customData);
        }

        // Directly forward the method..
        public string GetServiceData(Guid instance)
        {
            return Channel.GetServiceData(instance);
        }
        #endregion

    }
}
