using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security;
using System.Security.AccessControl;
using System.Text;
using System.Threading.Tasks;
using VideoOS.Common.Crypto;
using VideoOS.Common.EnvironmentServices;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.Utilities.Security;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Base implementation for client endpoint registration
    /// </summary>
    public abstract class ClientEndpointRegistrarBase : WindowsServiceConfiguratorBase, IClientRegistrationV2, IClientCleanup
    {
        /// <summary>
        /// Seconds the base configurator waits for the service; passed to it as a TimeSpan of 180
        /// s.
        /// </summary>
        private const int WAIT_FOR_SERVICE_TIMEOUT = 180;
        protected IRegistrationParametersHandler ParametersHandler;
        private readonly ISecretProvider _secretProvider;
        private readonly IAccount _account;
        private readonly string _serviceName;
        private readonly IRegistrationClientFactory _registrationClientFactory;

        ///<summary>
        /// Constructor with configurable client parameters
        ///</summary>
        ///<param name="parametersHandler">
        ///Handles the read/write of the client parameters used for registration
        ///</param>
        ///<param name="secretProvider">
        ///Communication channel for the secret that is used for authentication
        ///</param>
        ///<param name="serviceName">
        ///Name of the client endpoint service.
        ///</param>
        protected ClientEndpointRegistrarBase(IRegistrationParametersHandler parametersHandler, ISecretProvider secretProvider, string serviceName)
            : this(new RegistrationClientFactory(), parametersHandler, secretProvider, serviceName, true, new AccountWrapper())
        {
        }
        ///<summary>
        /// Constructor with configurable client parameters
        ///</summary>
        ///<param name="parametersHandler">
        ///Handles the read/write of the client parameters used for registration
        ///</param>
        ///<param name="secretProvider">
        ///Communication channel for the secret that is used for authentication
        ///</param>
        ///<param name="serviceName">
        ///Name of the client endpoint service.
        ///</param>
        ///<param name="handleServiceStartStop">
        ///Whether the service is restarted during registration or not.
        ///</param>
        protected ClientEndpointRegistrarBase(IRegistrationParametersHandler parametersHandler, ISecretProvider secretProvider, string serviceName, bool handleServiceStartStop)
             : this(new RegistrationClientFactory(), parametersHandler, secretProvider, serviceName, handleServiceStartStop, new AccountWrapper())
        {
        }
        ///<summary>
        /// Constructor with configurable client parameters
        ///</summary>
        ///<param name="registrationClientFactory">
        ///Will be used to create the IDP registration client.
        ///</param>
        ///<param name="parametersHandler">
        ///Handles the read/write of the client parameters used for registration
        ///</param>
        ///<param name="secretProvider">
        ///Communication channel for the secret that is used for authentication
        ///</param>
        ///<param name="serviceName">
        ///Name of the client endpoint service.
        ///</param>
        ///<param name="handleServiceStartStop">
        ///Whether the service is restarted during registration or not.
        ///</param>
        ///<param name="account">
        ///The service account.
        ///</param>
        protected ClientEndpointRegistrarBase(IRegistrationClientFactory registrationClientFactory, IRegistrationParametersHandler parametersHandler, ISecretProvider secretProvider, string serviceName, bool handleServiceStartStop, IAccount account)
            : base(handleServiceStartStop ? serviceName : null, TimeSpan.FromSeconds(WAIT_FOR_SERVICE_TIMEOUT), new ServiceControllerFactory())
        {
            // Every collaborator is checked here, so later code never tests these fields for null.
            _registrationClientFactory = registrationClientFactory ?? throw new ArgumentNullException(nameof(registrationClientFactory));
            ParametersHandler = parametersHandler ?? throw new ArgumentNullException(nameof(parametersHandler));
            _secretProvider = secretProvider ?? throw new ArgumentNullException(nameof(secretProvider));
            _account = account ?? throw new ArgumentNullException(nameof(account));

            // A null name throws ArgumentNullException and an empty one throws ArgumentException,
            // so callers can tell the two cases apart.
            if (serviceName == null)
            {
                throw new ArgumentNullException(nameof(serviceName));
            }
            if (string.IsNullOrEmpty(serviceName))
            {
                throw new ArgumentException(nameof(serviceName));
            }

            _serviceName = serviceName;
        }

        ///<return>The status</return>
        public Status PreRegisterClient()
        {
            try
            {
                // Only OutOfMemoryException escapes; every other failure becomes a FatalError
                // status so the installer gets a status instead of a crash.
                return LoggedIfSuccessOrWarning(PreExecute(), nameof(PreRegisterClient));
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                return LoggedErrorStatus(ex, StatusCode.FatalError, null, nameof(PreRegisterClient));
            }
        }


        ///<summary>
        /// Registers the client at the Identity Provider using the user's IDP credentials.
        /// With this procedure a secret is generated from IDP, this is a secret used later on from the client service.
        /// The secret is stored on the machines secret handler.
        ///</summary>
        ///<param name="identityServerCredentials">
        ///IDP credentials with username and password
        ///</param>
        ///<param name="authorizationService">
        ///The URI for the Identity Provider</param>
        ///<return>The status</return>
        public Status RegisterClient(Credential identityServerCredentials, Uri authorizationService)
        {
            try
            {
                // Null credentials are logged as "Current User".
                Logger?.LogInfo($"Register Client to {authorizationService} as {identityServerCredentials?.UserName ?? "Current User"}");
                // The explicit cast converts the Credential to the NetworkCredential that the
                // registration client takes; null credentials pass through to Execute.
                return LoggedIfSuccessOrWarning(Execute((NetworkCredential)identityServerCredentials, authorizationService), nameof(RegisterClient));
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                // Maps the exception to a specific status code such as PermissionDenied or
                // NoConnection, so the caller sees more than a generic FatalError.
                var status = ResolveAndLogException(ex);
                return LoggedErrorStatus(ex, status.StatusCode, null, nameof(RegisterClient));
            }
        }


        /// <summary>
        /// Virtual so derived classes can grant the secret file access to an account other than the
        /// service's logon user.
        /// </summary>
        protected virtual string GetAccountUser()
        {
            return _account.GetServiceLogOnUser(_serviceName);
        }

        ///<summary>
        /// Individual work to be performed by the quick installer.
        ///</summary>
        ///<param name="identityServerCredentials">
        ///The user identity server credentials
        ///</param>
        ///<param name="authorizationService">
        ///The Authorization Service parameter from uri</param>
        ///<return>The status</return>
        protected virtual Status Execute(NetworkCredential identityServerCredentials, Uri authorizationService)
        {
            // Checked before reading parameters, because ReadRegistrationParameters would
            // otherwise record a null server address.
            if (authorizationService == null)
            {
                return LoggedStatus(Status.ErrorStatus(StatusCode.FatalError),
                   "The authorizationService parameter cannot be null");
            }

            // On first use this can write a new client id into the configuration file, even if
            // registration later fails.
            var parameters = ParametersHandler.ReadRegistrationParameters(authorizationService);

            using (var client = _registrationClientFactory.Create(parameters.AuthorizationServerAddress, identityServerCredentials))
            {
                Logger?.LogInfo($"'{_serviceName} - About to register client: \"{parameters.AuthorizationServerAddress}\"");
                // Blocks until the identity provider answers or the retry window ends; throws the
                // last error, so the secret and configuration below are never written after a
                // failed registration.
                var registerClientResponse = RegisterClientWithRetry(() => client.RegisterClient(parameters.ClientId.ToString(), parameters.ClientName, parameters.Scopes), Logger);
                Logger?.LogInfo($"'{_serviceName} - register client finished");

                // Grants the service account read, write and delete on the secret without
                // change-permissions or take-ownership rights.
                var accessRule = new FileSystemAccessRule(
                    GetAccountUser(),
                    FileSystemRights.ReadData |
                    FileSystemRights.WriteData |
                    FileSystemRights.AppendData |
                    FileSystemRights.ReadExtendedAttributes |
                    FileSystemRights.WriteExtendedAttributes |
                    FileSystemRights.ReadAttributes |
                    FileSystemRights.WriteAttributes |
                    FileSystemRights.Delete |
                    FileSystemRights.ReadPermissions,
                    AccessControlType.Allow);

                using (var secretHandler = new SecretHandler(_secretProvider))
                {
                    // The secret is stored as UTF-8 bytes; whatever reads it must decode it the
                    // same way.
                    secretHandler.WriteSecret(Encoding.UTF8.GetBytes(registerClientResponse.Secret), accessRule);
                }
                Logger?.LogInfo($"'{_serviceName} - write registration secret finished");
            }

            // The configuration is written only after the secret is stored, so a recorded client
            // id always has a secret behind it.
            if (!ParametersHandler.WriteRegistrationParameters(parameters))
            {
                return LoggedStatus(Status.ErrorStatus(StatusCode.FatalError), null);
            }
            Logger?.LogInfo($"'{_serviceName} - update config finished");
            return Status.SuccessStatus();
        }

        /// <summary>
        /// Registers the client by retrying the registration task call.
        /// If an error occurs during communication with IDP - retry until success or 30s.
        /// The corresponding exception will be thrown if registration fails after the retry timeout.
        /// </summary>
        /// <param name="registerClient">The registration task.</param>
        /// <param name="logger"></param>
        /// <returns>RegisterClientResponse object</returns>
        public static RegisterClientResponse RegisterClientWithRetry(Func<Task<RegisterClientResponse>> registerClient, ILogger logger)
        {
            // Stays null until a call succeeds; the null value keeps the loop running.
            RegisterClientResponse registerClientResponse = null;
            Exception lastError = null;
            var stopWatch = Stopwatch.StartNew();
            // Normal retry window: 30 s in total, retried every 100 ms.
            const int regularRetryPeriod = 30 * 1000; // 30 sec
            const int shortRetryInterval = 100;
            const int longRetryInterval = 10 * 1000; // 10 sec
            
            var retryPeriod = regularRetryPeriod;
            var retryInterval = shortRetryInterval;
            var firstTry = true;
            var retryPeriodExtended = false;
                
            // The first attempt always runs, even with a zero window; later attempts run only
            // while there is no response and time remains.
            while (firstTry || (registerClientResponse == null && stopWatch.ElapsedMilliseconds < retryPeriod))
            {
                if (!firstTry)
                {
                    logger?.LogInfo($"Retrying Client registration - Remaining time to timeout: {retryPeriod - stopWatch.ElapsedMilliseconds} - {lastError?.GetType()}:{lastError?.Message}");
                    // Wait a bit before trying again.
                    System.Threading.Thread.Sleep(retryInterval);
                }
                // Cleared before the call, so an exception on the first attempt still enters the
                // retry path.
                firstTry = false;
                try
                {
                    // The loop waits on the task synchronously through Result, which wraps
                    // failures in AggregateException; the catch clauses below depend on that
                    // wrapping.
                    var task = registerClient();
                    task.ConfigureAwait(false);
                    registerClientResponse = task.Result;
                }
                catch (AggregateException timeoutEx) when (timeoutEx.InnerException is TaskCanceledException)
                {
                    // If a client install/upgrade is done at the same time there was an offline backup - takes extra time IS-13676
                    // Continiue. Do not exit the while-loop - Retry registration until success or problem deteceted. IS-13303
                    if (!retryPeriodExtended)
                        logger?.LogInfo("Retrying Client registration timeout has been has been extended");
                    // A timeout stretches the total window to 10 minutes and the pause to 10 s.
                    // The window is measured from the first attempt, not from the timeout.
                    retryPeriodExtended = true;

                    // Retry registration for 10 min till success, due to: Idp can be slower, especially if checking for offline backup, needs to retry IS-13941
                    retryPeriod = 10 * 60 * 1000; 
                    // Run retry less frequent due to long timeout
                    retryInterval = longRetryInterval;
                }
                catch (AggregateException ex) when (ex.InnerException is ForbiddenException or AdminIdentityNotFoundException or UnauthorizedException)
                {
                    // Authorization failures cannot succeed on retry, so the loop stops at once
                    // and rethrows the still-wrapped AggregateException.
                    lastError = ex;
                    break; // No need to retry.
                }
                catch (AggregateException ex)
                {
                    // The inner exception is unwrapped so the caller sees the real cause.
                    lastError = ex.InnerException ?? ex;
                }
                catch (Exception ex)
                {
                    lastError = ex;
                }
            }
            if (registerClientResponse != null)
            {
                return registerClientResponse;
            }
            // Rethrowing here resets the exception's stack trace. If only timeouts happened,
            // lastError stays null and this InvalidOperationException is thrown.
            throw lastError ?? new InvalidOperationException("ClientRegistration failed, Response was null");
        }

        ///<return>The status</return>
        public Status PostRegisterClient()
        {
            try
            {
                return LoggedIfSuccessOrWarning(PostExecute(), nameof(PostRegisterClient));
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                return LoggedErrorStatus(ex, StatusCode.FatalError, null, nameof(PostRegisterClient));
            }
        }

        public Status CleanUp()
        {
            // Runs before the base cleanup and outside the try, so an exception thrown here
            // propagates to the caller uncaught.
            AdditionalCleanup();
            try
            {
                // Only RemoveFileSecretException becomes a status; any other exception propagates
                // to the caller.
                return LoggedIfSuccessOrWarning(ExecuteCleanup(), nameof(CleanUp));
            }
            catch (RemoveFileSecretException ex)
            {
                return LoggedErrorStatus(ex, StatusCode.FatalError, null, nameof(CleanUp));
            }
        }

        ///<summary>
        /// Can be overriden by derived classes to perform additional cleanup tasks than the base one
        ///</summary>
        protected virtual void AdditionalCleanup()
        {
            // Not used in the base implementation.
        }
        ///<summary>
        /// Individual cleanup performed by the base implementation.
        ///</summary>
        ///<return>The status</return>
        protected virtual Status ExecuteCleanup()
        {
            Logger?.LogInfo($"'{_serviceName} - About to remove secret");
            RemoveIdentityProviderSecret();
            Logger?.LogInfo($"'{_serviceName} - Secret has been removed");
            return Status.SuccessStatus();
        }

        /// <exception cref="UnauthorizedAccessException">User doesn't have permissions to read/write to the Secret file</exception>
        private void RemoveIdentityProviderSecret()
        {
            // Both the temporary and the permanent secret are removed.
            _secretProvider.DeleteTempSecret();
            _secretProvider.DeletePermSecret();
        }

        private Status ResolveAndLogException(Exception ex, [System.Runtime.CompilerServices.CallerMemberName] string action = "")
        {
            var (status, message) = ResolveException(ex, out bool _);

            return LoggedStatus(status, message, action);
        }

        ///<summary>
        /// Resolve message and status code to be used from an exception.
        ///</summary>
        ///<param name="ex"></param>
        ///<param name="handled"></param>
        ///<return>Message and status code</return>
        public static (Status status, string message) ResolveException(Exception ex, out bool handled)
        {
            // Starts as true and is set to false only when no known type matches, so callers can
            // detect an unrecognised exception.
            handled = true; // Use this a quick way to verify that an exception is handled or not. Default is true - more or less a fallback for all other exceptions.

            // Only the first inner exception is resolved; an AggregateException without one
            // becomes a FatalError.
            if (ex is AggregateException)
            {
                if (ex.InnerException != null)
                {
                    return ResolveException(ex.InnerException, out handled);
                }

                return (Status.ErrorStatus(StatusCode.FatalError), "Registration failed, Exception = " + ex);
            }

            if (ex is UnauthorizedException or ForbiddenException)
            {
                return (Status.ErrorStatus(StatusCode.PermissionDenied),
                    "You are not allowed to perform the requested action, Exception = " + ex);
            }

            if (ex is UriFormatException)
            {
                return (Status.ErrorStatus(StatusCode.InvalidArgument),
                    "Hostname is invalid, Exception = " + ex);
            }

            if (ex is TaskCanceledException)
            {
                return (Status.ErrorStatus(StatusCode.FatalError), "Registration failed, Exception = " + ex);
            }

            if (ex is IdpException idpException)
            {
                return ResolveUnsuccessfulHttpStatusException(idpException);
            }

            if (ex is HttpRequestException httpRequestException)
            {
                return ResolveHttpRequestException(httpRequestException);
            }

            if (ex is SecretException)
            {
                return (Status.ErrorStatus(StatusCode.FatalError),
                    "Unable to save Secret, Exception = " + ex);
            }

            if (ex is System.Management.ManagementException)
            {
                return (Status.ErrorStatus(StatusCode.FatalError), "Registration failed, Exception = " + ex);
            }

            handled = false;
            return (Status.ErrorStatus(StatusCode.FatalError), "Registration failed, Exception = " + ex);
        }

        private static (Status, string) ResolveUnsuccessfulHttpStatusException(IdpException ex)
        {
            string message;
            StatusCode statusCode;

            // HTTP 401 and 403 map to PermissionDenied; every other code is FatalError, for
            // example 500 gives "Registration Failed with error code 500".
            if (ex.StatusCode is 401 or 403)
            {
                message = "You are not allowed to perform the requested action, registration failed with error code: " + ex.StatusCode.ToString(System.Globalization.CultureInfo.InvariantCulture);
                statusCode = StatusCode.PermissionDenied;
            }
            else
            {
                statusCode = StatusCode.FatalError;
                message = "Registration Failed with error code " + ex.StatusCode.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return (Status.ErrorStatus(statusCode), message);
        }

        private static (Status, string) ResolveHttpRequestException(HttpRequestException ex)
        {
            StatusCode statusCode;
            string message;

            message = "Registration Failed.";
            statusCode = StatusCode.FatalError;
            // Only the cause two levels down (HttpRequestException, then WebException, then cause)
            // refines the message; any other shape stays a generic FatalError.
            if (ex.InnerException is WebException webException)
            {
                // A TLS trust failure keeps FatalError and only changes the message.
                if (webException.InnerException is System.Security.Authentication.AuthenticationException)
                {
                    message = "The certificate used by the server is not valid.";
                }
                else if (webException.InnerException is System.Net.Sockets.SocketException)
                {
                    message = "No connection to the authorization server.";
                    statusCode = StatusCode.NoConnection;
                }
                else if (webException.InnerException is System.ComponentModel.Win32Exception)
                {
                    // A Win32Exception here is reported as PermissionDenied (401).
                    message = "You are not allowed to perform the requested action (401).";
                    statusCode = StatusCode.PermissionDenied;
                }
            }

            // The full exception text is always appended, whichever branch matched.
            message = message + " Exception = " + ex;
            return (Status.ErrorStatus(statusCode), message);
        }
    }
}
