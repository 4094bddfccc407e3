/*
 * Exposes certificate application to callers while the real work runs in a container that lives in
 * a separate AppDomain built by ProxyBase. Each method forwards to the container method of the
 * same name and converts its result with FromContainerStatus into the Status returned here.
 */
using TContainerContract = VideoOS.ServerConfigurator.RegistrationContainer.IApplyCertificate;

using TContainerImplementation = VideoOS.ServerConfigurator.RegistrationContainer.ApplyCertificateContainer;

using VideoOS.ServerConfigurator.CertificateRegistration;

using VideoOS.ServerConfigurator.RegistrationContainer;

using System.Runtime.Remoting.Lifetime;

namespace VideoOS.ServerConfigurator.RegistrationProxy
{
    public class ApplyCertificateProxy : ProxyBase<TContainerContract, TContainerImplementation>, CertificateRegistration.IApplyCertificate, CertificateRegistration.IServerCleanup
    {
        /// <summary>
        /// All setup happens in the base constructor, so the isolated domain and its container
        /// exist before any method here can be called.
        /// </summary>
        public ApplyCertificateProxy(string assemblyQualifiedName, string assemblyLocation, ISponsor sponsor) : base(assemblyQualifiedName, assemblyLocation, sponsor)
        {
        }

        public Status ApplyCertificate(string thumbprint)
        {
            return Container.ApplyCertificate(thumbprint).FromContainerStatus();
        }

        public Status CleanUp()
        {
            return Container.CleanUp().FromContainerStatus();
        }

        public Status Initialize(ILogger logger)
        {
            return Container.Initialize(logger).FromContainerStatus();
        }

        public Status PostApplyCertificate()
        {
            return Container.PostApplyCertificate().FromContainerStatus();
        }

        public Status PreApplyCertificate()
        {
            return Container.PreApplyCertificate().FromContainerStatus();
        }
    }
}
