/*
 * Wraps the service registration contract in a WCF client and forwards each call unchanged to its
 * channel. GetServices is the exception: before returning, it rewrites every service's URI list so
 * that only http addresses remain, each normalized through UriBuilder.
 */
using System;
using System.ServiceModel;
using VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
    public class ServiceRegistrationProxyAsmxOld : ClientBase<IServiceRegistration>, IServiceRegistration
    {
        public ServiceRegistrationProxyAsmxOld()
        {
        }

        public ServiceRegistrationProxyAsmxOld(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }
        public ServiceRegistrationProxyAsmxOld(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        public bool RegisterService(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData)
        {
            return Channel.RegisterService(type, instance, uri, name, description, customData);
        }
        public void UnregisterService(System.Guid instance)
        {
            Channel.UnregisterService(instance);
        }

        /// <summary>
        /// Alters the returned ServiceInfo objects in place. UriBuilder assumes http for an entry
        /// without a scheme, so an entry such as host/sch is kept as an http address. A malformed
        /// entry throws UriFormatException and ends the whole call, and a service with no http
        /// address comes back with an empty list.
        /// </summary>
        public ServiceInfo[] GetServices()
        {
            ServiceInfo[] theServices = Channel.GetServices();
            foreach (ServiceInfo info in theServices)
            {
                ArrayOfString urls = new ArrayOfString();
                foreach (string s in info.uri)
                {
                    UriBuilder urib = new UriBuilder(s);
                    if (urib.Uri.Scheme.ToUpperInvariant() == "HTTP")
                    {
                        urls.Add(urib.Uri.ToString());
                    }
                }

                info.uri = urls;
            }

            return theServices;
        }
        public bool SetServiceData(Guid instance, string customData)
        {
            return Channel.SetServiceData(instance, customData);
        }
        public string GetServiceData(Guid instance)
        {
            return Channel.GetServiceData(instance);
        }
    }
}
