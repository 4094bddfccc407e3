using System;
using System.Collections.ObjectModel;
using System.Linq;

using VideoOS.WebService.Common.ServiceRegistrationService;

namespace VideoOS.EventServer.Common.Infrastructure.Communication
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

        /// <summary>
        /// Whether the other info holds the same service (type, instance, name and uris, in order)
        /// with the same custom data; the services' refresh logs a change only when it is not.
        /// </summary>
        public bool SimilarTo(RegisteredServiceInfo other)
        {
            return other != null && _serviceInfo.type == other._serviceInfo.type &&
                   _serviceInfo.instance == other._serviceInfo.instance && _serviceInfo.name == other._serviceInfo.name &&
                   (_serviceInfo.uri ?? new string[0]).SequenceEqual(other._serviceInfo.uri ?? new string[0]) &&
                   _customData == other._customData;
        }
    }
}
