using System;
using System.Linq;

using JetBrains.Annotations;

using VideoOS.WebService.Common.ServiceRegistrationService;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Service registration parameters, used for registration service on Registration Service
    /// </summary>
    public class ServiceRegistrationParameters
    {
        /// <summary>
        /// ServiceRegistrationParameters default ctor
        /// </summary>
        public ServiceRegistrationParameters()
        {
            Uris = new string[0];
        }

        /// <summary>
        /// Create ServiceRegistrationParameters from ServiceInfo, used for updating of a service registration.
        /// </summary>
        /// <param name="serviceInfo"></param>
        /// <param name="serviceData"></param>
        internal ServiceRegistrationParameters(ServiceInfo serviceInfo, string serviceData)
        {
            Uris = serviceInfo?.uri;
            Name = serviceInfo?.name;
            Description = serviceInfo?.description;
            // Blank service data is stored as null, so whitespace-only data is not sent back when
            // the service re-registers.
            ServiceData = string.IsNullOrWhiteSpace(serviceData)
                              ? null
                              : serviceData;
        }

        /// <summary>
        /// First registered URI
        /// </summary>
        [CanBeNull]
        public Uri MainUri
        {
            get
            {
                // Uris must not be null here; an empty array gives a null MainUri.
                var uriAsString = Uris.Length > 0 ? Uris[0] : null;
                // A first entry that is not an absolute URI also gives null, and callers treat
                // that as an invalid registration.
                if (uriAsString != null && Uri.TryCreate(uriAsString, UriKind.Absolute, out var uri))
                {
                    return uri;
                }

                return null;
            }

            set
            {
                // Setting MainUri replaces only the first entry and keeps any other URIs; with an
                // empty list it creates a one-element array. A null value throws.
                var uriAsString = value.ToString();

                if (Uris.Length > 0)
                {
                    Uris[0] = uriAsString;
                }
                else
                {
                    Uris = new[]
                    {
                        uriAsString
                    };
                }
            }
        }

        /// <summary>
        /// List of URIs
        /// </summary>
        [NotNull]
        public string[] Uris { get; set; }
        /// <summary>
        /// Service name
        /// </summary>
        [CanBeNull]
        public string Name { get; set; }
        /// <summary>
        /// Service description
        /// </summary>
        [CanBeNull]
        public string Description { get; set; }
        /// <summary>
        /// Service data
        /// </summary>
        [CanBeNull]
        public string ServiceData { get; set; }
    }
}
