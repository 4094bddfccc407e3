/*
 * Registers a Windows service as a client of an identity server and stores the secret it receives.
 * Derived classes supply the parameters handler, secret provider, service name and client name.
 * PreRegisterClient and PostRegisterClient wrap the base PreExecute and PostExecute steps.
 * RegisterClient reads the registration parameters, calls the registration service, writes the
 * returned secret with an access rule for the service's logon account, and then saves the
 * parameters. CleanUp deletes the stored secrets before handing over to the base cleanup, and the
 * State enum names these stages in order.
 */
using System;
using System.Security.AccessControl;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.Utilities.Security;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace VideoOS.CertificateRegistration.Common
{
    public abstract class EndpointRegistrarBase : WindowsServiceConfiguratorBase, IClientRegistration, IClientCleanup
    {
        /// <summary>
        /// Value in seconds; the constructor passes it to the base class as a 180-second TimeSpan
        /// for waiting on the service.
        /// </summary>
        private const int WAIT_FOR_SERVICE_TIMEOUT = 180;

        /// <summary>
        /// Protected and not readonly, so derived classes can reach or replace the handler that
        /// reads and writes registration parameters.
        /// </summary>
        protected IRegistrationParametersHandler ParametersHandler;

        private readonly ISecretProvider _secretProvider;
        private readonly string _serviceName;
        private readonly string _clientName;
        private readonly IRegistrationClientFactory _registrationClientFactory;

        /// <summary>
        /// Uses a new RegistrationClientFactory as the default, so callers only need to supply the
        /// handlers and names.
        /// </summary>
        protected EndpointRegistrarBase(IRegistrationParametersHandler parametersHandler, ISecretProvider secretProvider, string serviceName, string clientName)
            : this(new RegistrationClientFactory(), parametersHandler, secretProvider, serviceName, clientName)
        {
        }

        protected EndpointRegistrarBase(IRegistrationClientFactory registrationClientFactory, IRegistrationParametersHandler parametersHandler, ISecretProvider secretProvider, string serviceName, string clientName) 
            : base(serviceName, TimeSpan.FromSeconds(WAIT_FOR_SERVICE_TIMEOUT))
        {
            // A null argument throws ArgumentNullException, and an empty service or client name
            // throws ArgumentException.
            if (registrationClientFactory == null) throw new ArgumentNullException(nameof(registrationClientFactory));
            if (parametersHandler == null) throw new ArgumentNullException(nameof(parametersHandler));
            if (secretProvider == null) throw new ArgumentNullException(nameof(secretProvider));
            if (serviceName == null) throw new ArgumentNullException(nameof(serviceName));
            if (string.IsNullOrEmpty(serviceName)) throw new ArgumentException(nameof(serviceName));
            if (clientName == null) throw new ArgumentNullException(nameof(clientName));
            if (string.IsNullOrEmpty(clientName)) throw new ArgumentException(nameof(clientName));

            _registrationClientFactory = registrationClientFactory;
            ParametersHandler = parametersHandler;
            _secretProvider = secretProvider;
            _serviceName = serviceName;
            _clientName = clientName;
        }

        /// <summary>
        /// Only ServiceConfigurationException is turned into an Unknown error status; any other
        /// exception from PreExecute reaches the caller.
        /// </summary>
        public Status PreRegisterClient()
        {
            try
            {
                return PreExecute();
            }
            catch (ServiceConfigurationException exception)
            {
                return LoggedErrorStatus(exception, StatusCode.Unknown, nameof(PreRegisterClient));
            }
        }

        // ReSharper disable once ExcessiveIndentation
        public virtual Status RegisterClient(NetworkCredential identityServerCredentials, Uri clientRegistrationService)
        {
            // A null URI returns an error status instead of throwing, which matches the
            // status-based reporting used by the rest of the method.
            if (clientRegistrationService == null)
            {
                return LoggedStatus(Status.ErrorStatus(StatusCode.Unknown), "The clientRegistrationService parameter cannot be null", nameof(RegisterClient));
            }

            try
            {
                // The parameters read here supply the authorization server address, client id and
                // scopes, and the same object is written back after the secret is stored.
                var parameters = ParametersHandler.ReadRegistrationParameters(clientRegistrationService);

                // The registration client is disposed when this block ends, before the parameters
                // are written.
                using (var registrationClient = _registrationClientFactory.Create(parameters.AuthorizationServerAddress, identityServerCredentials))
                {
                    Logger?.LogInfo(string.Format("'{0} - About to register client: \"{1}\"", _serviceName, parameters.AuthorizationServerAddress));
                    // The async call is blocked on with GetAwaiter().GetResult(), so its
                    // exceptions arrive unwrapped and the catch clauses below can match them by
                    // type.
                    var response = registrationClient.RegisterClient(parameters.ClientId.ToString(), _clientName, parameters.Scopes).GetAwaiter().GetResult();
                    Logger?.LogInfo(string.Format("'{0} - register client finished", _serviceName));

                    // The rule grants the service's logon account read, write, append, attribute,
                    // delete and read-permission rights on the stored secret.
                    FileSystemAccessRule fullAccessRule = new FileSystemAccessRule(Account.GetServiceLogOnUser(_serviceName),
                                                                                   FileSystemRights.ReadData |
                                                                                   FileSystemRights.WriteData |
                                                                                   FileSystemRights.AppendData |
                                                                                   FileSystemRights.ReadExtendedAttributes |
                                                                                   FileSystemRights.WriteExtendedAttributes |
                                                                                   FileSystemRights.ReadAttributes |
                                                                                   FileSystemRights.WriteAttributes |
                                                                                   FileSystemRights.Delete |
                                                                                   FileSystemRights.ReadPermissions, AccessControlType.Allow);

                    using (var secretHandler = new SecretHandler(_secretProvider))
                    {
                        // The secret string is stored as UTF-8 bytes together with the access
                        // rule.
                        secretHandler.WriteSecret(Encoding.UTF8.GetBytes(response.Secret), fullAccessRule);
                    }
                    Logger?.LogInfo(string.Format("'{0} - write registration secret finished", _serviceName));
                }

                // Parameters are saved only after the secret has been written, so a failure in any
                // earlier step leaves them unchanged.
                if (!ParametersHandler.WriteRegistrationParameters(parameters))
                {
                    return LoggedStatus(Status.ErrorStatus(StatusCode.Unknown), null, nameof(RegisterClient));
                }
                Logger?.LogInfo(string.Format("'{0} - update config finished", _serviceName));
            }
            catch (UnsuccessfulHttpStatusException exception) when (exception.StatusCode == 401)
            {
                return LoggedErrorStatus(exception, StatusCode.InvalidUserCredentials, nameof(RegisterClient));
            }
            catch (HttpRequestException exception)
            {
                return LoggedErrorStatus(exception, StatusCode.IdentityServerUnavailable, nameof(RegisterClient));
            }
            catch (Exception exception) when (!(exception is OutOfMemoryException))
            {
                return LoggedErrorStatus(exception, StatusCode.Unknown, nameof(RegisterClient));
            }
            
            return Status.SuccessStatus();
        }

        public virtual Status PostRegisterClient()
        {
            try
            {
                return PostExecute(); // No registration specific work to do here
            }
            catch (ServiceConfigurationException exception)
            {
                return LoggedErrorStatus(exception, StatusCode.Unknown, nameof(PostRegisterClient));
            }
        }

        /// <summary>
        /// If removing the secret throws RemoveFileSecretException, an error status is returned and
        /// the base cleanup is skipped.
        /// </summary>
        public override Status CleanUp()
        {
            try
            {
                Logger?.LogInfo(string.Format("'{0} - About to remove secret", _serviceName));

                RemoveIdentityProviderSecret();

                Logger?.LogInfo(string.Format("'{0} - Secret has been removed", _serviceName));
            }
            catch (RemoveFileSecretException exception)
            {
                return LoggedErrorStatus(exception, StatusCode.Unknown, nameof(CleanUp));
            }
            return base.CleanUp();
        }

        /// <summary>
        /// The temporary secret is deleted first, so if that call throws, the permanent secret is
        /// not deleted.
        /// </summary>
        private void RemoveIdentityProviderSecret()
        {
            _secretProvider.DeleteTempSecret();
            _secretProvider.DeletePermSecret();
        }

        /// <summary>
        /// The numbers rise with progress, from Created at 0 to PostRegistered at 4.
        /// </summary>
        protected enum State
        {
            Created = 0,
            Initialized = 1,
            Preregistered = 2,
            Registered = 3,
            PostRegistered = 4
        }
    }
}
