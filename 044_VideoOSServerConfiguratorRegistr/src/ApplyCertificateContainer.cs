/*
 * Loads a certificate-applying registrar from an authenticated assembly and exposes its steps as
 * StatusContainer results. CreateInstance first runs the base class's loading and signature check.
 * It then picks a wrapper by matching the loaded object's interface names. Each step member
 * forwards to that wrapper and converts the returned Status with ToContainerStatus. CreateInstance
 * must therefore run before Initialize, PreApplyCertificate, ApplyCertificate or
 * PostApplyCertificate, since those read the wrapper field it sets.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    public class ApplyCertificateContainer : RegistrationContainerBase, IApplyCertificate
    {
        /// <inheritdoc cref="IServerCleanup.CleanUp"/>
        public StatusContainer CleanUp()
        {
            return Status.SuccessStatus().ToContainerStatus();
        }

        /// <inheritdoc cref="IRegistrationContainer.CreateInstance"/>
        public override void CreateInstance(string assemblyLocation, string assemblyQualifiedName)
        {
            base.CreateInstance(assemblyLocation, assemblyQualifiedName);
            EnsureCompatibility();
        }

        private void EnsureCompatibility()
        {
            // Matching uses the interface's simple name only, so any interface called
            // IApplyCertificate passes this test. The wrapper constructor then casts to the
            // CertificateRegistration interface and throws InvalidCastException if the object does
            // not implement that exact type.
            if (RegistrarObject.GetType().GetInterfaces().Select(x => x.Name)
                .Contains(nameof(IApplyCertificate)))
            {
                _wrappedRegistrar = new ApplyCertificateWrapperV1(RegistrarObject);
                return;
            }

            throw new InvalidCastException(
                FormattableString.Invariant($"Unable to wrap the type {RegistrarObject.GetType()} to a known interface"));
        }


        /// <inheritdoc cref="IApplyCertificate.Initialize"/>
        public StatusContainer Initialize(ILogger logger)
        {
            return _wrappedRegistrar.Initialize(logger).ToContainerStatus();
        }

        /// <inheritdoc cref="IApplyCertificate.PostApplyCertificate"/>
        public StatusContainer PostApplyCertificate()
        {
            return _wrappedRegistrar.PostApplyCertificate().ToContainerStatus();
        }

        /// <inheritdoc cref="IApplyCertificate.PreApplyCertificate"/>
        public StatusContainer PreApplyCertificate()
        {
            return _wrappedRegistrar.PreApplyCertificate().ToContainerStatus();
        }

        /// <inheritdoc cref="IApplyCertificate.ApplyCertificate"/>
        public StatusContainer ApplyCertificate(string thumbprint)
        {
            return _wrappedRegistrar.ApplyCertificate(thumbprint).ToContainerStatus();
        }

        private IWrappedApplyCertificate _wrappedRegistrar;
    }
}
