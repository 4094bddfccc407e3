/*
 * Applies the selected certificate of each server endpoint's certificate group by supplying
 * certificate-specific steps to RegistrationBase. The overrides tell the base class to load the
 * CertificateRegistrar and how to initialize the loaded IApplyCertificate. They also cover running
 * PreApplyCertificate, ApplyCertificate with a thumbprint, and PostApplyCertificate. Results of
 * kind success or warning count as success, and status codes are mapped to ApplyStatus values. The
 * separate static Cleanup loads one endpoint's certificate registrar through the cleanup proxy and
 * calls CleanUp on it.
 */
using System;
using System.Collections.Generic;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.Common;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.ServerConfigurator.RegistrationProxy;
using ILogger = VideoOS.ServerConfigurator.CertificateRegistration.ILogger;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    class CertificateRegistration : RegistrationBase<ServerEndpointConfiguration, IApplyCertificate, ApplyStatus>
    {
        /// <summary>
        /// Certificate groups are looked up by each endpoint's CertificateGroupId. Every endpoint
        /// that reaches Execute needs a matching entry, or the dictionary lookup throws.
        /// </summary>
        private readonly IDictionary<Guid, ModifiableCertificateGroup> _certificateGroups;
        public CertificateRegistration(IEnumerable<ServerEndpointConfiguration> serverEndpoints, IDictionary<Guid, ModifiableCertificateGroup> certificateGroups, ILogger registrationLogger, Interfaces.ILogger logger, IInnerRegistration innerRegistration) :
            base(serverEndpoints, registrationLogger, logger, innerRegistration)
        {
            _certificateGroups = certificateGroups;
        }

        protected override ImplementationDefinition ImplementationDefinition(ServerEndpointConfiguration endpointConfiguration)
        {
            if (endpointConfiguration == null) throw new ArgumentNullException(nameof(endpointConfiguration));

            return endpointConfiguration.CertificateRegistrar;
        }

        protected override StatusCode ExecuteInitialize(IApplyCertificate target, ILogger registrationLogger)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

            // The target is cast to IServerCleanup to reach Initialize; the cast throws
            // InvalidCastException if the loaded object does not implement that interface.
            return ((IServerCleanup) target).Initialize(registrationLogger).StatusCode;
        }

        protected override Status PreExecute(IApplyCertificate target)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

            return target.PreApplyCertificate();
        }

        protected override Status Execute(IApplyCertificate target, ServerEndpointConfiguration endpointConfiguration)
        {
            if (endpointConfiguration == null) throw new ArgumentNullException(nameof(endpointConfiguration));
            if (target == null) throw new ArgumentNullException(nameof(target));

            // With encryption on, the thumbprint is taken from the group's selected certificate,
            // or null if none is selected. With encryption off null is passed, so ApplyCertificate
            // cannot tell these two cases apart.
            string thumbprint = _certificateGroups[endpointConfiguration.CertificateGroupId].UseEncryption
                ? _certificateGroups[endpointConfiguration.CertificateGroupId].SelectedCertificate?.Thumbprint
                : null; 

            return target.ApplyCertificate(thumbprint);
        }

        protected override Status PostExecute(IApplyCertificate target)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

            return target.PostApplyCertificate();
        }

        protected override bool IsSuccess(ApplyStatus result)
        {
            // Warnings count as success, so a warning result does not mark the endpoint as failed.
            return result.ResultType().SuccessOrWarning();
        }

        protected override ApplyStatus ResultFromStatusCode(StatusCode statusCode)
        {
            return ApplyStatusFromStatusCode(statusCode);
        }

        protected override IRegistrationActivator RegistrationActivator => ProxyActivator.Instance;

        private static ApplyStatus ApplyStatusFromStatusCode(StatusCode result)
        {
            // CertificateError and Warning both map to NoAccess, and any code not listed here
            // throws InvalidOperationException.
            switch (result)
            {
                case StatusCode.Success:
                    return ApplyStatus.Success;
                case StatusCode.CertificateError:
                    return ApplyStatus.NoAccess;
                case StatusCode.Warning:
                    return ApplyStatus.NoAccess;
                case StatusCode.CertificateMissingKey:
                    return ApplyStatus.CertificateMissingKey;
                case StatusCode.MultipleCertificates:
                    return ApplyStatus.MultipleCertificates;
                default:
                    throw new InvalidOperationException($"Unexpected value {result}");
            }
        }

        internal static void Cleanup(ServerEndpointConfiguration serverEndpoint, ILogger registrationLogger, Interfaces.ILogger logger)
        {
            StatusCode result;
            // Passes a one-element array with continueOnError true and ignores the out status. A
            // registrar that could not be remapped or initialized is therefore simply left out of
            // the loop below.
            var certificateCleanup = ApplyCertificateCleanUpProxy.GetEndpointInterfaces(new[] { serverEndpoint }, logger, registrationLogger, true, out result);
            foreach (var registrarInterface in certificateCleanup.Values)
            {
                // The Status returned by CleanUp is not checked.
                registrarInterface.CleanUp();
            }
        }
    }
}
