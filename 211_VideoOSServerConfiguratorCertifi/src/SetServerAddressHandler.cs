/*
 * Points each client endpoint's server address registrar at a new server address, choosing per
 * endpoint between a secure and an unsecure address. Like ClientRegistration, it plugs into
 * RegistrationBase: the endpoints, loggers and optional inner registration go to the base
 * constructor, and its own settings stay in readonly fields. Execute makes the per-endpoint
 * decision. The endpoint's certificate group decides whether encryption is required, with a
 * fallback to the preferred state and two hard-coded endpoint exceptions. Status codes map to
 * SetServerAddressStatus. A static Cleanup runs cleanup proxies for one endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    class SetServerAddressHandler : RegistrationBase<Interfaces.ClientEndpointConfiguration, ISetServerAddress, Interfaces.SetServerAddressStatus>
    {
        /// <summary>
        /// Either address may be null. Execute passes the chosen one as it is, so a null address
        /// reaches SetServerAddress unchanged.
        /// </summary>
        private readonly Uri? _newUnsecureServerAddress;
        private readonly Uri? _newSecureServerAddress;
        /// <summary>
        /// Fallback for endpoints whose ServerGroupDependency matches no group in
        /// _certificateGroups.
        /// </summary>
        private readonly bool _preferredSecureState;
        /// <summary>
        /// Searched on every Execute call. It must not be null, because FirstOrDefault throws
        /// ArgumentNullException on a null source.
        /// </summary>
        private readonly IEnumerable<Interfaces.CertificateGroup> _certificateGroups;

        public SetServerAddressHandler(IEnumerable<VideoOS.ServerConfigurator.Interfaces.ClientEndpointConfiguration> clientEndpoints, VideoOS.ServerConfigurator.CertificateRegistration.ILogger registrationLogger, VideoOS.ServerConfigurator.Interfaces.ILogger logger, IInnerRegistration? innerRegistration, Uri? newUnsecureServerAddress, Uri? newSecureServerAddress, bool preferredSecureState, IEnumerable<VideoOS.ServerConfigurator.Interfaces.CertificateGroup> certificateGroups)
            : base(clientEndpoints, registrationLogger, logger, innerRegistration)
        {
            _newUnsecureServerAddress = newUnsecureServerAddress;
            _newSecureServerAddress = newSecureServerAddress;
            _preferredSecureState = preferredSecureState;
            _certificateGroups = certificateGroups;
        }

        protected override Interfaces.ImplementationDefinition ImplementationDefinition(Interfaces.ClientEndpointConfiguration endpointConfiguration)
        {
            if (endpointConfiguration is null)
            {
                throw new ArgumentNullException("endpointConfiguration");
            }

            return endpointConfiguration.ServerAddressRegistrar;
        }

        protected override VideoOS.ServerConfigurator.CertificateRegistration.StatusCode ExecuteInitialize(ISetServerAddress target, VideoOS.ServerConfigurator.CertificateRegistration.ILogger registrationLogger)
        {
            if (target is null)
            {
                throw new ArgumentNullException("target");
            }

            return target.Initialize(registrationLogger).StatusCode;
        }

        protected override Status PreExecute(ISetServerAddress target)
        {
            if (target is null)
            {
                throw new ArgumentNullException("target");
            }

            return target.PreSetServerAddress();
        }

        protected override Status Execute(ISetServerAddress target, Interfaces.ClientEndpointConfiguration endpoint)
        {
            if (target is null)
            {
                throw new ArgumentNullException("target");
            }

            if (endpoint is null)
            {
                throw new ArgumentNullException("endpoint");
            }

            // Takes UseEncryption from the first group whose Id equals the endpoint's
            // ServerGroupDependency. If no group matches, ?. yields null and ?? falls back to
            // _preferredSecureState. Example: with group A (UseEncryption false) and group B
            // (true), dependency B gives true. Dependency C matches nothing, so with a preferred
            // state of false it gives false.
            var secureRequired = _certificateGroups.FirstOrDefault(x => x.Id == endpoint.ServerGroupDependency)?.UseEncryption ?? _preferredSecureState;

            // Both Id and DisplayName must match for this override. An endpoint with this Id but
            // another DisplayName keeps the group-based value.
            if (endpoint.Id == new Guid("29e4156b-50e1-431d-8e18-b5bda88cb719")
                && endpoint.DisplayName == @"EventServerClientEndPointDisplayName")
            {
                secureRequired = false;
            }

            // Same rule for a second endpoint: the unsecure address is forced even when its group
            // or the preferred state asks for encryption.
            if (endpoint.Id == new Guid("943FAEF0-0378-4A85-A3DF-AF7D4AC987F3")
                && endpoint.DisplayName == @"LogServerClientEndPointDisplayName")
            {
                secureRequired = false;
            }
            // True sends _newSecureServerAddress and false sends _newUnsecureServerAddress; there
            // is no check that the chosen one is non-null.
            return target.SetServerAddress(secureRequired ? _newSecureServerAddress : _newUnsecureServerAddress);
        }

        protected override Status PostExecute(ISetServerAddress target)
        {
            if (target is null)
            {
                throw new ArgumentNullException("target");
            }

            return target.PostSetServerAddress();
        }

        /// <summary>
        /// Warnings count as success, matching ClientRegistration.IsSuccess.
        /// </summary>
        protected override bool IsSuccess(Interfaces.SetServerAddressStatus result)
        {
            return result.ResultType().SuccessOrWarning();
        }

        protected override Interfaces.SetServerAddressStatus ResultFromStatusCode(VideoOS.ServerConfigurator.CertificateRegistration.StatusCode statusCode)
        {
            return SetServerAddressStatusFromStatusCode(statusCode);
        }

        /// <summary>
        /// Unlike the client mapping, FailedHttpRequest is accepted here and Unauthorized is not.
        /// An Unauthorized code, like any other unlisted code, throws InvalidOperationException.
        /// </summary>
        private static Interfaces.SetServerAddressStatus SetServerAddressStatusFromStatusCode(VideoOS.ServerConfigurator.CertificateRegistration.StatusCode result)
        {
            switch (result)
            {
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.Success:
                    return Interfaces.SetServerAddressStatus.Success;
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.UnhandledException:
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.UnContactedServices:
                    return Interfaces.SetServerAddressStatus.RegistrarUnhandledException;
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.SecuritySetupError:
                    return Interfaces.SetServerAddressStatus.RegistrarFailedSetup;
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.UnexpectedExceptionInInnerRegistration:
                    return Interfaces.SetServerAddressStatus.InnerRegistrationUnhandledException;
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.FailedHttpRequest:
                    return Interfaces.SetServerAddressStatus.FailedToFetchDiagnosticsFromServer;
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.RequestStatusNotSuccesful:
                    return Interfaces.SetServerAddressStatus.RequestStatusNotSuccesful;
                default:
                    throw new InvalidOperationException(FormattableString.Invariant($@"Unexpected value {result}"));
            }
        }
        /// <summary>
        /// Same shape as ClientRegistration.Cleanup but resolved through
        /// SetServerAddressCleanUpProxy. The endpoint is wrapped in a one-element array, the out
        /// value is discarded, and CleanUp runs on each returned value.
        /// </summary>
        internal static void Cleanup(Interfaces.ClientEndpointConfiguration clientEndpoint
            , VideoOS.ServerConfigurator.CertificateRegistration.ILogger registrationLogger
                , VideoOS.ServerConfigurator.Interfaces.ILogger logger)
        {
            SetServerAddressCleanUpProxy.GetEndpointInterfaces(new[] { clientEndpoint }, logger, registrationLogger, true, out _)
                  .Values.ToList()
                  .ForEach(x => x.CleanUp());
        }
    }
}
