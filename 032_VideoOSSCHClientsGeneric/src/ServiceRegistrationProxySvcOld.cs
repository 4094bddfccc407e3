/*
 * Extends the generated basic registration client with a GetServices overload. The overload
 * converts each returned service into the contract ServiceInfo type and filters its addresses by
 * scheme. The isWindows flag chooses the scheme: true keeps http addresses, false keeps https
 * ones, and other schemes are dropped in both cases.
 */
using System;
using System.Collections.Generic;
using VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
    public class ServiceRegistrationProxySvcOld : Basic.ServiceRegistrationServiceClient
    {
        public ServiceRegistrationProxySvcOld()
        {
        }

        public ServiceRegistrationProxySvcOld(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public ServiceRegistrationProxySvcOld(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        public ServiceInfo[] GetServices(bool isWindows)
        {
            VideoOS.SCH.Clients.Generic.Basic.ServiceInfo[] theServices = Channel.GetServices();
            List<ServiceInfo> urlList = new List<ServiceInfo>();
            foreach (VideoOS.SCH.Clients.Generic.Basic.ServiceInfo info in theServices)
            {
                ServiceInfo newInfo = new ServiceInfo();
                newInfo.name = info.name;
                newInfo.description = info.description;
                newInfo.instance = info.instance;
                newInfo.trusted = info.trusted;
                newInfo.type = info.type;
                newInfo.uri = new ArrayOfString();
                foreach (string s in info.uri)
                {
                    UriBuilder urib = new UriBuilder(s);
                    if (isWindows && urib.Uri.Scheme.ToUpperInvariant() == "HTTP")
                    {
                        newInfo.uri.Add(urib.Uri.ToString());
                    }
                    else if (!isWindows && urib.Uri.Scheme.ToUpperInvariant() == "HTTPS")
                    {
                        newInfo.uri.Add(urib.Uri.ToString());
                    }
                }
                urlList.Add(newInfo);
            }
            return urlList.ToArray();
        }
    }
}
