/*
 * Implements the command-service contract against an HTTP API gateway. Part of it is answered over
 * REST through gateway client wrappers, and the rest is taken from a fallback command service
 * passed in at construction. One HttpClient is shared by the configuration, server-log and
 * log-settings clients, which InitializeAsync creates only once an identity token cache and
 * ApiGatewayServiceBaseUrl are set; most public gateway methods throw InvalidOperationException
 * while the configuration client is still null. Configuration and site-hierarchy reads first query
 * the fallback service, copy the sections the gateway does not supply, and fill the rest from
 * gateway calls. Smart-wall and view-group permissions come from a separately initialized security
 * client. Static helpers convert views, view groups and edge-retrieval tasks between the gateway's
 * models and the client's XML definitions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using VideoOS.Common.CommandApi;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.Proxy.SecurityApi;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.RemoteClient.Common.Interfaces;
using VideoOS.RemoteClient.SharedComponent;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.Shared.ServerAPI.ApiGatewayClient;
using VideoOS.Shared.ServerAPI.ApiGatewayClient.Config;
using VideoOS.Shared.ServerAPI.ApiGatewayClient.ServerLogs;
using VideoOS.Shared.ServerAPI.ApiGatewayClient.ServerLogsSettings;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.SharedServerAPICommon;
using VideoOS.Utilities.Validation;
using VideoOS.WebService.Common;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    using IPatrollingProfile = VideoOS.RemoteClient.Data.PTZ.IPatrollingProfile;
    using IPTZArgs = VideoOS.RemoteClient.Common.Drivers.IPTZArgs;
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    /// <summary>
    /// Instances own the HttpClient and the two semaphores they create, and release them in
    /// Dispose. Fallback data fetched during configuration and hierarchy reads is cached in fields,
    /// so those reads must finish before the helpers that depend on them run.
    /// </summary>
    internal class APIGatewayCommandService : ICommandService, ICommandServiceCustomSettings
    {
        /// <summary>
        /// Receives the delegated calls: the fallback configuration snapshot, the fallback site
        /// tree and the VMODomainAndUserName used to name the user's own view group. The
        /// constructor passes it through NullCheck before storing it.
        /// </summary>
        private readonly ICommandService _fallbackCommandService;
        /// <summary>
        /// The three gateway clients built in InitializeClient all receive this one instance, so
        /// its Accept header, decompression and timeout apply to every request they send.
        /// </summary>
        private readonly HttpClient _httpClient;

        private const bool MasterSlaveAllowed = true;
        private const int MasterSlaveVersion = 1;
        /// <summary>
        /// Must be set before InitializeAsync, because CreateLoginSettings reads its Major and
        /// Minor when the security client is initialized.
        /// </summary>
        public Version ServerVersion { get; set; }

        /// <summary>
        /// Stays null until InitializeClient finds both an identity token cache and a base URL;
        /// gateway methods test it and throw "Client not initialized" while it is null.
        /// </summary>
        private ApiGatewayClientConfig ConfigClient { get; set; }
        /// <summary>
        /// Created in the same step as ConfigClient and over the same HttpClient; used only by the
        /// audit-log methods.
        /// </summary>
        private ApiGatewayClientServerLogs ServerLogsClient { get; set; }
        private ApiGatewayClientServerLogsSettings ServerLogsSettingsClient { get; set; }
        /// <summary>
        /// Set by InitializeSecurityClient; the permission helpers use it only after _initialized
        /// has become true.
        /// </summary>
        private SecurityApiClient SecurityApiClient { get; set; }

        [CanBeNull]
        private ILogger Logger { get; }

        /// <summary>
        /// Makes Dispose idempotent: the second and later calls skip releasing resources.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Filled at the start of GetConfigurationAsync; the UpdateWith* helpers that copy sections
        /// read it, so they must run after that await.
        /// </summary>
        private IConfigurationInfo _fallbackConfigurationInfo;
        /// <summary>
        /// Fallback site tree flattened by id in GetMasterSlaveStructureAsync. Every gateway site
        /// id is looked up here with the indexer, so an id absent from the fallback tree throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<Guid, IServerInfo> _fallbackServerInfos;
        /// <summary>
        /// True once SecurityApiClient.Initialize has returned. It is volatile so a value written
        /// on one thread is seen by permission checks on others. It stays false after a failed
        /// attempt, which lets a later InitializeSecurityClient retry.
        /// </summary>
        private volatile bool _initialized = false;
        /// <summary>
        /// Used by GetViewGroupDisplayName and GetViewGroupAsync: its string form becomes the
        /// display name of the user's own view group, and _privateViewGroupXPCOId is the view-group
        /// id answered locally without a gateway request.
        /// </summary>
        private static readonly Guid _privateGroupIdentity = new Guid("F898DAC0-F1A3-4CDE-8103-54A9F73DAFDD");
        private static readonly Guid _privateViewGroupXPCOId = new Guid("4BF8A8B0-54AB-4E82-994F-98D8E9584176");

        /// <summary>
        /// Security namespaces passed to SecurityApiClient for permission checks and cache flushes,
        /// one for smart walls and one for view groups.
        /// </summary>
        internal readonly Guid SmartWallSecurityNamespaceId = new Guid("8732fcac-a63c-46ea-9683-532b4c6644e7");
        internal readonly Guid ViewGroupSecurityNamespaceId = new Guid("ec543c56-adf7-4600-b9ad-97e166552be9");

        /// <summary>
        /// Minimum age of a wall's last recorded permission fetch before
        /// GetSmartWallPermissionsAsync flushes the smart-wall cache again.
        /// </summary>
        private readonly TimeSpan _flushSecurityCacheMinimumDelay = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Single-slot semaphore that guards _smartWallPermissionsFetched and the flush decisions,
        /// since walls and monitors are converted in parallel.
        /// </summary>
        private readonly SemaphoreSlim _smartWallPermissionsFetchedSemaphore = new(1, 1);
        /// <summary>
        /// Maps each smart-wall id to the UTC time its permissions were fetched for the first time
        /// or right after a flush; emptied by FlushSmartWallPermissions.
        /// </summary>
        private readonly Dictionary<Guid, DateTime> _smartWallPermissionsFetched = new();

        // Maximum parallel view fetches used during monitor view population.
        // Throttling here prevents monitor view population from saturating the API Gateway connection pool.
        private const int MaxParallelMonitorViewFetches = 12;
        /// <summary>
        /// Initial and maximum counts are equal, so at most twelve callers of
        /// UpdateMonitorViewInternalAsync hold a slot at once and a thirteenth waits until one is
        /// released.
        /// </summary>
        private readonly SemaphoreSlim _monitorViewFetchThrottle = new(MaxParallelMonitorViewFetches, MaxParallelMonitorViewFetches);

        /// <summary>
        /// Only credentials and the fallback service are mandatory. A null token cache or IdP info
        /// leaves the gateway clients uncreated until SetIdentityTokenCacheAsync supplies them. No
        /// network call is made here.
        /// </summary>
        public APIGatewayCommandService([NotNull] IClientCredentials credentials, [CanBeNull] IdpInfo idpInfo, [CanBeNull] ITokenCache identityTokenCache, [CanBeNull] ILogger logger, [NotNull] ICommandService fallbackCommandService)
        {
            // Both checks run before any field is assigned or the HttpClient is created, so a
            // rejected argument leaves nothing to dispose.
            credentials.NullCheck();
            fallbackCommandService.NullCheck();

            Credentials = credentials;
            IdpInfo = idpInfo;
            IdentityTokenCache = identityTokenCache;
            Logger = logger;
            _fallbackCommandService = fallbackCommandService;

            // The true argument makes the HttpClient dispose its handler too. Automatic
            // decompression hands gzip and deflate responses to the clients already unpacked.
            _httpClient = new HttpClient(new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
            }, true);

            // Accept is cleared first, so application/json is the only media type advertised.
            _httpClient.DefaultRequestHeaders.Accept.Clear();
            _httpClient.DefaultRequestHeaders.Accept.Add(
                new MediaTypeWithQualityHeaderValue("application/json"));
            // The timeout applies to every request of every client sharing this HttpClient. A
            // timed-out request surfaces as TaskCanceledException, which HandleException maps to a
            // communication error.
            _httpClient.Timeout = ClientApplicationConfiguration.APIGatewayCommunication_Timeout;
        }

        /// <summary>
        /// Runs Dispose(bool) with true and then suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Only the managed path releases anything; with disposing false nothing happens. After
        /// disposal the HttpClient and semaphores throw ObjectDisposedException when used, so no
        /// gateway or permission call may follow.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // The flag is set before anything is released, so a repeated call skips the block
                // even if a release below threw.
                _disposed = true;
                _httpClient.Dispose();
                _monitorViewFetchThrottle.Dispose();
                // Releases the smart-wall permission semaphore, the last resource freed here.
                DisposeSecurityClient();
            }
        }

        /// <summary>
        /// Synchronous despite its signature: it builds the gateway clients, then the security
        /// client, and returns a completed task without consulting the token. The boolean result of
        /// InitializeSecurityClient is discarded here; if initialization failed, the permission
        /// helpers throw InvalidOperationException later.
        /// </summary>
        public Task InitializeAsync(CancellationToken cancellationToken)
        {
            // Needs IdentityTokenCache and ApiGatewayServiceBaseUrl. Called before either is set,
            // it leaves ConfigClient null; a later call through SetIdentityTokenCacheAsync builds
            // the clients.
            InitializeClient();
            InitializeSecurityClient();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the login settings handed to SecurityApiClient.Initialize.
        /// InitializeSecurityClient passes a fresh Guid as id and an empty name.
        /// </summary>
        private LoginSettings CreateLoginSettings(Guid id, string name, Uri uri)
        {
            // Without an identity token cache the settings get a null cache; otherwise the cache
            // is wrapped in the internal adapter type.
            DrarivelTokenCacheInternal drarivelTokenCache = null;
            if (IdentityTokenCache != null)
            {
                drarivelTokenCache = new DrarivelTokenCacheInternal(IdentityTokenCache);
            }

            // The access token is marked as included only for OpenIdTokenExchange credentials;
            // every other authentication type leaves it false.
            bool accessTokenIncluded = false;
            if (Credentials != null && Credentials.AuthenticationType == VideoOS.RemoteClient.Common.Login.AuthenticationType.OpenIdTokenExchange)
            {
                accessTokenIncluded = true;
            }

            // Product version strings come from ServerVersion formatted with invariant culture.
            // For example, version 23.2 gives MajorVersion "23", MinorVersion "2" and
            // ProductVersion "23.2". Build and revision are dropped.
            var loginSettings = new LoginSettings(uri, drarivelTokenCache, id, name, accessTokenIncluded)
            {
                ServerProductInfo =
                {
                    MajorVersion = ServerVersion.Major.ToString(CultureInfo.InvariantCulture),
                    MinorVersion = ServerVersion.Minor.ToString(CultureInfo.InvariantCulture),
                    ProductVersion = $"{ServerVersion.Major}.{ServerVersion.Minor}"
                }
            };
            return loginSettings;
        }

        /// <summary>
        /// Runs on every InitializeAsync. When both prerequisites are present it replaces the three
        /// clients with new ones over the same HttpClient; otherwise it leaves them as they were.
        /// </summary>
        private void InitializeClient()
        {
            if (IdentityTokenCache != null && ApiGatewayServiceBaseUrl != null)
            {
                ConfigClient = new ApiGatewayClientConfig(_httpClient, IdentityTokenCache, ApiGatewayServiceBaseUrl);
                ServerLogsClient = new ApiGatewayClientServerLogs(_httpClient, IdentityTokenCache, ApiGatewayServiceBaseUrl);
                ServerLogsSettingsClient = new ApiGatewayClientServerLogsSettings(_httpClient, IdentityTokenCache, ApiGatewayServiceBaseUrl);
            }
        }

        /// <summary>
        /// Returns a new helper on each call; no state is shared with this service.
        /// </summary>
        public IConfigurationHelper CreateConfigurationHelper()
        {
            return new APIGatewayConfigurationHelper();
        }

        public void UpdateCameraCoverageDirection(Guid cameraId, double coverageDirection)
        {
            throw new NotImplementedException();
        }

        public void UpdateCameraCoverageDepth(Guid cameraId, double coverageDepth)
        {
            throw new NotImplementedException();
        }

        public void UpdateCameraCoverageFieldOfView(Guid cameraId, double coverageFieldOfView)
        {
            throw new NotImplementedException();
        }

        public void UpdateCameraCoverage(Guid cameraId, double direction, double depth, double fieldOfView)
        {
            throw new NotImplementedException();
        }

        public bool HasLiftPrivacyMaskPermission()
        {
            throw new NotImplementedException();
        }

        public bool HasLiftPrivacyMaskPermission(bool useHttps, ITokenCache tokenCache)
        {
            throw new NotImplementedException();
        }

        public ReadOnlyCollection<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            throw new NotImplementedException();
        }

        public void DeletePatrollingProfile(Guid patrollingProfileId)
        {
            throw new NotImplementedException();
        }

        public IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            throw new NotImplementedException();
        }

        public Task AdaptAsync(ICommandService commandService, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public void AsyncBookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header,
            string description, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncBookmarkDelete(Guid bookmarkId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncBookmarkGet(Guid bookmarkId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncBookmarkGetNewReference(Guid deviceId, bool live, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers, string optSearchStr, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerFilter, string descriptionFilter, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers, string optSearchStr, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerFilter, string descriptionFilter, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncBookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd,
            string reference, string header,
            string description, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncEventTrigger(Guid eventId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncEventTriggerWithMetadata(Guid eventId, KeyValue[] metadata, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncInputGetState(Guid outputDeviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncJPEGGetAt(Guid deviceId, DateTime time, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncJPEGGetAtOrAfter(Guid deviceId, DateTime time, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncJPEGGetAtOrBefore(Guid deviceId, DateTime time, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncLogin(Guid instanceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncMatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncMulticastContinue(Guid[] deviceIds, Guid[] sessionIds, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncMulticastStart(Guid[] deviceIds, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncMulticastStop(Guid[] deviceIds, Guid[] sessionIds, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncOutputActivate(Guid outputDeviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncOutputDeactivate(Guid outputDeviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncOutputGetState(Guid outputDeviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncOutputTrigger(Guid outputDeviceId, TimeSpan duration, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPresetGetList(Guid deviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPresetMoveTo(Guid deviceId, string presetName, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPresetSet(Guid deviceId, string presetName, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPresetsGet(Guid deviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPresetCreate(Guid deviceId, string presetName, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPresetUpdateName(Guid deviceId, Guid presetId, string newPresetName, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPresetUpdatePosition(Guid deviceId, Guid presetId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPresetDelete(Guid deviceId, Guid presetId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPresetsOrder(Guid deviceId, Guid[] presetIds, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom,
            object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZGetAbsolutePosition(Guid deviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZMoveAbsolute(Guid deviceId, IPTZArgs ptzArgs, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZMoveHome(Guid deviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZMoveRelative(Guid deviceId, IPTZArgs ptzArgs, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZMoveStart(Guid deviceId, IPTZArgs ptzArgs, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZMoveStop(Guid deviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right,
            object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZSendDriverCommand(Guid deviceId, IPTZArgs ptzArgs, string command, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncRestrictedMediaCreate(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart,
            DateTime timeEnd, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncRestrictedMediaQueryAll(object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncRestrictedMediaUpdate(Guid restrictedMediaId, Guid[] devicesToAdd, Guid[] devicesToRemove, string header, string description,
            DateTime timeStart, DateTime timeEnd,
            object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncRestrictedMediaDelete(Guid restrictedMediaId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncRestrictedMediaLiveModeEnter(Guid[] devices, DateTime timeStart, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncRestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart,
            DateTime timeEnd,
            object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncRestrictedMediaLiveQueryAll(object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncRestrictedMediaLiveUpdate(Guid[] devices, DateTime timeStart, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncRestrictedMediaLiveDelete(Guid[] guids, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncSendDriverCommandWithResponse(Guid cameraGuid, string command, string parameter, Action<string, object> responseAction, object userState)
        {
            throw new NotImplementedException();
        }

        public event AsyncResultEventHandler AsyncResult;

        public void AsyncSequencesGet(Guid deviceId, object asyncState, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount)
        {
            throw new NotImplementedException();
        }

        public void AsyncSequencesGetAround(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime, int maxCountBefore,
            int maxCountAfter)
        {
            throw new NotImplementedException();
        }

        public void AsyncSequencesGetAroundWithSpan(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore,
            int maxCountBefore,
            TimeSpan maxTimeAfter, int maxCountAfter)
        {
            throw new NotImplementedException();
        }

        public void AsyncSequencesGetTypes(Guid deviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncSmartSearchCancel(Guid deviceId, Guid smartSearchId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncSmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncSmartSearchGetStatus(Guid deviceId, Guid smartSearchId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncSmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity,
            ITimeDuration searchInterval, IImageMask searchMask,
            bool ignoreInitialMotion, ISize resultMotionMaskSize, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncStartRecording(Guid deviceId, long recordingTimeMicroSeconds, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncTimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncMarkedDataGetNewReference(Guid[] deviceId, bool live, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncMarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header,
            string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncMarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header,
            string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncMarkedDataDelete(Guid[] markedDataId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncMarkedDataGet(Guid markedDataId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncMarkedDataSearch(Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime,
            DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex,
            int pageSize, SortOrderOption sortOrder, bool sortAscending, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncStartManualRecording(Guid[] deviceIds, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncStopManualRecording(Guid[] deviceIds, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncIsManualRecording(Guid[] deviceIds, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZReserveSession(Guid deviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZPausePatrollingSession(Guid deviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZReleaseSession(Guid deviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZGetSessionInfo(Guid deviceId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void AsyncPTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId, object asyncState)
        {
            throw new NotImplementedException();
        }

        public Bookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header,
            string description)
        {
            throw new NotImplementedException();
        }

        public void BookmarkDelete(Guid bookmarkId)
        {
            throw new NotImplementedException();
        }

        public Bookmark BookmarkGet(Guid bookmarkId)
        {
            throw new NotImplementedException();
        }

        public BookmarkReference BookmarkGetNewReference(Guid deviceId, bool live)
        {
            throw new NotImplementedException();
        }

        public Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            throw new NotImplementedException();
        }

        public Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
            string headerFilter, string descriptionFilter)
        {
            throw new NotImplementedException();
        }

        public Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds,
            string[] optUsers,
            string optSearchStr)
        {
            throw new NotImplementedException();
        }

        public Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds,
            string[] optUsers,
            string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter,
            string descriptionFilter)
        {
            throw new NotImplementedException();
        }

        public Bookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference,
            string header,
            string description)
        {
            throw new NotImplementedException();
        }

        public Task<ServerAPISmartClientVersion> CheckSmartClientVersionAsync(int major, int minor, string revision, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public ServerAPISmartClientVersion CheckSmartClientVersion(int major, int minor, string revision)
        {
            throw new NotImplementedException();
        }

        public Task<bool> IsOnlineAsync(CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Set only through SetLookupConfiguration. CreateEdgeRetrievalTaskAsync resolves device
        /// ids through it, so it must be set before that call.
        /// </summary>
        public IServerConfiguration Configuration { get; private set; }

        public IClientCredentials Credentials { get; }

        /// <summary>
        /// Assigned in the constructor and at most once more through SetIdentityTokenCacheAsync,
        /// which throws if it already holds a cache.
        /// </summary>
        public ITokenCache IdentityTokenCache { get; private set; }

        public IdpInfo IdpInfo { get; private set; }
        
        public string DualAuthorizationId { get; }

        public string DomainAndUserName
        {
            get;
        }

        public string VMODomainAndUserName
        {
            get;
        }

        public void EventTrigger(Guid eventId)
        {
            throw new NotImplementedException();
        }

        public Task<ClientProfile> GetClientProfileAsync(bool withSetting, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public ClientProfile GetClientProfile(bool withSetting)
        {
            throw new NotImplementedException();
        }

        public Task<CustomSetting> GetCustomSettingDataGlobalAsync(Guid customSettingsId, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public Task<CustomSetting> GetCustomSettingDataUser2Async(Guid customSettingsId, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public Task<ProductInfo> GetProductInfoAsync(CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public int GetProtocolVersion()
        {
            throw new NotImplementedException();
        }

        public Task<int> GetProtocolVersionAsync(CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public int GetServerVersion()
        {
            throw new NotImplementedException();
        }

        public Task<int> GetServerVersionAsync(CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public Task<string> GetServiceRegistrationServiceDataAsync(ServiceInfo serviceInfo, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public Task<ServiceInfo[]> GetServiceRegistrationServicesAsync(CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public string GetServiceRegistrationServiceData(ServiceInfo serviceInfo)
        {
            throw new NotImplementedException();
        }

        public ServiceInfo[] GetServiceRegistrationServices()
        {
            throw new NotImplementedException();
        }

        public Task<SystemLicenseInfo> GetSystemLicenseInfoAsync(CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public SystemLicenseInfo GetSystemLicenseInfo()
        {
            throw new NotImplementedException();
        }

        public List<ISystemDashboard> GetSystemDashboards()
        {
            throw new NotImplementedException();
        }

        public List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(string[] ids)
        {
            throw new NotImplementedException();
        }

        public List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(string[] types)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<FailoverServerInfo> GetAllFailoverServers()
        {
            throw new NotImplementedException();
        }

        public Task<List<VideoOS.RemoteClient.Data.VideoWall.VideoWall>> GetVideoWallsAsync()
        {
            throw new NotImplementedException();
        }

        public List<VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData> GetViewLayouts()
        {
            throw new NotImplementedException();
        }

        public IOState InputGetState(Guid outputDeviceId)
        {
            throw new NotImplementedException();
        }

        public bool IsSlaveServer { get; }

        public IJPEGData JPEGGetAt(Guid deviceId, DateTime time)
        {
            throw new NotImplementedException();
        }

        public IJPEGData JPEGGetAtOrAfter(Guid deviceId, DateTime time)
        {
            throw new NotImplementedException();
        }

        public IJPEGData JPEGGetAtOrBefore(Guid deviceId, DateTime time)
        {
            throw new NotImplementedException();
        }

        public Task<LoginResult> LoginAsync(Guid instanceId, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public LoginResult Login(Guid instanceId)
        {
            throw new NotImplementedException();
        }

        public string LoginToken { get; }
        public event EventHandler<ServerIdEventArgs> LoginTokenChangedEvent;

        public void Logout()
        {
            throw new NotImplementedException();
        }

        public void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public void OutputActivate(Guid outputDeviceId)
        {
            throw new NotImplementedException();
        }

        public void OutputDeactivate(Guid outputDeviceId)
        {
            throw new NotImplementedException();
        }

        public IOState OutputGetState(Guid outputDeviceId)
        {
            throw new NotImplementedException();
        }

        public void OutputTrigger(Guid outputDeviceId, TimeSpan duration)
        {
            throw new NotImplementedException();
        }

        public string[] PresetGetList(Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public void PresetMoveTo(Guid deviceId, string presetName)
        {
            throw new NotImplementedException();
        }

        public void PresetSet(Guid deviceId, string presetName)
        {
            throw new NotImplementedException();
        }

        public ReadOnlyCollection<Preset> PresetsGet(Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public Guid PresetCreate(Guid deviceId, string presetName)
        {
            throw new NotImplementedException();
        }

        public void PresetUpdateName(Guid deviceId, Guid presetId, string newPresetName)
        {
            throw new NotImplementedException();
        }

        public void PresetUpdatePosition(Guid deviceId, Guid presetId)
        {
            throw new NotImplementedException();
        }

        public void PresetDelete(Guid deviceId, Guid presetId)
        {
            throw new NotImplementedException();
        }

        public void PresetsOrder(Guid deviceId, Guid[] presetIds)
        {
            throw new NotImplementedException();
        }

        public int ProtocolVersion { get; }

        public void PTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom)
        {
            throw new NotImplementedException();
        }

        public IPTZArgs PTZGetAbsolutePosition(Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public void PTZMoveAbsolute(Guid deviceId, IPTZArgs ptzArgs)
        {
            throw new NotImplementedException();
        }

        public void PTZMoveHome(Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public void PTZMoveRelative(Guid deviceId, IPTZArgs ptzArgs)
        {
            throw new NotImplementedException();
        }

        public void PTZMoveStart(Guid deviceId, IPTZArgs ptzArgs)
        {
            throw new NotImplementedException();
        }

        public void PTZMoveStop(Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public void PTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double right, double bottom)
        {
            throw new NotImplementedException();
        }

        public void PTZReserveSession(Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public void PTZReleaseSession(Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public IPtzSessionInfo PTZGetSessionInfo(Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public void PTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId)
        {
            throw new NotImplementedException();
        }

        public void PTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId)
        {
            throw new NotImplementedException();
        }

        public Change[] QueryChanges(DateTime changesFrom)
        {
            throw new NotImplementedException();
        }

        public RecorderFailoverInfo QueryRecorderInfo(Guid recorderID)
        {
            throw new NotImplementedException();
        }

        public event EventHandler<RestartEventArgs> RestartEvent;

        public RestrictedMediaResult RestrictedMediaCreate(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            throw new NotImplementedException();
        }

        public ReadOnlyCollection<RestrictedMedia> RestrictedMediaQueryAll()
        {
            throw new NotImplementedException();
        }

        public RestrictedMediaResult RestrictedMediaUpdate(Guid restrictedMediaId, Guid[] devicesToAdd, Guid[] devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            throw new NotImplementedException();
        }

        public RestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaId)
        {
            throw new NotImplementedException();
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] devices, DateTime timeStart)
        {
            throw new NotImplementedException();
        }

        public RestrictedMediaResult RestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            throw new NotImplementedException();
        }

        public ReadOnlyCollection<RestrictedMediaLive> RestrictedMediaLiveQueryAll()
        {
            throw new NotImplementedException();
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] devices, DateTime timeStart)
        {
            throw new NotImplementedException();
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] devices)
        {
            throw new NotImplementedException();
        }

        public ISequenceEntry[] SequencesGet(Guid deviceId, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount)
        {
            throw new NotImplementedException();
        }

        public ISequenceEntry[] SequencesGetAround(Guid deviceId, Guid sequenceType, DateTime centerTime, int maxCountBefore, int maxCountAfter)
        {
            throw new NotImplementedException();
        }

        public ISequenceEntry[] SequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore,
            int maxCountBefore,
            TimeSpan maxTimeAfter, int maxCountAfter)
        {
            throw new NotImplementedException();
        }

        public ISequenceType[] SequencesGetTypes(Guid deviceId)
        {
            throw new NotImplementedException();
        }

        public Uri ServerAddress { get; set; }

        public Guid ServerId { get; set; }

        public bool ServerSupportsCache { get; }

        public ServerTypes ServerType { get; set; }
        public Uri ServerCommandServiceUrl { get; set; }
        public Uri ServiceRegistrationServiceUrl { get; set; }
        /// <summary>
        /// Base address of the gateway. It must be set before InitializeAsync, because both
        /// InitializeClient and InitializeSecurityClient return early while it is null. The
        /// security client uses only its scheme, host and port.
        /// </summary>
        public Uri ApiGatewayServiceBaseUrl { get; set; }

        public Task<SetCustomSettingResultType> SetCustomSettingDataGlobalAsync(Guid customSettingsId, CustomSettingData customSettingData,
            bool forceOverride,
            CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public Task<SetCustomSettingResultType> SetCustomSettingDataUser2Async(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride,
            CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stores the reference as given, null included; nothing else is refreshed.
        /// </summary>
        public void SetLookupConfiguration([CanBeNull] IServerConfiguration serverConfiguration)
        {
            Configuration = serverConfiguration;
        }

        public void SmartSearchCancel(Guid deviceId, Guid smartSearchId)
        {
            throw new NotImplementedException();
        }

        public ISmartSearchResult SmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch)
        {
            throw new NotImplementedException();
        }

        public ISmartSearchStatus SmartSearchGetStatus(Guid deviceId, Guid smartSearchId)
        {
            throw new NotImplementedException();
        }

        public Guid SmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask,
            bool ignoreInitialMotion, ISize resultMotionMaskSize)
        {
            throw new NotImplementedException();
        }

        public void StopTokenRefresh()
        {
            throw new NotImplementedException();
        }

        public ITimeLineInformationData[] TimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount)
        {
            throw new NotImplementedException();
        }

        public string ServerTimeZoneId { get; }
        public MarkedDataReference MarkedDataGetNewReference(Guid[] deviceId, bool live)
        {
            throw new NotImplementedException();
        }

        public MarkedDataResult MarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header,
            string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            throw new NotImplementedException();
        }

        public MarkedDataResult MarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header,
            string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            throw new NotImplementedException();
        }

        public MarkedDataResult[] MarkedDataDelete(Guid[] markedDataId)
        {
            throw new NotImplementedException();
        }

        public MarkedData MarkedDataGet(Guid markedDataId)
        {
            throw new NotImplementedException();
        }

        public MarkedData[] MarkedDataSearch(Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime,
            DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo,
            int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            throw new NotImplementedException();
        }

        public void SetDualAuthorizationId(string authorizationId)
        {
            
        }

        public Task<string> AuthorizeAsync(string requestingUser, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public string GetFeatureParameterValue(string featureName, string parameterName)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ViewGroupData>> GetViewGroupsAsync(CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public Task<IList<GroupData>> GetSubGroupsAsync(Guid groupId, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public Task<IList<ViewData>> GetViewsAsync(Guid groupId, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public bool HasOverallPermission(Guid securityNamespace, string securityAction)
        {
            throw new NotImplementedException();
        }

        public void RegisterPluginIntegrations(IEnumerable<PluginDefinition> pluginDefinitions)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Probes the gateway with a system-address listing and discards the data. Success means
        /// the request did not throw; any failure reaches the caller as the client's exception, so
        /// Success is the only value ever returned.
        /// </summary>
        public async Task<VerifyApiGatewayUrlResult> VerifyApiGatewayUrlAsync(CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            await ConfigClient.GetAllsystemAddressesAsync(cancellationToken).ConfigureAwait(false);
            return VerifyApiGatewayUrlResult.Success;
        }

        /// <summary>
        /// Upgrade path for a service constructed without a token cache. The order matters: cache
        /// and IdP are stored, the credentials are upgraded to OAuth, and only then does
        /// InitializeAsync build the clients that need the cache.
        /// </summary>
        public Task SetIdentityTokenCacheAsync([NotNull] ITokenCache identityTokenCache, [NotNull] IdpInfo idpInfo, bool secureConnection, CancellationToken cancellationToken)
        {
            identityTokenCache.NullCheck();
            idpInfo.NullCheck();

            // A second call throws, so the clients cannot be rebuilt over a different cache
            // through this path.
            if (IdentityTokenCache != null)
            {
                throw new InvalidOperationException("IdentityTokenCache already set");
            }
            
            IdentityTokenCache = identityTokenCache;
            IdpInfo = idpInfo;
            
            // secureConnection is forwarded unchanged to the credentials' upgrade.
            Credentials.UpgradeToOAuth(secureConnection);

            return InitializeAsync(cancellationToken);
        }
        
        public bool CanClientLogin { get; }

        public Task<bool> ConnectMasterSiteAsync(CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public Task<(bool, Uri)> ConnectChildSiteAsync(IServerInfo site, bool allowUnsecureConnection,
            CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public event EventHandler<VideoOS.RemoteClient.Data.EventArgs.ErrorOccuredEventArgs> ErrorOccurred;


        /// <summary>
        /// Translates an exception into the CommandAPI exception family and keeps the original as
        /// inner exception. Gateway client errors are mapped by HTTP status, transport failures and
        /// cancellations become communication errors, and anything else becomes an internal error.
        /// </summary>
        public Common.CommandApi.CommandAPIException HandleException(Exception ex)
        {
            // Newlines become spaces and the ends are trimmed, so "Bad\nRequest\n" turns into "Bad
            // Request". Carriage returns are left in place.
            var message = ex.Message.Replace("\n", " ").Trim();
            
            if (ex is IApiGatewayClientException apiGatewayClientException)
            {

                // 400 gives bad request, both 401 and 403 give unauthorized, and 404 gives
                // unreachable server. Any other code, for example 500 or 409, gives a plain
                // internal exception with the unprefixed message.
                switch (apiGatewayClientException.StatusCode)
                {
                    case 400:
                        return new Common.CommandApi.CommandAPIGatewayBadRequestException(message, ex);
                    case 401:
                        return new Common.CommandApi.CommandAPIUnauthorizedException(message, ex);
                    case 403:
                        return new Common.CommandApi.CommandAPIUnauthorizedException(message, ex);
                    case 404:
                        return new Common.CommandApi.CommandAPIInternalUnreachableServerException(message, ex);
                    default:
                        return new Common.CommandApi.CommandAPIInternalException(message, ex);
                }
            }
            else if (ex is HttpRequestException or TaskCanceledException)
            {
                // HttpRequestException covers connection failures. TaskCanceledException also
                // covers HttpClient timeouts, so a request that runs past the configured timeout
                // lands here.
                return new Common.CommandApi.CommandAPICommunicationException(message, ex);
            }
            else
            {
                // Only this branch prefixes the text; a message "x failed" becomes "Internal error
                // - x failed".
                return new Common.CommandApi.CommandAPIInternalException($"Internal error - {message}", ex);
            }
        }

        /// <summary>
        /// Lazily yields every token below obj, depth first, using an explicit stack, so nesting
        /// depth adds no call-stack frames. Children are pushed in order and popped last-in
        /// first-out, so siblings come out reversed. For {a:1,b:2}, the order is property b, its
        /// value 2, property a, then 1.
        /// </summary>
        private IEnumerable<JToken> AllExceptionJsonTokens(JObject obj)
        {
            var toSearch = new Stack<JToken>(obj.Children());
            while (toSearch.Count > 0)
            {
                var inspected = toSearch.Pop();
                yield return inspected;
                foreach (var child in inspected)
                    toSearch.Push(child);
            }
        }

        
        /// <summary>
        /// Sends a partial update: the body holds only Id and GisPoint, and updateFields names
        /// exactly those two properties for the patch. gisPoint is passed as given.
        /// </summary>
        public async Task UpdateCameraPositionAsync(Guid cameraId, string gisPoint, CancellationToken token)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            var body = new Cameras { Id = cameraId, GisPoint = gisPoint };
            var updateFields = new HashSet<string> { "Id", "GisPoint" };
            await ConfigClient.PatchCameraByIdAsync(cameraId, body, updateFields, token).ConfigureAwait(false);
        }

        public async Task UpdateCameraShortNameAsync(Guid cameraId, string shortName, CancellationToken token)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            // Unlike the position and icon updates, the short name goes through NullCheck before
            // any request is made.
            shortName.NullCheck();
            var body = new Cameras { Id = cameraId, ShortName = shortName };
            var updateFields = new HashSet<string> { "Id", "ShortName" };
            await ConfigClient.PatchCameraByIdAsync(cameraId, body, updateFields, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Same partial-patch pattern as the position update, with Icon as the changed field; the
        /// integer is sent as given.
        /// </summary>
        public async Task UpdateCameraIconAsync(Guid cameraId, int icon, CancellationToken token)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            var body = new Cameras { Id = cameraId, Icon = icon };
            var updateFields = new HashSet<string> { "Id", "Icon" };
            await ConfigClient.PatchCameraByIdAsync(cameraId, body, updateFields, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Microphones, inputs and outputs use the same two-field patch pattern, each through its
        /// own endpoint and body type.
        /// </summary>
        public async Task UpdateMicrophonePositionAsync(Guid microphoneId, string gisPoint, CancellationToken token)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            var body = new Microphones { Id = microphoneId, GisPoint = gisPoint };
            var updateFields = new HashSet<string> { "Id", "GisPoint" };
            await ConfigClient.PatchMicrophoneByIdAsync(microphoneId, body, updateFields, token).ConfigureAwait(false);
        }

        public async Task UpdateMicrophoneIconAsync(Guid microphoneId, int icon, CancellationToken token)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            var body = new Microphones { Id = microphoneId, Icon = icon };
            var updateFields = new HashSet<string> { "Id", "Icon" };
            await ConfigClient.PatchMicrophoneByIdAsync(microphoneId, body, updateFields, token).ConfigureAwait(false);
        }

        public async Task UpdateInputPositionAsync(Guid inputId, string gisPoint, CancellationToken token)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            var body = new InputEvents { Id = inputId, GisPoint = gisPoint };
            var updateFields = new HashSet<string> { "Id", "GisPoint" };
            await ConfigClient.PatchInputByIdAsync(inputId, body, updateFields, token).ConfigureAwait(false);
        }

        public async Task UpdateInputIconAsync(Guid inputId, int icon, CancellationToken token)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            var body = new InputEvents { Id = inputId, Icon = icon };
            var updateFields = new HashSet<string> { "Id", "Icon" };
            await ConfigClient.PatchInputByIdAsync(inputId, body, updateFields, token).ConfigureAwait(false);
        }

        public async Task UpdateOutputPositionAsync(Guid outputId, string gisPoint, CancellationToken token)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            var body = new Outputs { Id = outputId, GisPoint = gisPoint };
            var updateFields = new HashSet<string> { "Id", "GisPoint" };
            await ConfigClient.PatchOutputByIdAsync(outputId, body, updateFields, token).ConfigureAwait(false);
        }

        public async Task UpdateOutputIconAsync(Guid outputId, int icon, CancellationToken token)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            var body = new Outputs { Id = outputId, Icon = icon };
            var updateFields = new HashSet<string> { "Id", "Icon" };
            await ConfigClient.PatchOutputByIdAsync(outputId, body, updateFields, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Creates a storage-retrieval task for one device and returns it in the client's task
        /// shape. It needs ConfigClient and Configuration. The device's concrete type picks the
        /// endpoint, and a second request reads the new task back to obtain its state, progress and
        /// metadata.
        /// </summary>
        public async Task<IEdgeRetrievalTask> CreateEdgeRetrievalTaskAsync(Guid deviceId, Guid recorderId, DateTime startTime, DateTime endTime, string metadata, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            // An id the lookup configuration does not know ends the call before any request is
            // sent.
            var device = Configuration.GetDevice(deviceId);
            if (device == null)
            {
                throw new InvalidOperationException("Unknown device");
            }

            // metadata is an XML string parsed into a RetrievalMetadata object; its Identifier and
            // RelatedTaskIdentifiers feed the request body.
            var metadataObject = GetMetadata(metadata);

            // Times use the round-trip "O" format with invariant culture, which keeps fractional
            // seconds and offset information. Related task ids are joined with bare commas, so two
            // ids give "id1,id2".
            var taskRequest = new RetrieveEdgeStorage_RequestBody
            {
                StartTime = startTime.ToString("O", CultureInfo.InvariantCulture),
                EndTime = endTime.ToString("O", CultureInfo.InvariantCulture),
                Identifier = metadataObject.Identifier.ToString(),
                RelatedTasks = string.Join(",", metadataObject.RelatedTaskIdentifiers.Select(x => x.ToString()))
            };

            IDictionary<string, object> additionalProperties;
            // Camera, Microphone, Speaker and MetadataDevice each post the same
            // "RetrieveEdgeStorage" task to their own endpoint; any other device type throws
            // before a request.
            if( device is Camera)
            {
                var taskResponse = await ConfigClient.PostTaskForCamerasAsync("RetrieveEdgeStorage", taskRequest, deviceId, cancellationToken).ConfigureAwait(false);
                additionalProperties = taskResponse.Result.AdditionalProperties;
            }
            else if (device is Microphone)
            {
                var taskResponse = await ConfigClient.PostTaskForMicrophonesAsync("RetrieveEdgeStorage", taskRequest, deviceId, cancellationToken).ConfigureAwait(false);
                additionalProperties = taskResponse.Result.AdditionalProperties;
            }
            else if (device is Speaker)
            {
                var taskResponse = await ConfigClient.PostTaskForSpeakersAsync("RetrieveEdgeStorage", taskRequest, deviceId, cancellationToken).ConfigureAwait(false);
                additionalProperties = taskResponse.Result.AdditionalProperties;
            }
            else if (device is MetadataDevice)
            {
                var taskResponse = await ConfigClient.PostTaskForMetadataAsync("RetrieveEdgeStorage", taskRequest, deviceId, cancellationToken).ConfigureAwait(false);
                additionalProperties = taskResponse.Result.AdditionalProperties;
            }
            else
            {
                throw new InvalidOperationException("Unknown device type");
            }

            // Start and end come from the creation response, not from the read-back below, and
            // they are the values the returned object carries.
            var taskStartTime = additionalProperties.GetValue<DateTime>("startTime");
            var taskEndTime = additionalProperties.GetValue<DateTime>("endTime");

            // The new task's id is path.id in the response. A missing id throws
            // InvalidOperationException; the cast to long needs a numeric value.
            var path = additionalProperties.GetValue<JObject>("path");
            var idToken = path.GetValue("id", StringComparison.InvariantCulture);
            if (idToken == null) throw new InvalidOperationException("Id not found in response");
            var taskId = (long)idToken;

            // Reads the task back by id to take its state, progress and the metadata rebuilt by
            // ConvertFromAPIGatewayEdgeRetrievalTask.
            var dto = await GetEdgeRetrievalTaskAsync(taskId, cancellationToken).ConfigureAwait(false);

            return new EdgeRetrievalTaskFromAPIGateway(taskId, taskStartTime, taskEndTime, deviceId, dto.State, dto.Progress, dto.Metadata);
        }

        /// <summary>
        /// Fetches one task by id, sent as an invariant-culture decimal string, and converts it.
        /// </summary>
        public async Task<IEdgeRetrievalTask> GetEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            var resp = await ConfigClient.GettasksByIdAsync(null, taskId.ToString(CultureInfo.InvariantCulture), cancellationToken).ConfigureAwait(false);
            return ConvertFromAPIGatewayEdgeRetrievalTask(resp.Data);
        }

        /// <summary>
        /// Posts a "TaskStop" task against the given id. The response is not inspected, so
        /// completion only means the request did not throw.
        /// </summary>
        public async Task StopEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            var resp = await ConfigClient.PostTaskForTasksAsync("TaskStop", taskId.ToString(CultureInfo.InvariantCulture), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Lists all gateway tasks and keeps only those whose taskType equals "StorageRetrieval",
        /// ignoring case; other types are skipped before any conversion.
        /// </summary>
        public async Task<IEnumerable<IEdgeRetrievalTask>> GetAllEdgeRetrievalTasksAsync(CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            
            var result = new List<IEdgeRetrievalTask>();
            var resp = await ConfigClient.GetAlltasksAsync(cancellationToken).ConfigureAwait(false);
            foreach (var task in resp.Array)
            {
                // The try also covers reading taskType, so a task without that property is dropped
                // just like one whose conversion fails, and the remaining tasks are still
                // returned.
                try
                {
                    var taskType = task.AdditionalProperties.GetValue<string>("taskType");
                    if (!taskType.Equals("StorageRetrieval", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                
                    result.Add(ConvertFromAPIGatewayEdgeRetrievalTask(task));
                }
                catch (Exception)
                {
                    // do not care about tasks that fails during conversion
                }
            }
            
            return result;
        }

        /// <summary>
        /// Immutable holder returned by the edge-retrieval methods; every property is set once in
        /// the constructor.
        /// </summary>
        public class EdgeRetrievalTaskFromAPIGateway : IEdgeRetrievalTask
        {
            public long TaskId { get; }
            public DateTime StartTime { get; }
            public DateTime EndTime { get; }
            public Guid DeviceId { get; }
            public EdgeRetrievalTaskStates State { get; }
            public int Progress { get; }
            public string Metadata { get; }

            public EdgeRetrievalTaskFromAPIGateway(
                long taskId,
                DateTime startTime,
                DateTime endTime,
                Guid deviceId,
                EdgeRetrievalTaskStates state,
                int progress,
                string metadata)
            {
                TaskId = taskId;
                StartTime = startTime;
                EndTime = endTime;
                DeviceId = deviceId;
                State = state;
                Progress = progress;
                Metadata = metadata;
            }
        }

        /// <summary>
        /// Maps one gateway task's AdditionalProperties to the client shape. It reads startTime,
        /// endTime, creationTime, state, relations.self.id, device.id, userName and relatedTasks. A
        /// missing self id or device id throws InvalidOperationException.
        /// </summary>
        private static EdgeRetrievalTaskFromAPIGateway ConvertFromAPIGatewayEdgeRetrievalTask(Tasks edgeTask)
        {
            var progress = 0;
            // progress is optional and stays 0 when absent. The long value is formatted and parsed
            // again as int, so 75 stays 75, but a value above int.MaxValue throws
            // OverflowException.
            if (edgeTask.AdditionalProperties.ContainsKey("progress"))
            {
                progress = int.Parse(edgeTask.AdditionalProperties.GetValue<long>("progress").ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }

            var startTime = edgeTask.AdditionalProperties.GetValue<DateTime>("startTime");
            var endTime = edgeTask.AdditionalProperties.GetValue<DateTime>("endTime");
            var creationTime = edgeTask.AdditionalProperties.GetValue<DateTime>("creationTime");

            var state = edgeTask.AdditionalProperties.GetValue<string>("state");
            var taskState = ConvertFromAPIGatewayTaskStateToEdgeRetrievalState(state);

            var relations = edgeTask.AdditionalProperties.GetValue<JObject>("relations");
            // The task id is the self.id path inside relations, parsed as a decimal long with
            // invariant culture.
            var idToken = relations.SelectToken("self.id");
            if (idToken == null) throw new InvalidOperationException("Id not found in task");
            var taskId = long.Parse(idToken.ToString(), CultureInfo.InvariantCulture);

            var device = edgeTask.AdditionalProperties.GetValue<JObject>("device");
            var deviceIdToken = device.SelectToken("id");
            if (deviceIdToken == null) throw new InvalidOperationException("DeviceId not found in task");
            // device.id must be a Guid string; Guid.Parse throws FormatException otherwise.
            var deviceId = Guid.Parse(deviceIdToken.ToString());

            var account = edgeTask.AdditionalProperties.GetValue<string>("userName");

            var relatedTasks = edgeTask.AdditionalProperties.GetValue<JToken>("relatedTasks");
            // relatedTasks is read as a sequence of strings, each parsed as a Guid; an empty array
            // gives an empty list.
            var relatedTaskIdentifiers = relatedTasks.Values<string>().Select(x => Guid.Parse(x)).ToList();

            // Metadata is rebuilt as an XML string from the creation time, the account name and
            // the related ids.
            var metadata = CreateMetadata(creationDate: creationTime, account, relatedTaskIdentifiers);
            
            return new EdgeRetrievalTaskFromAPIGateway(taskId, startTime, endTime, deviceId, taskState, progress, metadata);
        }

        /// <summary>
        /// Case-insensitive through ToUpperInvariant: "InProgress" and "INPROGRESS" both give
        /// InProgress, "Completed" gives Stopped and "Error" gives Failed. A null string throws
        /// NullReferenceException.
        /// </summary>
        private static EdgeRetrievalTaskStates ConvertFromAPIGatewayTaskStateToEdgeRetrievalState(string taskStateObject)
        {
            var taskEnum = taskStateObject.ToUpperInvariant();
            switch (taskEnum)
            {
                case "IDLE":
                    return EdgeRetrievalTaskStates.None;
                case "INPROGRESS":
                    return EdgeRetrievalTaskStates.InProgress;
                case "ERROR":
                    return EdgeRetrievalTaskStates.Failed;
                case "SUCCESS":
                    return EdgeRetrievalTaskStates.Succeeded;
                case "COMPLETED":
                    return EdgeRetrievalTaskStates.Stopped;
            }

            // Any unrecognized state, for example "Paused", falls back to None, the same value
            // IDLE gives.
            return EdgeRetrievalTaskStates.None;
        }

        /// <summary>
        /// Serializes a RetrievalMetadata with XmlSerializer into a string. Writing to a
        /// StringBuilder yields characters rather than bytes, so no byte order mark arises, and the
        /// declaration is omitted.
        /// </summary>
        private static string CreateMetadata(DateTime creationDate, string userName, List<Guid> relatedTaskIdentifiers)
        {
            var metadata = new VideoOS.RemoteClient.Data.EdgeRetrieval.RetrievalMetadata();
            metadata.CreationDate = creationDate;
            metadata.UserName = userName;
            foreach (var id in relatedTaskIdentifiers)
            {
                metadata.RelatedTaskIdentifiers.Add(id);
            }

            var metadataSerializer = new XmlSerializer(typeof(VideoOS.RemoteClient.Data.EdgeRetrieval.RetrievalMetadata));
            StringBuilder sb = new StringBuilder();
            var settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;

            using (XmlWriter xmlWriter = XmlWriter.Create(sb, settings))
            {
                metadataSerializer.Serialize(xmlWriter, metadata);
                return sb.ToString();
            }
        }
        
        /// <summary>
        /// Parses a metadata XML string through RetrievalMetadata's own ReadXml. DTDs in the input
        /// are ignored rather than rejected, unlike in LoadSafeXml. A null string makes
        /// StringReader throw ArgumentNullException.
        /// </summary>
        private static VideoOS.RemoteClient.Data.EdgeRetrieval.RetrievalMetadata GetMetadata(string metadata)
        {
            var metadataObject = new VideoOS.RemoteClient.Data.EdgeRetrieval.RetrievalMetadata();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            using (XmlReader xmlReader = XmlReader.Create(new StringReader(metadata), settings))
            {
                metadataObject.ReadXml(xmlReader);
            }

            return metadataObject;
        }
        
        /// <summary>
        /// Builds the configuration snapshot. Site details, device groups, event type groups and
        /// event types come from the gateway. Options, recorders, application access, failover
        /// interval, licenses, device mappings, system event types, matrix monitors, bookmark
        /// settings and retention settings are copied unchanged from the fallback snapshot.
        /// </summary>
        public async Task<IConfigurationInfo> GetConfigurationAsync(CancellationToken cancellationToken)
        {
            // Must come first: the copy helpers below read _fallbackConfigurationInfo, which this
            // assignment fills.
            _fallbackConfigurationInfo = await _fallbackCommandService.GetConfigurationAsync(cancellationToken);

            APIGatewayConfigurationInfo configInfo = new APIGatewayConfigurationInfo();

            // The steps run one at a time in this order, and a failure in any of them abandons the
            // whole snapshot.
            await UpdateWithServerDetailsAsync(configInfo, cancellationToken);
            await UpdateWithServerOptionsAsync(configInfo, cancellationToken);
            await UpdateWithRecordersAsync(configInfo, cancellationToken);

            await UpdateWithApplicationAccessAsync(configInfo, cancellationToken);
            await UpdateWithFailoverCheckIntervalAsync(configInfo, cancellationToken);
            await UpdateWithLicensesAsync(configInfo, cancellationToken);
            await UpdateWithDeviceMappingsAsync(configInfo, cancellationToken);

            // Each device-group tree is walked recursively with two requests per group, so large
            // hierarchies cost many sequential round trips.
            await UpdateWithCameraGroupsAsync(configInfo, cancellationToken);
            await UpdateWithInputGroupsAsync(configInfo, cancellationToken);
            await UpdateWithOutputGroupAsync(configInfo, cancellationToken);
            await UpdateWithMicrophoneGroupsAsync(configInfo, cancellationToken);
            await UpdateWithSpeakerGroupsAsync(configInfo, cancellationToken);
            await UpdateWithMetadataDeviceGroupsAsync(configInfo, cancellationToken);

            await UpdateWithEventTypeGroupsAsync(configInfo, cancellationToken);
            // Must follow UpdateWithEventTypeGroupsAsync, because it iterates the
            // configInfo.EventTypeGroups set by that step.
            await UpdateWithEventTypesAsync(configInfo, cancellationToken);
            await UpdateWithSystemEventTypesAsync(configInfo, cancellationToken);

            await UpdateWithMatrixMonitorsAsync(configInfo, cancellationToken);
            await UpdateWithBookmarkSettingsAsync(configInfo, cancellationToken);
            await UpdateWithRetentionSettingsAsync(configInfo, cancellationToken);

            return configInfo;
        }

        /// <summary>
        /// Takes the first site as this server; an empty site list makes First throw
        /// InvalidOperationException.
        /// </summary>
        private async Task UpdateWithServerDetailsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            var sitesResp = await ConfigClient.GetAllsitesAsync(cancellationToken);
            var site = sitesResp.Array.First();

            configInfo.ServerId = site.Id;
            configInfo.ServerName = site.Name;
            configInfo.ServerDescription = site.Description;
        }

        /// <summary>
        /// This and the other copy helpers assign the fallback values as they are and return a
        /// completed task; the token is not used.
        /// </summary>
        private Task UpdateWithServerOptionsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            configInfo.ServerOptions = _fallbackConfigurationInfo.ServerOptions;
            return Task.CompletedTask;
        }

        private Task UpdateWithRecordersAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            configInfo.Recorders = _fallbackConfigurationInfo.Recorders;
            return Task.CompletedTask;
        }

        private Task UpdateWithApplicationAccessAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            configInfo.ApplicationAccess = _fallbackConfigurationInfo.ApplicationAccess;
            return Task.CompletedTask;
        }

        private Task UpdateWithFailoverCheckIntervalAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            configInfo.FailoverCheckInterval = _fallbackConfigurationInfo.FailoverCheckInterval;
            return Task.CompletedTask;
        }

        private Task UpdateWithLicensesAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            configInfo.Licenses = _fallbackConfigurationInfo.Licenses;
            return Task.CompletedTask;
        }

        private Task UpdateWithDeviceMappingsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            configInfo.DeviceMappings = _fallbackConfigurationInfo.DeviceMappings;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fetches the top-level camera groups and expands each into a full subtree through
        /// GetCameraGroupInfoAsync, one group after another.
        /// </summary>
        private async Task UpdateWithCameraGroupsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            var response = await ConfigClient.GetAllcameraGroupsAsync(cancellationToken);
            var cameraGroups = new List<ICameraGroupInfo>();
            foreach (var cameraGroup in response.Array)
            {
                cameraGroups.Add(await GetCameraGroupInfoAsync(cameraGroup, cancellationToken));
            }
            configInfo.CameraGroups = cameraGroups.ToArray();
        }
        
        /// <summary>
        /// Same shape as the camera groups, for input event groups.
        /// </summary>
        private async Task UpdateWithInputGroupsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            var response = await ConfigClient.GetAllinputEventGroupsAsync(cancellationToken);
            var inputGroups = new List<IInputGroupInfo>();
            foreach (var inputgroup in response.Array)
            {
                inputGroups.Add(await GetInputGroupInfoAsync(inputgroup, cancellationToken));
            }
            configInfo.InputGroups = inputGroups.ToArray();
        }

        /// <summary>
        /// Same shape as the camera groups, for output groups.
        /// </summary>
        private async Task UpdateWithOutputGroupAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            var response = await ConfigClient.GetAlloutputGroupsAsync(cancellationToken);
            var outputGroups = new List<IOutputGroupInfo>();
            foreach (var outputgroup in response.Array)
            {
                outputGroups.Add(await GetOutputGroupInfoAsync(outputgroup, cancellationToken));
            }
            configInfo.OutputGroups = outputGroups.ToArray();
        }

        /// <summary>
        /// Same shape as the camera groups, for microphone groups.
        /// </summary>
        private async Task UpdateWithMicrophoneGroupsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            var response = await ConfigClient.GetAllmicrophoneGroupsAsync(cancellationToken);
            var microphoneGroups = new List<IMicrophoneGroupInfo>();
            foreach (var microphoneGroup in response.Array)
            {
                microphoneGroups.Add(await GetMicrophoneGroupInfoAsync(microphoneGroup, cancellationToken));
            }
            configInfo.MicrophoneGroups = microphoneGroups.ToArray();
        }

        /// <summary>
        /// Same shape as the camera groups, for speaker groups.
        /// </summary>
        private async Task UpdateWithSpeakerGroupsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            var response = await ConfigClient.GetAllspeakerGroupsAsync(cancellationToken);
            var speakerGroups = new List<ISpeakerGroupInfo>();
            foreach (var speakerGroup in response.Array)
            {
                speakerGroups.Add(await GetSpeakerGroupInfoAsync(speakerGroup, cancellationToken));
            }
            configInfo.SpeakerGroups = speakerGroups.ToArray();
        }

        /// <summary>
        /// Same shape as the camera groups, for metadata device groups.
        /// </summary>
        private async Task UpdateWithMetadataDeviceGroupsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            var response = await ConfigClient.GetAllmetadataGroupsAsync(cancellationToken);
            var metadataDeviceGroups = new List<IMetadataDeviceGroupInfo>();
            foreach (var metadataGroup in response.Array)
            {
                metadataDeviceGroups.Add(await GetMetadataDeviceGroupInfoAsync(metadataGroup, cancellationToken));
            }
            configInfo.MetadataDeviceGroups = metadataDeviceGroups.ToArray();
        }

        /// <summary>
        /// Event type groups are read flat. Each gets an empty nested-group array, its id from
        /// Relations.Self.Id, and its event type ids from one extra request per group.
        /// </summary>
        private async Task UpdateWithEventTypeGroupsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            var systemEventTypeGroups = _fallbackConfigurationInfo.EventTypeGroups;

            var response = await ConfigClient.GetAlleventTypeGroupsAsync(cancellationToken);
            var eventTypeGroups = new List<IEventTypeGroupInfo>();
            foreach (var eventTypeGroup in response.Array)
            {
                // Unlike the device groups, the name is DisplayName alone, with no fallback to
                // Name.
                IEventTypeGroupInfo info = new APIGatewayEventTypeGroupInfo
                {
                    GroupId = eventTypeGroup.Relations.Self.Id,
                    Name = eventTypeGroup.DisplayName,
                    EventTypeGroups = Array.Empty<IEventTypeGroupInfo>()
                };
                var eventTypesInGroupResponse = await ConfigClient.GetAlleventTypesInAeventTypeGroupsAsync(info.GroupId, cancellationToken);
                var eventTypeIds = new List<Guid>();
                foreach (var eventType in eventTypesInGroupResponse.Array)
                {
                    eventTypeIds.Add(eventType.Id);
                }
                info.EventTypes = eventTypeIds.ToArray();

                eventTypeGroups.Add(info);
            }

            configInfo.EventTypeGroups = eventTypeGroups.ToArray();
        }

        /// <summary>
        /// Builds the distinct event type list by requesting each group's members a second time. A
        /// type in several groups is added once, with name and description from the first group
        /// listing it: type X in groups A and then B appears once, taken from A's response. The
        /// name falls back to Name when DisplayName is null.
        /// </summary>
        private async Task UpdateWithEventTypesAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            var systemEventTypes = _fallbackConfigurationInfo.EventTypes;
            var alreadyAddedEvents = new HashSet<Guid>();
            var eventTypes = new List<IEventTypeInfo>();
            foreach (var eventType in configInfo.EventTypeGroups)
            {
                var response = await ConfigClient.GetAlleventTypesInAeventTypeGroupsAsync(eventType.GroupId, cancellationToken);
                foreach (var type in response.Array)
                {
                    var id = type.Id;
                    if (alreadyAddedEvents.Contains(id))
                    {
                        continue;
                    }

                    IEventTypeInfo info = new APIGatewayEventTypeInfo
                    {
                        EventTypeId = id,
                        Name = type.DisplayName ?? type.Name,
                        Description = type.Description
                    };
                    eventTypes.Add(info);
                    alreadyAddedEvents.Add(id);
                }
            }

            configInfo.EventTypes = eventTypes.ToArray();
        }

        private Task UpdateWithSystemEventTypesAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            configInfo.SystemEventTypes = _fallbackConfigurationInfo.SystemEventTypes;
            return Task.CompletedTask;
        }

        private Task UpdateWithMatrixMonitorsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            configInfo.MatrixMonitors = _fallbackConfigurationInfo.MatrixMonitors;
            return Task.CompletedTask;
        }

        private Task UpdateWithBookmarkSettingsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            configInfo.BookmarkSettings = _fallbackConfigurationInfo.BookmarkSettings;
            return Task.CompletedTask;
        }

        private Task UpdateWithRetentionSettingsAsync(APIGatewayConfigurationInfo configInfo, CancellationToken cancellationToken)
        {
            configInfo.RetentionSettings = _fallbackConfigurationInfo.RetentionSettings;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Recursively converts one camera group. Two requests fetch its direct subgroups and
        /// cameras, then each subgroup is converted depth first before the camera ids are
        /// collected. A group with two leaf subgroups costs six requests in total. The name falls
        /// back to Name when DisplayName is null.
        /// </summary>
        private async Task<ICameraGroupInfo> GetCameraGroupInfoAsync(CameraGroups cameraGroup, CancellationToken cancellationToken)
        {
            var cameraGroupInfo = new APIGatewayCameraGroupInfo
            {
                GroupId = cameraGroup.Id,
                Name = cameraGroup.DisplayName ?? cameraGroup.Name,
                Description = cameraGroup.Description
            };

            var subGroupsResponse = await ConfigClient.GetAllcameraGroupsInAcameraGroupsAsync(cameraGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);
            var camerasResponse = await ConfigClient.GetAllcamerasInAcameraGroupsAsync(cameraGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);

            var subGroups = new List<ICameraGroupInfo>();
            foreach (var subGroup in subGroupsResponse.Array)
            {
                subGroups.Add(await GetCameraGroupInfoAsync(subGroup, cancellationToken).ConfigureAwait(false));
            }

            cameraGroupInfo.CameraGroups = await subGroups.ToArrayAsync(cancellationToken).ConfigureAwait(false);

            var cameraIds = new List<Guid>();
            foreach (var camera in camerasResponse.Array)
            {
                cameraIds.Add(camera.Id);
            }

            cameraGroupInfo.Cameras = await cameraIds.ToArrayAsync(cancellationToken).ConfigureAwait(false);
            return cameraGroupInfo;
        }

        /// <summary>
        /// Same recursion and request count as GetCameraGroupInfoAsync, applied to input event
        /// groups and their inputs.
        /// </summary>
        private async Task<IInputGroupInfo> GetInputGroupInfoAsync(InputEventGroups inputGroup, CancellationToken cancellationToken)
        {
            var inputGroupInfo = new APIGatewayInputGroupInfo
            {
                GroupId = inputGroup.Id,
                Name = inputGroup.DisplayName ?? inputGroup.Name,
                Description = inputGroup.Description
            };

            var subGroupsResponse = await ConfigClient.GetAllinputEventGroupsInAinputEventGroupsAsync(inputGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);
            var inputsResponse = await ConfigClient.GetAllinputEventsInAinputEventGroupsAsync(inputGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);

            var subGroups = new List<IInputGroupInfo>();
            foreach (var subGroup in subGroupsResponse.Array)
            {
                subGroups.Add(await GetInputGroupInfoAsync(subGroup, cancellationToken).ConfigureAwait(false));
            }

            inputGroupInfo.InputGroups = await subGroups.ToArrayAsync(cancellationToken).ConfigureAwait(false);

            var inputIds = new List<Guid>();
            foreach (var input in inputsResponse.Array)
            {
                inputIds.Add(input.Id);
            }

            inputGroupInfo.Inputs = await inputIds.ToArrayAsync(cancellationToken).ConfigureAwait(false);
            return inputGroupInfo;
        }

        /// <summary>
        /// Same recursion and request count as GetCameraGroupInfoAsync, applied to output groups
        /// and their outputs.
        /// </summary>
        private async Task<IOutputGroupInfo> GetOutputGroupInfoAsync(OutputGroups outputGroup, CancellationToken cancellationToken)
        {
            var outputGroupInfo = new APIGatewayOutputGroupInfo
            {
                GroupId = outputGroup.Id,
                Name = outputGroup.DisplayName ?? outputGroup.Name,
                Description = outputGroup.Description
            };

            var subGroupsResponse = await ConfigClient.GetAlloutputGroupsInAoutputGroupsAsync(outputGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);
            var outputsResponse = await ConfigClient.GetAlloutputsInAoutputGroupsAsync(outputGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);

            var subGroups = new List<IOutputGroupInfo>();
            foreach (var subGroup in subGroupsResponse.Array)
            {
                subGroups.Add(await GetOutputGroupInfoAsync(subGroup, cancellationToken).ConfigureAwait(false));
            }

            outputGroupInfo.OutputGroups = await subGroups.ToArrayAsync(cancellationToken).ConfigureAwait(false);

            var outputIds = new List<Guid>();
            foreach (var output in outputsResponse.Array)
            {
                outputIds.Add(output.Id);
            }

            outputGroupInfo.Outputs = await outputIds.ToArrayAsync(cancellationToken).ConfigureAwait(false);
            return outputGroupInfo;
        }

        /// <summary>
        /// Same recursion and request count as GetCameraGroupInfoAsync, applied to microphone
        /// groups and their microphones.
        /// </summary>
        private async Task<IMicrophoneGroupInfo> GetMicrophoneGroupInfoAsync(MicrophoneGroups microphoneGroup, CancellationToken cancellationToken)
        {
            var microphoneGroupInfo = new APIGatewayMicrophoneGroupInfo
            {
                GroupId = microphoneGroup.Id,
                Name = microphoneGroup.DisplayName ?? microphoneGroup.Name,
                Description = microphoneGroup.Description
            };

            var subGroupsResponse = await ConfigClient.GetAllmicrophoneGroupsInAmicrophoneGroupsAsync(microphoneGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);
            var microphonesResponse = await ConfigClient.GetAllmicrophonesInAmicrophoneGroupsAsync(microphoneGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);

            var subGroups = new List<IMicrophoneGroupInfo>();
            foreach (var subGroup in subGroupsResponse.Array)
            {
                subGroups.Add(await GetMicrophoneGroupInfoAsync(subGroup, cancellationToken).ConfigureAwait(false));
            }

            microphoneGroupInfo.MicrophoneGroups = await subGroups.ToArrayAsync(cancellationToken).ConfigureAwait(false);

            var microphoneIds = new List<Guid>();
            foreach (var microphone in microphonesResponse.Array)
            {
                microphoneIds.Add(microphone.Id);
            }

            microphoneGroupInfo.Microphones = await microphoneIds.ToArrayAsync(cancellationToken).ConfigureAwait(false);
            return microphoneGroupInfo;
        }

        /// <summary>
        /// Same recursion and request count as GetCameraGroupInfoAsync, applied to speaker groups
        /// and their speakers.
        /// </summary>
        private async Task<ISpeakerGroupInfo> GetSpeakerGroupInfoAsync(SpeakerGroups speakerGroup, CancellationToken cancellationToken)
        {
            var speakerGroupInfo = new APIGatewaySpeakerGroupInfo
            {
                GroupId = speakerGroup.Id,
                Name = speakerGroup.DisplayName ?? speakerGroup.Name,
                Description = speakerGroup.Description
            };

            var subGroupsResponse = await ConfigClient.GetAllspeakerGroupsInAspeakerGroupsAsync(speakerGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);
            var speakersResponse = await ConfigClient.GetAllspeakersInAspeakerGroupsAsync(speakerGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);

            var subGroups = new List<ISpeakerGroupInfo>();
            foreach (var subGroup in subGroupsResponse.Array)
            {
                subGroups.Add(await GetSpeakerGroupInfoAsync(subGroup, cancellationToken).ConfigureAwait(false));
            }

            speakerGroupInfo.SpeakerGroups = await subGroups.ToArrayAsync(cancellationToken).ConfigureAwait(false);

            var speakerIds = new List<Guid>();
            foreach (var speaker in speakersResponse.Array)
            {
                speakerIds.Add(speaker.Id);
            }

            speakerGroupInfo.Speakers = await speakerIds.ToArrayAsync(cancellationToken).ConfigureAwait(false);
            return speakerGroupInfo;
        }

        /// <summary>
        /// Same recursion and request count as GetCameraGroupInfoAsync, applied to metadata groups
        /// and their metadata devices.
        /// </summary>
        private async Task<IMetadataDeviceGroupInfo> GetMetadataDeviceGroupInfoAsync(MetadataGroups metadataGroup, CancellationToken cancellationToken)
        {
            var metadataDeviceGroupInfo = new APIGatewayMetadataDeviceGroupInfo
            {
                GroupId = metadataGroup.Id,
                Name = metadataGroup.DisplayName ?? metadataGroup.Name,
                Description = metadataGroup.Description
            };

            var subGroupsResponse = await ConfigClient.GetAllmetadataGroupsInAmetadataGroupsAsync(metadataDeviceGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);
            var metadataDevicesResponse = await ConfigClient.GetAllmetadataInAmetadataGroupsAsync(metadataDeviceGroupInfo.GroupId, cancellationToken).ConfigureAwait(false);

            var subGroups = new List<IMetadataDeviceGroupInfo>();
            foreach (var subGroup in subGroupsResponse.Array)
            {
                subGroups.Add(await GetMetadataDeviceGroupInfoAsync(subGroup, cancellationToken).ConfigureAwait(false));
            }

            metadataDeviceGroupInfo.MetadataDeviceGroups = await subGroups.ToArrayAsync(cancellationToken).ConfigureAwait(false);

            var metadataDeviceIds = new List<Guid>();
            foreach (var metadataDevice in metadataDevicesResponse.Array)
            {
                metadataDeviceIds.Add(metadataDevice.Id);
            }

            metadataDeviceGroupInfo.MetadataDevices = await metadataDeviceIds.ToArrayAsync(cancellationToken).ConfigureAwait(false);
            return metadataDeviceGroupInfo;
        }

        /// <summary>
        /// Builds the site tree. The fallback tree is fetched and flattened by id first, because
        /// every node built here embeds its fallback counterpart. The first gateway site becomes
        /// the root, and GetSlavesAsync adds its descendants recursively.
        /// </summary>
        public async Task<IServerInfo> GetMasterSlaveStructureAsync(CancellationToken cancellationToken)
        {
            IServerInfo fallbackConfigurationInfo = await _fallbackCommandService.GetMasterSlaveStructureAsync(cancellationToken);
           // Filling _fallbackServerInfos must precede GetSlavesAsync, which reads it for every
           // child.
           _fallbackServerInfos = fallbackConfigurationInfo.Flatten();

           var allSitesResponse = await ConfigClient.GetAllsitesAsync(cancellationToken);
           var masterSite = allSitesResponse.Array.First(); //The first site is the only master site. The rest of the sites are child sites.

           var childSitesResponse = await ConfigClient.GetAllchildSitesAsync(cancellationToken);
           var masterSiteId = masterSite.Id;
           var directSlaves = await GetSlavesAsync(masterSiteId, cancellationToken);

           // Each node gets true and MasterSlaveVersion as constant arguments; only the id, parsed
           // version, fallback counterpart, children and name vary. A version string that
           // Version.Parse rejects throws FormatException.
           return new APIGatewayServerInfo(
              masterSiteId,
              Version.Parse(masterSite.Version),  //version scheme is 26.1.0.0
              true,
              MasterSlaveVersion,
              _fallbackServerInfos[masterSiteId],
              directSlaves
           )
           {
               Name = masterSite.Name
           };
        }

        /// <summary>
        /// Depth-first recursion: one request lists a site's direct children, and each child's own
        /// subtree is fetched before the child is added. Child names use DisplayName, while the
        /// root uses Name.
        /// </summary>
        private async Task<List<IServerInfo>> GetSlavesAsync(Guid serverId, CancellationToken cancellationToken)
        {
            var slaves = new List<IServerInfo>(); 
            var allchildSitesResponse = await ConfigClient.GetAllchildSitesInAchildSitesAsync(serverId, cancellationToken);

            foreach (var child in allchildSitesResponse.Array)
            {
                var childSiteId = child.Id;
                var siteSlaves = await GetSlavesAsync(childSiteId, cancellationToken);
                slaves.Add(new APIGatewayServerInfo(
                    childSiteId,
                    Version.Parse(child.Version), //version scheme is 26.1.0.0
                    true,
                    MasterSlaveVersion,
                    _fallbackServerInfos[childSiteId],
                    siteSlaves
                )
                {
                    Name = child.DisplayName
                });
            }

            return slaves;
        }

        /// <summary>
        /// Creates and initializes the security client once. Returns false while no base URL is set
        /// or when initialization fails with CommunicationDRARIVELException; other exceptions
        /// propagate. Returns true at once when already initialized.
        /// </summary>
        private bool InitializeSecurityClient()
        {
            if (ApiGatewayServiceBaseUrl == null)
            {
                return false;
            }
            
            if (_initialized)
            {
                return true;
            }
            
            SecurityApiClient = new SecurityApiClient();

            // Only scheme, host and port are kept, so a base URL with a path gives a URI for the
            // server root alone.
            var uriBuilder = new UriBuilder(ApiGatewayServiceBaseUrl.Scheme, ApiGatewayServiceBaseUrl.Host, ApiGatewayServiceBaseUrl.Port);
            // Each attempt logs in with a fresh Guid and an empty name.
            var loginSettings = CreateLoginSettings(Guid.NewGuid(), string.Empty, uriBuilder.Uri);

            try
            {
                SecurityApiClient.Initialize(loginSettings, false);
            }
            catch (CommunicationDRARIVELException)
            {
                // _initialized stays false here, so the next InitializeAsync tries again with a
                // new client object.
                return false;
            }
            
            // Set only after Initialize has returned, so the permission helpers never run against
            // a client whose initialization did not complete.
            _initialized = true;
            return true;
        }

        /// <summary>
        /// Flushes the whole smart-wall namespace in the security cache and forgets all fetch
        /// times, so the next permission read for any wall queries fresh values without flushing
        /// again. Throws InvalidOperationException before the security client is initialized.
        /// </summary>
        private async Task FlushSmartWallPermissions(CancellationToken cancellationToken)
        {
            if (!_initialized)
            {
                throw new InvalidOperationException("SecurityApiClient has not been initialized.");
            }

            // Taken under the same semaphore as the permission reads, so a flush cannot interleave
            // with the timing bookkeeping of a read.
            await _smartWallPermissionsFetchedSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                SecurityApiClient.FlushCache(SmartWallSecurityNamespaceId);
                _smartWallPermissionsFetched.Clear();
            }
            finally
            {
                _smartWallPermissionsFetchedSemaphore.Release();
            }
        }

        /// <summary>
        /// Returns the permission flags for one smart wall from four security checks. Reads run one
        /// at a time under the semaphore, so parallel wall and monitor conversions queue here.
        /// </summary>
        private async Task<VideoOS.RemoteClient.Data.VideoWall.Permission> GetSmartWallPermissionsAsync(Guid smartWallId, 
            CancellationToken cancellationToken)
        {
            if (!_initialized)
            {
                throw new InvalidOperationException("SecurityApiClient has not been initialized.");
            }

            var smartWallPermissions = VideoOS.RemoteClient.Data.VideoWall.Permission.None;

            await _smartWallPermissionsFetchedSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            bool hasRead;
            bool hasWrite;
            bool hasOperate; 
            bool hasPlayback;
            
            try
            {
                //Refreshes permissions once per 30 seconds to not cause too many refreshes before applying user permissions settings
                var cacheFlushed = false;
                // The cache is flushed only when this wall was fetched before and that fetch is
                // more than 30 seconds old. A wall fetched at 0 s reads from the cache at 10 s,
                // and a call at 40 s flushes. A wall not yet in the map never triggers a flush. A
                // flush clears the whole namespace, so other walls read fresh data too.
                if (_smartWallPermissionsFetched.TryGetValue(smartWallId,out var dateTimeCacheFetched) &&
                    DateTime.UtcNow - dateTimeCacheFetched > _flushSecurityCacheMinimumDelay)
                {
                    SecurityApiClient.FlushCache(SmartWallSecurityNamespaceId);
                    cacheFlushed = true;
                }

                // Four sequential checks: GENERIC_READ, GENERIC_WRITE, OPERATE and PLAYBACK.
                hasRead = await SecurityApiClient.HasPermissionAsync(SmartWallSecurityNamespaceId, smartWallId, "GENERIC_READ",cancellationToken).ConfigureAwait(false);
                hasWrite = await SecurityApiClient.HasPermissionAsync(SmartWallSecurityNamespaceId, smartWallId, "GENERIC_WRITE",cancellationToken).ConfigureAwait(false);
                hasOperate = await SecurityApiClient.HasPermissionAsync(SmartWallSecurityNamespaceId, smartWallId, "OPERATE",cancellationToken).ConfigureAwait(false);
                hasPlayback = await SecurityApiClient.HasPermissionAsync(SmartWallSecurityNamespaceId, smartWallId, "PLAYBACK",cancellationToken).ConfigureAwait(false);

                // The timestamp moves only when this call flushed or the wall was new; plain
                // cached reads leave it, so the 30-second window counts from the last refresh.
                if (cacheFlushed || !_smartWallPermissionsFetched.ContainsKey(smartWallId))
                {
                    _smartWallPermissionsFetched[smartWallId] = DateTime.UtcNow;
                }
            }
            finally
            {
                _smartWallPermissionsFetchedSemaphore.Release();
            }

            // Flags are combined after the semaphore is released. GENERIC_WRITE maps to ReadWrite,
            // and with no right granted the result stays None.
            if (hasRead)
            {
                smartWallPermissions |= VideoOS.RemoteClient.Data.VideoWall.Permission.Read;
            }

            if (hasWrite)
            {
                smartWallPermissions |= VideoOS.RemoteClient.Data.VideoWall.Permission.ReadWrite;
            }

            if (hasOperate)
            {
                smartWallPermissions |= VideoOS.RemoteClient.Data.VideoWall.Permission.Operate;
            }

            if (hasPlayback)
            {
                smartWallPermissions |= VideoOS.RemoteClient.Data.VideoWall.Permission.Playback;
            }

            return smartWallPermissions;
        }

        /// <summary>
        /// Returns view-group permission flags from four checks in the view-group namespace. No
        /// semaphore or timing is involved; reloadPermissions alone decides whether that
        /// namespace's cache is flushed first.
        /// </summary>
        private async Task<VideoOS.RemoteClient.Data.ViewGroup.Permission> GetViewGroupPermissionAsync(Guid viewGroupId, bool reloadPermissions, 
            CancellationToken cancellationToken)
        {
            if (!_initialized)
            {
                throw new InvalidOperationException("SecurityApiClient has not been initialized.");
            }

            var viewGroupPermission = VideoOS.RemoteClient.Data.ViewGroup.Permission.None;
            if (reloadPermissions)
            {
                SecurityApiClient.FlushCache(ViewGroupSecurityNamespaceId);
            }

            // GENERIC_READ gives Read, GENERIC_WRITE gives Create, DELETE gives Delete and OPERATE
            // gives Modify; IsReadOnlyAsync looks only at Modify.
            var hasRead = await SecurityApiClient.HasPermissionAsync(ViewGroupSecurityNamespaceId, viewGroupId, "GENERIC_READ",cancellationToken).ConfigureAwait(false);
            var hasWrite = await SecurityApiClient.HasPermissionAsync(ViewGroupSecurityNamespaceId, viewGroupId, "GENERIC_WRITE",cancellationToken).ConfigureAwait(false);
            var hasDelete = await SecurityApiClient.HasPermissionAsync(ViewGroupSecurityNamespaceId, viewGroupId, "DELETE",cancellationToken).ConfigureAwait(false);
            var hasEdit = await SecurityApiClient.HasPermissionAsync(ViewGroupSecurityNamespaceId, viewGroupId, "OPERATE",cancellationToken).ConfigureAwait(false);
            
            if (hasRead)
            {
                viewGroupPermission |= VideoOS.RemoteClient.Data.ViewGroup.Permission.Read;
            }

            if (hasWrite)
            {
                viewGroupPermission |= VideoOS.RemoteClient.Data.ViewGroup.Permission.Create;
            }

            if (hasDelete)
            {
                viewGroupPermission |= VideoOS.RemoteClient.Data.ViewGroup.Permission.Delete;
            }
 
            if (hasEdit)
            {
                viewGroupPermission |= VideoOS.RemoteClient.Data.ViewGroup.Permission.Modify;
            }

            return viewGroupPermission;
        }

        /// <summary>
        /// Releases only the smart-wall permission semaphore.
        /// </summary>
        private void DisposeSecurityClient()
        {
            _smartWallPermissionsFetchedSemaphore.Dispose();
        }

        /// <summary>
        /// Copies the arguments one-to-one into a server-log body and posts it; every value is a
        /// string sent as given. Relies on ServerLogsClient, which InitializeClient creates
        /// together with ConfigClient.
        /// </summary>
        public async Task WriteAuditLogAsync(string logLevel, string resourceId, string resourceName, string resourceType, string resourceLocation, string userCredentials, string auditType, string accessGranted, string logType, string logEntryId, string description, CancellationToken cancellationToken)
        {
            var body = new ServerLogsBody
            {
                LogLevel = logLevel,
                ResourceID = resourceId,
                ResourceName = resourceName,
                ResourceType = resourceType,
                ResourceLocation = resourceLocation,
                UserCredentials = userCredentials,
                AuditType = auditType,
                AccessGranted = accessGranted,
                LogType = logType,
                LogEntryID = logEntryId,
                Description = description
            };

            await ServerLogsClient.ServerLogsAsync(body, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the audit-log settings and keeps only LogLevel and Culture.
        /// </summary>
        public async Task<RemoteClient.Data.AuditLog.AuditLogSettings> GetAuditLogSettingsAsync(CancellationToken cancellationToken)
        {
            var response = await ServerLogsSettingsClient.GetAsync(cancellationToken).ConfigureAwait(false);

            var result = new RemoteClient.Data.AuditLog.AuditLogSettings
            {
                LogLevel = response.LogLevel,
                Culture = response.Culture
            };

            return result;
        }

        /// <summary>
        /// Loads all video walls with their presets and monitors. Permissions are flushed first so
        /// every wall is checked against fresh security data. The walls are then converted in
        /// parallel; their permission reads still queue on the smart-wall semaphore, and the
        /// throttle caps their monitor view fetches.
        /// </summary>
        public async Task<List<VideoOS.RemoteClient.Data.VideoWall.VideoWall>> GetVideoWallsAsync(CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                await FlushSmartWallPermissions(cancellationToken).ConfigureAwait(false);
                // includeChildren asks the gateway to embed presets and monitors, so no per-wall
                // request is needed for them.
                var videoWalls = await ConfigClient.GetAllvideoWallsAsync("includeChildren=videoWallPresets,monitors", cancellationToken);

                // A null array from the gateway gives an empty result rather than an exception.
                var videoWallList = videoWalls.Array?.ToList() ?? new List<VideoOS.Shared.ServerAPI.ApiGatewayClient.Config.VideoWalls>();
                var videoWallTasks = videoWallList.Select(
                    videoWall => ConvertFromAPIGatewayVideoWallAsync(videoWall,cancellationToken));

                // Fetch all VideoWalls (including Monitors) in parallel.
                var results = await Task.WhenAll(videoWallTasks).ConfigureAwait(false);
                return results.ToList();
            }
            catch (ApiGatewayClientConfigException ex)
            {
                // Only ApiGatewayClientConfigException is converted: it is logged and replaced by
                // IgnorableAPIGatewayException with a localized load-error text. Other exceptions,
                // such as those from the security client, propagate unchanged.
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(GetVideoWallsAsync), ex.Message);
                throw new IgnorableAPIGatewayException(Properties.Resources.CommandServiceLoadError);
            }
        }

        /// <summary>
        /// Fetches one wall by id and converts it exactly like the list does, including the
        /// permission read and the throttled monitor view fetches.
        /// </summary>
        public async Task<VideoOS.RemoteClient.Data.VideoWall.VideoWall> GetVideoWallAsync(Guid id, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var response = await ConfigClient.GetvideoWallsByIdAsync(null, id, cancellationToken).ConfigureAwait(false);
                var vw = response.Data;
                return await ConvertFromAPIGatewayVideoWallAsync(vw, cancellationToken).ConfigureAwait(false);
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(GetVideoWallAsync), ex.Message);
                throw new IgnorableAPIGatewayException(Properties.Resources.CommandServiceUpdateError);
            }
        }

        /// <summary>
        /// Fetches a single monitor and converts it with NotAnObject as parent, so the monitor's
        /// created date, description and last-modified value are copied from that object. The
        /// permission flags come from videoWallId.
        /// </summary>
        public async Task<VideoOS.RemoteClient.Data.VideoWall.Monitor> GetVideoWallMonitorAsync(Guid videoWallId, Guid monitorId, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var response = await ConfigClient.GetmonitorsByIdAsync(null, monitorId, cancellationToken).ConfigureAwait(false);
                var smartWallPermissions = await GetSmartWallPermissionsAsync(videoWallId, cancellationToken).ConfigureAwait(false);
                return await ConvertFromAPIGatewayMonitorsAsync(RemoteClient.Data.VideoWall.VideoWall.NotAnObject, response.Data, smartWallPermissions, cancellationToken).ConfigureAwait(false);
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(GetVideoWallMonitorAsync), ex.Message);
                throw new IgnorableAPIGatewayException(Properties.Resources.CommandServiceUpdateError);
            }
        }

        /// <summary>
        /// Fetches one preset of the given wall and attaches it to that wall object; its permission
        /// derives from the wall's current flags.
        /// </summary>
        public async Task<VideoOS.RemoteClient.Data.VideoWall.Preset> GetVideoWallPresetAsync(VideoOS.RemoteClient.Data.VideoWall.VideoWall videoWall, Guid presetId, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var response = await ConfigClient.GetOnevideoWallPresetsInAvideoWallsAsync(videoWall.Id, presetId, cancellationToken).ConfigureAwait(false);
                var smartWallPermissions = await GetSmartWallPermissionsAsync(videoWall.Id, cancellationToken).ConfigureAwait(false);
                return ConvertFromAPIGatewayVideoWallPreset(videoWall, response.Data, smartWallPermissions);
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(GetVideoWallPresetAsync), ex.Message);
                throw new IgnorableAPIGatewayException(Properties.Resources.CommandServiceUpdateError);
            }
        }

        /// <summary>
        /// Refreshes the passed wall in place from the server: only Name, Width and Height are
        /// copied, and presets, monitors and permissions on the object stay as they were.
        /// </summary>
        public async Task UpdateVideoWallAsync(VideoOS.RemoteClient.Data.VideoWall.VideoWall videoWall, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var updateVideoWall = await GetVideoWallAsync(videoWall.Id, cancellationToken).ConfigureAwait(false);
                videoWall.Name = updateVideoWall.Name;
                videoWall.Width = updateVideoWall.Width;
                videoWall.Height = updateVideoWall.Height;
                return;
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(UpdateVideoWallAsync), ex.Message);
                throw new IgnorableAPIGatewayException(Properties.Resources.CommandServiceUpdateError);
            }
        }

        /// <summary>
        /// Refreshes the passed monitor in place. Name, size, location, aspect ratio and runtime
        /// state come from a fresh read, the permission comes from a second lookup for the wall,
        /// and ViewData is left unchanged.
        /// </summary>
        public async Task UpdateMonitorAsync(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Monitor monitor, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var updateMonitor = await GetVideoWallMonitorAsync(videoWallId, monitor.Id, cancellationToken).ConfigureAwait(false);
                monitor.Name = updateMonitor.Name;
                monitor.Size = updateMonitor.Size;
                monitor.LocationX = updateMonitor.LocationX;
                monitor.LocationY = updateMonitor.LocationY;
                monitor.AspectRatio = updateMonitor.AspectRatio;
                monitor.RuntimeState = updateMonitor.RuntimeState;

                // Within 30 seconds of the last refresh this lookup reads from the cache without
                // flushing.
                var smartWallPermission = await GetSmartWallPermissionsAsync(videoWallId, cancellationToken).ConfigureAwait(false);
                monitor.Permission = smartWallPermission;
                return;
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(UpdateMonitorAsync), ex.Message);
                throw new IgnorableAPIGatewayException(Properties.Resources.CommandServiceUpdateError);
            }
        }

        /// <summary>
        /// Parses the monitor's current view XML only to learn its view id, fetches that view into
        /// monitor.ViewData, then re-reads the monitor and copies just its runtime state. The
        /// re-read monitor fetches its view as well, so the view is requested twice.
        /// </summary>
        public async Task UpdateMonitorViewAndStateAsync(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Monitor monitor, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var viewData = VideoOS.Common.SharedComponent.ViewData.CreateFromXMLDefinition(monitor.ViewData);
                await UpdateMonitorViewInternalAsync(viewData.Id, monitor, cancellationToken).ConfigureAwait(false);

                // Update runtime state from the state server
                var updatedMonitor = await GetVideoWallMonitorAsync(videoWallId, monitor.Id, cancellationToken).ConfigureAwait(false);
                monitor.RuntimeState = updatedMonitor.RuntimeState;
                return;
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(UpdateMonitorViewAndStateAsync), ex.Message);
                throw new IgnorableAPIGatewayException(Properties.Resources.CommandServiceUpdateError);
            }
        }

        /// <summary>
        /// Refreshes the passed preset in place. The conversion gets a null parent because only
        /// Name, Description, LastModified and Permission are copied back, never Parent.
        /// </summary>
        public async Task UpdateVideoWallPresetAsync(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Preset preset, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var response = await ConfigClient.GetOnevideoWallPresetsInAvideoWallsAsync(videoWallId, preset.Id, cancellationToken).ConfigureAwait(false);
                var smartWallPermissions = await GetSmartWallPermissionsAsync(videoWallId, cancellationToken).ConfigureAwait(false);
                var videoWallPreset = ConvertFromAPIGatewayVideoWallPreset(null, response.Data, smartWallPermissions);

                preset.Name = videoWallPreset.Name;
                preset.Description = videoWallPreset.Description;
                preset.LastModified = videoWallPreset.LastModified;
                preset.Permission = videoWallPreset.Permission;
                return;
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(UpdateVideoWallPresetAsync), ex.Message);
                throw new IgnorableAPIGatewayException(Properties.Resources.CommandServiceUpdateError);
            }
        }

        /// <summary>
        /// Posts an "Activate" task addressed to the preset id. Unlike the read methods, a gateway
        /// client error is wrapped in CommandAPIGatewayException with the original as inner
        /// exception.
        /// </summary>
        public async Task ActivatePresetAsync(Guid videoWallId, Guid presetId, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                await ConfigClient.PostTaskForVideoWallPresetsAsync("Activate", presetId, cancellationToken).ConfigureAwait(false);
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(ActivatePresetAsync), ex.Message);
                throw new Common.CommandApi.CommandAPIGatewayException("API Gateway exception", ex);
            }
        }

        /// <summary>
        /// State could be something like:
        /// <![CDATA[
        /// <monitor>
        ///  <layoutId>438e37ba-7bab-4955-964b-af20b040a2c6</layoutId>
        ///  <layoutType>0</layoutType>
        ///  <viewItems>
        ///  <viewitem>
        ///      <layoutPosition>7</layoutPosition>
        ///      <viewItemConnectionState>5</viewItemConnectionState>
        ///      <viewItemConnectionStateValue>0</viewItemConnectionStateValue>
        ///      <datasource id="c0c8e375-87f6-458c-a50f-91b00b05f8ff" kind="45463A2C-4071-4508-B89D-E35E26942157" name="" mediaType="0" />
        ///   </viewitem>
        ///   </viewItems>
        /// </monitor>
        ///]]> 
        /// </summary>
        public async Task SetMonitorStateAsync(Guid videoWallId, Guid monitorId, string xmlState, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                // The XML is sent as the MonitorState of an apply-state task on the monitor,
                // without being parsed or checked on this side.
                var requestBody = new ApplyMonitorState_RequestBody
                {
                    MonitorState = xmlState
                };
                await ConfigClient.PostTaskForMonitorsAsync(requestBody, monitorId, cancellationToken).ConfigureAwait(false);
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(SetMonitorStateAsync), ex.Message);
                throw new Common.CommandApi.CommandAPIGatewayException("API Gateway exception", ex);
            }
        }

        /// <summary>
        /// Replaces view items starting at a slot. position is zero-based here but the gateway's
        /// BeginPosition is one-based, so position 0 is sent as 1 and position 3 as 4. viewItemXml
        /// is wrapped in a viewitems element as raw text and must already be well-formed item XML.
        /// </summary>
        public async Task SetViewItemOnMonitorAsync(Guid videoWallId, Guid monitorId, string viewItemXml, int position, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var requestBody = new ApplyViewItemsXml_RequestBody
                {
                    BeginPosition = position + 1,
                    ViewItemsXml = "<viewitems>" + viewItemXml + "</viewitems>"
                };
                await ConfigClient.PostTaskForMonitorsAsync(requestBody, monitorId, cancellationToken).ConfigureAwait(false);
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(SetViewItemOnMonitorAsync), ex.Message);
                throw new Common.CommandApi.CommandAPIGatewayException("API Gateway exception", ex);
            }
        }

        /// <summary>
        /// Applies another view to the monitor's current view. The target id comes from parsing
        /// monitor.ViewData and the source view is viewId. A fresh ClientId is generated for each
        /// request.
        /// </summary>
        public async Task SetViewAsync(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Monitor monitor, Guid viewId, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var viewData = VideoOS.Common.SharedComponent.ViewData.CreateFromXMLDefinition(monitor.ViewData);
                var body = new ApplyViewToView_RequestBody
                {
                    ViewToApply = new Path_views
                    {
                        Id = viewId,
                        Type = "views"
                    },
                    ClientId = Guid.NewGuid().ToString()
                };
                await ConfigClient.PostTaskForViewsAsync("ApplyViewToView", body, viewData.Id, cancellationToken).ConfigureAwait(false);
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(SetViewAsync), ex.Message);
                throw new Common.CommandApi.CommandAPIGatewayException("API Gateway exception", ex);
            }
        }

        /// <summary>
        /// Clears the view currently on the monitor, identified by parsing monitor.ViewData; each
        /// call sends a new ClientId.
        /// </summary>
        public async Task ClearViewAsync(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Monitor monitor, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var viewData = VideoOS.Common.SharedComponent.ViewData.CreateFromXMLDefinition(monitor.ViewData);
                var body = new ClearView_RequestBody
                {
                    ClientId = Guid.NewGuid().ToString()
                };
                await ConfigClient.PostTaskForViewsAsync(body, viewData.Id, cancellationToken).ConfigureAwait(false);
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(ClearViewAsync), ex.Message);
                throw new Common.CommandApi.CommandAPIGatewayException("API Gateway exception", ex);
            }
        }

        /// <summary>
        /// position is a zero-based index into the view items parsed from monitor.ViewData. The
        /// gateway receives the id of the item at that index, formatted as a hyphenated Guid ("D").
        /// </summary>
        public async Task ClearViewItemAsync(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Monitor monitor, int position, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var viewData = VideoOS.Common.SharedComponent.ViewData.CreateFromXMLDefinition(monitor.ViewData);
                var body = new ClearViewItem_RequestBody
                {
                    ViewItemId = viewData.ViewItemsInfo[position].ViewItemData.Id.ToString("D", CultureInfo.InvariantCulture),
                    ClientId = Guid.NewGuid().ToString()
                };
                await ConfigClient.PostTaskForViewsAsync(body, viewData.Id, cancellationToken).ConfigureAwait(false);
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(ClearViewItemAsync), ex.Message);
                throw new Common.CommandApi.CommandAPIGatewayException("API Gateway exception", ex);
            }
        }

        /// <summary>
        /// Posts an apply-layout task to the monitor that addresses the layout by its id and the
        /// type "layouts".
        /// </summary>
        public async Task ChangeViewLayoutAsync(Guid videoWallId, Guid monitorId, Guid layoutId, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                var body = new ApplyLayout_RequestBody
                {
                    LayoutPath = new Path_layouts
                    {
                        Id = layoutId,
                        Type = "layouts"
                    }
                };
                await ConfigClient.PostTaskForMonitorsAsync(body, monitorId, cancellationToken).ConfigureAwait(false);
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(ChangeViewLayoutAsync), ex.Message);
                throw new Common.CommandApi.CommandAPIGatewayException("API Gateway exception", ex);
            }
        }

        /// <summary>
        /// Asks the gateway, through a query task on roles, whether a time-based action is
        /// permitted on a wall. Only Playback is supported and is sent as "PLAYBACK". Any other
        /// value throws ArgumentOutOfRangeException, which the catch clause does not match, so it
        /// reaches the caller as is.
        /// </summary>
        public async Task<bool> IsPermittedTimeBasedActionAsync(Guid videoWallId, SmartWallActionPermissionToken action, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            try
            {
                string actionId = null;

                switch (action)
                {
                    case SmartWallActionPermissionToken.Playback:
                        actionId = "PLAYBACK";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("action");
                }

                // The related object is the wall, addressed by its id and the type "videoWalls".
                var requestBody = new QueryIsPermittedTimeBasedAction_RequestBody
                {
                    ActionId = actionId,
                    RelatedObjectPath = new Path_any
                    {
                        Id = videoWallId,
                        Type = "videoWalls"
                    }
                };

                var queryTaskRsp = await ConfigClient.PostTaskForRolesAsync(requestBody, cancellationToken).ConfigureAwait(false);

                // The answer is the IsPermitted flag of the task result.
                return queryTaskRsp.Result.IsPermitted;
            }
            catch (ApiGatewayClientConfigException ex)
            {
                Logger?.LogError("{ClassName}: {MethodName} failed with exception. Error message: \"{ExceptionMessage}\"", nameof(APIGatewayCommandService), nameof(IsPermittedTimeBasedActionAsync), ex.Message);
                throw new Common.CommandApi.CommandAPIGatewayException("API Gateway exception", ex);
            }
        }

        /// <summary>
        /// Converts one gateway wall: it reads the wall's permissions, copies scalar fields, adds
        /// presets when allowed, then converts all monitors in parallel and adds them in gateway
        /// order.
        /// </summary>
        private async Task<VideoOS.RemoteClient.Data.VideoWall.VideoWall> ConvertFromAPIGatewayVideoWallAsync(VideoWalls videoWall, CancellationToken cancellationToken)
        {
            var smartWallPermissions = await GetSmartWallPermissionsAsync(videoWall.Id, cancellationToken).ConfigureAwait(false);
            // ShowTitleBar is true only for the Caption title-bar value; the wall's name is its
            // DisplayName.
            var newWall = new VideoOS.RemoteClient.Data.VideoWall.VideoWall(videoWall.Id, videoWall.DisplayName, smartWallPermissions)
            {
                Height = videoWall.Height,
                ShowTitleBar = videoWall.TitleBar == VideoWallsTitleBar.Caption,
                ShowStatusText = videoWall.StatusText,
                Width = videoWall.Width,
                CreatedDate = videoWall.CreatedDate,
                Description = videoWall.Description,
                LastModified = videoWall.LastModified
            };

            // Presets are kept only when the wall grants both Read and Operate; otherwise the wall
            // gets none, even if the gateway returned some.
            var presets = videoWall.VideoWallPresets ?? Enumerable.Empty<Shared.ServerAPI.ApiGatewayClient.Config.VideoWallPresets>();
            foreach (var preset in presets)
            {
                if (smartWallPermissions.HasFlag(VideoOS.RemoteClient.Data.VideoWall.Permission.Read) &&
                    smartWallPermissions.HasFlag(VideoOS.RemoteClient.Data.VideoWall.Permission.Operate))
                {
                    var newPreset = ConvertFromAPIGatewayVideoWallPreset(newWall, preset, smartWallPermissions);
                    newWall.Presets.Add(newPreset);
                }
            }

            var monitors = videoWall.Monitors ?? Enumerable.Empty<VideoOS.Shared.ServerAPI.ApiGatewayClient.Config.Monitors>();
            // Task.WhenAll keeps input order, so Monitors ends up in gateway order whatever order
            // the conversions finish in. One failing monitor fails the whole wall.
            var monitorTasks = monitors.Select(monitor => ConvertFromAPIGatewayMonitorsAsync(newWall, monitor, smartWallPermissions, cancellationToken));
            var convertedMonitors = await Task.WhenAll(monitorTasks).ConfigureAwait(false);
            foreach (var monitor in convertedMonitors)
            {
                newWall.Monitors.Add(monitor);
            }
            
            return newWall;
        }

        /// <summary>
        /// Converts one monitor and fills its view XML. The created date, description and
        /// last-modified value are copied from the parent wall, not from the monitor.
        /// </summary>
        private async Task<VideoOS.RemoteClient.Data.VideoWall.Monitor> ConvertFromAPIGatewayMonitorsAsync(VideoOS.RemoteClient.Data.VideoWall.VideoWall parent, VideoOS.Shared.ServerAPI.ApiGatewayClient.Config.Monitors monitor, VideoOS.RemoteClient.Data.VideoWall.Permission smartWallPermissions, CancellationToken cancellationToken)
        {
            // An AspectRatio of 0 gives 16x9 and every other value gives 4x3. MonitorSize is
            // narrowed to float.
            var newMonitor = new VideoOS.RemoteClient.Data.VideoWall.Monitor(monitor.Id)
            {
                Name = monitor.DisplayName,
                Size = (float)monitor.MonitorSize,
                LocationX = monitor.LocationX,
                LocationY = monitor.LocationY,
                AspectRatio = (int)monitor.AspectRatio == 0 ? VideoOS.RemoteClient.Data.VideoWall.AspectRatio.Aspect16x9 : VideoOS.RemoteClient.Data.VideoWall.AspectRatio.Aspect4x3,
                Parent = parent,
                Permission = smartWallPermissions,
                CreatedDate = parent.CreatedDate,
                Description = parent.Description,
                LastModified = parent.LastModified,
            };

            // A state that deserializes to NotAnObject, or that throws MonitorStateException,
            // becomes a new MonitorLiveState, so this step always leaves RuntimeState set.
            try
            {
                var runtimeState = VideoOS.RemoteClient.Data.VideoWall.MonitorState.Deserialize(monitor.MonitorState);
                newMonitor.RuntimeState = runtimeState == VideoOS.RemoteClient.Data.VideoWall.MonitorState.NotAnObject
                    ? new VideoOS.RemoteClient.Data.VideoWall.MonitorLiveState()
                    : runtimeState;
            }
            catch (VideoOS.RemoteClient.Data.VideoWall.MonitorStateException)
            {
                newMonitor.RuntimeState = new VideoOS.RemoteClient.Data.VideoWall.MonitorLiveState();
            }

            // monitor.View must be present; its id drives the throttled view fetch.
            await UpdateMonitorViewInternalAsync(monitor.View.Id, newMonitor, cancellationToken).ConfigureAwait(false);

            return newMonitor;
        }

        /// <summary>
        /// Converts a gateway preset. Read together with Operate gives Read|ReadWrite, Read alone
        /// gives Read, and anything else gives None. For example, wall flags Read|Playback yield
        /// Read only.
        /// </summary>
        private static VideoOS.RemoteClient.Data.VideoWall.Preset ConvertFromAPIGatewayVideoWallPreset(VideoOS.RemoteClient.Data.VideoWall.VideoWall parent, VideoWallPresets preset, VideoOS.RemoteClient.Data.VideoWall.Permission smartWallPermissions)
        {
            var vwPreset = new VideoOS.RemoteClient.Data.VideoWall.Preset
            {
                Id = preset.Id,
                Name = preset.DisplayName,
                Parent = parent,
                CreatedDate = preset.CreatedDate,
                Description = preset.Description,
                LastModified = preset.LastModified
            };

            if (smartWallPermissions.HasFlag(VideoOS.RemoteClient.Data.VideoWall.Permission.Read) && smartWallPermissions.HasFlag(VideoOS.RemoteClient.Data.VideoWall.Permission.Operate))
            {
                vwPreset.Permission = VideoOS.RemoteClient.Data.VideoWall.Permission.Read | VideoOS.RemoteClient.Data.VideoWall.Permission.ReadWrite;
            }
            else if (smartWallPermissions.HasFlag(VideoOS.RemoteClient.Data.VideoWall.Permission.Read))
            {
                vwPreset.Permission = VideoOS.RemoteClient.Data.VideoWall.Permission.Read;
            }
            else
            {
                vwPreset.Permission = VideoOS.RemoteClient.Data.VideoWall.Permission.None;
            }

            return vwPreset;
        }

        /// <summary>
        /// Fetches a view and writes its full XML into monitor.ViewData. The throttle slot is held
        /// only for the request and is released in finally, so a failed request still frees its
        /// slot and the XML work below runs outside the limit.
        /// </summary>
        private async Task UpdateMonitorViewInternalAsync(Guid viewId, VideoOS.RemoteClient.Data.VideoWall.Monitor monitor, CancellationToken cancellationToken)
        {
            await _monitorViewFetchThrottle.WaitAsync(cancellationToken).ConfigureAwait(false);
            ViewData view;
            try
            {
                view = await GetViewAsync(viewId, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                _monitorViewFetchThrottle.Release();
            }

            // When the view has no XML, monitor.ViewData keeps its previous value.
            if (!string.IsNullOrEmpty(view.Xml))
            {
                var viewData = VideoOS.Common.SharedComponent.ViewData.CreateFromXMLDefinition(view.Xml);
                // The id is overwritten with viewId, so the monitor's XML names the view under the
                // id it was fetched by.
                viewData.Id = viewId;

                int position = 0;
                // Items fill consecutive slots 0, 1, 2 and so on, in the order the view lists
                // them.
                foreach (var viewItem in view.ViewItems)
                {
                    viewData.SetViewItemData(position, viewItem.Xml);
                    // An item without an id gets a new Guid, so two loads of the same view give
                    // such items different ids.
                    var newViewItemId = viewItem.Id == default ? Guid.NewGuid() : viewItem.Id;
                    viewData.ViewItemsInfo[position].ViewItemData.Id = newViewItemId;
                    position++;
                }

                monitor.ViewData = viewData.GetFullXML();
            }
        }

        /// <summary>
        /// Reads all view groups with nested groups, views and items in one request. Top-level
        /// entries get group data and nested groups, and only the nested groups carry views.
        /// Read-only status comes from one permission check per top-level group.
        /// </summary>
        public async Task<IList<ViewGroupDataInfo>> GetViewGroupsRecursiveAsync(CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            var response = await ConfigClient.GetAllviewGroupsAsync("includeChildren=viewGroups,views,viewItems", cancellationToken).ConfigureAwait(false);

            var viewGroupsDataInfos = new List<ViewGroupDataInfo>();
            var reloadPermissions = true;
            foreach (var viewGroup in response.Array)
            {
                var viewGroupDataInfo = new ViewGroupDataInfo();
                var displayName = GetViewGroupDisplayName(viewGroup);
                var isReadOnly = await IsReadOnlyAsync(viewGroup, reloadPermissions, cancellationToken).ConfigureAwait(false);
                //flush the security cache on the first call
                reloadPermissions = false; 
                // LastModified is parsed with invariant culture. AssumeUniversal treats a string
                // without an offset as UTC, and because AdjustToUniversal is not set the result is
                // converted to local time.
                viewGroupDataInfo.Data = new ViewGroupData(viewGroup.Id, displayName, viewGroup.Description,
                    isReadOnly, DateTime.Parse(viewGroup.LastModified, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal));

                viewGroupDataInfo.Groups = ConvertFromAPIGatwayViewGroups(viewGroup.ViewGroups1).ToList();
                viewGroupsDataInfos.Add(viewGroupDataInfo);
            }

            return viewGroupsDataInfos;
        }
        
        /// <summary>
        /// The private view-group id is answered locally, with the private group identity string as
        /// name, an empty description, write access and DateTime.MinValue as last modified. Other
        /// ids are fetched, and the permission cache is flushed before the check.
        /// </summary>
        public async Task<ViewGroupData> GetViewGroupAsync(Guid viewGroupId, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            if (viewGroupId.Equals(_privateViewGroupXPCOId))
            {
                return new ViewGroupData(_privateViewGroupXPCOId, _privateGroupIdentity.ToString(), string.Empty, false, DateTime.MinValue);
            }
            
            var response = await ConfigClient.GetviewGroupsByIdAsync(null, viewGroupId, cancellationToken).ConfigureAwait(false);
            var viewGroup = response.Data;
            var displayName = GetViewGroupDisplayName(viewGroup);
            var isReadOnly = await IsReadOnlyAsync(viewGroup, true, cancellationToken).ConfigureAwait(false);
            var lastModified = DateTime.Parse(viewGroup.LastModified, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
            return new ViewGroupData(viewGroup.Id, displayName, viewGroup.Description,isReadOnly, lastModified);
        }

        /// <summary>
        /// Returns the group with its stored ViewGroupDataXml as XML. Unlike
        /// ConvertFromAPIGatwayViewGroups, this does not generate XML when that field is empty.
        /// </summary>
        public async Task<GroupData> GetGroupAsync(Guid groupId, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            

            var response = await ConfigClient.GetviewGroupsByIdAsync(null, groupId, cancellationToken).ConfigureAwait(false);
            var lastModified = DateTime.Parse(response.Data.LastModified, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
            return  new GroupData(response.Data.Id, response.Data.ViewGroupDataXml, response.Data.Description, lastModified);
        }

        /// <summary>
        /// Fetches a view and rebuilds its client XML and item list from the gateway fields.
        /// </summary>
        public async Task<ViewData> GetViewAsync(Guid viewId, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            
            var response = await ConfigClient.GetviewsByIdAsync(null, viewId, cancellationToken).ConfigureAwait(false);
            var view = response.Data;
            var viewItems = ConvertFromAPIGatewayViewItems(view.ViewItem);
            return new ViewData(view.Id, ConvertFromAPIGatewayViewToXml(view), viewItems);
        }

        /// <summary>
        /// Posts the converted view under the given parent group.
        /// </summary>
        public async Task CreateViewAsync(Guid parentId, ViewData viewData, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            
            await ConfigClient.PostviewGroupsByIdviewsAsync(ConvertToAPIGatewayView(viewData),parentId ,cancellationToken).ConfigureAwait(false);
        }

        public async Task CreateGroupAsync(Guid parentId, GroupData groupData, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            
            await ConfigClient.PostviewGroupsByIdAsync(parentId, ConvertToAPIGatewayViewGroup(groupData), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Patches the group with all converted fields; unlike UpdateViewAsync, no comparison with
        /// the stored group is made.
        /// </summary>
        public async Task UpdateGroupAsync(GroupData groupData, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            var group = ConvertToAPIGatewayViewGroup(groupData);
            await ConfigClient.PatchviewGroupsByIdAsync(group, groupData.Id, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends a minimal patch. The stored view is read first, and each scalar field equal to its
        /// stored value is set to null before patching. For example, if only the shortcut changed,
        /// Name, ViewLayoutType, LayoutCustomId, LayoutIcon and LayoutViewItems are nulled and
        /// Shortcut keeps its new value.
        /// </summary>
        public async Task UpdateViewAsync(ViewData viewData, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");

            var existingViewResponse = await ConfigClient.GetviewsByIdAsync(null, viewData.Id, cancellationToken).ConfigureAwait(false);        
            var existingView = existingViewResponse.Data;

            var view = ConvertToAPIGatewayView(viewData);
            if (view.Name == existingView.Name)
            {
                view.Name = null;
            }

            if (view.Shortcut == existingView.Shortcut)
            {
                view.Shortcut = null;
            }

            if (view.ViewLayoutType == existingView.ViewLayoutType)
            {
                view.ViewLayoutType = null;
            }

            if (view.LayoutCustomId == existingView.LayoutCustomId)
            {
                view.LayoutCustomId = null;
            }

            if (view.LayoutIcon == existingView.LayoutIcon)
            {
                view.LayoutIcon = null;
            }

            if (view.LayoutViewItems == existingView.LayoutViewItems)
            {
                view.LayoutViewItems = null;
            }

            // Items count as unchanged only when the counts match and every stored item has a new
            // item at the same position with equal Id and definition XML. Two stored items matched
            // by two identical new ones leave ViewItem null; any difference, or a different count,
            // sends the full new list.
            var equalViewItems = existingView.ViewItem.Count == view.ViewItem.Count;
            if (equalViewItems)
            {
                foreach (var existingViewItem in existingView.ViewItem)
                {
                    // New positions are 0 to n-1 from ConvertToAPIGatewayView, so a stored item
                    // matches only if it uses the same numbering.
                    var updatingViewItem = view.ViewItem.FirstOrDefault(x => x.ViewItemPosition == existingViewItem.ViewItemPosition);
                    equalViewItems = updatingViewItem != null &&
                                     updatingViewItem.Id == existingViewItem.Id &&
                                     updatingViewItem.ViewItemDefinitionXml == existingViewItem.ViewItemDefinitionXml;
                    
                    // if one is different, break
                    if (!equalViewItems)
                    {
                        break;
                    }
                }
            }

            if (equalViewItems)
            {
                // no need
                view.ViewItem = null;
            }
            await ConfigClient.PatchviewsByIdAsync(view, viewData.Id, cancellationToken).ConfigureAwait(false);
        }

        public async Task DeleteGroupAsync(Guid id, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            
            await ConfigClient.DeleteviewGroupsByIdAsync(null, id, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes a view through its parent group, so both ids are needed.
        /// </summary>
        public async Task DeleteViewAsync(Guid parentId, Guid id, CancellationToken cancellationToken)
        {
            if (ConfigClient == null) throw new InvalidOperationException("Client not initialized");
            
            await ConfigClient.DeleteviewGroupsByIdviewsAsync(parentId, id, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Recursively converts nested view groups with their views. A null collection gives an
        /// empty list, which also ends the recursion at leaf groups.
        /// </summary>
        private static List<GroupDataInfo> ConvertFromAPIGatwayViewGroups(ICollection<ViewGroups> viewGroups)
        {
            var retval = new List<GroupDataInfo>();
            if (viewGroups != null)
            {
                foreach (var viewGroup in viewGroups)
                {
                    var viewGroupDataInfo = new GroupDataInfo();
                    // The stored ViewGroupDataXml is used when it has content; a blank one is
                    // replaced by a minimal group element generated from the group's name and id.
                    var xmlContent = !string.IsNullOrWhiteSpace(viewGroup.ViewGroupDataXml)
                        ? viewGroup.ViewGroupDataXml
                        : ConvertFromAPIGatewayViewGroupToXml(viewGroup);
                    var lastModified = DateTime.Parse(viewGroup.LastModified, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                    viewGroupDataInfo.Data = new GroupData(viewGroup.Id, xmlContent, viewGroup.Description, lastModified);
                    viewGroupDataInfo.Groups = ConvertFromAPIGatwayViewGroups(viewGroup.ViewGroups1).ToList();
                    viewGroupDataInfo.Views = ConvertFromAPIGatewayViews(viewGroup.Views).ToList();
                    retval.Add(viewGroupDataInfo);
                }
            }

            return retval;
        }

        /// <summary>
        /// A null collection gives an empty list; each view gets its XML and item list rebuilt from
        /// the gateway fields.
        /// </summary>
        private static List<ViewData> ConvertFromAPIGatewayViews(ICollection<Views> views)
        {
            var retval = new List<ViewData>();
            if (views != null)
            {
                foreach (var view in views)
                {
                    var viewItems = ConvertFromAPIGatewayViewItems(view.ViewItem);
                    var viewData = new ViewData(view.Id, ConvertFromAPIGatewayViewToXml(view), viewItems);
                    retval.Add(viewData);
                }
            }

            return retval;
        }

        /// <summary>
        /// Writes a group element with an empty shortcut, the name as displayname, the id and an
        /// empty properties child, to a UTF-8 stream. With Encoding.UTF8 the writer emits a byte
        /// order mark, which RemoveBOMFromArray strips before decoding.
        /// </summary>
        internal static string ConvertFromAPIGatewayViewGroupToXml(ViewGroups group)
        {
            using var ms = new MemoryStream();
            var settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.OmitXmlDeclaration = true;

            using (var xw = XmlWriter.Create(ms, settings))
            {
                xw.WriteStartElement("group");

                xw.WriteAttributeString("shortcut", string.Empty);
                xw.WriteAttributeString("displayname", group.Name);
                xw.WriteAttributeString("id", group.Id.ToString());

                xw.WriteStartElement("properties");
                xw.WriteEndElement();

                xw.WriteEndElement();
                xw.Flush();
            }

            // After the strip, the decoded string starts with '<' instead of the U+FEFF character.
            var xmlBytes = RemoveBOMFromArray(ms.ToArray());
            return Encoding.UTF8.GetString(xmlBytes);
        }

        /// <summary>
        /// Builds the client's view XML: a view element with id, display name, shortcut and layout
        /// type, an optional smartClientId, and one LayoutProperty whose value attribute holds the
        /// layout XML as escaped text.
        /// </summary>
        internal static string ConvertFromAPIGatewayViewToXml(Views view)
        {
            using var ms = new MemoryStream();
            var settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.OmitXmlDeclaration = true;

            using (var xw = XmlWriter.Create(ms, settings))
            {
                xw.WriteStartElement("view");
                xw.WriteAttributeString("id", view.Id.ToString());
                xw.WriteAttributeString("displayname", view.DisplayName);
                xw.WriteAttributeString("shortcut", view.Shortcut);
                xw.WriteAttributeString("viewlayouttype", view.ViewLayoutType);

                // smartClientId is written only when ClientId parses as a Guid other than
                // Guid.Empty; an empty or malformed ClientId leaves the attribute out.
                if (Guid.TryParse(view.ClientId, out var clientIdGuid) && clientIdGuid != Guid.Empty)
                {
                    xw.WriteAttributeString("smartClientId", clientIdGuid.ToString());
                }

                xw.WriteStartElement("properties");
                xw.WriteStartElement("property");
                xw.WriteAttributeString("name", "LayoutProperty");
                // WriteString inside the attribute escapes the layout XML ('<' becomes &lt;), so
                // ConvertToAPIGatewayView can read it back as one attribute value and parse it
                // again.
                xw.WriteStartAttribute("value");
                xw.WriteString(ConvertFromAPIGatewayViewLayoutToXml(view));
                xw.WriteEndAttribute();
                xw.WriteEndElement();
                xw.WriteEndElement();

                xw.WriteEndElement();


                xw.Flush();
            }

            var xmlBytes = RemoveBOMFromArray(ms.ToArray());
            return Encoding.UTF8.GetString(xmlBytes);
        }

        /// <summary>
        /// Produces a ViewLayout element holding CustomId, Icon and the items. CustomId is escaped
        /// text, while Icon and LayoutViewItems are written raw and must be well-formed fragments
        /// or text without markup characters.
        /// </summary>
        public static string ConvertFromAPIGatewayViewLayoutToXml(Views view)
        {
            using var ms = new MemoryStream();
            var settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.OmitXmlDeclaration = true;

            using (var xw = XmlWriter.Create(ms, settings))
            {
                xw.WriteStartElement("ViewLayout");

                xw.WriteStartElement("CustomId");
                xw.WriteString(view.LayoutCustomId);
                xw.WriteEndElement();

                xw.WriteStartElement("Icon");
                xw.WriteRaw(view.LayoutIcon);
                xw.WriteEndElement();

                // LayoutViewItems is inserted directly after Icon; ConvertToAPIGatewayView later
                // looks for a ViewItems element at that level.
                xw.WriteRaw(view.LayoutViewItems);

                xw.WriteEndElement();
                xw.Flush();
            }

            var xmlBytes = RemoveBOMFromArray(ms.ToArray());
            return Encoding.UTF8.GetString(xmlBytes);
        }

        /// <summary>
        /// Each item's definition XML is always parsed. When the gateway id is default, the id
        /// attribute of the root element is used instead; in that case malformed XML or a missing
        /// attribute throws.
        /// </summary>
        private static List<ViewItemData> ConvertFromAPIGatewayViewItems(ICollection<ViewItem> viewItems)
        {
            var retval = new List<ViewItemData>();
            foreach (var viewItem in viewItems)
            {
                var root = XElement.Parse(viewItem.ViewItemDefinitionXml);
                var id = viewItem.Id != default
                    ? viewItem.Id
                    : Guid.Parse(root.Attribute("id").Value);
                retval.Add(new ViewItemData(id, viewItem.ViewItemDefinitionXml));
            }

            return retval;
        }

        /// <summary>
        /// Straight field copy: DisplayName becomes Name, and Xml is stored as ViewGroupDataXml.
        /// </summary>
        internal static ViewGroups ConvertToAPIGatewayViewGroup(GroupData groupData)
        {
            var retval = new ViewGroups();
            retval.Id = groupData.Id;
            retval.Name = groupData.DisplayName;
            retval.ViewGroupDataXml = groupData.Xml;
            retval.Description = groupData.Description;
            return retval;
        }

        /// <summary>
        /// Reverse of ConvertFromAPIGatewayViewToXml. The view element must carry viewlayouttype
        /// and shortcut attributes; smartClientId is optional and gives an empty ClientId when
        /// absent. Items get positions 0, 1, 2 and so on in list order.
        /// </summary>
        internal static Views ConvertToAPIGatewayView(ViewData viewData)
        {
            var retval = new Views();
            retval.Name = viewData.DisplayName;
            var xmlDocument = LoadSafeXml(viewData.Xml);
            var viewElement = xmlDocument.SelectSingleNode("view");

            retval.Id = viewData.Id;
            retval.ViewLayoutType = viewElement.Attributes["viewlayouttype"].InnerText;
            retval.Shortcut = viewElement.Attributes["shortcut"].InnerText;
            retval.ClientId = string.Empty;
            if (viewElement.Attributes["smartClientId"] != null)
            {
                retval.ClientId = viewElement.Attributes["smartClientId"].InnerText;
            }

            // Only a property named LayoutProperty is read. Its value is parsed again as XML to
            // extract the CustomId text, the Icon text and the outer XML of the ViewItems element.
            // If several such properties exist, the last one wins.
            var propertyNodes = viewElement.SelectNodes("properties/property");
            foreach (XmlNode propertyNode in propertyNodes)
            {
                if (propertyNode.Attributes["name"] != null && propertyNode.Attributes["name"].InnerText == "LayoutProperty")
                {
                    var layoutProperty = propertyNode.Attributes["value"].InnerText;
                    var layoutPropertyXmlDocument = LoadSafeXml(layoutProperty);
                    var viewLayoutNode = layoutPropertyXmlDocument.SelectSingleNode("ViewLayout");
                    var customId = viewLayoutNode.SelectSingleNode("CustomId").InnerText;
                    var icon = viewLayoutNode.SelectSingleNode("Icon").InnerText;
                    var itemsXmlNode = viewLayoutNode.SelectSingleNode("ViewItems");
                    var viewItems = itemsXmlNode.OuterXml;

                    retval.LayoutCustomId = customId;
                    retval.LayoutIcon = icon;
                    retval.LayoutViewItems = viewItems;
                }
            }

            var position = 0;
            var viewItems2 = new List<ViewItem>();
            foreach (var viewItemData in viewData.ViewItems)
            {
                var viewItem = new ViewItem();
                viewItem.Id = viewItemData.Id;
                viewItem.DisplayName = viewItemData.DisplayName;
                viewItem.ViewItemPosition = position++;
                viewItem.ViewItemDefinitionXml = viewItemData.Xml;
                viewItems2.Add(viewItem);
            }

            retval.ViewItem = viewItems2;
            return retval;
        }

        /// <summary>
        /// A group is read-only exactly when the Modify flag, which OPERATE grants, is absent;
        /// read, create and delete rights do not affect it.
        /// </summary>
        private async Task<bool> IsReadOnlyAsync(ViewGroups viewGroup, bool reloadPermissions, CancellationToken cancellationToken)
        {
            var viewGroupPermission = await GetViewGroupPermissionAsync(viewGroup.Id, reloadPermissions, cancellationToken).ConfigureAwait(false);
            return !viewGroupPermission.HasFlag(VideoOS.RemoteClient.Data.ViewGroup.Permission.Modify);
        }

        /// <summary>
        /// Strips the three-byte UTF-8 byte order mark EF BB BF when it starts the array; otherwise
        /// the same array is returned.
        /// </summary>
        private static byte[] RemoveBOMFromArray(byte[] byteXml)
        {
            if (byteXml[0] == 239 && byteXml[1] == 187 && byteXml[2] == 191)
            {
                var tempByteXml = new byte[byteXml.Length - 3];
                Array.Copy(byteXml, 3, tempByteXml, 0, byteXml.Length - 3);
                return tempByteXml;
            }

            return byteXml;
        }

        /// <summary>
        /// The user's own view group is recognized by its Name equalling the fallback service's
        /// VMODomainAndUserName, ignoring case. That group gets the private group identity string
        /// as display name; all others keep their DisplayName.
        /// </summary>
        private string GetViewGroupDisplayName(ViewGroups viewGroup)
        {
            var vmoDomainUserName = _fallbackCommandService.VMODomainAndUserName;
            return viewGroup.Name.Equals(vmoDomainUserName, StringComparison.OrdinalIgnoreCase) ? _privateGroupIdentity.ToString() : viewGroup.DisplayName;
        }

        /// <summary>
        /// Parses XML with DTD processing prohibited and no resolver on either the reader or the
        /// document, so any DOCTYPE makes Load throw XmlException and no external resource is
        /// fetched.
        /// </summary>
        private static XmlDocument LoadSafeXml(string xmlContent)
        {
            var doc = new XmlDocument { XmlResolver = null };
            var readerSettings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };
            using (var stringReader = new StringReader(xmlContent))
            using (var xmlReader = XmlReader.Create(stringReader, readerSettings))
            {
                doc.Load(xmlReader);
            }
            return doc;
        }
    }
}
