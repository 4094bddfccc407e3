using System;
using System.Net;
using VideoOS.CertificateRegistration.Common.ServiceRegistrationService;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Responsible for creating the Service Registration Service
    /// </summary>
    public interface IServiceRegistrationServiceFactory
    {
        /// <summary>
        /// Creates the service registration service
        /// </summary>
        /// <param name="managementServerAddress">The management server address</param>
        /// <param name="networkCredential">The network credentials</param>
        IServiceRegistrationService Create(Uri managementServerAddress, NetworkCredential networkCredential);
    }
}
