/*
 * Wraps the generated registration client and converts its entries into the contract ServiceInfo
 * type, choosing addresses by platform: with isWindows true only http addresses are kept,
 * otherwise only https. Each entry keeps its name, description, instance, trusted flag and type.
 * The output has one entry per input, in the same order.
 */
using System;
using System.Collections.Generic;
using VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
    // Service registration proxy for the .svc version of the service registration service,
    // choosing the uri scheme by windows vs non-windows-installations.
    public class ServiceRegistrationProxySvc : Basic.ServiceRegistrationServiceClient
    {
        #region Constructors

        public ServiceRegistrationProxySvc()
        {
        }

        public ServiceRegistrationProxySvc(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public ServiceRegistrationProxySvc(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        #endregion

        // Split uris by it's scheme. Use scheme based on current platform..
        public ServiceInfo[] GetServices(bool isWindows)
        {
            Basic.ServiceInfo[] asmxServiceInfoArr = Channel.GetServices();

            List<ServiceInfo> newServiceInfos = new List<ServiceInfo>();
            foreach (Basic.ServiceInfo serviceInfo in asmxServiceInfoArr)
            {
                ServiceInfo si = new ServiceInfo();
                si.name = serviceInfo.name;
                si.description = serviceInfo.description;
                si.instance = serviceInfo.instance;
                si.trusted = serviceInfo.trusted;
                si.type = serviceInfo.type;
                // A fresh list is started for every entry, so an entry whose addresses all use the
                // other scheme is still returned, with an empty list.
                si.uri = new ArrayOfString();
                foreach (string uri in serviceInfo.uri)
                {
                    // UriBuilder normalizes each address and treats one without a scheme as http,
                    // so such an address survives only when isWindows is true. A malformed address
                    // throws and ends the whole call.
                    UriBuilder uriInfo = new UriBuilder(uri);
                    if (isWindows == true)
                    {
                        if (uriInfo.Uri.Scheme.ToUpperInvariant() == "HTTP")
                        {
                            si.uri.Add(uriInfo.Uri.ToString());
                        }
                    }
                    else
                    {
                        if (uriInfo.Uri.Scheme.ToUpperInvariant() == "HTTPS")
                        {
                            si.uri.Add(uriInfo.Uri.ToString());
                        }
                    }
                }

                newServiceInfos.Add(si);
            }
            // A new array is returned and the received entries are left unchanged.
            return newServiceInfos.ToArray();
        }
    }
}
