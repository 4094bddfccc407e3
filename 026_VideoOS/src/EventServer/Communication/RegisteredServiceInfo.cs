using System;
using System.Collections.ObjectModel;

using VideoOS.Common.Proxy.ServiceRegistrationService;

namespace VideoOS.EventServer.Communication
{
    /// <summary>
    /// Holds the information about a registered service together with optional custom data.
    /// </summary>
    public class RegisteredServiceInfo
    {
        private ServiceInfo _serviceInfo;
        private string _customData;

        /// <summary>
        /// Custom data stays null unless the two-argument constructor is used.
        /// </summary>
        public RegisteredServiceInfo(ServiceInfo serviceInfo)
        {
            _serviceInfo = serviceInfo;
            _customData = null;
        }

        public RegisteredServiceInfo(ServiceInfo serverInfo, string customData)
            : this(serverInfo)
        {
            _customData = customData;
        }

        public ServiceInfo ServiceInfo
        {
            get
            {
                return _serviceInfo;
            }
        }

        public string CustomData
        {
            get
            {
                return _customData;
            }
        }

        public Guid ServiceType
        {
            get
            {
                return _serviceInfo.type;
            }
        }

        /// <summary>
        /// A new read-only wrapper is built on every call. It wraps the service's uri array without
        /// copying it.
        /// </summary>
        public ReadOnlyCollection<string> Uris
        {
            get
            {
                return new ReadOnlyCollection<string>(_serviceInfo.uri);
            }
        }
    }
}
