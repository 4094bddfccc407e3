/*
 * Adapts a loaded registrar object to the internal IWrappedApplyCertificate shape. It casts the
 * object once to the CertificateRegistration interface, forwards each call and returns the
 * registrar's own Status unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    internal class ApplyCertificateWrapperV1 : IWrappedApplyCertificate
    {
        private CertificateRegistration.IApplyCertificate _realRegistrar { get; }


        internal ApplyCertificateWrapperV1(object inner)
        {
            // A mismatched object fails here with InvalidCastException, so it is rejected while
            // the container is still being created.
            _realRegistrar = (CertificateRegistration.IApplyCertificate) inner;
        }


        public Status CleanUp()
        {
            // Initialize and CleanUp cast to IServerCleanup each time they are called, and that
            // cast throws InvalidCastException if the registrar lacks the interface.
            return ((CertificateRegistration.IServerCleanup) _realRegistrar).CleanUp();
        }

        public Status Initialize(ILogger logger)
        {
            return ((CertificateRegistration.IServerCleanup) _realRegistrar).Initialize(logger);
        }

        public Status PostApplyCertificate()
        {
            return _realRegistrar.PostApplyCertificate();
        }

        public Status ApplyCertificate(string thumbprint)
        {
            return _realRegistrar.ApplyCertificate(thumbprint);
        }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PreRegister",
            Justification = "Pre-something is a word")]
        public Status PreApplyCertificate()
        {
            return _realRegistrar.PreApplyCertificate();
        }
    }
}
