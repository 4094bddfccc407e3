/*
 * Registers client endpoints with an authorization server by adapting each endpoint's
 * IClientRegistrationV2 registrar to the RegistrationBase pipeline. The constructor hands the
 * endpoints, both loggers and the optional inner registration to the base class. It keeps the
 * credentials and authorization server address, which Execute passes unchanged to every target's
 * RegisterClient call. The overrides pick the registrar per endpoint, forward each step to the
 * target and translate StatusCode values into RegisterClientStatus. Cleanup is a static entry
 * point that needs no instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.Common;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.ServerConfigurator.RegistrationProxy;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    class ClientRegistration : RegistrationBase<VideoOS.ServerConfigurator.Interfaces.ClientEndpointConfiguration, VideoOS.ServerConfigurator.CertificateRegistration.IClientRegistrationV2, VideoOS.ServerConfigurator.Interfaces.RegisterClientStatus>
    {
        /// <summary>
        /// Shared by every endpoint's RegisterClient call and stored as given, with no null check.
        /// </summary>
        private readonly NetworkCredential _credentials;
        private readonly Uri _authorizationServer;

        public ClientRegistration(IEnumerable<VideoOS.ServerConfigurator.Interfaces.ClientEndpointConfiguration> clientEndpoints, NetworkCredential credentials, Uri authorizationServer,
            VideoOS.ServerConfigurator.CertificateRegistration.ILogger registrationLogger, VideoOS.ServerConfigurator.Interfaces.ILogger logger, IInnerRegistration? innerRegistration)
            : base(clientEndpoints, registrationLogger, logger, innerRegistration)
        {
            _credentials = credentials;
            _authorizationServer = authorizationServer;
        }

        /// <summary>
        /// Selects the endpoint's ClientRegistrar, where SetServerAddressHandler selects
        /// ServerAddressRegistrar from the same configuration type.
        /// </summary>
        protected override VideoOS.ServerConfigurator.Interfaces.ImplementationDefinition ImplementationDefinition(VideoOS.ServerConfigurator.Interfaces.ClientEndpointConfiguration endpointConfiguration)
        {
            if (endpointConfiguration is null)
            {
                throw new ArgumentNullException("endpointConfiguration");
            }

            return endpointConfiguration.ClientRegistrar;
        }

        /// <summary>
        /// Only the StatusCode of the Initialize result is returned; the rest of the returned
        /// object is dropped.
        /// </summary>
        protected override VideoOS.ServerConfigurator.CertificateRegistration.StatusCode ExecuteInitialize(VideoOS.ServerConfigurator.CertificateRegistration.IClientRegistrationV2 target, VideoOS.ServerConfigurator.CertificateRegistration.ILogger registrationLogger)
        {
            if (target is null)
            {
                throw new ArgumentNullException("target");
            }

            return target.Initialize(registrationLogger).StatusCode;
        }

        protected override VideoOS.ServerConfigurator.CertificateRegistration.Status PreExecute(VideoOS.ServerConfigurator.CertificateRegistration.IClientRegistrationV2 target)
        {
            if (target is null)
            {
                throw new ArgumentNullException("target");
            }

            return target.PreRegisterClient();
        }

        /// <summary>
        /// The endpoint argument is not used, so every endpoint is registered with the same
        /// credentials and authorization server, and only the target differs.
        /// </summary>
        protected override VideoOS.ServerConfigurator.CertificateRegistration.Status Execute(VideoOS.ServerConfigurator.CertificateRegistration.IClientRegistrationV2 target, VideoOS.ServerConfigurator.Interfaces.ClientEndpointConfiguration endpoint)
        {
            if (target is null)
            {
                throw new ArgumentNullException("target");
            }

            return target.RegisterClient(_credentials, _authorizationServer);
        }

        protected override VideoOS.ServerConfigurator.CertificateRegistration.Status PostExecute(VideoOS.ServerConfigurator.CertificateRegistration.IClientRegistrationV2 target)
        {
            if (target is null)
            {
                throw new ArgumentNullException("target");
            }

            return target.PostRegisterClient();
        }

        /// <summary>
        /// Warnings count as success too, so a result whose ResultType is a warning is not treated
        /// as a failure.
        /// </summary>
        protected override bool IsSuccess(VideoOS.ServerConfigurator.Interfaces.RegisterClientStatus result)
        {
            return result.ResultType().SuccessOrWarning();
        }

        protected override VideoOS.ServerConfigurator.Interfaces.RegisterClientStatus ResultFromStatusCode(VideoOS.ServerConfigurator.CertificateRegistration.StatusCode statusCode)
        {
            return RegisterClientStatusFromStatusCode(statusCode);
        }

        /// <summary>
        /// Each ClientRegistration returns the same ProxyActivator singleton rather than creating
        /// its own activator.
        /// </summary>
        protected override IRegistrationActivator? RegistrationActivator
        {
            get
            {
                return ProxyActivator.Instance;
            }
        }

        /// <summary>
        /// UnhandledException and UnContactedServices both become RegistrarUnhandledException. Any
        /// code not listed throws InvalidOperationException naming the code. This includes
        /// FailedHttpRequest, which SetServerAddressHandler does map. A new StatusCode member must
        /// therefore be added here before it can pass through without an exception.
        /// </summary>
        private static VideoOS.ServerConfigurator.Interfaces.RegisterClientStatus RegisterClientStatusFromStatusCode(VideoOS.ServerConfigurator.CertificateRegistration.StatusCode result)
        {
            switch (result)
            {
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.Success:
                    return VideoOS.ServerConfigurator.Interfaces.RegisterClientStatus.Success;
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.UnhandledException:
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.UnContactedServices:
                    return VideoOS.ServerConfigurator.Interfaces.RegisterClientStatus.RegistrarUnhandledException;
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.Unauthorized:
                    return VideoOS.ServerConfigurator.Interfaces.RegisterClientStatus.Unauthorized;
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.SecuritySetupError:
                    return VideoOS.ServerConfigurator.Interfaces.RegisterClientStatus.RegistrarFailedSetup;
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.UnexpectedExceptionInInnerRegistration:
                    return VideoOS.ServerConfigurator.Interfaces.RegisterClientStatus.InnerRegistrationUnhandledException;
                case VideoOS.ServerConfigurator.CertificateRegistration.StatusCode.RequestStatusNotSuccesful:
                    return VideoOS.ServerConfigurator.Interfaces.RegisterClientStatus.RequestStatusNotSuccesful;
                default:
                    throw new InvalidOperationException(FormattableString.Invariant($@"Unexpected value {result}"));
            }
        }

        /// <summary>
        /// Wraps the endpoint in a one-element array and asks GetEndpointInterfaces for its cleanup
        /// interfaces. The out value is discarded, and CleanUp is called on each returned value in
        /// turn.
        /// </summary>
        internal static void Cleanup(VideoOS.ServerConfigurator.Interfaces.ClientEndpointConfiguration clientEndpoint
            , VideoOS.ServerConfigurator.CertificateRegistration.ILogger registrationLogger
                , VideoOS.ServerConfigurator.Interfaces.ILogger logger)
        {
            RegisterClientCleanUpProxy.GetEndpointInterfaces(new[] { clientEndpoint }, logger, registrationLogger, true, out _)
                      .Values.ToList()
                      .ForEach(x => x.CleanUp());
        }
    }
}
