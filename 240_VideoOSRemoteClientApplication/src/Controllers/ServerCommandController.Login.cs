/*
 * Part of the server command controller that logs in to the master and child sites, answers
 * queries about the master and its sites, and routes the asynchronous results and events raised by
 * each command service. Most public queries call the master command service, or the one stored in
 * _commandServices for a server id, and turn any failure into a default value (0, null, false or
 * an empty string) after passing it to HandleCommandExceptionIfNessesary. Server versions are
 * cached per server id in _cachedServerVersions, and site details are looked up in
 * _serverInfosById. A command service's events reach this class only after InternalRegisterEvents
 * has wired it, and RemoveChildServer unwires and disposes it. PTZ results are matched against
 * _lastPtzMoveCommandIndex and per-device caches under joystickPtzRessourceLock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Extensions.Logging;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Components.ExtensionMethods;
using VideoOS.RemoteClient.Application.Components.Logger;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Definitions;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Common;
using VideoOS.Common.Drivers;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.EventArgs;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.CommandService;
using static VideoOS.Shared.ServerAPI.ServerInfo;
using ErrorOccuredEventArgs = VideoOS.RemoteClient.Data.EventArgs.ErrorOccuredEventArgs;
using VideoOS.Common.CommandApi;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.Universal.Utilities;
using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
using VideoOS.UI.Common.WPF.Frontpage.ServerLogin;
using CommandService = VideoOS.Shared.ServerAPI.CommandService.CommandService;

namespace VideoOS.RemoteClient.Application.Controllers
{
    public partial class ServerCommandController:IServerCommandControllerInterface, IEdgeRetrievalServerCommunication, IViewServerCommunication, ISystemDashboardCommunication, IPtzSessionInfoCommunication
    {
        #region Private members

        /// <summary>
        /// Handles every asynchronous result from a wired command service. PTZ results first decide
        /// whether to stop the device or to resend newer cached arguments. Then the caller's
        /// callback, if any, gets the result, and last an exception result may be handled.
        /// </summary>
        private void CommandService_AsyncResult(object sender, VideoOS.Common.CommandApi.AsyncResultEventArgs args)
        {
            ICommandService commandService = null;
            AsyncObjectState asyncObjectState = args.AsyncState as AsyncObjectState;
            // A result with no AsyncObjectState carries no callback or PTZ tag, so it is dropped
            // without any further handling.
            if (asyncObjectState == null)
            {
                return;
            }

            if (asyncObjectState.ServerCommandControllerTag is PtzArgsCache)
            {
                PtzArgsCache ptzCache = asyncObjectState.ServerCommandControllerTag as PtzArgsCache;
                // The index counter and the PTZ caches are read and changed together under this
                // lock, so each index taken with ++ is unique across concurrent results.
                lock (joystickPtzRessourceLock)
                {
                    // Each PTZ command sent from here takes ++_lastPtzMoveCommandIndex. A result
                    // whose index is below the current value is older than a command already sent,
                    // so its device is stopped. For example, a result with index 4 when the
                    // counter is 6 triggers a MoveStop.
                    if (asyncObjectState.Index < _lastPtzMoveCommandIndex)
                    {
                        // AsyncResult is "out of index" - Send MoveStop
                        var asyncResultDeviceId = asyncObjectState.Id;
                        Logger.LogDebug("AsyncResult out of index - Sending MoveStop, AsyncResultIndex: {AsyncResultIndex}, LastPtzMoveCommandIndex: {LastPtzMoveCommandIndex}, AsyncResultDeviceId: {AsyncResultDeviceId}, CacheDeviceId: {CacheDeviceId}", asyncObjectState.Index, _lastPtzMoveCommandIndex, asyncResultDeviceId, ptzCache.DeviceId);
                        AsyncPtzMoveStop(asyncResultDeviceId, null);
                    }
                    // Absolute moves read their latest arguments from _ptzArgsMoveAbsoluteCache by
                    // device id. The cache object that came back with the result is used only to
                    // find that entry.
                    if (ptzCache.IsAbsolute == true)
                    {
                        PtzArgsCache ptzCacheAbsolute = null;
                        if (_ptzArgsMoveAbsoluteCache.TryGetValue(ptzCache.DeviceId, out ptzCacheAbsolute) == true)
                        {
                            // A dirty entry means newer arguments were stored since the last send.
                            // They go out with a fresh index, and the flag is cleared so the same
                            // arguments are not sent twice.
                            if (ptzCacheAbsolute.PTZArgsDirty == true)
                            {
                                commandService = GetCommandServiceFromDeviceId(ptzCacheAbsolute.DeviceId);
                                if (commandService != null)
                                {
                                    commandService.AsyncPTZMoveAbsolute(ptzCacheAbsolute.DeviceId, ptzCacheAbsolute.PtzArgs, new AsyncObjectState(null, ptzCacheAbsolute, null, false, null, ++_lastPtzMoveCommandIndex, ptzCacheAbsolute.DeviceId));
                                    ptzCacheAbsolute.IsMoveInProgress = true;
                                    ptzCacheAbsolute.ClearDirtyFlag();
                                }
                            }
                            else
                            {
                                // With nothing newer stored, the cache that came back with the
                                // result is marked idle, not the entry looked up by device id.
                                ptzCache.IsMoveInProgress = false;
                            }
                        }
                    }
                    else
                    {
                        commandService = GetCommandServiceFromDeviceId(ptzCache.DeviceId);
                        // If the command service for the device cannot be found, a dirty cache
                        // stays dirty and IsMoveInProgress is left unchanged.
                        if (ptzCache.PTZArgsDirty == true)
                        {
                            if (commandService != null)
                            {
                                // Update the current move start with the last values saved in cache
                                commandService.AsyncPTZMoveStart(ptzCache.DeviceId, ptzCache.PtzArgs, new AsyncObjectState(null, ptzCache, null, false, null, ++_lastPtzMoveCommandIndex, ptzCache.DeviceId));
                                ptzCache.IsMoveInProgress = true;
                                ptzCache.ClearDirtyFlag();
                            }
                        }
                        else
                        {
                            // Done with moves
                            ptzCache.IsMoveInProgress = false;
                        }
                    }
                }
            }
            // Notify caller for the result

            if (asyncObjectState.ResultCallbackEventHandler != null)
            {
                // The result's DateTimes are turned to local time, and AsyncState is swapped for
                // the caller's own tag, so the callback sees the tag it passed in and not the
                // internal state.
                ConvertResultDateTimesToLocalTime(args.Result);
                args.AsyncState = asyncObjectState.CallerTag;
                asyncObjectState.ResultCallbackEventHandler(this, args);
            }

            // Handle exception if needed
            if (asyncObjectState.HandleCallbackException == false)
            {
                return;
            }

            if (args.Result is Exception exception)
            {
                HandleCallbackException(exception, commandService, asyncObjectState.ErrorInformation);
            }
        }

        private void CommandService_ErrorOccurred(object sender, ErrorOccuredEventArgs e)
        {
            // Server-side errors go through the common handler for their server id, and only then
            // are they raised again to this controller's listeners.
            HandleCommandExceptionIfNessesary(e.Exception, true, e.ServerId, new VmoErrorInformation());
            FireCommandError(e);
        }

        private void CommandService_RestartEvent(object sender, RestartEventArgs e)
        {
            // the time the server gives us when it asks the client to restart
            DateTime serverExpirationTime = DateTime.UtcNow.AddMilliseconds(e.MilliSecondsToRestart);

            Application.RestartManager.SetLoginExpirationTime(serverExpirationTime);
        }

        public int GetMasterServerVersion(bool handleExceptions)
        {
            // A cached version is returned without a server call. A failed query returns 0, which
            // is never cached, so the next call tries again.
            if (_cachedServerVersions.TryGetValue(MasterServerId, out int hit))
                return hit;

            try
            {
                int res = _masterCommandService.GetServerVersion();
                ConvertResultDateTimesToLocalTime(res);
                // TryAdd leaves an existing entry in place, so if a concurrent caller cached a
                // version first, that value is kept.
                _cachedServerVersions.TryAdd(MasterServerId, res);
                return res;
            }
            catch (Exception exc)
            {
                // If the handler returns instead of throwing, the method falls through to return
                // 0.
                HandleCommandExceptionIfNessesary(exc, handleExceptions, MasterServerId,
                    new ConfigurationErrorInformation());
            }

            return 0;
        }

        /// <summary>
        /// Every DateTime property of a server's answer (at any depth, and in the items of its
        /// arrays and lists) that is not local yet is set to local time. Values (an int, a struct) are left as they are.
        /// </summary>
        private static void ConvertResultDateTimesToLocalTime(object result)
        {
            ConvertDateTimesToLocalTime(result, new System.Runtime.Serialization.ObjectIDGenerator());
        }

        /// <summary>
        /// Walks the object graph from value. Strings and value types are skipped, and
        /// ObjectIDGenerator marks each reference object as seen, so cycles and shared objects are
        /// visited only once.
        /// </summary>
        private static void ConvertDateTimesToLocalTime(object value, System.Runtime.Serialization.ObjectIDGenerator visited)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return;
            visited.GetId(value, out bool firstTime);
            if (!firstTime)
                return;

            // A collection's items are walked, but the collection's own properties are not read,
            // since the method returns right after the loop.
            if (value is System.Collections.IEnumerable items)
            {
                foreach (object item in items)
                    ConvertDateTimesToLocalTime(item, visited);
                return;
            }

            foreach (var property in value.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                // Indexed properties need arguments to read, so they are skipped together with
                // write-only properties.
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                if (property.PropertyType == typeof(DateTime))
                {
                    var time = (DateTime)property.GetValue(value);
                    // Properties already of kind Local, and read-only ones, keep their value. Utc
                    // and Unspecified values are converted with ToLocalTime.
                    if (property.CanWrite && time.Kind != DateTimeKind.Local)
                        property.SetValue(value, time.ToLocalTime());
                }
                else if (!property.PropertyType.IsValueType)
                {
                    // Nullable DateTime and other struct-typed properties are value types and so
                    // are neither converted nor walked.
                    ConvertDateTimesToLocalTime(property.GetValue(value), visited);
                }
            }
        }

        /// <summary>
        /// Async form of GetMasterServerVersion. It uses the same cache and returns 0 after a
        /// handled failure.
        /// </summary>
        public async Task<int> GetMasterServerVersionAsync(CancellationToken cancellationToken, bool handleExceptions)
        {
            if (_cachedServerVersions.TryGetValue(MasterServerId, out int hit))
                return hit;

            try
            {
                int res      = await _masterCommandService.GetServerVersionAsync(cancellationToken);
                ConvertResultDateTimesToLocalTime(res);
                _cachedServerVersions.TryAdd(MasterServerId, res);
                return res;
            }
            catch (Exception exc)
            {
                HandleCommandExceptionIfNessesary(exc, handleExceptions, MasterServerId, new ConfigurationErrorInformation());
            }

            return 0;
        }

        public int GetServerVersion(bool handleExceptions, Guid serverId)
        {
            // The cache is checked before looking up the service, so a cached version is returned
            // even for a server whose command service has been removed.
            if (_cachedServerVersions.TryGetValue(serverId, out int hit))
                return hit;

            try
            {
                // An id with no command service returns 0 without calling the exception handler.
                if (_commandServices.TryGetValue(serverId, out ICommandService commandService))
                {
                    // HandleServerErrors runs for the server id before its version is requested.
                    HandleServerErrors(serverId);
                    int res = commandService.GetServerVersion();
                    ConvertResultDateTimesToLocalTime(res);
                    _cachedServerVersions.TryAdd(serverId, res);
                    return res;
                }
            }
            catch (Exception exc)
            {
                HandleCommandExceptionIfNessesary(exc, handleExceptions, serverId, new ConfigurationErrorInformation());
            }

            return 0;
        }

        public string GetServerName(Guid serverId)
        {
            // An unknown id yields an empty name, not null.
            string name = "";

            if (_serverInfosById.TryGetValue(serverId, out IServerInfo serverInfo))
            {
                name = serverInfo.Name;
            }
            return name;
        }

        public ServerInfo.ErrorTypes GetServerError(Guid serverId)
        {
            if (_serverInfosById.TryGetValue(serverId, out IServerInfo serverInfo))
            {
                return serverInfo.Error;
            }
            // An unknown id reports NoServerFoundWithCorrectId instead of throwing.
            return ServerInfo.ErrorTypes.NoServerFoundWithCorrectId;
        }

        internal async Task<ProductInfo> GetProductInfoAsync(bool handleExceptions, CancellationToken cancellationToken)
        {
            try
            {
                // ConfigureAwait(false) lets the continuation, and therefore the exception handler
                // below, run off the caller's context.
                return await _masterCommandService.GetProductInfoAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception exc)
            {
                HandleCommandExceptionIfNessesary(exc, handleExceptions, MasterServerId, new ConfigurationErrorInformation());
            }

            return null;
        }

        public async Task<SystemLicenseInfo> GetSystemLicenseInfoAsync(CancellationToken cancellationToken, bool handleExceptions = true)
        {
            SystemLicenseInfo res = null;
            try
            {
                // On failure res is still null, so null is returned after the handler.
                return res = await _masterCommandService.GetSystemLicenseInfoAsync(cancellationToken);
            }
            catch (Exception exc)
            {
                HandleCommandExceptionIfNessesary(exc, handleExceptions, MasterServerId, new ConfigurationErrorInformation());
            }

            return res;
        }

        public string GetFeatureParameterValue(string featureName, string parameterName, bool handleExceptions = true)
        {
            try
            {
                return _masterCommandService.GetFeatureParameterValue(featureName, parameterName);
            }
            catch (CommandApiUnknownFeatureParameterException)
            {
                return null;
            }
            catch (Exception exc)
            {
                HandleCommandExceptionIfNessesary(exc, handleExceptions, MasterServerId, new ConfigurationErrorInformation());
            }

            return null;
        }

        public async Task<ServerAPISmartClientVersion> CheckSmartClientVersionAsync(int major, int minor, string revision, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            try
            {
                return await _masterCommandService.CheckSmartClientVersionAsync(major, minor, revision, cancellationToken);
            }
            catch (Exception exc)
            {
                HandleCommandExceptionIfNessesary(exc, handleExceptions, MasterServerId, new ConfigurationErrorInformation());
            }

            return null;
        }

        public async Task<bool> IsOnlineAsync(bool handleExceptions, CancellationToken cancellationToken)
        {
            try
            {
                // Any failure counts as offline and returns false.
                return await _masterCommandService.IsOnlineAsync(cancellationToken);
            }
            catch (Exception exc)
            {
                HandleCommandExceptionIfNessesary(exc, handleExceptions, MasterServerId, new ConfigurationErrorInformation());
            }

            return false;
        }

        /// <summary>
        /// Only Corporate (the management server this client logs in to; another version named it Axis) and
        /// Calbevia are passed through. Any other value, or no master service yet, yields Unknown.
        /// </summary>
        public ServerTypes GetMasterServerType()
        {
            // Before a master command service exists, the type is Unknown.
            if (_masterCommandService == null)
                return ServerTypes.Unknown;

            switch (_masterCommandService.ServerType)
            {
                case ServerTypes.Corporate:
                    {
                        return ServerTypes.Corporate;
                    }
                case ServerTypes.Calbevia:
                    {
                        return ServerTypes.Calbevia;
                    }
            }

            return ServerTypes.Unknown;
        }

        /// <summary>
        /// The master server's protocol version, as read when its configuration was loaded; 0 before that.
        /// </summary>
        public int GetMasterServerProtocolVersion()
        {
            IServerInfo masterServerInfo = GetServerInfo(MasterServerId);
            return masterServerInfo != null ? masterServerInfo.ProtocolVersion : 0;
        }

        internal async Task<ServerSmartClientVersionInfo> GetMasterSmartClientVersionInfoAsync(CancellationToken cancellationToken)
        {
            ServerSmartClientVersionInfo serverSmartClientVersionInfo = null;

            // Only Corporate masters support this check. Every other type, including None, throws
            // rather than returning null.
            switch (GetMasterServerType())
            {
                case ServerTypes.Corporate:
                    {
                        // The check goes through the controller manager's ServerCommandController
                        // with handleExceptions set to false. A null answer leaves the result null
                        // rather than throwing.
                        ServerAPISmartClientVersion smartClientVersion = await _controllerManager.ServerCommandController.CheckSmartClientVersionAsync(Application.Version.Major, Application.Version.Minor, Application.Version.RevisionLetter, cancellationToken, false);
                        if (smartClientVersion != null)
                        {
                            serverSmartClientVersionInfo = new ServerSmartClientVersionInfo(smartClientVersion);
                        }

                        break;
                    }
                default:
                    throw new CommandAPIInternalException("Unknown server type.");
            }

            return serverSmartClientVersionInfo;
        }

        internal void SetMasterDualAuthorizationId(string authorizationId)
        {
            // Does nothing while there is no master command service.
            _masterCommandService?.SetDualAuthorizationId(authorizationId);
        }

        public async Task<LoginResult> LoginAsync(bool allowUnsecureConnection, CancellationToken cancellationToken)
        {
            try
            {
                // Every failure of the login is turned into a LoginResult here, so callers get a
                // value and never an exception.
                await InternalLoginAsync(_masterCommandService, null, allowUnsecureConnection, cancellationToken);
            }
            catch (Exception exception)
            {
                // A dual-authorization request is an expected step in login, so it is not logged
                // as an error.
                if (!(exception is CommandApiDualAuthorizationRequiredException))
                {
                    Logger.LogError("ServerCommandController.Login failed, type={Type} message={Message}", exception.GetType(), exception.Message);
                }

                if (exception is CommandAPIMaximumClientsReachedException)
                {
                    return LoginResult.MaximumClientsReached;
                }

                if (exception is CommandAPITimeProfileException)
                {
                    return LoginResult.TimeProfileError;
                }

                // Besides the unauthorized type, any exception whose message starts with this code
                // also maps to a user or password error. The unauthorized exception thrown by
                // InternalLoginAsync, when the client may not log in yet, ends up here too.
                if (exception is CommandAPIUnauthorizedException ||
                    exception.Message.StartsWith("VMO61008", StringComparison.Ordinal))
                {
                    return LoginResult.UserPasswordError;
                }

                if (exception is CommandAPIInternalUnreachableServerException)
                {
                    return LoginResult.ServerNotFoundError;
                }

                if (exception is CommandAPIVMOConnectException)
                {
                    return LoginResult.VMOConnectError;
                }

                if (exception is CommandApiServiceNotStartedException)
                {
                    return LoginResult.ServiceNotStarted;
                }

                if (exception is CommandApiDualAuthorizationRequiredException)
                {
                    return LoginResult.DualAuthorizationRequired;
                }

                // Exception types not matched above all end up as UnknownLoginError.
                return LoginResult.UnknownLoginError;
            }

            return LoginResult.Success;
        }

        /// <summary>
        /// Logs in one command service. A slave service connects to the child site given in site,
        /// and a master service connects to the main site. One new instance id is used for every
        /// LoginAsync call made during this attempt.
        /// </summary>
        private async Task InternalLoginAsync(ICommandService commandService, IServerInfo site, bool allowUnsecureConnection, CancellationToken cancellationToken)
        {
            Guid instanceId = Guid.NewGuid();

            // siteName is used only in log messages.
            string siteName = "main site";
            if (commandService.IsSlaveServer)
            {
                siteName = site != null ? site.Name : "unknown site";
            }

            if (allowUnsecureConnection)
                Logger.LogDebug("Login called allowing unsecure connection to: {SiteName}", siteName);
            else
                Logger.LogDebug("Login called requiring secure connection to: {SiteName}", siteName);

            bool connected = false;
            if (commandService.IsSlaveServer)
            {
                (connected, Uri connectedServerAddress) = await commandService.ConnectChildSiteAsync(site, allowUnsecureConnection, cancellationToken);
                if (connected)
                {
                    // An identity token is requested only when the service has none yet, so a
                    // service that already holds one keeps it.
                    if (commandService.IdentityTokenCache is null)
                    {
                        (ITokenCache tokenCache, bool serverSideUser, IdpInfo idpInfo) = await AttemptLoginToIdentityServerAsync(commandService.Credentials, connectedServerAddress, allowUnsecureConnection, string.Empty, cancellationToken: cancellationToken);
                        await commandService.SetIdentityTokenCacheAsync(tokenCache, idpInfo, serverSideUser, cancellationToken);
                    }

                    await DetermineChildSiteEndpointsAsync(commandService, connectedServerAddress, cancellationToken);

                    // site must not be null on this path. Its Uri is updated to the address chosen
                    // by endpoint discovery before the login call.
                    site.Uri = commandService.ServerAddress;
                    await commandService.LoginAsync(instanceId, cancellationToken);
                }
                else
                {
                    throw new CommandAPIVMOConnectException();
                }
            }
            else // Master Login
            {
                connected = await commandService.ConnectMasterSiteAsync(cancellationToken);

                // if our MAKE call fails, we need to do a Login, otherwise the DRARIVEL plugins won't have
                // a chance to handle the authorization, since that's currently done in the
                // LoginCompletedEvent.
                // However, we don't want to make a Login here if the CanClientLogin is false, because that indicates
                // that we are doing an Impersonation, and the RunAs is not successful yet. It will be attempted again later.
                bool? canClientLogin = null;
                // Any exception from reading CanClientLogin, apart from out of memory, leaves the
                // value null, and then the normal login path below is taken.
                try
                {
                    canClientLogin = commandService.CanClientLogin;
                }
                catch (OutOfMemoryException outOfMemoryException)
                {
                    throw;
                }
                catch
                {
                }

                // Only an explicit false takes this path. The login is still attempted so that it
                // can be retried later, but the attempt always ends with an unauthorized
                // exception.
                if (canClientLogin != null && canClientLogin == false)
                {
                    try
                    {
                        await commandService.LoginAsync(instanceId, cancellationToken);
                    }
                    catch (OutOfMemoryException outOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception)
                    {
                        // ignore - this was started so there would be a retry chance later
                    }
                    // Need to explain to the caller that we didn't succeed, so they'll implement an impersonation call instead
                    throw new CommandAPIUnauthorizedException();
                }

                // Do the login
                await commandService.LoginAsync(instanceId, cancellationToken);
                // The login call is made before this check on purpose, so the exception is thrown
                // only after the login has been attempted.
                if (!connected) // The Login failed already
                {
                    throw new CommandAPIVMOConnectException();
                }
            }

            if (!connected)
            {
                Logger.LogError("ServerCommandController.LoginToVMO: Could not login to VMO.");
                throw new CommandAPIVMOConnectException();
            }

            // ServerAddress may be null, in which case the completion message is not logged.
            if (commandService.ServerAddress != null)
            {
                Logger.LogDebug("Login complete to: {SiteName} using address: {Host}", siteName, commandService.ServerAddress.Host);
            }
        }

        /// <summary>
        /// Virtual, so a derived class can supply a different command service for a child site.
        /// </summary>
        internal virtual ICommandService CreateChildSiteCommandService([NotNull] IServerInfo serverInfo, [NotNull] IClientCredentials clientCredentials)
            => new CommandService(serverInfo, clientCredentials, Logger);


        /// <summary>
        /// Virtual, so a derived class can replace endpoint discovery. By default it calls the
        /// shared DetermineServerEndpointsAsync.
        /// </summary>
        internal virtual Task DetermineChildSiteEndpointsAsync([NotNull] ICommandService commandService, [NotNull] Uri connectedServerAddress, CancellationToken cancellationToken)
            => DetermineServerEndpointsAsync(commandService, connectedServerAddress, cancellationToken);

        /// <summary>
        /// Virtual, so a derived class can replace child-site user authorization. By default it
        /// calls AuthorizeUserAsync with the same arguments.
        /// </summary>
        internal virtual Task<string> AuthorizeChildSiteUserAsync(
            string requestingUser, Uri serverUri, NetworkCredential authorizerCredentials,
            bool allowUnsecureConnection, CancellationToken cancellationToken)
        {
            return AuthorizeUserAsync(requestingUser, serverUri, authorizerCredentials, allowUnsecureConnection, cancellationToken);
        }

        #endregion

        #region Events

        /// <summary>
        /// Wires the four events this controller handles. Each call must be matched by one call to
        /// InternalUnregisterEvents with the same service, or the handlers run twice or stay
        /// attached.
        /// </summary>
        private void InternalRegisterEvents([NotNull] ICommandService commandService)
        {
            commandService.AsyncResult += CommandService_AsyncResult;
            commandService.LoginTokenChangedEvent += CommandService_LoginTokenChangedEvent;
            commandService.RestartEvent += CommandService_RestartEvent;
            commandService.ErrorOccurred += CommandService_ErrorOccurred;
        }

        /// <summary>
        /// Removes the same four handlers added by InternalRegisterEvents. It must run before the
        /// service is disposed.
        /// </summary>
        private void InternalUnregisterEvents([NotNull] ICommandService commandService)
        {
            commandService.AsyncResult -= CommandService_AsyncResult;
            commandService.LoginTokenChangedEvent -= CommandService_LoginTokenChangedEvent;
            commandService.RestartEvent -= CommandService_RestartEvent;
            commandService.ErrorOccurred -= CommandService_ErrorOccurred;
        }

        private void FireConfigurationProgressEvent(double progress)
        {
            ConfigurationProgress?.Invoke(this, new ConfigurationProgressEventArgs(progress));
        }
        /// <summary>
        /// Increments the shared counter under progressLock and fires the event outside the lock.
        /// The casts avoid integer division. For example, with maxProgress 8 the third step reports
        /// 3/8 = 0.375, where integer division would report 0.
        /// </summary>
        private void IncreaseProgress()
        {
            double progress;
            lock (progressLock)
            {
                currentProgress++;
                progress = (double)currentProgress / (double)maxProgress;
            }
            FireConfigurationProgressEvent(progress);
        }

        #endregion

        #region Public API
        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        internal IServerInfo GetServerInfo(Guid id)
        {
            if (_serverInfosById.TryGetValue(id, out IServerInfo serverInfo))
            {
                return serverInfo;
            }
            return null;
        }

        /// <summary>
        /// Loads the site configurations with a new unsecure-connection manager and the current
        /// theme. The user's choice is saved only when they allowed the unsecure connection and
        /// asked for it to be remembered.
        /// </summary>
        internal async Task<IServerInfo> GetConfigurationsAsync(ILoginSettings settings, ApplicationController.FetchType fetchType, CancellationToken cancellationToken)
        {
            var allowUnsecureConnectionManager = new AllowUnsecureConnectionManager(LoginUserActionRequiredDialogType.AllowUnsecureConnection);

            var masterServerInfo =
                await GetConfigurationsAsync(settings, fetchType, allowUnsecureConnectionManager, _controllerManager.ThemeController.Theme, cancellationToken);

            // Because of &&, RememberUserChoice is not read when the user did not allow the
            // unsecure connection.
            if (allowUnsecureConnectionManager.DetermineUserAllowsUnsecureConnection() &&
                allowUnsecureConnectionManager.RememberUserChoice)
            {
                LoginManager.SetUnsecureConnectionAllowed(true);
            }

            return masterServerInfo;
        }
        #endregion


        /// <summary>
        /// Remove the ICommandService used to retrieve configuration information from (remote) child server
        /// </summary>
        /// <param name="serverInfo">The configuration from which to remove the ICommandService</param>
        private void RemoveChildServer(IServerInfo serverInfo)
        {
            // The master is never removed this way. Passing it throws, and an id with no command
            // service is ignored.
            if (serverInfo.Id == MasterServerId)
            {
                throw new ArgumentException("serverInfo is the master server", nameof(serverInfo));
            }
            if (_commandServices.TryGetValue(serverInfo.Id, out ICommandService commandService))
            {
                // The service is taken out of the map and listeners are told before it is torn
                // down, so lookups by this id already fail when the removal event is raised.
                _commandServices.Remove(serverInfo.Id);
                FireChildServerRemoved(serverInfo.Id);
                // The token cache is read before the service is disposed and is disposed after it,
                // and its change event is raised only when a cache existed.
                var tokenCache = commandService.IdentityTokenCache;
                InternalUnregisterEvents(commandService);
                commandService.Dispose();
                if (tokenCache is not null)
                {
                    FireIdentityTokenCacheChangedEvent(serverInfo.Id);
                    tokenCache.Dispose();
                }
            }
        }
    }
}
