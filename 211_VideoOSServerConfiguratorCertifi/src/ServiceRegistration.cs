/*
 * Registers this host's service with a server by giving RegistrationBase the per-endpoint steps
 * for IRegisterServiceV3 targets. Those steps are the implementation to load, the initialize,
 * pre-register, register and post-register calls, and the mapping from the shared StatusCode to
 * RegisterServiceStatus. Targets that implement only the older IRegisterService or
 * IRegisterServiceV2 are adapted to IRegisterServiceV3 by a nested compatibility provider, so the
 * same steps run against each version. The addresses, host, credentials and certificate groups
 * given to the constructor are held read-only and shared by every endpoint's registration; only
 * the secure flag is worked out per endpoint. A static Cleanup runs CleanUp on the interfaces
 * found for one endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.Common;
using VideoOS.ServerConfigurator.Interfaces;

using status_code = VideoOS.ServerConfigurator.CertificateRegistration.StatusCode;
using status = VideoOS.ServerConfigurator.CertificateRegistration.Status;
using ILogger = VideoOS.ServerConfigurator.CertificateRegistration.ILogger;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// The generic arguments match the overrides below: the per-endpoint configuration, the
    /// interface each target is used as, and the result type produced.
    /// </summary>
    internal class ServiceRegistration : RegistrationBase<ServerEndpointConfiguration, IRegisterServiceV3, RegisterServiceStatus>
    {
        private readonly Uri _serverToRegisterTo;
        private readonly Uri _unsecureServerToRegisterTo;
        private readonly Uri _identityProvider;
        private readonly string _hostToRegister;
        private readonly Credential _credentials;
        /// <summary>
        /// Read only in Execute, to decide for each endpoint whether its registration is secure.
        /// </summary>
        private readonly IEnumerable<CertificateGroup> _certificateGroups;

        /// <summary>
        /// The addresses, host and certificate groups throw ArgumentNullException when null, while
        /// credentials is only converted to Credential with no check of its own; the first four
        /// arguments go to the base constructor.
        /// </summary>
        public ServiceRegistration(IEnumerable<ServerEndpointConfiguration> serverEndpoints, ILogger registrationLogger, Interfaces.ILogger logger, IInnerRegistration innerRegistration, NetworkCredential credentials, Uri serverToRegisterTo, Uri unsecureServerToRegisterTo, Uri identityProvider, string hostToRegister, IEnumerable<CertificateGroup> certificateGroups) : base(serverEndpoints, registrationLogger, logger, innerRegistration)
        {
            _serverToRegisterTo = serverToRegisterTo ?? throw new ArgumentNullException(nameof(serverToRegisterTo));
            _unsecureServerToRegisterTo = unsecureServerToRegisterTo ?? throw new ArgumentNullException(nameof(unsecureServerToRegisterTo));
            _identityProvider = identityProvider ?? throw new ArgumentNullException(nameof(identityProvider));
            _hostToRegister = hostToRegister ?? throw new ArgumentNullException(nameof(hostToRegister));
            _credentials = (Credential)credentials;
            _certificateGroups = certificateGroups ?? throw new ArgumentNullException(nameof(certificateGroups));
            // Created once per instance and returned by CompatibilityProvider, so every target
            // this registration handles goes through the same converter.
            _serviceRegistrationCompatibilityProvider = new ServiceRegistrationCompatibilityProvider();
        }
        private readonly ServiceRegistrationCompatibilityProvider _serviceRegistrationCompatibilityProvider;

        /// <summary>
        /// Returned to the base class so that objects implementing only IRegisterService or
        /// IRegisterServiceV2 can be converted to IRegisterServiceV3.
        /// </summary>
        protected override ICompatibilityProvider CompatibilityProvider
        {
            get { return _serviceRegistrationCompatibilityProvider; }
        }

        private class ServiceRegistrationCompatibilityProvider: ICompatibilityProvider
        {
            /// <summary>
            /// The order of the checks matters: an object already of type T is returned as is, then
            /// IRegisterService is tried before IRegisterServiceV2, so an object implementing both
            /// gets the V1 wrapper. A null value matches none of the patterns and ends in the
            /// exception, whose message reports it as null. Example: an IRegisterServiceV2 object
            /// requested as IRegisterServiceV3 fails the first test and comes back wrapped in
            /// RegisterServiceV2Wrapper.
            /// </summary>
            public T GetCompatibleType<T>(object value)
            {
                {
                    if (value is T result)
                        return result;
                }

                {
                    if (value is IRegisterService serviceV1)
                        return new RegisterServiceV1Wrapper<T>(serviceV1).Interface;
                }

                {
                    if (value is IRegisterServiceV2 serviceV2)
                        return new RegisterServiceV2Wrapper<T>(serviceV2).Interface;
                }

                throw new InvalidOperationException(FormattableString.Invariant($"The provided value cannot be convertet to the requested type. Values is {(value == null ? "null" : value.GetType().ToString())}, requested type is {typeof(T)}"));
            }

            /// <summary>
            /// Adapts an IRegisterServiceV2 object to IRegisterServiceV3 and IServerCleanup by
            /// forwarding each call; only the registration call changes shape.
            /// </summary>
            private class RegisterServiceV2Wrapper<T> : IRegisterServiceV3, IServerCleanup
            {
                private IRegisterServiceV2 _registerServceV2;

                internal RegisterServiceV2Wrapper(IRegisterServiceV2 registerServceV2)
                {
                    // The wrapper can only be handed out as a type this class is assignable to,
                    // such as IRegisterServiceV3 or IServerCleanup; any other T fails here rather
                    // than at the cast in Interface.
                    if(!(this is T))
                        throw new InvalidOperationException(FormattableString.Invariant(
                            $"This class does not implement the requested type. The requested type is {typeof(T)}"));
                        
                    _registerServceV2 = registerServceV2;
                }

                internal T Interface {
                    get
                    {
                        // The detour through object is needed because C# does not allow a direct
                        // cast from a class to an unconstrained type parameter; the constructor's
                        // check means this cast cannot fail.
                        return (T)((object) this);
                    }
                }

                public Status CleanUp()
                {
                    return _registerServceV2.CleanUp();
                }

                public Status Initialize(ILogger logger)
                {
                    return _registerServceV2.Initialize(logger);
                }

                public Status PostRegisterService()
                {
                    return _registerServceV2.PostRegisterService();
                }

                public Status PreRegisterService()
                {
                    return _registerServceV2.PreRegisterService();
                }

                public Status RegisterThisService(Uri serverToRegisterTo, Uri unsecureServerToRegisterTo, Uri identityProvider, string hostToRegister, bool isSecure, Credential credentials)
                {
                    // The V2 call has no slot for serverToRegisterTo or identityProvider, so only
                    // the unsecure address, host, secure flag and credentials reach the wrapped
                    // object.
                    return _registerServceV2.RegisterThisService(unsecureServerToRegisterTo, hostToRegister, isSecure, credentials);
                }
            }

            /// <summary>
            /// The same forwarding adapter, for objects that implement only IRegisterService.
            /// </summary>
            private class RegisterServiceV1Wrapper<T> : IRegisterServiceV3, IServerCleanup
            {
                private IRegisterService _registerServceV1;

                internal RegisterServiceV1Wrapper(IRegisterService registerServceV1)
                {
                    if (!(this is T))
                        throw new InvalidOperationException(FormattableString.Invariant(
                            $"This class does not implement the requested type. The requested type is {typeof(T)}"));

                    _registerServceV1 = registerServceV1;
                }

                internal T Interface
                {
                    get
                    {
                        return (T)((object)this);
                    }
                }

                public Status CleanUp()
                {
                    return _registerServceV1.CleanUp();
                }

                public Status Initialize(ILogger logger)
                {
                    return _registerServceV1.Initialize(logger);
                }

                public Status PostRegisterService()
                {
                    return _registerServceV1.PostRegisterService();
                }

                public Status PreRegisterService()
                {
                    return _registerServceV1.PreRegisterService();
                }

                public Status RegisterThisService(Uri serverToRegisterTo, Uri unsecureServerToRegisterTo, Uri identityProvider, string hostToRegister, bool isSecure, Credential credentials)
                {
                    // The V1 call takes no host, identity provider or primary address; only
                    // unsecureServerToRegisterTo, the secure flag and the credentials are passed
                    // on.
                    return _registerServceV1.RegisterThisService(unsecureServerToRegisterTo,isSecure, credentials);
                }
            }
        }


        /// <summary>
        /// The endpoint's registrar definition is the implementation loaded for it.
        /// </summary>
        protected override ImplementationDefinition ImplementationDefinition(ServerEndpointConfiguration endpointConfiguration)
        {
            if (endpointConfiguration == null)
                throw new ArgumentNullException(nameof(endpointConfiguration));
            return endpointConfiguration.ThisServerRegistrar;
        }

        /// <summary>
        /// Only the StatusCode of the Status returned by the target's Initialize is passed back.
        /// </summary>
        protected override status_code ExecuteInitialize(IRegisterServiceV3 target, ILogger registrationLogger)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            return target.Initialize(registrationLogger).StatusCode;
        }

        protected override status PreExecute(IRegisterServiceV3 target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            return target.PreRegisterService();
        }

        protected override status Execute(IRegisterServiceV3 target, ServerEndpointConfiguration endpointConfiguration)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (endpointConfiguration == null)
                throw new ArgumentNullException(nameof(endpointConfiguration));
            // The endpoint counts as secure only if some certificate group with the endpoint's
            // CertificateGroupId has UseEncryption set; no matching group, or an empty list, gives
            // false. Example: with groups A (encrypted) and B (not encrypted) and an endpoint in
            // group B, isSecure is false.
            bool isSecure = _certificateGroups.Any(cg => cg.Id == endpointConfiguration.CertificateGroupId && cg.UseEncryption);
            // Every endpoint receives the same addresses, host and credentials; only isSecure
            // varies.
            return target.RegisterThisService(_serverToRegisterTo, _unsecureServerToRegisterTo, _identityProvider, _hostToRegister, isSecure,_credentials);
        }

        protected override status PostExecute(IRegisterServiceV3 target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            return target.PostRegisterService();
        }

        /// <summary>
        /// Success is decided by the result type's SuccessOrWarning check, not by comparing the
        /// result with Success.
        /// </summary>
        protected override bool IsSuccess(RegisterServiceStatus result)
        {
            return result.ResultType().SuccessOrWarning();
        }

        protected override RegisterServiceStatus ResultFromStatusCode(status_code statusCode)
        {
            return RegisterServiceStatusFromStatusCode(statusCode);
        }

        /// <summary>
        /// InvalidOperation and InvalidConfiguration both become Error, while the secure, unsecure,
        /// binary-not-found, unspecified and services-unavailable codes each keep their own member.
        /// Any other value, including Warning, throws InvalidOperationException.
        /// </summary>
        private static RegisterServiceStatus RegisterServiceStatusFromStatusCode(StatusCode result)
        {
            switch (result)
            {
                case StatusCode.Success:
                    return RegisterServiceStatus.Success;

                case StatusCode.InvalidOperation:
                    return RegisterServiceStatus.Error;

                case StatusCode.InvalidConfiguration:
                    return RegisterServiceStatus.Error;

                case StatusCode.SecureError:
                    return RegisterServiceStatus.SecureConnectionError;

                case StatusCode.UnsecureError:
                    return RegisterServiceStatus.UnSecureConnectionError;

                case StatusCode.CouldntFindServerBinary:
                    return RegisterServiceStatus.BinaryNotFoundConnectionError;

                case StatusCode.UnspecifiedError:
                    return RegisterServiceStatus.UnspecifiedError;

                case StatusCode.ServicesUnavailable:
                    return RegisterServiceStatus.ServicesUnavaliable;

                default:
                    throw new InvalidOperationException(FormattableString.Invariant($"Unexpected value {result}"));
            }
        }

        /// <summary>
        /// Wraps the single endpoint in an array and asks RegisterServiceCleanUpProxy for its
        /// interfaces with the flag set to true, discarding the out value. It then calls CleanUp on
        /// each interface found and ignores the statuses returned.
        /// </summary>
        internal static void Cleanup(ServerEndpointConfiguration serverEndpoint, ILogger registrationLogger, Interfaces.ILogger logger)
        {
            foreach (var serverCleanup in RegisterServiceCleanUpProxy.GetEndpointInterfaces(new[] { serverEndpoint }, logger, registrationLogger, true, out _).Values)
            {
                serverCleanup.CleanUp();
            }
        }
    }
}
