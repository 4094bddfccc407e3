/*
 * Registers the log server with the management server under the current log service type, through
 * the shared service registration base. The parameterless constructor supplies real DNS and
 * registration factory services, and the other constructor takes them from the caller.
 */
namespace VideoOS.LogServer.Registrars
{
    using System;
    using VideoOS.CertificateRegistration.Common;
    using VideoOS.Common.EnvironmentServices;

    public class LogServerRegisterServiceRegistrar : ServerRegisterServiceBase
    {
        public LogServerRegisterServiceRegistrar()
            : this(new DnsService(), new ServiceRegistrationFactory())
        {
        }

        public LogServerRegisterServiceRegistrar(
            IDnsService dnsService,
            IServiceRegistrationFactory serviceRegistrationFactory)
            : base(serviceRegistrationFactory, dnsService, null, "Log Server", ServiceTypes.ServiceType_LogService, false)
        {
        }

        /// <inheritdoc />
        protected override Uri UpdateUri(Uri currentUri, bool isSecure)
        {
            return base.UpdateUri(currentUri, isSecure);
        }
    }
}
