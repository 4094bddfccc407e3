/*
 * Partial class helpers for the server command controller. Device commands are run through a
 * wrapper that finds the device's command service, runs the operation, and turns failures into a
 * false result or lets them propagate. For dual authorization, AuthorizeUserAsync validates the
 * authorizer's credentials and calls AttemptLoginToIdentityServerAsync, which finds the identity
 * server and gets a token through GetIdentityTokenAsync. It then builds a short-lived
 * CommandService that resolves endpoints, initializes and authorizes the requesting user, and
 * disposes the token cache at the end. Nested types cache PTZ values with a dirty flag, carry
 * per-server configuration and async callback state, and build localized error texts for events
 * and outputs.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.CommandApi;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.LogServer.Communication;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.MediaDB;
using VideoOS.RemoteClient.Application.Controllers.ServerCommandControllerWorker;
using VideoOS.RemoteClient.Application.Controllers.TimelineController;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.QueryModel;
using VideoOS.RemoteClient.Application.Data.RuntimeData.CommandServices;
using VideoOS.RemoteClient.Application.Data.RuntimeData.ConfigurationServices;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.Events.Interfaces;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Services.Interface;
using VideoOS.RemoteClient.Application.ViewItems;
using VideoOS.RemoteClient.Common;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Common.Login;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Universal.Utilities;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.CommandService;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.Utilities;
using VideoOS.Utilities.Validation;
using VideoOS.WebService.Common;

using IServerInfo = VideoOS.Shared.ServerAPI.IServerInfo;
using SiteTokenCacheStore = VideoOS.Management.VmoClient.SiteTokenCacheStore;
using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
using AuthenticationType = VideoOS.RemoteClient.Common.Login.AuthenticationType;
using CommandService = VideoOS.Shared.ServerAPI.CommandService.CommandService;
using IPTZArgs = VideoOS.RemoteClient.Common.Drivers.IPTZArgs;

namespace VideoOS.RemoteClient.Application.Controllers
{
    public partial class ServerCommandController : IServerCommandControllerInterface, IEdgeRetrievalServerCommunication, IViewServerCommunication, ISystemDashboardCommunication, IPtzSessionInfoCommunication
    {
        /// <summary>
        /// Runs an operation on the command service that owns deviceId and returns true once it
        /// finishes. When no service is found, a connection-failure exception is thrown inside the
        /// try, so that case goes through the same catch filter as errors from the operation
        /// itself. Whatever the filter does not rethrow is reported and becomes false.
        /// </summary>
        private bool InvokeCommandServiceAndVerify(Guid deviceId,
                                                   Action<ICommandService> serverOperationToPerform,
                                                   bool handleExceptions)
        {
            try
            {
                // Resolves which command service handles this device; null means no service could
                // be found for it.
                var commandService = GetCommandServiceFromDeviceId(deviceId);

                if (commandService != null)
                {
                    serverOperationToPerform(commandService);
                    return true;
                }

                // Thrown instead of returning false directly, so the missing-service case is
                // routed through the catch below like any other failure.
                throw new VideoOS.Common.CommandApi.CommandAPIVMOConnectionFailureException();
            }
            catch (Exception e)
            {
                // VMO command exceptions propagate to the caller unchanged, with their original
                // stack, because `throw;` is used. Device-not-found is the exception to this and
                // is handled below like any other error. For example, a device-not-found error is
                // reported and the method returns false, while other VMO exceptions escape.
                if (e is VideoOS.Common.CommandApi.CommandAPIVMOException && !(e is VideoOS.Common.CommandApi.CommandAPIVMODeviceNotFoundException))
                {
                    // Let these exceptions pass through, there is no meaningful way to handle them here.
                    throw;
                }

                // The server id is taken from the device so the error handler can attribute the
                // failure to the right server.
                var serverId = GetServerIdFromDeviceId(deviceId);

                // handleExceptions is passed through, so the handler decides whether to report; an
                // empty UpdateDeviceErrorInformation is the error context.
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new UpdateDeviceErrorInformation() { });
                // False tells the caller the operation did not complete, whether or not the error
                // was reported.
                return false;
            }
        }

        /// <summary>
        /// Async form of InvokeCommandServiceAndVerify with the same lookup, catch filter and false
        /// result. The operation's task is awaited inside the try, so faults it raises while
        /// running reach the same filter. Because of ConfigureAwait(false), the error handling
        /// after the await may run on a thread-pool thread rather than the caller's context.
        /// </summary>
        private async Task<bool> InvokeCommandServiceAndVerifyAsync(Guid deviceId,
                                                                    Func<ICommandService, Task> serverOperationToPerform,
                                                                    bool handleExceptions)
        {
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);

                if (commandService != null)
                {
                    // Awaiting here, rather than returning the task, keeps asynchronous faults
                    // inside this try.
                    await serverOperationToPerform(commandService).ConfigureAwait(false);
                    return true;
                }

                throw new VideoOS.Common.CommandApi.CommandAPIVMOConnectionFailureException();
            }
            catch (Exception e)
            {
                if (e is VideoOS.Common.CommandApi.CommandAPIVMOException && !(e is VideoOS.Common.CommandApi.CommandAPIVMODeviceNotFoundException))
                {
                    // Let these exceptions pass through, there is no meaningful way to handle them here.
                    throw;
                }

                var serverId = GetServerIdFromDeviceId(deviceId);

                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new UpdateDeviceErrorInformation() { });
                return false;
            }
        }

        #region Logging methods

        /// <summary>
        /// Builds one multi-line text and writes it as a single error entry with the exception
        /// attached. The text holds the outer exception's message, source, type name and stack
        /// trace, then, for each inner exception, a "--&gt;" marker followed by its message, source
        /// and stack trace. For example, an exception with two nested inner exceptions produces two
        /// "--&gt;" blocks. Nothing is logged when Logger is null.
        /// </summary>
        private void LogException(Exception ex)
        {
            if (Logger != null)
            {
                string text = Environment.NewLine + "Message: " + ex.Message;
                text += Environment.NewLine + "Source: " + ex.Source;
                text += Environment.NewLine + "ExceptionType: " + ex.GetType().FullName;
                text += Environment.NewLine + "Source: " + ex.StackTrace;

                // Walks the InnerException chain until it ends, so every level is included and the
                // innermost comes last.
                var innerException = ex.InnerException;
                while (innerException != null)
                {
                    text += "-->";
                    text += Environment.NewLine + "Message: " + innerException.Message;
                    text += Environment.NewLine + "Source: " + innerException.Source;
                    text += Environment.NewLine + "Source: " + innerException.StackTrace;

                    innerException = innerException.InnerException;
                }

                // The assembled text is passed as a structured parameter, not concatenated into
                // the template.
                Logger.LogError(ex, "ServerCommandController: Exception occured.{ExceptionLog}", text);
            }
        }

        #endregion

        #region Dispaly error message

        /// <summary>
        /// Shows an error to the user with normal priority. The messageId lets the same message
        /// later be removed by id, as HandleServerErrors does. Nothing happens when the controller
        /// manager or its message controller is missing.
        /// </summary>
        private void DisplayErrorMessage(string message, object messageId)
        {
            if (_controllerManager?.ClientMessageController != null)
            {
                _controllerManager.ClientMessageController.AddMessage(message, ClientMessagePriority.Normal, messageId, 
                    MessageType.Error);
            }
            
        }

        /// <summary>
        /// Marks a server as reachable again. The shared "server unavailable" message is removed
        /// only once no server remains in _unavailableServers, so it stays visible while any server
        /// is still unavailable. The set is updated even when no message controller exists.
        /// </summary>
        private void HandleServerErrors(Guid serverId)
        {
            _unavailableServers.Remove(serverId);
            
            if (_controllerManager?.ClientMessageController != null && !_unavailableServers.Any())
            {
                _controllerManager.ClientMessageController.RemoveMessage(_serverUnavailableMessageId);
            }
        }

        #endregion

        #region IServerCommandControllerInterface Interface

        #region Common

        /// <summary>
        /// Localizes the built-in group name. Only groups whose Name equals "All Cameras" under
        /// culture-sensitive string.CompareTo are renamed to the localized AllCameras text; every
        /// other group keeps its name. The data is changed in place.
        /// </summary>
        private void TranslateConfigurationData(IConfigurationInfo data)
        {
            foreach (IGroupInfo cG in data.CameraGroups)
            {
                if (cG.Name.CompareTo("All Cameras") == 0)
                {
                    cG.Name = Data.ContentTypes.CameraContentType.resources.Strings.AllCameras;
                }
            }
        }

        #endregion

        #region Auth

        /// <summary>
        /// Passes the id on to the master server's command service; it is a no-op while no master
        /// service exists.
        /// </summary>
        internal void SetMasterServerDualAuthorizationId(string authorizationId)
        {
            _masterCommandService?.SetDualAuthorizationId(authorizationId);
        }

        /// <summary>
        /// Logs the authorizing person in separately and asks the server to authorize
        /// requestingUser, returning the server's answer string. Null credentials are rejected at
        /// once with NoValidCredentials. Credentials are validated first, then the identity server
        /// is discovered and a token is obtained. A temporary CommandService then resolves
        /// endpoints, initializes and authorizes; both the service and the token cache are disposed
        /// before returning or throwing.
        /// </summary>
        internal static async Task<string> AuthorizeUserAsync(string requestingUser, Uri serverUri, NetworkCredential authorizerCredentials, bool allowUnsecureConnection, CancellationToken cancellationToken)
        {
            if (authorizerCredentials != null)
            {
                AuthenticationType authenticationType;

                // An exact, case-sensitive match on the "[BASIC]" domain marker selects basic
                // authentication; any other domain, including "[basic]", is treated as Windows.
                if (authorizerCredentials.Domain.Equals("[BASIC]"))
                {
                    authenticationType = AuthenticationType.Basic;
                }
                else
                {
                    authenticationType = AuthenticationType.Windows;
                }
                
                IClientCredentials credentials = new ClientCredentials(authenticationType, authorizerCredentials);
                // Fails before any network call when basic credentials lack a user name or
                // password.
                ValidateCredentials(credentials);

                // useCache is false, so a fresh discovery and token request is always made and the
                // site token cache is never used. The login provider id is empty because only
                // basic or Windows credentials reach this point.
                var (identityTokenCache, upgradedToSecure, idpInfo) = await AttemptLoginToIdentityServerAsync(
                    credentials,
                    serverUri,
                    allowUnsecureConnection,
                    string.Empty,
                    false,
                    cancellationToken);
                // The try starts only after a token cache exists, so the finally can dispose it on
                // both success and failure. The `as IDisposable` with `?.` also copes with a null
                // cache.
                try
                {
                    // Tells the credentials whether the identity server was reached over HTTPS.
                    credentials.UpgradeToOAuth(upgradedToSecure);
                    
                    // Note that serverUri could force a secure or insecure connection at this point,
                    // depending on if IDP was discovered on a port or not.
                    using (var authorizingCmdService = new CommandService(credentials, identityTokenCache, idpInfo, VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client")))
                    {
                        // Endpoints are resolved from serverUri first, and the service is
                        // initialized only after that.
                        await DetermineServerEndpointsAsync(authorizingCmdService, serverUri, cancellationToken);
                        await authorizingCmdService.InitializeAsync(cancellationToken).ConfigureAwait(false);

                        // Returning inside the using still disposes the command service before the
                        // finally disposes the token cache.
                        var result = await authorizingCmdService.AuthorizeAsync(requestingUser, cancellationToken);

                        return result;
                    }
                }
                finally
                {
                    (identityTokenCache as IDisposable)?.Dispose();
                }
            }
            else
            {
                // Reached only when no authorizer credentials were supplied.
                throw new CommandApiDualAuthorizationRejectedException(DualAuthorizationRejectReasonType.NoValidCredentials);
            }
            
        }

        /// <summary>
        /// Returns the token cache, whether the identity server was reached over HTTPS, and the
        /// discovered identity provider info. With useCache and a cached entry for url, the cached
        /// values are returned with no network call, and the secure flag is read from the cached
        /// address scheme. Otherwise the server is discovered and a token is requested over the
        /// scheme of the discovered address. Failures are converted to token exceptions where the
        /// converter recognises them.
        /// </summary>
        [CanBeNull]
        static async Task<(ITokenCache, bool, IdpInfo)> AttemptLoginToIdentityServerAsync(IClientCredentials clientCredentials, Uri url, bool allowUnsecure, string loginProviderId, bool useCache = false, CancellationToken cancellationToken = default)
        {
            if (useCache)
            {
                var cache = SiteTokenCacheStore.Instance.Get(url);
                if (cache != null)
                {
                    return (cache.TokenCache, cache.IdpInfo.Address.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase), cache.IdpInfo);
                }
            }

            // Stays false unless the HTTPS branch below obtains a token.
            var secureConnection = false;

            IdpInfo idpInfo = null;
            // When unsecure connections are allowed, the discovery service's both-schema
            // validation is used. The configured IDP timeout is passed as whole seconds, so 7.9 s
            // becomes 7.
            if (allowUnsecure)
            {
                idpInfo = await IdpDiscoveryService.Instance
                    .ValidateFasterIdpServerOnBothSchemas(url, (int)ClientApplicationConfiguration.IDPCommunication_Timeout.TotalSeconds, cancellationToken)
                    .ConfigureAwait(false);
            }
            else
            {
                // If port is empty (80) or 443 upgrade the connection to secure and the port to 443.
                // Else upgrade to secure connection with port number as specified.
                var builder = new UriBuilder(url);
                var isHttpsPort = url.IsDefaultPort || url.Port == 443;

                builder.Scheme = Uri.UriSchemeHttps;
                builder.Port = isHttpsPort ? ClientApplicationConfiguration.HttpsPortNumber : url.Port;
                var secureUri = builder.Uri;

                try
                {
                    // Only the HTTPS address is tried here, with a fixed 3 in the timeout argument
                    // where the other branch passes the configured value.
                    idpInfo = await IdpDiscoveryService.Instance
                        .ValidateIdpServer(secureUri, 3, cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (AuthenticationException exception)
                {
                    // Authentication failures are only logged at information level; idpInfo stays
                    // null and the check below reports the failure.
                    _staticLogger.LogInformation("An authentication error happened with this message: {Message}", exception.Message);
                }
                catch
                {
                    // exception will  be handled later on
                }
            }

            // A server that could not be found and one found without OAuth support are both
            // reported as IdentityServerDoesNotExist, with no inner exception.
            if (idpInfo == null || !idpInfo.IsOAuthSupported)
            {
                throw TokenExceptionsConverter.InitializeTokenException(TokenError.IdentityServerDoesNotExist, null, false);
            }

            // The branch follows the scheme of the address discovery returned, not the scheme of
            // the url passed in.
            if (idpInfo.Address.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // A server version string that Version cannot parse throws inside this try and
                    // goes through the same conversion as token errors.
                    var serverVersion = new Version(idpInfo.IdpConfiguration.ServerVersion);

                    var token = await GetIdentityTokenAsync(clientCredentials, url, Uri.UriSchemeHttps, serverVersion, loginProviderId, idpInfo.IdpConfiguration.ScopesSupported, cancellationToken);
                    secureConnection = true;
                    return (token, secureConnection, idpInfo);
                }
                catch (Exception exception)
                {
                    // Errors the converter cannot classify are rethrown unchanged. Classified ones
                    // are wrapped in a token exception; the third argument is true here and false
                    // in the HTTP branch.
                    var serverError = TokenExceptionsConverter.ParseExceptionToTokenError(exception);
                    if (serverError == TokenError.UnknownError)
                        throw;

                    throw TokenExceptionsConverter.InitializeTokenException(serverError, exception, true);
                }
            }
            else
            {
                try
                {
                    // Same token request over plain HTTP; secureConnection stays false in the
                    // result.
                    var serverVersion = new Version(idpInfo.IdpConfiguration.ServerVersion);

                    var token = await GetIdentityTokenAsync(clientCredentials, url, Uri.UriSchemeHttp, serverVersion, loginProviderId, idpInfo.IdpConfiguration.ScopesSupported, cancellationToken)
                        .ConfigureAwait(false);
                    return (token, secureConnection, idpInfo);
                }
                catch (Exception exception)
                {
                    var serverError = TokenExceptionsConverter.ParseExceptionToTokenError(exception);
                    // Kept consistent with the discovery check above: the same error, without the
                    // inner exception.
                    if (serverError == TokenError.IdentityServerDoesNotExist)
                        throw TokenExceptionsConverter.InitializeTokenException(TokenError.IdentityServerDoesNotExist, null, false);

                    if (serverError == TokenError.UnknownError)
                        throw;

                    throw TokenExceptionsConverter.InitializeTokenException(serverError, exception, false);
                }
            }
        }

        /// <summary>
        /// Builds a token handler matching the credential type, wraps it in a TokenCache and
        /// refreshes once, so a token exists before the cache is returned. The client id depends on
        /// the server version. For example, "21.2" is below 22.1 and uses GrantValidatorClient.
        /// "22.1.0" compares above Version(22, 1) because a defined build number beats an undefined
        /// one, so it keeps VmsClient, as does "23.0". If cancellation was requested, any failure
        /// makes the method return null instead of throwing.
        /// </summary>
        static async Task<ITokenCache> GetIdentityTokenAsync(IClientCredentials clientCredentials, Uri uri, string uriScheme, Version serverVersion, string loginProviderId, string[] scopesSupported, CancellationToken cancellationToken)
        {
            string clientId = "VmsClient";
            if (serverVersion.CompareTo(new Version(22, 1)) < 0)
            {
                clientId = "GrantValidatorClient"; // Obsoleted in 22.1
            }

            // Checked before any handler is built, so null scopes fail even for basic or Windows
            // credentials, which do not use them.
            if (scopesSupported == null)
            {
                throw new ArgumentNullException(nameof(scopesSupported));
            }

            ITokenCache tokenCache = null;
            try
            {
                var urlBuilder = new UriBuilder(uri);
                urlBuilder.Scheme = uriScheme;
                urlBuilder.Port = uriScheme == Uri.UriSchemeHttps && uri.IsDefaultPort ? ClientApplicationConfiguration.HttpsPortNumber : urlBuilder.Port;
                // Any path in uri is replaced, so the token endpoint is always under "idp" on that
                // host.
                urlBuilder.Path = "idp";

                IIdentityServerTokenHandler tokenHandler;
                // The grant type follows the credential type: Basic uses "password" with user name
                // and password, Windows and WindowsDefault use "windows_credentials", and
                // ExternalIDP uses "refresh_token" with the login provider id and scopes. Any
                // other type throws ArgumentException, which the catch rethrows.
                switch (clientCredentials.AuthenticationType)
                {
                    case AuthenticationType.Basic:
                        tokenHandler = new ResourceOwnerTokenHandler(clientCredentials.UserName, clientCredentials.Password, new IdentityServerClientSettings(urlBuilder.Uri, clientId, "password"));
                        break;
                    case AuthenticationType.Windows:
                    case AuthenticationType.WindowsDefault:
                        tokenHandler = new IdentityServerWindowsTokenHandler(clientCredentials, new IdentityServerClientSettings(urlBuilder.Uri, clientId, "windows_credentials"));
                        break;
                    case AuthenticationType.ExternalIDP:
                        tokenHandler = new ExternalTokenHandler(loginProviderId, new IdentityServerClientSettings(urlBuilder.Uri, clientId, "refresh_token"), scopesSupported);
                        break;
                    default:
                        throw new ArgumentException(FormattableString.Invariant($"{nameof(clientCredentials)}.AuthenticationType: {clientCredentials.AuthenticationType} is not supported"), nameof(clientCredentials));
                }

                tokenCache = new TokenCache(tokenHandler);
                // Gets the first token now, so bad credentials or an unreachable server fail here
                // and the cache is disposed in the catch.
                await tokenCache.RefreshToken(cancellationToken);

                return tokenCache;
            }
            catch
            {
                (tokenCache as IDisposable)?.Dispose();
                // Once cancellation has been requested, every exception, not only cancellation, is
                // turned into a null result.
                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }

                throw;
            }
        }

        /// <summary>
        /// Requires a non-empty user name and password only for legacy basic server authentication
        /// or the Basic type. Windows credentials may pass with both empty. An empty value throws
        /// CommandAPIUnauthorizedException.
        /// </summary>
        private static void ValidateCredentials(IClientCredentials clientCredentials)
        {
            // Only basic users (over the legacy endpoint or OAuth) require a user name and password.
            // Windows credentials may be empty.
            if(clientCredentials.ServerAuthentication == ServerAuthentication.LegacyBasic ||
               clientCredentials.AuthenticationType == VideoOS.RemoteClient.Common.Login.AuthenticationType.Basic)
            {
                if (String.IsNullOrEmpty(clientCredentials.UserName) || String.IsNullOrEmpty(clientCredentials.Password))
                {
                    throw new VideoOS.Common.CommandApi.CommandAPIUnauthorizedException("Empty username or password");
                }
            }
        }
        #endregion

        #endregion

        #region PtzArgsCache class

        /// <summary>
        /// Cache PTZ commands/values to see if they potentially need updates.
        /// </summary>
        protected class PtzArgsCache
        {
            /// <summary>
            /// Set by UpdatePtzArgs whenever a tracked value changes; cleared only by
            /// ClearDirtyFlag or ClearCache.
            /// </summary>
            private bool _ptzArgsDirty = false;
            /// <summary>
            /// Holds the last value seen for each PTZ setting; values never supplied keep the
            /// PTZArgs defaults.
            /// </summary>
            private IPTZArgs _ptzArgsCache = new PTZArgs();
            /// <summary>
            /// Guid.Empty means no device is associated; ClearCache returns to that state.
            /// </summary>
            private Guid _deviceId = Guid.Empty;
            private bool _isAbsolute;
            private bool _isMoveInProgress;

            /// <summary>
            /// The absolute/relative mode is fixed at construction and is not reset by ClearCache.
            /// </summary>
            public PtzArgsCache(bool isAbsolute)
            {
                _isAbsolute = isAbsolute;
            }

            public bool IsAbsolute { get { return _isAbsolute; } }
            public bool IsMoveInProgress { get { return _isMoveInProgress; } set { _isMoveInProgress = value; } }

            public bool PTZArgsDirty
            {
                get { return _ptzArgsDirty; }
            }

            public IPTZArgs PtzArgs
            {
                get { return _ptzArgsCache; }
            }

            public Guid DeviceId { get { return _deviceId; } set { _deviceId = value; } }

            /// <summary>
            /// Returns every field except IsAbsolute to its initial state.
            /// </summary>
            public void ClearCache()
            {
                _ptzArgsCache = new PTZArgs();
                _deviceId = Guid.Empty;
                _ptzArgsDirty = false;
                _isMoveInProgress = false;
            }

            public void ClearDirtyFlag()
            {
                _ptzArgsDirty = false;
            }

            public void SetDirtyFlag()
            {
                _ptzArgsDirty = true;
            }

            /// <summary>
            /// Merges incoming values into the cache and sets the dirty flag for each change. A
            /// pan, tilt or zoom value or speed is copied only when the incoming args mark it
            /// available and it differs from the cached value; unavailable values leave the cache
            /// as it is. For example, cached Pan 0.5 with incoming Pan 0.5 changes nothing, while
            /// incoming 0.6 is copied and marks the cache dirty.
            /// </summary>
            public void UpdatePtzArgs(IPTZArgs ptzArgs)
            {
                if (ptzArgs.isPanAvailable && ptzArgs.Pan != _ptzArgsCache.Pan)
                {
                    _ptzArgsCache.Pan = ptzArgs.Pan;
                    _ptzArgsDirty = true;
                }

                if (ptzArgs.isPanSpeedAvailable && ptzArgs.PanSpeed != _ptzArgsCache.PanSpeed)
                {
                    _ptzArgsCache.PanSpeed = ptzArgs.PanSpeed;
                    _ptzArgsDirty = true;
                }

                if (ptzArgs.isTiltAvailable && ptzArgs.Tilt != _ptzArgsCache.Tilt)
                {
                    _ptzArgsCache.Tilt = ptzArgs.Tilt;
                    _ptzArgsDirty = true;
                }

                if (ptzArgs.isTiltSpeedAvailable && ptzArgs.TiltSpeed != _ptzArgsCache.TiltSpeed)
                {
                    _ptzArgsCache.TiltSpeed = ptzArgs.TiltSpeed;
                    _ptzArgsDirty = true;
                }

                if (ptzArgs.isZoomAvailable && ptzArgs.Zoom != _ptzArgsCache.Zoom)
                {
                    _ptzArgsCache.Zoom = ptzArgs.Zoom;
                    _ptzArgsDirty = true;
                }

                if (ptzArgs.isZoomSpeedAvailable && ptzArgs.ZoomSpeed != _ptzArgsCache.ZoomSpeed)
                {
                    _ptzArgsCache.ZoomSpeed = ptzArgs.ZoomSpeed;
                    _ptzArgsDirty = true;
                }

                // Auto focus is stored only as true. An incoming true is set and marks the cache
                // dirty on every call, even if already set. An incoming false, or auto focus left
                // undefined, removes a cached entry and marks dirty only if one was there.
                if (ptzArgs.isAutoDefined("focus"))
                {
                    if (ptzArgs.GetAuto("focus"))
                    {
                        _ptzArgsCache.SetAuto("focus", ptzArgs.GetAuto("focus"));
                        _ptzArgsDirty = true;
                    }
                    else if (_ptzArgsCache.isAutoDefined("focus"))
                    {
                        _ptzArgsCache.RemoveAuto("focus");
                        _ptzArgsDirty = true;
                    }
                }
                else if (_ptzArgsCache.isAutoDefined("focus"))
                {
                    _ptzArgsCache.RemoveAuto("focus");
                    _ptzArgsDirty = true;
                }

                // Focus movement and focus speed follow the same rule as the axes: copied when
                // available and different.
                if (ptzArgs.isAvailable("focus") && ptzArgs.GetMovement("focus") != _ptzArgsCache.GetMovement("focus"))
                {
                    _ptzArgsCache.SetMovement("focus", ptzArgs.GetMovement("focus"));
                    _ptzArgsDirty = true;
                }

                if (ptzArgs.isSpeedAvailable("focus") && ptzArgs.GetSpeed("focus") != _ptzArgsCache.GetSpeed("focus"))
                {
                    _ptzArgsCache.SetSpeed("focus", ptzArgs.GetSpeed("focus"));
                    _ptzArgsDirty = true;
                }

                if (ptzArgs.isAutoDefined("focus") && ptzArgs.GetAuto("focus") != _ptzArgsCache.GetAuto("focus"))
                {
                    _ptzArgsCache.SetAuto("focus", ptzArgs.GetAuto("focus"));
                    _ptzArgsDirty = true;
                }
            }
        }

        #endregion

        #region ConfigurationInfo class
        /// <summary>
        /// Per-server state for one configuration run. The server info and the unsecure-connection
        /// manager are required and fixed at construction. The command service is attached later
        /// and may be null, and the elapsed time and success result are recorded on the same
        /// object.
        /// </summary>
        protected class ConfigurationThreadInfo
        {
            private readonly IServerInfo _serverInfo;
            private ICommandService _commandService;

            [NotNull]
            internal IServerInfo ServerInfo
            {
                get { return _serverInfo; }
            }

            /// <summary>
            /// How much time did it take to complete the configuration on this configuration thread?
            /// </summary>
            public long ElapsedTimeMs { get; set; }

            /// <summary>
            /// Was this configuration completed successfully?
            /// </summary>
            public bool Success { get; set; }
            internal IAllowUnsecureConnectionManager AllowUnsecureConnectionManager { get; }

            [CanBeNull]
            internal ICommandService CommandService
            {
                get { return _commandService; }
                set { _commandService = value; }
            }

            internal ConfigurationThreadInfo([NotNull] IServerInfo serverInfo, IAllowUnsecureConnectionManager allowUnsecureConnectionManager)
            {
                // Both arguments are checked before anything is stored.
                serverInfo.NullCheck();
                allowUnsecureConnectionManager.NullCheck();
                _serverInfo = serverInfo;
                AllowUnsecureConnectionManager = allowUnsecureConnectionManager;
            }
        }

        #endregion
        
        #region AsyncObjectState Class
        /// <summary>
        /// Carries the callback, both tags, the error context and an optional index and id through
        /// an asynchronous call. All values are read-only after construction. Values a shorter
        /// constructor does not take keep their defaults: handleCallbackException false,
        /// errorInformation null, index 0 and id Guid.Empty.
        /// </summary>
        private class AsyncObjectState
        {
            private ResultCallbackEventHandler _resultCallbackEventHandler;
            private object _serverCommandControllerTag = null;
            private object _callerTag = null;
            private bool _handleCallbackException;
            private ulong _index = 0;
            private Guid _id = Guid.Empty;
            private IErrorInformation _errorInformation;

            public AsyncObjectState(ResultCallbackEventHandler resultCallbackEventHandler, Object serverCommandControllerTag, Object callerTag)
            {
                _resultCallbackEventHandler = resultCallbackEventHandler;
                _serverCommandControllerTag = serverCommandControllerTag;
                _callerTag = callerTag;
            }

            public AsyncObjectState(ResultCallbackEventHandler resultCallbackEventHandler, Object serverCommandControllerTag, Object callerTag, bool handleCallbackException, IErrorInformation errorInformation)
            {
                _resultCallbackEventHandler = resultCallbackEventHandler;
                _serverCommandControllerTag = serverCommandControllerTag;
                _callerTag = callerTag;
                _handleCallbackException = handleCallbackException;
                _errorInformation = errorInformation;
            }

            public AsyncObjectState(ResultCallbackEventHandler resultCallbackEventHandler, Object serverCommandControllerTag, Object callerTag, bool handleCallbackException, IErrorInformation errorInformation, ulong index, Guid id)
            {
                _resultCallbackEventHandler = resultCallbackEventHandler;
                _serverCommandControllerTag = serverCommandControllerTag;
                _callerTag = callerTag;
                _handleCallbackException = handleCallbackException;
                _errorInformation = errorInformation;
                _index = index;
                _id = id;
            }

            public ResultCallbackEventHandler ResultCallbackEventHandler
            {
                get { return _resultCallbackEventHandler; }
            }

            public Object ServerCommandControllerTag
            {
                get { return _serverCommandControllerTag; }
            }

            public Object CallerTag
            {
                get { return _callerTag; }
            }

            public bool HandleCallbackException
            {
                get { return _handleCallbackException; }
            }

            public IErrorInformation ErrorInformation
            {
                get { return _errorInformation; }
            }

            public ulong Index
            {
                get { return _index; }
            }

            public Guid Id
            {
                get { return _id; }
            }
        }

        #endregion

        #region ConfigurationProgressEventArgs class
        /// <summary>
        /// Carries a single progress value that is fixed when the event is raised.
        /// </summary>
        internal class ConfigurationProgressEventArgs : EventArgs
        {
            private double _progress;

            internal double Progress
            {
                get { return _progress; }
            }

            internal ConfigurationProgressEventArgs(double progress)
            {
                _progress = progress;
            }
        }
        #endregion

        #region MulticastConfigEventArgs class
        /// <summary>
        /// Multicast stream settings for a device: address, port, SSRC and privacy mask with its
        /// version. Properties are settable and virtual, so a handler or subclass can change them
        /// after construction.
        /// </summary>
        public class MulticastConfigEventArgs : EventArgs
        {
            protected Guid _deviceId;
            protected string _ipAddress;
            protected int _port;
            protected int _ssrc;
            protected string _privacyMask;
            protected int _privacyMaskVersion;

            public MulticastConfigEventArgs(Guid deviceId, string ipAddress, int port, int ssrc, string privacyMask, int privacyMaskVersion)
            {
                _deviceId = deviceId;
                _ipAddress = ipAddress;
                _port = port;
                _ssrc = ssrc;
                _privacyMask = privacyMask;
                _privacyMaskVersion = privacyMaskVersion;
            }

            public virtual Guid DeviceId
            {
                get { return _deviceId; }
                set { _deviceId = value; }
            }

            public virtual string IPAddress
            {
                get { return _ipAddress; }
                set { _ipAddress = value; }
            }

            public virtual int Port
            {
                get { return _port; }
                set { _port = value; }
            }

            public virtual int SSRC
            {
                get { return _ssrc; }
                set { _ssrc = value; }
            }

            public virtual string PrivacyMask
            {
                get { return _privacyMask; }
                set { _privacyMask = value; }
            }

            public virtual int PrivacyMaskVersion
            {
                get { return _privacyMaskVersion; }
                set { _privacyMaskVersion = value; }
            }
        }
        #endregion

        #region DeviceSpecificErrorEventArgs class
        public class DeviceSpecificErrorEventArgs : EventArgs
        {
            /// <summary>
            /// Only the PTZ priority code is defined, so it is the only value a handler can
            /// receive.
            /// </summary>
            public enum DeviceSpecificErrorCodes
            {
                PtzToLowPriority = 0,
            }

            public Guid DeviceId { get; private set; }
            public DeviceSpecificErrorCodes ErrorCode { get; private set; }

            public DeviceSpecificErrorEventArgs(Guid deviceId, DeviceSpecificErrorCodes errorCode)
            {
                DeviceId = deviceId;
                ErrorCode = errorCode;
            }
        }
        #endregion

        #region CancelableDummyObject class

        /// <summary>
        /// A connection-info object that only carries a cancel flag.
        /// </summary>
        private class CancelableDummyObject : VideoOS.Common.IConnectionInfo
        {
            /// <summary>
            /// Volatile, so a cancel set on one thread is seen by readers on other threads without
            /// locking.
            /// </summary>
            private volatile bool _isCanceled = false;

            public bool IsCanceled
            {
                get { return _isCanceled; }
                set { _isCanceled = value; }
            }
        }

        #endregion

        #region EventErrorInformation
        /// <summary>
        /// Error context for a failed event command. FailureText uses the event type's name from
        /// the server configuration. It falls back to the GUID text when there is no configuration,
        /// the id is empty, or the event type is missing or unnamed.
        /// </summary>
        protected class EventErrorInformation : IErrorInformation
        {
            protected IServerConfiguration _serverConfiguration;
            protected Guid _eventTypeId;

            public string FailureText
            {
                get
                {
                    string eventName = _eventTypeId.ToString();

                    if (_serverConfiguration != null)
                    {
                        if (_eventTypeId != Guid.Empty)
                        {
                            var eventType = _serverConfiguration.GetEventType(_eventTypeId);
                            if (eventType != null && !string.IsNullOrEmpty(eventType.Name))
                            {
                                eventName = eventType.Name;
                            }
                        }
                    }

                    return String.Format(CultureInfo.CurrentCulture,
                        resources.Strings.ErrorInformationEvent,
                        eventName);
                }
            }

            /// <summary>
            /// Fixed identifier for this error kind; combined with the event type id to form
            /// MessageId.
            /// </summary>
            protected string _typeId = "C7AF889E-20E0-464D-9F49-0E9F3C09BB81";
            /// <summary>
            /// Type id, "+", then the event type GUID, so all errors for the same event type share
            /// one message id.
            /// </summary>
            public string MessageId
            {
                get { return _typeId + "+" + _eventTypeId.ToString(); }
            }

            public bool HasReason
            {
                get { return false; }
            }

            public EventErrorInformation(IServerConfiguration serverConfiguration, Guid eventTypeId)
            {
                _serverConfiguration = serverConfiguration;
                _eventTypeId = eventTypeId;
            }

            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }

        #endregion
        #region OuputErrorInformation

        /// <summary>
        /// Error context for a failed output command. The output's configured name is used when
        /// available, otherwise its GUID text.
        /// </summary>
        protected class OutputErrorInformation : IErrorInformation
        {
            public enum OutputErrorInformationErrorTypeEnum
            {
                ServerError,        // Server returned an error
                NotAllowed          // User does not have permission
            }

            protected IServerConfiguration _serverConfiguration;
            protected Guid _outputId;

            private OutputErrorInformationErrorTypeEnum _outputErrorInformationErrorType;

            public string FailureText
            {
                get
                {
                    string outputName = _outputId.ToString();

                    if (_serverConfiguration != null)
                    {
                        if (!_outputId.Equals(Guid.Empty))
                        {
                            Output output = _serverConfiguration.GetOutput(_outputId);
                            if (output != null && !string.IsNullOrEmpty(output.Name))
                            {
                                outputName = output.Name;
                            }
                        }
                    }

                    // NotAllowed gets the permission text; every other type, including
                    // ServerError, falls through to the server-error text.
                    switch (_outputErrorInformationErrorType)
                    {
                        case OutputErrorInformationErrorTypeEnum.NotAllowed:
                            return String.Format(CultureInfo.CurrentCulture, resources.Strings.ErrorInformationOutputNotAllowed, outputName);
                    }
                    // Last resort
                    return String.Format(CultureInfo.CurrentCulture, resources.Strings.ErrorInformationOutputServerError, outputName);
                }
            }

            protected string _typeId = "D64905A3-E463-4AA1-BC0E-1E25F963CC2A";
            /// <summary>
            /// Type id, "+", then the output GUID, so errors for the same output share one message
            /// id whichever error type they carry.
            /// </summary>
            public string MessageId
            {
                get { return _typeId + "+" + _outputId.ToString(); }
            }

            public bool HasReason
            {
                get { return false; }
            }

            public OutputErrorInformation(IServerConfiguration serverConfiguration, Guid outputId, OutputErrorInformationErrorTypeEnum outputErrorInformationErrorType)
            {
                _serverConfiguration = serverConfiguration;
                _outputId = outputId;

                _outputErrorInformationErrorType = outputErrorInformationErrorType;
            }

            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }

        #endregion
    }
}
