/*
 * Presents one command-service object to callers while holding two inner implementations, a VMO
 * service and an API gateway service, and choosing between them call by call. Each operation asks
 * a selector for its target, keyed on the current ServerVersion and the calling member's name. The
 * call is then either forwarded directly or run through wrappers that let some exceptions pass and
 * hand the rest to the selected service's converter. Connection settings, lookup configuration,
 * authorization id and identity tokens are written into both inner services, so whichever one is
 * chosen later sees the same state. Construction fixes ServerVersion first, InitializeAsync
 * prepares both services before use, and Dispose releases both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.Common.CommandApi;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.AuditLog;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.CommandService.ApiGateway;
using VideoOS.Shared.ServerAPI.CommandService.Legacy;
using VideoOS.Shared.ServerAPI.CommandService.Selector;
using VideoOS.Shared.ServerAPI.CommandService.VMO;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.Utilities.Validation;

using EventArgs = VideoOS.RemoteClient.Data.EventArgs.ErrorOccuredEventArgs;
using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;

namespace VideoOS.Shared.ServerAPI.CommandService
{
    using IPatrollingProfile = VideoOS.RemoteClient.Data.PTZ.IPatrollingProfile;
    using IPTZArgs = VideoOS.RemoteClient.Common.Drivers.IPTZArgs;
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    using VMOCommandService = VideoOS.Shared.ServerAPI.CommandService.VMO.VMOCommandService;
    /// <summary>
    /// Implements ICommandService by composition. Every interface member is answered either from
    /// state kept here or by the inner service the selector picks. Adding an interface member
    /// therefore means adding a forwarder here and deciding whether it goes through one of the
    /// exception-handling wrappers or calls the selected service directly.
    /// </summary>
    public class CommandService : ICommandService
    {
        /// <summary>
        /// Set only inside Dispose(true), so a second Dispose call does not dispose the inner
        /// services again.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Inner service for the VMO path. It is assigned once in the private constructor after a
        /// null check and never replaced. Setting mirrors and Dispose address it directly, while
        /// ordinary operations reach it only when the selector returns it.
        /// </summary>
        [NotNull]
        private ICommandService VMOCommandService { get; }
        /// <summary>
        /// Second inner service. The private constructor builds it from the credentials, IdP info,
        /// token cache and logger given to this class, plus the VMO service instance itself. Like
        /// the VMO service, it receives every mirrored setting and is disposed together with it.
        /// </summary>
        [NotNull]
        private ICommandService APIGatewayCommandService { get; }
        /// <summary>
        /// Picks, per operation, which of the two inner services handles a call. It is given both
        /// instances once and is consulted by GetCommandService with ServerVersion and the member
        /// name. It is created last in the constructor, so no forwarding member can run before it
        /// exists.
        /// </summary>
        private readonly CommandServiceSelector _serviceSelector;
        /// <summary>
        /// Optional and may be null. It is handed to both inner services when they are created.
        /// </summary>
        [CanBeNull]
        private ILogger Logger { get; }

        /// <summary>
        /// Backing fields for the settings mirrored into both inner services. Getters return these
        /// local copies, not values read back from an inner service, so a value changed directly on
        /// an inner service is not seen here.
        /// </summary>
        private System.Version _serverVersion;
        private System.Uri _serverAddress;
        private System.Guid _serverId;
        private System.Uri _serverCommandServiceUrl;
        private System.Uri _serviceRegistrationServiceUrl;
        /// <summary>
        /// Starts as Unknown. AdaptAsync treats Unknown as "no value" and never copies it from
        /// another service.
        /// </summary>
        private ServerTypes _serverType = ServerTypes.Unknown;
        private System.Uri _apiGatewayServiceBaseUrl;

        /// <summary>
        /// Shared constructor behind every public one. It null-checks the VMO service and the
        /// credentials, stores the identity inputs, builds the API gateway service, sets
        /// ServerVersion, and only then builds the selector. Token cache, IdP info and logger may
        /// be null.
        /// </summary>
        private CommandService(
            [NotNull] ICommandService vmoCommandService,
            [NotNull] IClientCredentials credentials,
            [CanBeNull] ITokenCache identityTokenCache,
            [CanBeNull] IdpInfo idpInfo,
            [CanBeNull] ILogger logger)
        {
            // Fails fast on a null VMO service or null credentials before any state is stored. The
            // remaining parameters are allowed to be null and are not checked.
            vmoCommandService.NullCheck(nameof(vmoCommandService));
            credentials.NullCheck(nameof(credentials));

            VMOCommandService = vmoCommandService;
            Credentials = credentials;
            IdentityTokenCache = identityTokenCache;
            IdpInfo = idpInfo;
            Logger = logger;
            Version vmoOnlyServerVersion = idpInfo != null && Version.TryParse(idpInfo.IdpConfiguration.ServerVersion, out Version idpInfoServerVersion)
                ? idpInfoServerVersion
                : CommandServiceSelector.VmoOnlyServerVersion;

            // Created before ServerVersion is assigned because the ServerVersion setter writes
            // into both inner services. Assigning the version first would dereference a still-null
            // APIGatewayCommandService.
            APIGatewayCommandService = new APIGatewayCommandService(credentials, idpInfo, IdentityTokenCache, logger, vmoCommandService);
            ServerVersion = new Version(vmoOnlyServerVersion.Major, vmoOnlyServerVersion.Minor);
            // Built after both inner services and the version exist. It holds references to the
            // same two instances this class mirrors settings into.
            _serviceSelector = new CommandServiceSelector(VMOCommandService, APIGatewayCommandService);
        }

        /// <summary>
        /// Creates a non-slave VMO service from the same credentials, token cache, IdP info and
        /// logger, then delegates to the private constructor for the shared setup.
        /// </summary>
        public CommandService(
            [NotNull] IClientCredentials credentials,
            [CanBeNull] ITokenCache identityTokenCache,
            [CanBeNull] IdpInfo idpInfo,
            [CanBeNull] ILogger logger)
            : this(new VMOCommandService(isSlaveServer: false, credentials, identityTokenCache, idpInfo, logger), credentials, identityTokenCache, idpInfo, logger)
        {
            // Runs the same parse on the same IdP string as the private constructor. When it
            // succeeds, the result equals the Major.Minor version already set there; when it
            // fails, the VMO-only default set there stays in place.
            if (idpInfo != null && Version.TryParse(idpInfo.IdpConfiguration.ServerVersion, out Version idpInfoServerVersion))
            {
                ServerVersion = new Version(idpInfoServerVersion.Major, idpInfoServerVersion.Minor);
            }
        }


        /// <summary>
        /// Builds a slave-mode VMO service with no token cache or IdP info. IdentityTokenCache and
        /// IdpInfo therefore start null, and SetIdentityTokenCacheAsync can still be called once
        /// later.
        /// </summary>
        public CommandService(
            [NotNull] IServerInfo slaveInfo,
            [NotNull] IClientCredentials credentials,
            [CanBeNull] ILogger logger)
            : this(new VMOCommandService(isSlaveServer: true, credentials, logger), credentials, null, null, logger)
        {
            // Replaces the default version chosen in the private constructor with the slave's own
            // major and minor, so 22.1.0 gives 22.1. slaveInfo and its ServerVersion must be
            // non-null because both are dereferenced here.
            ServerVersion = new Version(slaveInfo.ServerVersion.Major, slaveInfo.ServerVersion.Minor);
        }

        /// <summary>
        /// Wraps an existing command service in a new VMO service and reuses its credentials, token
        /// cache and IdP info, so the new instance starts with the same identity state. This
        /// class's own mirrored fields, such as ServerAddress, start empty; AdaptAsync can copy
        /// them from another service. existingCommandService must not be null.
        /// </summary>
        public CommandService(
            [NotNull] ICommandService existingCommandService,
            [CanBeNull] ILogger logger)
            : this(new VMOCommandService(existingCommandService, logger), existingCommandService.Credentials, existingCommandService.IdentityTokenCache, existingCommandService.IdpInfo, logger)
        {
        }

        /// <summary>
        /// Resolves the inner service for one operation. CallerMemberName fills serviceName with
        /// the calling member's name, such as "BookmarkGet" or, from a property getter,
        /// "DualAuthorizationId". The selector then decides by that name and the current
        /// ServerVersion. DebuggerStepThrough keeps the debugger from stepping into this plumbing.
        /// </summary>
        [DebuggerStepThrough]
        private ICommandService GetCommandService([CallerMemberName] string serviceName = null)
        {
            return _serviceSelector.GetCommandService(ServerVersion, serviceName);
        }

        /// <summary>
        /// Runs one synchronous operation on the selected service and shapes its errors. The
        /// service is resolved before the try block, so a selector failure propagates untouched.
        /// serviceName is passed on explicitly; left to its default inside here, it would be this
        /// wrapper's own name and the selector would route by the wrong key.
        /// </summary>
        [DebuggerStepThrough]
        private void CallCommandServiceWithExceptionHandling([NotNull] Action<ICommandService> action, [CallerMemberName] string serviceName = null)
        {
            var commandService = GetCommandService(serviceName);
            try
            {
                action(commandService);
            }
            catch (CommandAPIException)
            {
                // CommandAPIException is already in the form callers expect, so it is rethrown
                // unchanged with its original stack trace.
                throw;
            }
            catch (NotImplementedException)
            {
                // NotImplementedException also passes through untouched, so callers can still tell
                // an operation the selected service lacks from a call that failed.
                throw;
            }
            catch (Exception e)
                when (commandService is ICommandAPIExceptionConverter converter)
            {
                // Reached only when the filter finds that the selected service implements
                // ICommandAPIExceptionConverter; the exception it returns replaces the original.
                // If the service has no converter, the filter is false and the original exception
                // propagates unchanged.
                throw converter.HandleException(e);
            }
        }

        /// <summary>
        /// Value-returning form of the synchronous wrapper with the same routing and error rules.
        /// It is used by synchronous members that produce a result.
        /// </summary>
        [DebuggerStepThrough]
        private T CallCommandServiceWithExceptionHandling<T>([NotNull] Func<ICommandService, T> action, [CallerMemberName] string serviceName = null)
        {
            var commandService = GetCommandService(serviceName);
            try
            {
                // The lambda captures the public member's arguments, so this wrapper only supplies
                // the chosen service and returns what the operation returns.
                return action(commandService);
            }
            catch (CommandAPIException)
            {
                throw;
            }
            catch (NotImplementedException)
            {
                throw;
            }
            catch (Exception e)
                when (commandService is ICommandAPIExceptionConverter converter)
            {
                throw converter.HandleException(e);
            }
        }

        /// <summary>
        /// Async counterpart for operations returning Task. Because the operation is awaited inside
        /// this async method, exceptions thrown synchronously by the lambda and faults of the
        /// returned task are both caught here and surface on this method's task. A selector
        /// exception raised before the try also ends up on that task, unconverted.
        /// </summary>
        [DebuggerStepThrough]
        private async Task CallCommandServiceWithExceptionHandlingAsync([NotNull] Func<ICommandService, Task> action, CancellationToken cancellationToken, [CallerMemberName] string serviceName = null)
        {
            var commandService = GetCommandService(serviceName);
            try
            {
                // ConfigureAwait(false) lets the continuation run on any thread, because nothing
                // after the await depends on the caller's synchronization context.
                await action(commandService).ConfigureAwait(false);
            }
            catch (CommandAPIException)
            {
                throw;
            }
            catch (NotImplementedException)
            {
                throw;
            }
            catch (OperationCanceledException e)
                when (commandService is ICommandAPIExceptionConverter converter)
            {
                // Separates a cancellation the caller asked for from one raised for another
                // reason. If the caller's token is cancelled, the OperationCanceledException is
                // rethrown unchanged; otherwise, for example when a token inside the service
                // fired, it is converted like any other failure. This clause must stay before the
                // general Exception clause, because C# uses the first catch whose type and filter
                // match.
                if (cancellationToken.IsCancellationRequested)
                {
                    throw;
                }

                // Conversion happens only when the caller did not cancel. For a service without a
                // converter, this clause's filter is false, the general clause's filter is false
                // as well, and the exception propagates as is.
                throw converter.HandleException(e);
            }
            catch (Exception e)
                when (commandService is ICommandAPIExceptionConverter converter)
            {
                throw converter.HandleException(e);
            }
        }

        /// <summary>
        /// Value-returning async wrapper with the same pass-through, cancellation and conversion
        /// rules as the Task version. The awaited result is returned unchanged.
        /// </summary>
        [DebuggerStepThrough]
        private async Task<T> CallCommandServiceWithExceptionHandlingAsync<T>([NotNull] Func<ICommandService, Task<T>> action, CancellationToken cancellationToken, [CallerMemberName] string serviceName = null)
        {
            var commandService = GetCommandService(serviceName);
            try
            {
                // Awaiting here, rather than returning the inner task directly, is what places a
                // fault inside this try block so it can be converted.
                return await action(commandService).ConfigureAwait(false);
            }
            catch (CommandAPIException)
            {
                throw;
            }
            catch (NotImplementedException)
            {
                throw;
            }
            catch (OperationCanceledException e)
                when (commandService is ICommandAPIExceptionConverter converter)
            {
                // Same check as in the non-generic version: only a cancellation requested through
                // the caller's own token escapes unconverted.
                if (cancellationToken.IsCancellationRequested)
                {
                    throw;
                }

                throw converter.HandleException(e);
            }
            catch (Exception e)
                when (commandService is ICommandAPIExceptionConverter converter)
            {
                throw converter.HandleException(e);
            }
        }

        /// <inheritdoc />
        public Uri ApiGatewayServiceBaseUrl
        {
            get => _apiGatewayServiceBaseUrl;

            // Stores the URL locally and pushes it to both inner services, so either can use it
            // whichever one the selector later returns. Null is accepted and forwarded as is.
            set
            {
                _apiGatewayServiceBaseUrl = value;
                VMOCommandService.ApiGatewayServiceBaseUrl = value;
                APIGatewayCommandService.ApiGatewayServiceBaseUrl = value;
            }
        }

        /// <inheritdoc />
        public Task<VerifyApiGatewayUrlResult> VerifyApiGatewayUrlAsync(CancellationToken cancellationToken)
        {
            // Routed by the name VerifyApiGatewayUrlAsync. The same token goes to the service and
            // to the wrapper, which uses it to decide whether a cancellation is rethrown or
            // converted.
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.VerifyApiGatewayUrlAsync(cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Version ServerVersion
        {
            get => _serverVersion;

            // GetCommandService reads this property on every call, so changing it can change which
            // inner service later operations reach. Both inner services also get the new value.
            // For example, SetIdentityTokenCacheAsync with an IdP version string of 23.2.1 sets
            // 23.2 here.
            set
            {
                _serverVersion = value;
                VMOCommandService.ServerVersion = value;
                APIGatewayCommandService.ServerVersion = value;
            }
        }

        /// <inheritdoc />
        [CanBeNull]
        public IServerConfiguration Configuration { get; private set; }

        /// <inheritdoc />
        public IClientCredentials Credentials { get; }

        /// <inheritdoc />
        public ITokenCache IdentityTokenCache { get; private set; }

        /// <inheritdoc />
        public IdpInfo IdpInfo { get; private set; }

        /// <inheritdoc />
        public string DualAuthorizationId => GetCommandService().DualAuthorizationId;

        /// <inheritdoc />
        public string DomainAndUserName => GetCommandService().DomainAndUserName;

        /// <inheritdoc />
        public string VMODomainAndUserName => GetCommandService().VMODomainAndUserName;

        /// <inheritdoc />
        public bool IsSlaveServer => GetCommandService().IsSlaveServer;

        /// <inheritdoc />
        public string LoginToken => GetCommandService().LoginToken;

        /// <inheritdoc />
        public event AsyncResultEventHandler AsyncResult
        {
            // Each accessor resolves the service again, keyed by the event name AsyncResult, so
            // the handler is attached only to the service chosen at that moment and is not
            // mirrored to the other one. Removal goes to whichever service is chosen when it runs,
            // so it matches the earlier add only while that selection is unchanged.
            add => GetCommandService().AsyncResult += value;
            remove => GetCommandService().AsyncResult -= value;
        }

        /// <inheritdoc />
        public event EventHandler<ServerIdEventArgs> LoginTokenChangedEvent
        {
            // As with AsyncResult, the subscription lives on one inner service only. Token-change
            // notifications raised by the other inner service are not relayed through this class.
            add => GetCommandService().LoginTokenChangedEvent += value;
            remove => GetCommandService().LoginTokenChangedEvent -= value;
        }

        /// <inheritdoc />
        public event EventHandler<RestartEventArgs> RestartEvent
        {
            // Routed by the event name RestartEvent; add and remove each resolve their target
            // independently.
            add => GetCommandService().RestartEvent += value;
            remove => GetCommandService().RestartEvent -= value;
        }
        /// <inheritdoc />
        public event EventHandler<EventArgs> ErrorOccurred
        {
            // Handlers receive the ErrorOccuredEventArgs type aliased as EventArgs at the top of
            // the file, not System.EventArgs.
            add => GetCommandService().ErrorOccurred += value;
            remove => GetCommandService().ErrorOccurred -= value;
        }
        /// <inheritdoc />
        public System.Uri ServerAddress
        {
            get => _serverAddress;
            set
            {
                // Mirrored like the other connection settings. Assign this before InitializeAsync
                // so both inner services start with the address; AdaptAsync follows that order.
                _serverAddress = value;
                VMOCommandService.ServerAddress = value;
                APIGatewayCommandService.ServerAddress = value;
            }
        }

        /// <inheritdoc />
        public Guid ServerId
        {
            get => _serverId;
            set
            {
                // Mirrored into both services. AdaptAsync does not copy it, so an adapted instance
                // keeps its own id.
                _serverId = value;
                VMOCommandService.ServerId = value;
                APIGatewayCommandService.ServerId = value;
            }
        }

        /// <inheritdoc />
        public bool ServerSupportsCache => GetCommandService().ServerSupportsCache;

        /// <inheritdoc />
        public ServerTypes ServerType
        {
            get => _serverType;
            set
            {
                // Unknown is the starting value and a legal assignment; AdaptAsync only skips
                // copying it from another service.
                _serverType = value;
                VMOCommandService.ServerType = value;
                APIGatewayCommandService.ServerType = value;
            }
        }

        /// <inheritdoc />
        public Uri ServerCommandServiceUrl
        {
            get => _serverCommandServiceUrl;
            set
            {
                // Stored locally and pushed to both inner services; null is forwarded unchanged.
                _serverCommandServiceUrl = value;
                VMOCommandService.ServerCommandServiceUrl = value;
                APIGatewayCommandService.ServerCommandServiceUrl = value;
            }
        }

        /// <inheritdoc />
        public Uri ServiceRegistrationServiceUrl
        {
            get => _serviceRegistrationServiceUrl;
            set
            {
                // Same mirroring as the other URL settings; AdaptAsync copies it only when the
                // source value is non-null.
                _serviceRegistrationServiceUrl = value;
                VMOCommandService.ServiceRegistrationServiceUrl = value;
                APIGatewayCommandService.ServiceRegistrationServiceUrl = value;
            }
        }

        /// <inheritdoc />
        public string ServerTimeZoneId => GetCommandService().ServerTimeZoneId;

        /// <inheritdoc />
        public bool CanClientLogin => GetCommandService().CanClientLogin;

        /// <inheritdoc />
        public async Task InitializeAsync(CancellationToken cancellationToken)
        {
            // Initialises the VMO service first and waits for it before the gateway service, so a
            // VMO failure stops the gateway from being initialised. These calls bypass the
            // exception-handling wrappers, so any failure surfaces unconverted.
            await VMOCommandService.InitializeAsync(cancellationToken).ConfigureAwait(false);
            // When the configuration flag disables gateway communication, the gateway service is
            // not initialised by this method, even though it still receives every mirrored
            // setting.
            if (!ClientApplicationConfiguration.DisableAPIGatewayCommunication)
            {
                await APIGatewayCommandService.InitializeAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        /// <inheritdoc />
        public Task ActivatePresetAsync(Guid videoWallId, Guid presetId, CancellationToken cancellationToken)
        {
            // Forwards without the async wrapper, so its exceptions are not converted, and a
            // synchronous throw from the selected service happens at this call rather than on a
            // returned task.
            return GetCommandService().ActivatePresetAsync(videoWallId, presetId, cancellationToken);
        }

        /// <inheritdoc />
        public Task AdaptAsync([NotNull] ICommandService commandService, CancellationToken cancellationToken)
        {
            // commandService must be non-null. Only values that are set in the other service are
            // copied, so unset values never overwrite this instance's own: an empty or whitespace
            // authorization id, null URLs and an Unknown server type are all skipped.
            // ServerVersion, ServerId, tokens and lookup configuration are not copied.
            commandService.NullCheck(nameof(commandService));
            if (!string.IsNullOrWhiteSpace(commandService.DualAuthorizationId))
            {
                // Goes through SetDualAuthorizationId so that both inner services receive the id,
                // not just one.
                SetDualAuthorizationId(commandService.DualAuthorizationId);
            }
            if (commandService.ServerAddress != null)
            {
                // Each assignment here uses a mirroring setter, so the copied value reaches both
                // inner services as well as this instance's field.
                ServerAddress = commandService.ServerAddress;
            }
            if (commandService.ServerType != ServerTypes.Unknown)
            {
                ServerType = commandService.ServerType;
            }
            if (commandService.ServerCommandServiceUrl != null)
            {
                ServerCommandServiceUrl = commandService.ServerCommandServiceUrl;
            }
            if (commandService.ServiceRegistrationServiceUrl != null)
            {
                ServiceRegistrationServiceUrl = commandService.ServiceRegistrationServiceUrl;
            }
            if (commandService.ApiGatewayServiceBaseUrl != null)
            {
                ApiGatewayServiceBaseUrl = commandService.ApiGatewayServiceBaseUrl;
            }
            // Initialisation runs only after every value is copied, so both inner services start
            // from the adopted settings. The returned task is InitializeAsync's own.
            return InitializeAsync(cancellationToken);
        }


        /// <inheritdoc />
        public void AsyncBookmarkCreate(System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, object asyncState)
        {
            // The Async* members return void and hand asyncState to the selected service
            // unchanged. Each call is routed by its own member name and is not wrapped, so an
            // exception thrown while starting the request reaches the caller unconverted.
            GetCommandService().AsyncBookmarkCreate(deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, asyncState);
        }

        /// <inheritdoc />
        public void AsyncBookmarkDelete(System.Guid bookmarkId, object asyncState)
        {
            GetCommandService().AsyncBookmarkDelete(bookmarkId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncBookmarkGet(System.Guid bookmarkId, object asyncState)
        {
            GetCommandService().AsyncBookmarkGet(bookmarkId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncBookmarkGetNewReference(System.Guid deviceId, bool live, object asyncState)
        {
            GetCommandService().AsyncBookmarkGetNewReference(deviceId, live, asyncState);
        }

        /// <inheritdoc />
        public void AsyncBookmarkSearchFromBookmark(System.Guid fromBookmarkId, System.TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object asyncState)
        {
            // Both overloads share the name AsyncBookmarkSearchFromBookmark, so CallerMemberName
            // gives them the same routing key and the selector sends them to the same service.
            GetCommandService().AsyncBookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, asyncState);
        }

        /// <inheritdoc />
        public void AsyncBookmarkSearchFromBookmark(System.Guid fromBookmarkId, System.TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object asyncState)
        {
            GetCommandService().AsyncBookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, asyncState);
        }

        /// <inheritdoc />
        public void AsyncBookmarkSearchTime(System.DateTime time, System.TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object asyncState)
        {
            // The two AsyncBookmarkSearchTime overloads likewise share one routing key. The longer
            // one only adds the header, description, reference and user flags and filters,
            // forwarded in order.
            GetCommandService().AsyncBookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, asyncState);
        }

        /// <inheritdoc />
        public void AsyncBookmarkSearchTime(System.DateTime time, System.TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object asyncState)
        {
            GetCommandService().AsyncBookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, asyncState);
        }

        /// <inheritdoc />
        public void AsyncBookmarkUpdate(System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, object asyncState)
        {
            GetCommandService().AsyncBookmarkUpdate(bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, asyncState);
        }

        /// <inheritdoc />
        public void AsyncEventTrigger(System.Guid eventId, object asyncState)
        {
            GetCommandService().AsyncEventTrigger(eventId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncEventTriggerWithMetadata(System.Guid eventId, KeyValue[] metadata, object asyncState)
        {
            GetCommandService().AsyncEventTriggerWithMetadata(eventId, metadata, asyncState);
        }

        /// <inheritdoc />
        public void AsyncInputGetState(System.Guid outputDeviceId, object asyncState)
        {
            GetCommandService().AsyncInputGetState(outputDeviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncIsManualRecording(System.Guid[] deviceIds, object asyncState)
        {
            GetCommandService().AsyncIsManualRecording(deviceIds, asyncState);
        }

        /// <inheritdoc />
        public void AsyncJPEGGetAt(System.Guid deviceId, System.DateTime time, object asyncState)
        {
            GetCommandService().AsyncJPEGGetAt(deviceId, time, asyncState);
        }

        /// <inheritdoc />
        public void AsyncJPEGGetAtOrAfter(System.Guid deviceId, System.DateTime time, object asyncState)
        {
            GetCommandService().AsyncJPEGGetAtOrAfter(deviceId, time, asyncState);
        }

        /// <inheritdoc />
        public void AsyncJPEGGetAtOrBefore(System.Guid deviceId, System.DateTime time, object asyncState)
        {
            GetCommandService().AsyncJPEGGetAtOrBefore(deviceId, time, asyncState);
        }

        /// <inheritdoc />
        public void AsyncMarkedDataCreate(System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption, object asyncState)
        {
            // Arguments are forwarded in their declared order without validation. Time ranges,
            // retention settings and markedDataType are interpreted entirely by the selected
            // service.
            GetCommandService().AsyncMarkedDataCreate(markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption, asyncState);
        }

        /// <inheritdoc />
        public void AsyncMarkedDataDelete(System.Guid[] markedDataId, object asyncState)
        {
            GetCommandService().AsyncMarkedDataDelete(markedDataId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncMarkedDataGet(System.Guid markedDataId, object asyncState)
        {
            GetCommandService().AsyncMarkedDataGet(markedDataId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncMarkedDataGetNewReference(System.Guid[] deviceId, bool live, object asyncState)
        {
            GetCommandService().AsyncMarkedDataGetNewReference(deviceId, live, asyncState);
        }

        /// <inheritdoc />
        public void AsyncMarkedDataSearch(System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, object asyncState)
        {
            // pageIndex, pageSize and the sort settings pass through unchanged, so paging rules,
            // including what zero or negative values mean, belong to the selected service.
            GetCommandService().AsyncMarkedDataSearch(deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending, asyncState);
        }

        /// <inheritdoc />
        public void AsyncMarkedDataUpdate(System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption, object asyncState)
        {
            GetCommandService().AsyncMarkedDataUpdate(markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption, asyncState);
        }

        /// <inheritdoc />
        public void AsyncMatrixMonitorActivateCamera(System.Guid matrixMonitorId, System.Guid deviceId, object asyncState)
        {
            GetCommandService().AsyncMatrixMonitorActivateCamera(matrixMonitorId, deviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncMulticastContinue(System.Guid[] deviceIds, System.Guid[] sessionIds, object asyncState)
        {
            GetCommandService().AsyncMulticastContinue(deviceIds, sessionIds, asyncState);
        }

        /// <inheritdoc />
        public void AsyncMulticastStart(System.Guid[] deviceIds, object asyncState)
        {
            GetCommandService().AsyncMulticastStart(deviceIds, asyncState);
        }

        /// <inheritdoc />
        public void AsyncMulticastStop(System.Guid[] deviceIds, System.Guid[] sessionIds, object asyncState)
        {
            GetCommandService().AsyncMulticastStop(deviceIds, sessionIds, asyncState);
        }

        /// <inheritdoc />
        public void AsyncOutputActivate(System.Guid outputDeviceId, object asyncState)
        {
            GetCommandService().AsyncOutputActivate(outputDeviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncOutputDeactivate(System.Guid outputDeviceId, object asyncState)
        {
            GetCommandService().AsyncOutputDeactivate(outputDeviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncOutputGetState(System.Guid outputDeviceId, object asyncState)
        {
            GetCommandService().AsyncOutputGetState(outputDeviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncOutputTrigger(System.Guid outputDeviceId, System.TimeSpan duration, object asyncState)
        {
            // The duration is forwarded as given; a zero or negative TimeSpan is not rejected
            // here.
            GetCommandService().AsyncOutputTrigger(outputDeviceId, duration, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPresetCreate(System.Guid deviceId, string presetName, object asyncState)
        {
            GetCommandService().AsyncPresetCreate(deviceId, presetName, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPresetDelete(System.Guid deviceId, System.Guid presetId, object asyncState)
        {
            GetCommandService().AsyncPresetDelete(deviceId, presetId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPresetGetList(System.Guid deviceId, object asyncState)
        {
            GetCommandService().AsyncPresetGetList(deviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPresetMoveTo(System.Guid deviceId, string presetName, object asyncState)
        {
            GetCommandService().AsyncPresetMoveTo(deviceId, presetName, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPresetSet(System.Guid deviceId, string presetName, object asyncState)
        {
            GetCommandService().AsyncPresetSet(deviceId, presetName, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPresetsGet(System.Guid deviceId, object asyncState)
        {
            GetCommandService().AsyncPresetsGet(deviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPresetsOrder(System.Guid deviceId, System.Guid[] presetIds, object asyncState)
        {
            GetCommandService().AsyncPresetsOrder(deviceId, presetIds, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPresetUpdateName(System.Guid deviceId, System.Guid presetId, string newPresetName, object asyncState)
        {
            GetCommandService().AsyncPresetUpdateName(deviceId, presetId, newPresetName, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPresetUpdatePosition(System.Guid deviceId, System.Guid presetId, object asyncState)
        {
            GetCommandService().AsyncPresetUpdatePosition(deviceId, presetId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZCenter(System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom, object asyncState)
        {
            // All six numeric arguments pass through unchanged, with no scaling or range check in
            // this class.
            GetCommandService().AsyncPTZCenter(deviceId, refWidth, refHeight, centerX, centerY, zoom, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZGetAbsolutePosition(System.Guid deviceId, object asyncState)
        {
            GetCommandService().AsyncPTZGetAbsolutePosition(deviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZGetSessionInfo(System.Guid deviceId, object asyncState)
        {
            GetCommandService().AsyncPTZGetSessionInfo(deviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZMoveAbsolute(System.Guid deviceId, IPTZArgs ptzArgs, object asyncState)
        {
            GetCommandService().AsyncPTZMoveAbsolute(deviceId, ptzArgs, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZMoveHome(System.Guid deviceId, object asyncState)
        {
            GetCommandService().AsyncPTZMoveHome(deviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZMoveRelative(System.Guid deviceId, IPTZArgs ptzArgs, object asyncState)
        {
            GetCommandService().AsyncPTZMoveRelative(deviceId, ptzArgs, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZMoveStart(System.Guid deviceId, IPTZArgs ptzArgs, object asyncState)
        {
            GetCommandService().AsyncPTZMoveStart(deviceId, ptzArgs, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZMoveStop(System.Guid deviceId, object asyncState)
        {
            GetCommandService().AsyncPTZMoveStop(deviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZPausePatrollingSession(System.Guid deviceId, object asyncState)
        {
            GetCommandService().AsyncPTZPausePatrollingSession(deviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZRectangle(System.Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right, object asyncState)
        {
            // The argument order here is left, top, bottom, right, matching the call made on the
            // inner service; the synchronous PTZRectangle takes left, top, right, bottom, so
            // callers must keep the two orders apart.
            GetCommandService().AsyncPTZRectangle(deviceId, refWidth, refHeight, left, top, bottom, right, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZReleaseSession(System.Guid deviceId, object asyncState)
        {
            GetCommandService().AsyncPTZReleaseSession(deviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZReserveSession(System.Guid deviceId, object asyncState)
        {
            GetCommandService().AsyncPTZReserveSession(deviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZSendDriverCommand(System.Guid deviceId, IPTZArgs ptzArgs, string command, object asyncState)
        {
            GetCommandService().AsyncPTZSendDriverCommand(deviceId, ptzArgs, command, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZStartPatrollingProfile(System.Guid deviceId, System.Guid patrollingProfileId, object asyncState)
        {
            GetCommandService().AsyncPTZStartPatrollingProfile(deviceId, patrollingProfileId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncPTZStopManualPatrollingProfile(System.Guid deviceId, System.Guid patrollingProfileId, object asyncState)
        {
            GetCommandService().AsyncPTZStopManualPatrollingProfile(deviceId, patrollingProfileId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncRestrictedMediaCreate(System.Guid restrictedMediaId, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, object asyncState)
        {
            GetCommandService().AsyncRestrictedMediaCreate(restrictedMediaId, deviceIds, header, description, timeStart, timeEnd, asyncState);
        }

        /// <inheritdoc />
        public void AsyncRestrictedMediaDelete(System.Guid restrictedMediaId, object asyncState)
        {
            GetCommandService().AsyncRestrictedMediaDelete(restrictedMediaId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncRestrictedMediaLiveDelete(System.Guid[] guids, object asyncState)
        {
            GetCommandService().AsyncRestrictedMediaLiveDelete(guids, asyncState);
        }

        /// <inheritdoc />
        public void AsyncRestrictedMediaLiveModeEnter(System.Guid[] devices, System.DateTime timeStart, object asyncState)
        {
            GetCommandService().AsyncRestrictedMediaLiveModeEnter(devices, timeStart, asyncState);
        }

        /// <inheritdoc />
        public void AsyncRestrictedMediaLiveModeExit(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, object asyncState)
        {
            GetCommandService().AsyncRestrictedMediaLiveModeExit(restrictedMediaId, devices, header, description, timeStart, timeEnd, asyncState);
        }

        /// <inheritdoc />
        public void AsyncRestrictedMediaLiveQueryAll(object asyncState)
        {
            GetCommandService().AsyncRestrictedMediaLiveQueryAll(asyncState);
        }

        /// <inheritdoc />
        public void AsyncRestrictedMediaLiveUpdate(System.Guid[] devices, System.DateTime timeStart, object asyncState)
        {
            GetCommandService().AsyncRestrictedMediaLiveUpdate(devices, timeStart, asyncState);
        }

        /// <inheritdoc />
        public void AsyncRestrictedMediaQueryAll(object asyncState)
        {
            GetCommandService().AsyncRestrictedMediaQueryAll(asyncState);
        }

        /// <inheritdoc />
        public void AsyncRestrictedMediaUpdate(System.Guid restrictedMediaId, System.Guid[] devicesToAdd, System.Guid[] devicesToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, object asyncState)
        {
            GetCommandService().AsyncRestrictedMediaUpdate(restrictedMediaId, devicesToAdd, devicesToRemove, header, description, timeStart, timeEnd, asyncState);
        }

        /// <inheritdoc />
        public void AsyncSendDriverCommandWithResponse(System.Guid cameraGuid, string command, string parameter, System.Action<string, object> responseAction, System.Object userState)
        {
            // responseAction is handed to the selected service, which decides when to invoke it
            // with a string and the userState object; this class never calls it.
            GetCommandService().AsyncSendDriverCommandWithResponse(cameraGuid, command, parameter, responseAction, userState);
        }

        /// <inheritdoc />
        public void AsyncSequencesGet(System.Guid deviceId, object asyncState, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount)
        {
            // asyncState is the second parameter in the AsyncSequences* members rather than the
            // last, and is forwarded in that same position.
            GetCommandService().AsyncSequencesGet(deviceId, asyncState, sequenceType, minTime, maxTime, maxCount);
        }

        /// <inheritdoc />
        public void AsyncSequencesGetAround(System.Guid deviceId, object asyncState, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter)
        {
            GetCommandService().AsyncSequencesGetAround(deviceId, asyncState, sequenceType, centerTime, maxCountBefore, maxCountAfter);
        }

        /// <inheritdoc />
        public void AsyncSequencesGetAroundWithSpan(System.Guid deviceId, object asyncState, System.Guid sequenceType, System.DateTime centerTime, System.TimeSpan maxTimeBefore, int maxCountBefore, System.TimeSpan maxTimeAfter, int maxCountAfter)
        {
            GetCommandService().AsyncSequencesGetAroundWithSpan(deviceId, asyncState, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }

        /// <inheritdoc />
        public void AsyncSequencesGetTypes(System.Guid deviceId, object asyncState)
        {
            GetCommandService().AsyncSequencesGetTypes(deviceId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncSmartSearchCancel(System.Guid deviceId, System.Guid smartSearchId, object asyncState)
        {
            GetCommandService().AsyncSmartSearchCancel(deviceId, smartSearchId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncSmartSearchGetResult(System.Guid deviceId, System.Guid smartSearchId, bool continueSearch, object asyncState)
        {
            GetCommandService().AsyncSmartSearchGetResult(deviceId, smartSearchId, continueSearch, asyncState);
        }

        /// <inheritdoc />
        public void AsyncSmartSearchGetStatus(System.Guid deviceId, System.Guid smartSearchId, object asyncState)
        {
            GetCommandService().AsyncSmartSearchGetStatus(deviceId, smartSearchId, asyncState);
        }

        /// <inheritdoc />
        public void AsyncSmartSearchStart(System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize, object asyncState)
        {
            // The mask, interval and result size objects are forwarded by reference with no null
            // check, so their validation is left to the selected service.
            GetCommandService().AsyncSmartSearchStart(deviceId, searchBeginTime, searchEndTime, sensitivity, searchInterval, searchMask, ignoreInitialMotion, resultMotionMaskSize, asyncState);
        }

        /// <inheritdoc />
        public void AsyncStartManualRecording(System.Guid[] deviceIds, object asyncState)
        {
            GetCommandService().AsyncStartManualRecording(deviceIds, asyncState);
        }

        /// <inheritdoc />
        public void AsyncStartRecording(System.Guid deviceId, long recordingTimeMicroSeconds, object asyncState)
        {
            // The recording length is forwarded as microseconds in a long with no conversion; five
            // seconds, for example, is 5000000.
            GetCommandService().AsyncStartRecording(deviceId, recordingTimeMicroSeconds, asyncState);
        }

        /// <inheritdoc />
        public void AsyncStopManualRecording(System.Guid[] deviceIds, object asyncState)
        {
            GetCommandService().AsyncStopManualRecording(deviceIds, asyncState);
        }

        /// <inheritdoc />
        public void AsyncTimeLineInformationGet(System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount, object asyncState)
        {
            GetCommandService().AsyncTimeLineInformationGet(deviceId, timeLineInformationTypes, timeLineInformationBeginTime, timeLineInformationInterval, timeLineInformationCount, asyncState);
        }

        /// <inheritdoc />
        public Task<string> AuthorizeAsync(string requestingUser, CancellationToken cancellationToken)
        {
            // Goes through the async wrapper, so a failure arrives on the returned task already
            // converted. The returned string comes straight from the selected service.
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.AuthorizeAsync(requestingUser, cancellationToken), cancellationToken);
        }


        /// <inheritdoc />
        public Bookmark BookmarkCreate(System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            // Synchronous members routed through CallCommandServiceWithExceptionHandling run on
            // the caller's thread and throw converted failures directly. The lambda receives the
            // service chosen for BookmarkCreate.
            return CallCommandServiceWithExceptionHandling(commandService => commandService.BookmarkCreate(deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        /// <inheritdoc />
        public void BookmarkDelete(System.Guid bookmarkId)
        {
            // Void operations use the Action overload of the wrapper, so they get the same error
            // shaping without a result.
            CallCommandServiceWithExceptionHandling(commandService => commandService.BookmarkDelete(bookmarkId));
        }

        /// <inheritdoc />
        public Bookmark BookmarkGet(System.Guid bookmarkId)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.BookmarkGet(bookmarkId));
        }

        /// <inheritdoc />
        public BookmarkReference BookmarkGetNewReference(System.Guid deviceId, bool live)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.BookmarkGetNewReference(deviceId, live));
        }

        /// <inheritdoc />
        public Bookmark[] BookmarkSearchFromBookmark(System.Guid fromBookmarkId, System.TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // This overload and the next share the routing key BookmarkSearchFromBookmark; the
            // second only adds field flags and filters.
            return CallCommandServiceWithExceptionHandling(commandService => commandService.BookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr));
        }

        /// <inheritdoc />
        public Bookmark[] BookmarkSearchFromBookmark(System.Guid fromBookmarkId, System.TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.BookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter));
        }

        /// <inheritdoc />
        public Bookmark[] BookmarkSearchTime(System.DateTime time, System.TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.BookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr));
        }

        /// <inheritdoc />
        public Bookmark[] BookmarkSearchTime(System.DateTime time, System.TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.BookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter));
        }

        /// <inheritdoc />
        public Bookmark BookmarkUpdate(System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.BookmarkUpdate(bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        /// <inheritdoc />
        public Task ChangeViewLayoutAsync(Guid videoWallId, Guid monitorId, Guid layoutId, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.ChangeViewLayoutAsync(videoWallId, monitorId, layoutId, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<ServerAPISmartClientVersion> CheckSmartClientVersionAsync(int major, int minor, string revision, CancellationToken cancellationToken)
        {
            // major, minor and revision are forwarded as separate values; the returned version
            // record is produced by the selected service.
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.CheckSmartClientVersionAsync(major, minor, revision,cancellationToken), cancellationToken);
        }
        /// <inheritdoc />
        public Task ClearViewAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.ClearViewAsync(videoWallId, monitor, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task ClearViewItemAsync(Guid videoWallId, Monitor monitor, int position, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.ClearViewItemAsync(videoWallId, monitor, position, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public IConfigurationHelper CreateConfigurationHelper()
        {
            // Forwards directly, so the helper returned is whatever the selected service builds,
            // and construction failures are not converted.
            return GetCommandService().CreateConfigurationHelper();
        }

        /// <inheritdoc />
        public Task<IEdgeRetrievalTask> CreateEdgeRetrievalTaskAsync(Guid deviceId, Guid recorderId, DateTime startTime, DateTime endTime, string metadata, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.CreateEdgeRetrievalTaskAsync(deviceId, recorderId, startTime, endTime, metadata, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task CreateGroupAsync(Guid parentId, GroupData groupData, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.CreateGroupAsync(parentId, groupData, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public VideoOS.RemoteClient.Data.PTZ.IPatrollingProfile CreatePatrollingProfile(VideoOS.RemoteClient.Data.PTZ.IPatrollingProfile patrollingProfile)
        {
            // The profile passed in is forwarded as is; the returned profile is the one the
            // selected service produces.
            return CallCommandServiceWithExceptionHandling(commandService => commandService.CreatePatrollingProfile(patrollingProfile));
        }

        /// <inheritdoc />
        public Task CreateViewAsync(Guid parentId, ViewData viewData, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.CreateViewAsync(parentId, viewData, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task DeleteGroupAsync(Guid id, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.DeleteGroupAsync(id,  cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public void DeletePatrollingProfile(System.Guid patrollingProfileId)
        {
            CallCommandServiceWithExceptionHandling(commandService => commandService.DeletePatrollingProfile(patrollingProfileId));
        }

        /// <inheritdoc />
        public Task DeleteViewAsync(Guid parentId, Guid id, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.DeleteViewAsync(parentId, id, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public void EventTrigger(System.Guid eventId)
        {
            // The synchronous event trigger is wrapped and so throws converted failures, unlike
            // AsyncEventTrigger, which forwards directly.
            CallCommandServiceWithExceptionHandling(commandService => commandService.EventTrigger(eventId));
        }

        /// <inheritdoc />
        public Task<IEnumerable<IEdgeRetrievalTask>> GetAllEdgeRetrievalTasksAsync(CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetAllEdgeRetrievalTasksAsync(cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public IEnumerable<FailoverServerInfo> GetAllFailoverServers()
        {
            // Direct forward; failures while listing failover servers reach the caller
            // unconverted.
            return GetCommandService().GetAllFailoverServers();
        }

        /// <inheritdoc />
        public Task<ClientProfile> GetClientProfileAsync(bool withSetting, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetClientProfileAsync(withSetting, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<IConfigurationInfo> GetConfigurationAsync(CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetConfigurationAsync(cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<CustomSetting> GetCustomSettingDataGlobalAsync(Guid customSettingsId, CancellationToken cancellationToken = default)
        {
            // With the default token, the caller cannot cancel, so any OperationCanceledException
            // raised inside the service is converted rather than rethrown when the service has a
            // converter.
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetCustomSettingDataGlobalAsync(customSettingsId, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<CustomSetting> GetCustomSettingDataUser2Async(Guid customSettingsId, CancellationToken cancellationToken = default)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetCustomSettingDataUser2Async(customSettingsId, cancellationToken), cancellationToken);
        }
        /// <inheritdoc />
        public Task<IEdgeRetrievalTask> GetEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetEdgeRetrievalTaskAsync(taskId, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public string GetFeatureParameterValue(string featureName, string parameterName)
        {
            return GetCommandService().GetFeatureParameterValue(featureName, parameterName);
        }

        /// <inheritdoc />
        public Task<GroupData> GetGroupAsync(Guid groupId, CancellationToken cancellationToken)
        {
            // Calls the selected service directly, unlike GetSubGroupsAsync, so failures of this
            // call are neither caught nor converted here.
            return GetCommandService().GetGroupAsync(groupId, cancellationToken);
        }

        /// <inheritdoc />
        public Task<IServerInfo> GetMasterSlaveStructureAsync(CancellationToken cancellationToken)
        {
            // Direct forward, routed by the name GetMasterSlaveStructureAsync.
            return GetCommandService().GetMasterSlaveStructureAsync(cancellationToken);
        }

        /// <inheritdoc />
        public System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.RemoteClient.Data.PTZ.IPatrollingProfile> GetPatrollingProfiles(System.Guid deviceId)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.GetPatrollingProfiles(deviceId));
        }

        /// <inheritdoc />
        public Task<ProductInfo> GetProductInfoAsync(CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetProductInfoAsync(cancellationToken), cancellationToken);
        }
        /// <inheritdoc />
        public int GetProtocolVersion()
        {
            // The synchronous and async protocol-version members have different names and so are
            // routed separately; the selector may send them to different services.
            return CallCommandServiceWithExceptionHandling(commandService => commandService.GetProtocolVersion());
        }

        /// <inheritdoc />
        public Task<int> GetProtocolVersionAsync(CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetProtocolVersionAsync(cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public int GetServerVersion()
        {
            // Returns the selected service's integer server version; this does not change the
            // ServerVersion property.
            return CallCommandServiceWithExceptionHandling(commandService => commandService.GetServerVersion());
        }

        /// <inheritdoc />
        public Task<int> GetServerVersionAsync(CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetServerVersionAsync(cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<string> GetServiceRegistrationServiceDataAsync(ServiceInfo serviceInfo, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetServiceRegistrationServiceDataAsync(serviceInfo, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<ServiceInfo[]> GetServiceRegistrationServicesAsync(CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetServiceRegistrationServicesAsync(cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<IList<GroupData>> GetSubGroupsAsync(Guid groupId, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetSubGroupsAsync(groupId, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public System.Collections.Generic.List<VideoOS.RemoteClient.Common.Interfaces.ISystemDashboard> GetSystemDashboards()
        {
            // Forwards directly; the list is returned as the selected service builds it.
            return GetCommandService().GetSystemDashboards();
        }

        /// <inheritdoc />
        public Task<SystemLicenseInfo> GetSystemLicenseInfoAsync(CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetSystemLicenseInfoAsync(cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public System.Collections.Generic.List<VideoOS.RemoteClient.Common.Interfaces.ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(string[] ids)
        {
            // The ids array is passed through unchanged, including null or empty input.
            return GetCommandService().GetSystemMonitorStateSourcesByIds(ids);
        }

        /// <inheritdoc />
        public System.Collections.Generic.List<VideoOS.RemoteClient.Common.Interfaces.ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(string[] types)
        {
            return GetCommandService().GetSystemMonitorStateSourcesByTypes(types);
        }

        /// <inheritdoc />
        public Task<VideoWall> GetVideoWallAsync(Guid id, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetVideoWallAsync(id, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<Monitor> GetVideoWallMonitorAsync(Guid videoWallId, Guid monitorId, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetVideoWallMonitorAsync(videoWallId, monitorId, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<VideoOS.RemoteClient.Data.VideoWall.Preset> GetVideoWallPresetAsync(VideoWall videoWall, Guid presetId, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetVideoWallPresetAsync(videoWall, presetId, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<List<VideoWall>> GetVideoWallsAsync(CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetVideoWallsAsync(cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<ViewData> GetViewAsync(Guid viewId, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetViewAsync(viewId, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<ViewGroupData> GetViewGroupAsync(Guid viewGroupId, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetViewGroupAsync(viewGroupId, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<IList<ViewGroupData>> GetViewGroupsAsync(CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetViewGroupsAsync(cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<IList<ViewGroupDataInfo>> GetViewGroupsRecursiveAsync(CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetViewGroupsRecursiveAsync(cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public List<VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData> GetViewLayouts()
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.GetViewLayouts());
        }

        /// <inheritdoc />
        public Task<IList<ViewData>> GetViewsAsync(Guid groupId, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetViewsAsync(groupId, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public bool HasLiftPrivacyMaskPermission()
        {
            // Both HasLiftPrivacyMaskPermission overloads share one routing key. The second
            // forwards useHttps and a caller-supplied token cache instead of this instance's
            // IdentityTokenCache.
            return CallCommandServiceWithExceptionHandling(commandService => commandService.HasLiftPrivacyMaskPermission());
        }

        /// <inheritdoc />
        public bool HasLiftPrivacyMaskPermission(bool useHttps, ITokenCache tokenCache)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.HasLiftPrivacyMaskPermission(useHttps, tokenCache));
        }

        /// <inheritdoc />
        public bool HasOverallPermission(System.Guid securityNamespace, string securityAction)
        {
            // Direct forward; permission failures are not converted.
            return GetCommandService().HasOverallPermission(securityNamespace, securityAction);
        }

        /// <inheritdoc />
        public IOState InputGetState(System.Guid outputDeviceId)
        {
            return GetCommandService().InputGetState(outputDeviceId);
        }

        /// <inheritdoc />
        public Task<bool> IsOnlineAsync(CancellationToken cancellationToken)
        {
            // If the selected service throws instead of returning false, the exception is
            // converted, unless the caller's own token was cancelled.
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.IsOnlineAsync( cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<bool> IsPermittedTimeBasedActionAsync(Guid videoWallId, SmartWallActionPermissionToken action, CancellationToken cancellationToken)
        {
            return GetCommandService().IsPermittedTimeBasedActionAsync(videoWallId, action, cancellationToken);
        }

        /// <inheritdoc />
        public IJPEGData JPEGGetAt(System.Guid deviceId, System.DateTime time)
        {
            // The three JPEG members forward directly, so their exceptions are not converted.
            return GetCommandService().JPEGGetAt(deviceId, time);
        }

        /// <inheritdoc />
        public IJPEGData JPEGGetAtOrAfter(System.Guid deviceId, System.DateTime time)
        {
            return GetCommandService().JPEGGetAtOrAfter(deviceId, time);
        }

        /// <inheritdoc />
        public IJPEGData JPEGGetAtOrBefore(System.Guid deviceId, System.DateTime time)
        {
            return GetCommandService().JPEGGetAtOrBefore(deviceId, time);
        }

        /// <inheritdoc />
        public Task<LoginResult> LoginAsync(Guid instanceId, CancellationToken cancellationToken)
        {
            // Wrapped, so a failed login arrives as a converted exception on the returned task.
            // instanceId is forwarded unchanged.
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.LoginAsync(instanceId, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public void Logout()
        {
            // Reaches only the service selected for Logout; the other inner service is not called.
            GetCommandService().Logout();
        }

        /// <inheritdoc />
        public MarkedDataResult MarkedDataCreate(System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.MarkedDataCreate(markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption));
        }

        /// <inheritdoc />
        public MarkedDataResult[] MarkedDataDelete(System.Guid[] markedDataId)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.MarkedDataDelete(markedDataId));
        }

        /// <inheritdoc />
        public MarkedData MarkedDataGet(System.Guid markedDataId)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.MarkedDataGet(markedDataId));
        }

        /// <inheritdoc />
        public MarkedDataReference MarkedDataGetNewReference(System.Guid[] deviceId, bool live)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.MarkedDataGetNewReference(deviceId, live));
        }

        /// <inheritdoc />
        public MarkedData[] MarkedDataSearch(System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            // Fifteen arguments forwarded in declared order; the result array comes directly from
            // the selected service.
            return CallCommandServiceWithExceptionHandling(commandService => commandService.MarkedDataSearch(deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending));

        }

        /// <inheritdoc />
        public MarkedDataResult MarkedDataUpdate(System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.MarkedDataUpdate(markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption));
        }

        /// <inheritdoc />
        public void MatrixMonitorActivateCamera(System.Guid matrixMonitorId, System.Guid deviceId)
        {
            CallCommandServiceWithExceptionHandling(commandService => commandService.MatrixMonitorActivateCamera(matrixMonitorId, deviceId));
        }

        /// <inheritdoc />
        public void OutputActivate(System.Guid outputDeviceId)
        {
            // The synchronous Output* members forward directly and do not convert exceptions.
            GetCommandService().OutputActivate(outputDeviceId);
        }

        /// <inheritdoc />
        public void OutputDeactivate(System.Guid outputDeviceId)
        {
            GetCommandService().OutputDeactivate(outputDeviceId);
        }

        /// <inheritdoc />
        public IOState OutputGetState(System.Guid outputDeviceId)
        {
            return GetCommandService().OutputGetState(outputDeviceId);
        }

        /// <inheritdoc />
        public void OutputTrigger(System.Guid outputDeviceId, System.TimeSpan duration)
        {
            GetCommandService().OutputTrigger(outputDeviceId, duration);
        }

        /// <inheritdoc />
        public System.Guid PresetCreate(System.Guid deviceId, string presetName)
        {
            // Returns the id the selected service assigns to the new preset.
            return CallCommandServiceWithExceptionHandling(commandService => commandService.PresetCreate(deviceId, presetName));
        }

        /// <inheritdoc />
        public void PresetDelete(System.Guid deviceId, System.Guid presetId)
        {
            CallCommandServiceWithExceptionHandling(commandService => commandService.PresetDelete(deviceId, presetId));
        }

        /// <inheritdoc />
        public string[] PresetGetList(System.Guid deviceId)
        {
            // Direct forward, unlike the wrapped PresetsGet below.
            return GetCommandService().PresetGetList(deviceId);
        }

        /// <inheritdoc />
        public void PresetMoveTo(System.Guid deviceId, string presetName)
        {
            GetCommandService().PresetMoveTo(deviceId, presetName);
        }

        /// <inheritdoc />
        public void PresetSet(System.Guid deviceId, string presetName)
        {
            GetCommandService().PresetSet(deviceId, presetName);
        }

        /// <inheritdoc />
        public System.Collections.ObjectModel.ReadOnlyCollection<Preset> PresetsGet(System.Guid deviceId)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.PresetsGet(deviceId));
        }

        /// <inheritdoc />
        public void PresetsOrder(System.Guid deviceId, System.Guid[] presetIds)
        {
            CallCommandServiceWithExceptionHandling(commandService => commandService.PresetsOrder(deviceId, presetIds));
        }

        /// <inheritdoc />
        public void PresetUpdateName(System.Guid deviceId, System.Guid presetId, string newPresetName)
        {
            CallCommandServiceWithExceptionHandling(commandService => commandService.PresetUpdateName(deviceId, presetId, newPresetName));
        }

        /// <inheritdoc />
        public void PresetUpdatePosition(System.Guid deviceId, System.Guid presetId)
        {
            CallCommandServiceWithExceptionHandling(commandService => commandService.PresetUpdatePosition(deviceId, presetId));
        }

        /// <inheritdoc />
        public void PTZCenter(System.Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom)
        {
            // The PTZ movement and session members forward directly and do not convert exceptions.
            GetCommandService().PTZCenter(deviceId, refWidth, refHeight, centerX, centerY, zoom);
        }

        /// <inheritdoc />
        public IPTZArgs PTZGetAbsolutePosition(System.Guid deviceId)
        {
            return GetCommandService().PTZGetAbsolutePosition(deviceId);
        }

        /// <inheritdoc />
        public IPtzSessionInfo PTZGetSessionInfo(System.Guid deviceId)
        {
            return GetCommandService().PTZGetSessionInfo(deviceId);
        }

        /// <inheritdoc />
        public void PTZMoveAbsolute(System.Guid deviceId, IPTZArgs ptzArgs)
        {
            GetCommandService().PTZMoveAbsolute(deviceId, ptzArgs);
        }

        /// <inheritdoc />
        public void PTZMoveHome(System.Guid deviceId)
        {
            GetCommandService().PTZMoveHome(deviceId);
        }

        /// <inheritdoc />
        public void PTZMoveRelative(System.Guid deviceId, IPTZArgs ptzArgs)
        {
            GetCommandService().PTZMoveRelative(deviceId, ptzArgs);
        }

        /// <inheritdoc />
        public void PTZMoveStart(System.Guid deviceId, IPTZArgs ptzArgs)
        {
            GetCommandService().PTZMoveStart(deviceId, ptzArgs);
        }

        /// <inheritdoc />
        public void PTZMoveStop(System.Guid deviceId)
        {
            GetCommandService().PTZMoveStop(deviceId);
        }

        /// <inheritdoc />
        public void PTZRectangle(System.Guid deviceId, double refWidth, double refHeight, double left, double top, double right, double bottom)
        {
            // Takes left, top, right, bottom and forwards them in that order.
            GetCommandService().PTZRectangle(deviceId, refWidth, refHeight, left, top, right, bottom);
        }

        /// <inheritdoc />
        public void PTZReleaseSession(System.Guid deviceId)
        {
            GetCommandService().PTZReleaseSession(deviceId);
        }

        /// <inheritdoc />
        public void PTZReserveSession(System.Guid deviceId)
        {
            GetCommandService().PTZReserveSession(deviceId);
        }

        /// <inheritdoc />
        public void PTZStartPatrollingProfile(System.Guid deviceId, System.Guid patrollingProfileId)
        {
            CallCommandServiceWithExceptionHandling(commandService => commandService.PTZStartPatrollingProfile(deviceId, patrollingProfileId));
        }

        /// <inheritdoc />
        public void PTZStopManualPatrollingProfile(System.Guid deviceId, System.Guid patrollingProfileId)
        {
            CallCommandServiceWithExceptionHandling(commandService => commandService.PTZStopManualPatrollingProfile(deviceId, patrollingProfileId));
        }

        /// <inheritdoc />
        public Change[] QueryChanges(System.DateTime changesFrom)
        {
            // changesFrom is forwarded unchanged; which changes count as newer is decided by the
            // selected service.
            return CallCommandServiceWithExceptionHandling(commandService => commandService.QueryChanges(changesFrom));
        }

        /// <inheritdoc />
        public RecorderFailoverInfo QueryRecorderInfo(System.Guid recorderID)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.QueryRecorderInfo(recorderID));
        }

        /// <inheritdoc />
        public void RegisterPluginIntegrations(System.Collections.Generic.IEnumerable<VideoOS.Platform.PluginDefinition> pluginDefinitions)
        {
            // Only the service selected for RegisterPluginIntegrations receives the plugin
            // definitions; they are not mirrored to the other.
            GetCommandService().RegisterPluginIntegrations(pluginDefinitions);
        }

        /// <inheritdoc />
        public RestrictedMediaResult RestrictedMediaCreate(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            // Forwards directly, while the other synchronous RestrictedMedia members go through
            // the wrapper, so only this one returns its failures unconverted.
            return GetCommandService().RestrictedMediaCreate(restrictedMediaId, devices, header, description, timeStart, timeEnd);
        }

        /// <inheritdoc />
        public RestrictedMediaResult RestrictedMediaDelete(System.Guid restrictedMediaId)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.RestrictedMediaDelete(restrictedMediaId));
        }

        /// <inheritdoc />
        public RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] devices)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.RestrictedMediaLiveDelete(devices));
        }

        /// <inheritdoc />
        public RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] devices, System.DateTime timeStart)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.RestrictedMediaLiveModeEnter(devices, timeStart));
        }

        /// <inheritdoc />
        public RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.RestrictedMediaLiveModeExit(restrictedMediaId, devices, header, description, timeStart, timeEnd));
        }

        /// <inheritdoc />
        public System.Collections.ObjectModel.ReadOnlyCollection<RestrictedMediaLive> RestrictedMediaLiveQueryAll()
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.RestrictedMediaLiveQueryAll());
        }

        /// <inheritdoc />
        public RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] devices, System.DateTime timeStart)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.RestrictedMediaLiveUpdate(devices, timeStart));
        }

        /// <inheritdoc />
        public System.Collections.ObjectModel.ReadOnlyCollection<RestrictedMedia> RestrictedMediaQueryAll()
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.RestrictedMediaQueryAll());
        }

        /// <inheritdoc />
        public RestrictedMediaResult RestrictedMediaUpdate(System.Guid restrictedMediaId, System.Guid[] devicesToAdd, System.Guid[] devicesToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.RestrictedMediaUpdate(restrictedMediaId, devicesToAdd, devicesToRemove, header, description, timeStart, timeEnd));
        }

        /// <inheritdoc />
        public ISequenceEntry[] SequencesGet(System.Guid deviceId, System.Guid sequenceType, System.DateTime minTime, System.DateTime maxTime, int maxCount)
        {
            // The Sequences* members forward directly with count and time limits unchanged.
            return GetCommandService().SequencesGet(deviceId, sequenceType, minTime, maxTime, maxCount);
        }

        /// <inheritdoc />
        public ISequenceEntry[] SequencesGetAround(System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, int maxCountBefore, int maxCountAfter)
        {
            return GetCommandService().SequencesGetAround(deviceId, sequenceType, centerTime, maxCountBefore, maxCountAfter);
        }

        /// <inheritdoc />
        public ISequenceEntry[] SequencesGetAroundWithSpan(System.Guid deviceId, System.Guid sequenceType, System.DateTime centerTime, System.TimeSpan maxTimeBefore, int maxCountBefore, System.TimeSpan maxTimeAfter, int maxCountAfter)
        {
            return GetCommandService().SequencesGetAroundWithSpan(deviceId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }

        /// <inheritdoc />
        public ISequenceType[] SequencesGetTypes(System.Guid deviceId)
        {
            return GetCommandService().SequencesGetTypes(deviceId);
        }

        /// <inheritdoc />
        public Task<SetCustomSettingResultType> SetCustomSettingDataGlobalAsync(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride, CancellationToken cancellationToken)
        {
            // forceOverride is forwarded as given; the result type reports what the selected
            // service did.
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.SetCustomSettingDataGlobalAsync(customSettingsId, customSettingData, forceOverride, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task<SetCustomSettingResultType> SetCustomSettingDataUser2Async(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.SetCustomSettingDataUser2Async(customSettingsId, customSettingData, forceOverride, cancellationToken), cancellationToken);
        }
        /// <inheritdoc />
        public void SetDualAuthorizationId(string authorizationId)
        {
            // The id is pushed to both inner services but not stored here; reading
            // DualAuthorizationId asks the currently selected service.
            VMOCommandService.SetDualAuthorizationId(authorizationId);
            APIGatewayCommandService.SetDualAuthorizationId(authorizationId);
        }

        /// <inheritdoc />
        public void SetLookupConfiguration([CanBeNull] IServerConfiguration serverConfiguration)
        {
            // Null is allowed. The local Configuration property exposes the value, and both inner
            // services receive the same instance.
            Configuration = serverConfiguration;
            VMOCommandService.SetLookupConfiguration(serverConfiguration);
            APIGatewayCommandService.SetLookupConfiguration(serverConfiguration);
        }

        /// <inheritdoc />
        public Task SetMonitorStateAsync(Guid videoWallId, Guid monitorId, string xmlState, CancellationToken cancellationToken)
        {
            // The xmlState string is forwarded without parsing; direct forwarding leaves failures
            // unconverted.
            return GetCommandService().SetMonitorStateAsync(videoWallId, monitorId, xmlState, cancellationToken);
        }

        /// <inheritdoc />
        public Task SetViewAsync(Guid videoWallId, Monitor monitor, Guid viewId, CancellationToken cancellationToken)
        {
            return GetCommandService().SetViewAsync(videoWallId, monitor, viewId, cancellationToken);
        }

        /// <inheritdoc />
        public Task SetViewItemOnMonitorAsync(Guid videoWallId, Guid monitorId, string viewItemXml, int position, CancellationToken cancellationToken)
        {
            return GetCommandService().SetViewItemOnMonitorAsync(videoWallId, monitorId, viewItemXml, position, cancellationToken);
        }

        /// <inheritdoc />
        public void SmartSearchCancel(System.Guid deviceId, System.Guid smartSearchId)
        {
            // The SmartSearch* members forward directly and do not convert exceptions.
            GetCommandService().SmartSearchCancel(deviceId, smartSearchId);
        }

        /// <inheritdoc />
        public ISmartSearchResult SmartSearchGetResult(System.Guid deviceId, System.Guid smartSearchId, bool continueSearch)
        {
            return GetCommandService().SmartSearchGetResult(deviceId, smartSearchId, continueSearch);
        }

        /// <inheritdoc />
        public ISmartSearchStatus SmartSearchGetStatus(System.Guid deviceId, System.Guid smartSearchId)
        {
            return GetCommandService().SmartSearchGetStatus(deviceId, smartSearchId);
        }

        /// <inheritdoc />
        public System.Guid SmartSearchStart(System.Guid deviceId, System.DateTime searchBeginTime, System.DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize)
        {
            return GetCommandService().SmartSearchStart(deviceId, searchBeginTime, searchEndTime, sensitivity, searchInterval, searchMask, ignoreInitialMotion, resultMotionMaskSize);
        }

        /// <inheritdoc />
        public Task StopEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken)
        {
            // Wrapped, so cancelling the caller's token rethrows, while other failures are
            // converted.
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.StopEdgeRetrievalTaskAsync(taskId, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public void StopTokenRefresh()
        {
            // Stops refresh only on the service selected for StopTokenRefresh; the other inner
            // service is not called.
            GetCommandService().StopTokenRefresh();
        }

        /// <inheritdoc />
        public ITimeLineInformationData[] TimeLineInformationGet(System.Guid deviceId, System.Guid[] timeLineInformationTypes, System.DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount)
        {
            return GetCommandService().TimeLineInformationGet(deviceId, timeLineInformationTypes, timeLineInformationBeginTime, timeLineInformationInterval, timeLineInformationCount);
        }

        /// <inheritdoc />
        public void UpdateCameraCoverage(System.Guid cameraId, double direction, double depth, double fieldOfView)
        {
            // The three coverage values are forwarded unchanged; no range check happens here.
            CallCommandServiceWithExceptionHandling(commandService => commandService.UpdateCameraCoverage(cameraId, direction, depth, fieldOfView));
        }

        /// <inheritdoc />
        public void UpdateCameraCoverageDepth(System.Guid cameraId, double coverageDepth)
        {
            CallCommandServiceWithExceptionHandling(commandService => commandService.UpdateCameraCoverageDepth(cameraId, coverageDepth));
        }

        /// <inheritdoc />
        public void UpdateCameraCoverageDirection(System.Guid cameraId, double coverageDirection)
        {
            CallCommandServiceWithExceptionHandling(commandService => commandService.UpdateCameraCoverageDirection(cameraId, coverageDirection));
        }

        /// <inheritdoc />
        public void UpdateCameraCoverageFieldOfView(System.Guid cameraId, double coverageFieldOfView)
        {
            CallCommandServiceWithExceptionHandling(commandService => commandService.UpdateCameraCoverageFieldOfView(cameraId, coverageFieldOfView));
        }

        /// <inheritdoc />
        public Task UpdateCameraIconAsync(Guid cameraId, int icon, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateCameraIconAsync(cameraId, icon, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task UpdateCameraPositionAsync(Guid cameraId, string gisPoint, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateCameraPositionAsync(cameraId, gisPoint, cancellationToken), cancellationToken);
        }
        /// <inheritdoc />
        public Task UpdateCameraShortNameAsync(Guid cameraId, string shortName, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateCameraShortNameAsync(cameraId, shortName, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task UpdateGroupAsync(GroupData groupData, CancellationToken cancellationToken)
        {
            // Direct forward, unlike CreateGroupAsync and DeleteGroupAsync, so its failures are
            // not converted.
            return GetCommandService().UpdateGroupAsync(groupData, cancellationToken);
        }

        /// <inheritdoc />
        public Task UpdateInputIconAsync(Guid inputId, int icon, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateInputIconAsync(inputId, icon, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task UpdateInputPositionAsync(Guid inputId, string gisPoint,CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateInputPositionAsync(inputId, gisPoint, cancellationToken), cancellationToken);
        }
        /// <inheritdoc />
        public Task UpdateOutputIconAsync(Guid outputId, int icon, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateOutputIconAsync(outputId, icon, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task UpdateOutputPositionAsync(Guid outputId, string gisPoint, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateOutputPositionAsync(outputId, gisPoint, cancellationToken), cancellationToken);

        }

        /// <inheritdoc />
        public Task UpdateMicrophoneIconAsync(Guid microphoneId, int icon, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateMicrophoneIconAsync(microphoneId, icon, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task UpdateMicrophonePositionAsync(Guid microphoneId, string gisPoint, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateMicrophonePositionAsync(microphoneId, gisPoint, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task UpdateMonitorAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateMonitorAsync(videoWallId, monitor, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task UpdateMonitorViewAndStateAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateMonitorViewAndStateAsync(videoWallId, monitor, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public VideoOS.RemoteClient.Data.PTZ.IPatrollingProfile UpdatePatrollingProfile(VideoOS.RemoteClient.Data.PTZ.IPatrollingProfile patrollingProfile)
        {
            return CallCommandServiceWithExceptionHandling(commandService => commandService.UpdatePatrollingProfile(patrollingProfile));
        }

        /// <inheritdoc />
        public Task UpdateVideoWallAsync(VideoWall videoWall, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateVideoWallAsync(videoWall, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task UpdateVideoWallPresetAsync(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Preset preset, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateVideoWallPresetAsync(videoWallId, preset, cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public Task UpdateViewAsync(ViewData viewData, CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.UpdateViewAsync(viewData, cancellationToken), cancellationToken);
        }
        /// <inheritdoc />
        public Task WriteAuditLogAsync(string logLevel, string resourceId, string resourceName, string resourceType, string resourceLocation, string userCredentials, string auditType, string accessGranted, string logType, string logEntryId, string description, CancellationToken cancellationToken)
        {
            // Every string is forwarded in declared order without checks; the audit entry's format
            // is up to the selected service.
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.WriteAuditLogAsync(logLevel, resourceId, resourceName, resourceType, resourceLocation, userCredentials, auditType, accessGranted, logType, logEntryId, description, cancellationToken), cancellationToken);
        }
        /// <inheritdoc />
        public Task<AuditLogSettings> GetAuditLogSettingsAsync(CancellationToken cancellationToken)
        {
            return CallCommandServiceWithExceptionHandlingAsync(commandService => commandService.GetAuditLogSettingsAsync(cancellationToken), cancellationToken);
        }

        /// <inheritdoc />
        public async Task SetIdentityTokenCacheAsync([NotNull] ITokenCache identityTokenCache, [NotNull] IdpInfo idpInfo, bool secureConnection, CancellationToken cancellationToken)
        {
            // Both arguments must be non-null. The cache can be set only once: the method throws
            // InvalidOperationException if a cache already exists, including one given to a public
            // constructor.
            identityTokenCache.NullCheck(nameof(identityTokenCache));
            idpInfo.NullCheck(nameof(idpInfo));
            if (IdentityTokenCache != null)
            {
                throw new InvalidOperationException("IdentityTokenCache already set");
            }

            // Updates the version before anything else, so later routing uses it. An IdP version
            // string of 23.2.1 becomes 23.2; an unparsable string leaves the current version
            // unchanged.
            if (Version.TryParse(idpInfo.IdpConfiguration.ServerVersion, out var serverVersion))
            {
                ServerVersion = new Version(serverVersion.Major, serverVersion.Minor);
            }
            IdentityTokenCache = identityTokenCache;
            IdpInfo = idpInfo;
            // Credentials are upgraded before either inner service receives the cache;
            // secureConnection is forwarded to all three calls.
            Credentials.UpgradeToOAuth(secureConnection);
            // VMO first, then the gateway. If the VMO call throws, the gateway is not updated, yet
            // the local cache and IdP info are already set, so calling again throws
            // InvalidOperationException.
            await VMOCommandService.SetIdentityTokenCacheAsync(identityTokenCache, idpInfo, secureConnection, cancellationToken).ConfigureAwait(false);
            await APIGatewayCommandService.SetIdentityTokenCacheAsync(identityTokenCache, idpInfo, secureConnection, cancellationToken).ConfigureAwait(false);
        }

        public Task<bool> ConnectMasterSiteAsync(CancellationToken cancellationToken)
        {
            // Direct forward, routed by the name ConnectMasterSiteAsync; the result reports
            // success as a bool.
            return GetCommandService().ConnectMasterSiteAsync(cancellationToken);
        }

        /// <inheritdoc />
        public Task<(bool, Uri)> ConnectChildSiteAsync(IServerInfo site, bool allowUnsecureConnection, CancellationToken cancellationToken)
        {
            // Direct forward; the tuple returned pairs a success flag with a Uri from the selected
            // service.
            return GetCommandService().ConnectChildSiteAsync(site, allowUnsecureConnection, cancellationToken);
        }

        /// <summary>
        /// Disposes both inner services once, when called with disposing true; Dispose(false) does
        /// nothing here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;
                VMOCommandService.Dispose();
                APIGatewayCommandService.Dispose();
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposes both inner services, then suppresses finalization of this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
