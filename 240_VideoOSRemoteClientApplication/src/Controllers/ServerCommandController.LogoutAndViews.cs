/*
 * Tears down server sessions on logout, finds a management server's command and API gateway
 * endpoints, and forwards dashboard, failover, view, view group, video wall and custom setting
 * requests to Server Command Service instances. View and video wall calls go to the master command
 * service. Most other calls look up a per-server service in _commandServices by server id and
 * return an empty, null or error value when that id is absent. Failures go to
 * HandleCommandExceptionIfNessesary with an error-information object for the area, while view
 * group calls wrap synchronous throws in CommandApiViewGroupLoadSaveException instead. Logout
 * clears every shared dictionary and nulls _masterCommandService and _lookupServerConfiguration,
 * so calls that dereference them need those fields to be set again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.PerformanceCounters;
using VideoOS.Common.Interfaces;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.WCF;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.WebService.Common;
using VideoOS.RemoteClient.Common.Interfaces;
using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
using SetCustomSettingResultType = VideoOS.Shared.ServerAPI.SetCustomSettingResultType;
using ISystemDashboard = VideoOS.RemoteClient.Common.Interfaces.ISystemDashboard;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Controller responsible for communication with the Sever Command Service (SCS).
    /// </summary>
    public partial class ServerCommandController : IServerCommandControllerInterface, IEdgeRetrievalServerCommunication, IViewServerCommunication, ISystemDashboardCommunication, IPtzSessionInfoCommunication
    {
        /// <summary>
        /// Resets a server's configuration state so it can be fetched again. It makes sure a
        /// configuration helper exists, ends the old session if one is logged in, and clears the
        /// cached configuration and product info. Example: with no command service and no helper, a
        /// fresh ConfigurationHelperSvc is created and nothing is logged out.
        /// </summary>
        private static void Reinitialize(ConfigurationThreadInfo configurationThreadInfo)
        {
            // Make sure a configuration helper is available.
            if (configurationThreadInfo.ServerInfo.ConfigurationHelper == null && configurationThreadInfo.CommandService == null)
            {
                // Only reached when there is no command service; when there is one, the next block
                // creates the helper from the command service instead.
                configurationThreadInfo.ServerInfo.ConfigurationHelper = new ConfigurationHelperSvc();
            }

            if (configurationThreadInfo.CommandService != null)
            {
                // Configuration helper can have been disposed,
                // make sure we have a new one available.
                if (configurationThreadInfo.ServerInfo.ConfigurationHelper == null)
                {
                    // Created before TryDisposeLoginToken runs, because that call logs out and
                    // disposes this same command service.
                    configurationThreadInfo.ServerInfo.ConfigurationHelper = configurationThreadInfo.CommandService.CreateConfigurationHelper();
                }

                TryDisposeLoginToken(configurationThreadInfo);
            }

            // Cleared on every path, so readers see null until configuration and product info are
            // loaded again.
            configurationThreadInfo.ServerInfo.ConfigurationInfo = null;
            configurationThreadInfo.ServerInfo.ServerProductInfo = null;
        }

        /// <summary>
        /// Precondition: CommandService is non-null, as the only caller shown checks it. When
        /// LoginToken is null or empty nothing happens, so a service that never logged in is not
        /// disposed here.
        /// </summary>
        private static void TryDisposeLoginToken(ConfigurationThreadInfo configurationThreadInfo)
        {
            if (!string.IsNullOrEmpty(configurationThreadInfo.CommandService.LoginToken))
            {
                // Invalidate old login token. The old configuration helper is already been disposed as part of its configuration object.
                try
                {
                    // Order is ServerId reset, then Logout, then Dispose; an exception at any step
                    // skips the remaining steps and is swallowed, so this method does not throw
                    // for a failed logout.
                    configurationThreadInfo.CommandService.ServerId = Guid.Empty;
                    configurationThreadInfo.CommandService.Logout();
                    configurationThreadInfo.CommandService.Dispose();
                }
                catch
                {
                    // Ommit...
                }
            }
        }

        /// <summary>
        /// Fills in the command service's registration, command service and API gateway URLs from
        /// the management server at uri. It picks a scheme and port, sets the registration URL,
        /// initializes, reads service infos, keeps endpoints that fit the credentials, then
        /// resolves reachable ones. Throws CommandAPIInternalUnreachableServerException when the
        /// server lists nothing usable.
        /// </summary>
        private static async Task DetermineServerEndpointsAsync([NotNull] ICommandService commandService, [NotNull] Uri uri, CancellationToken cancellationToken)
        {
            // The scheme and port to use to communicate with the management server
            string scheme = uri.Scheme;
            int port = uri.Port;

            // If a management server is to be accessed via OpenID Connect, we force the use of HTTPS
            if (commandService.Credentials.AuthenticationType == VideoOS.RemoteClient.Common.Login.AuthenticationType.ExternalIDP
                && uri.Scheme != Uri.UriSchemeHttps)
            {
                scheme = Uri.UriSchemeHttps;

                // Only a default port is swapped; an explicit port is kept with the new scheme.
                // Example: http on default port 80 becomes https on
                // ClientApplicationConfiguration.HttpsPortNumber, while http on port 8080 becomes
                // https on 8080.
                if (uri.IsDefaultPort)
                {
                    port = ClientApplicationConfiguration.HttpsPortNumber;
                }
            }

            Uri serviceRegistrationServiceUrl;
            // OAuth credentials use the OAuth variant of the registration service; both variants
            // share the scheme, host and port chosen above.
            if (commandService.Credentials.IsOAuth)
            {
                serviceRegistrationServiceUrl = new Uri(string.Format(CultureInfo.InvariantCulture, @"{0}://{1}:{2}/ManagementServer/ServiceRegistrationServiceOAuth.svc", scheme, uri.Host, port));
            }
            else
            {
                serviceRegistrationServiceUrl = new Uri(string.Format(CultureInfo.InvariantCulture, @"{0}://{1}:{2}/ManagementServer/ServiceRegistrationService.svc", scheme, uri.Host, port));
            }

            // Must be set before InitializeAsync, and InitializeAsync must finish before
            // GetServerInfosAsync queries the server through this command service.
            commandService.ServiceRegistrationServiceUrl = serviceRegistrationServiceUrl;

            await commandService.InitializeAsync(cancellationToken).ConfigureAwait(false);

            ServiceInfoConnector serviceInfoConnector = new ServiceInfoConnector();
            var serviceInfos = await serviceInfoConnector.GetServerInfosAsync(commandService, cancellationToken);

            // Only these two type ids are acted on below; service infos with any other type id are
            // ignored.
            Guid corporateManagementServerTypeId = new Guid("A10CD823-BB4E-4D31-A162-DD236FC78FA6");
            Guid apiGatewayTypeId = new Guid("E46B7BF9-03CE-44EB-BBDC-8BA16D0AAA80");

            ICollection<ServiceEndpoint> commandServerEndpoints = null;
            List<Uri> apiGatewayServiceBaseUrls = new List<Uri>();

            // Determine the type of server defined on the management server
            // by checking the type id of each 'ServiceInfo' object
            foreach (ServiceInfo info in serviceInfos)
            {
                // If several infos carry this type id, the last one's endpoints win; ServerType
                // becomes CentralizedFailoverServer on any match.
                if (info.TypeId.Equals(corporateManagementServerTypeId))
                {
                    commandServerEndpoints = info.Endpoints;
                    commandService.ServerType = ServerTypes.CentralizedFailoverServer;
                }
                else if (info.TypeId.Equals(apiGatewayTypeId))
                {
                    // Keeps only gateway URIs whose scheme equals the chosen scheme, so after a
                    // forced switch to https any http gateway URIs are dropped. URIs from every
                    // matching gateway info are accumulated.
                    apiGatewayServiceBaseUrls.AddRange(info.Uris.Select(x => new UriBuilder(x)).Where(x => x.Scheme == scheme).Select(x => x.Uri).ToList());
                }
            }

            // Reached when no corporate info was found at all; a found info with an empty endpoint
            // collection passes here and fails at the usable-endpoint check below.
            if (commandServerEndpoints == null)
            {
                throw new CommandAPIInternalUnreachableServerException($"No endpoints for corporate type defined on server");
            }

            // Get the available endpoints for the Server Command Service
            // which can be connected to using the current Server Authentication.
            var endpointUrisToResolve = new HashSet<Uri>();

            // Service Registration Service endpoints which can be connected to using the current Server Authentication.
            var resolvableApiGatewayServiceRegistryUrls = new HashSet<Uri>();

            foreach (ServiceEndpoint endpoint in commandServerEndpoints)
            {
                // Filter by Server Authentication type

                if (endpoint.AcceptsServerAuthentication(commandService.Credentials.ServerAuthentication))
                {
                    if (endpoint.Name.IndexOf("ServerCommandService", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // The HashSet drops duplicate URIs; an endpoint Uri string that is not a
                        // valid absolute URI makes new Uri throw out of this method.
                        endpointUrisToResolve.Add(new Uri(endpoint.Uri));
                    }
                    else if (endpoint.Name.IndexOf("ServiceRegistrationService", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        resolvableApiGatewayServiceRegistryUrls.Add(new Uri(endpoint.Uri));
                    }
                }
            }

            // Both kinds are required: at least one command endpoint and at least one registration
            // endpoint matching the authentication, otherwise the server is treated as
            // unreachable.
            if (endpointUrisToResolve.Count == 0 || resolvableApiGatewayServiceRegistryUrls.Count == 0)
            {
                throw new CommandAPIInternalUnreachableServerException("No usuable endpoints defined on server");
            }

            // Go through all registered endpoints and check if we can reach any of them.
            // The first endpoint that can be reached will be set as the Server Command Service URI.
            CommandServiceResolver serverCommandServiceResolver = new CommandServiceResolver();

            // The following lines read commandService.ServerCommandServiceUrl, so this call is
            // relied on to have set it from one of endpointUrisToResolve.
            await serverCommandServiceResolver.ResolveServerCommandServiceUrlsAsync(
                commandService, endpointUrisToResolve, cancellationToken).ConfigureAwait(false);

            // The server address is built from the scheme, host and port of the Server Command Service URL.
            commandService.ServerAddress = new UriBuilder(
                commandService.ServerCommandServiceUrl.Scheme,
                commandService.ServerCommandServiceUrl.Host,
                commandService.ServerCommandServiceUrl.Port).Uri;

            // Gateway URLs are resolved only after the command service URL, and not at all when
            // DisableAPIGatewayCommunication is set; an empty gateway list is still passed to the
            // resolver.
            if (!ClientApplicationConfiguration.DisableAPIGatewayCommunication)
            {
                await serverCommandServiceResolver.ResolveApiGatewayServiceBaseUrlsAsync(
                commandService, apiGatewayServiceBaseUrls, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Stores the lookup configuration and hands it to every per-server command service and to
        /// the master. The master receives it even when it is not in _commandServices, and twice
        /// when it is. Requires _masterCommandService to be set; null is accepted as the
        /// configuration.
        /// </summary>
        internal void SetLookupConfiguration([CanBeNull] IServerConfiguration serverConfiguration)
        {
            _lookupServerConfiguration = serverConfiguration;
            foreach (ICommandService commandService in _commandServices.Values)
            {
                commandService.SetLookupConfiguration(serverConfiguration);
            }

            _masterCommandService.SetLookupConfiguration(serverConfiguration);
        }

        /// <summary>
        /// Ends every session and resets the controller's server state; afterwards
        /// _masterCommandService and _lookupServerConfiguration are null. With
        /// masterServerAvailable false, the master's server is not contacted, avoiding a connection
        /// timeout wait, while every other server is still logged out. Returns at once when either
        /// field is null, so a second call after a completed logout does nothing.
        /// </summary>
        internal void Logout(bool masterServerAvailable = true)
        {
            if (_commandServices is null || _masterCommandService is null) return;

            // Invalidate login token on server.
            if (!_commandServices.ContainsKey(_masterCommandService.ServerId))
            {
                // Don't try to logout from unreachable servers since this would result in a connection timeout delay
                try
                {
                    // The master is handled here only when it is not also a per-server entry; when
                    // it is, the parallel loop below logs it out. Each service goes Logout, then
                    // event unregistration, then Dispose, and a failure at any step skips the rest
                    // for that service.
                    if (masterServerAvailable)
                    {
                        _masterCommandService.Logout();
                        InternalUnregisterEvents(_masterCommandService);
                        _masterCommandService.Dispose();
                    }
                }
                catch (Exception)
                {
                    //  Ok. We tried. We might have another agenda, such as opening the log file for export...
                }
            }

            // Logouts run concurrently, so one slow server does not hold up the rest, and
            // Parallel.ForEach returns only when all have finished. Exceptions are caught per
            // server, so one failure never stops the others.
            Parallel.ForEach(_commandServices.Keys, serverId =>
            {
                try
                {
                    // Don't try to logout from unreachable servers since this would result in a connection timeout delay
                    if (masterServerAvailable || !serverId.Equals(_masterCommandService.ServerId))
                    {
                        _commandServices[serverId].Logout();
                        InternalUnregisterEvents(_commandServices[serverId]);
                        _commandServices[serverId].Dispose();
                    }
                }
                catch (Exception)
                {
                    //  Ok. We tried. We might have another agenda, such as opening the log file for export...
                }
            });

            // Drains the dictionary one entry at a time after the parallel loop, so entries are
            // never removed while that loop enumerates the keys. Each removed service's identity
            // token cache is disposed and FireIdentityTokenCacheChangedEvent is raised with its
            // server id; services without a cache raise no event.
            while (_commandServices.Any())
            {
                var currentCommandService = _commandServices.First();
                _commandServices.Remove(currentCommandService.Key);

                if (currentCommandService.Value.IdentityTokenCache != null)
                {
                    currentCommandService.Value.IdentityTokenCache.Dispose();
                    FireIdentityTokenCacheChangedEvent(currentCommandService.Key);
                }
            }

            // Clears cached server infos, unavailable servers and failover lists, so
            // GetFailoverServers queries again after the next login. The lookup configuration is
            // disposed before its reference is dropped.
            _serverInfosById.Clear();
            _unavailableServers.Clear();
            _failorverServers.Clear();
            _lookupServerConfiguration?.Dispose();
            _masterServerInfo = null;
            _masterCommandService = null;
            _lookupServerConfiguration = null;
        }

        /// <summary>
        /// Stops token refresh on the master and on each per-server service, using the same master
        /// check as Logout so a master that is also a per-server entry is stopped once. There is no
        /// null check here, so _commandServices and _masterCommandService must be set. Each
        /// service's failure is swallowed separately.
        /// </summary>
        internal void StopTokenRefresh()
        {
            // Invalidate login token on server.
            if (!_commandServices.ContainsKey(_masterCommandService.ServerId))
            {
                try
                {
                    _masterCommandService.StopTokenRefresh();
                }
                catch (Exception)
                {
                    // Ok. We tried. We might have another agenda, such as opening the log file for export...
                }
            }

            foreach (ICommandService commandService in _commandServices.Values)
            {
                try
                {
                    commandService.StopTokenRefresh();
                }
                catch (Exception)
                {
                    // Ok. We tried. We might have another agenda, such as opening the log file for export...
                }
            }
        }

        /// <summary>
        /// Returns the given server's dashboards, or an empty list when the server id is unknown or
        /// when the call fails and HandleCommandExceptionIfNessesary returns. handleExceptions is
        /// passed on unchanged.
        /// </summary>
        public List<ISystemDashboard> GetSystemDashboards(Guid serverId, bool handleExceptions)
        {
            List<ISystemDashboard> systemMonitors = new List<ISystemDashboard>();

            try
            {
                if (_commandServices.TryGetValue(serverId, out ICommandService commandService))
                {
                    systemMonitors = commandService.GetSystemDashboards();
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, handleExceptions, serverId, new SystemMonitorErrorInformation());
            }

            return systemMonitors;
        }

        /// <summary>
        /// Same lookup as GetSystemDashboards, but yields null rather than an empty list for an
        /// unknown server or a handled failure, and always passes true to the exception handler.
        /// </summary>
        public List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(Guid serverId, string[] ids)
        {
            List<ISystemDashboardStateSource> systemMonitorStateSources = null;

            try
            {
                if (_commandServices.TryGetValue(serverId, out ICommandService commandService))
                {
                    systemMonitorStateSources = commandService.GetSystemMonitorStateSourcesByIds(ids);
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, true, serverId, new SystemMonitorErrorInformation());
            }

            return systemMonitorStateSources;
        }

        /// <summary>
        /// Like GetSystemMonitorStateSourcesByIds, except that a failure is reported to the handler
        /// with MasterServerId rather than the requested serverId.
        /// </summary>
        public List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(Guid serverId, string[] types)
        {
            List<ISystemDashboardStateSource> systemMonitorStateSources = null;

            try
            {
                if (_commandServices.TryGetValue(serverId, out ICommandService commandService))
                {
                    systemMonitorStateSources = commandService.GetSystemMonitorStateSourcesByTypes(types);
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, true, MasterServerId, new SystemMonitorErrorInformation());
            }

            return systemMonitorStateSources;
        }

        /// <summary>
        /// Returns a server's failover list, querying the server only on a cache miss; results are
        /// cached per server id in _failorverServers until Logout clears them. An unknown server or
        /// a handled failure yields null and leaves nothing cached.
        /// </summary>
        public IEnumerable<FailoverServerInfo> GetFailoverServers(Guid serverId)
        {
            IEnumerable<FailoverServerInfo> failoverServers = null;

            if (_failorverServers.TryGetValue(serverId, out failoverServers))
            {
                return failoverServers;
            }

            try
            {
                if (_commandServices.TryGetValue(serverId, out ICommandService commandService))
                {
                    failoverServers = commandService.GetAllFailoverServers();

                    // TryAdd keeps whichever entry was stored first if two callers fetched the
                    // same server at once, while each caller still returns its own result.
                    _failorverServers.TryAdd(serverId, failoverServers);
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, true, MasterServerId, new ViewdataErrorInformation());
            }

            return failoverServers;
        }

        /// <summary>
        /// Fetches view layouts from the master while the FetchConfigurationViewTime counter
        /// measures the call, with probe.Finish given to Start as the completion step. Returns null
        /// when the fetch fails and the handler returns; a failure resolving the probe is handled
        /// the same way, since it happens inside the try.
        /// </summary>
        public List<ViewLayoutData> GetViewLayouts(bool handleExceptions)
        {
            List<ViewLayoutData> viewLayoutsData = null;

            try
            {
                var probe = NotRecommendedIoCUtils.ResolveDependency<IPerformanceProbesManager>(true).Counters["FetchConfigurationViewTime"];

                probe.Start(() => { viewLayoutsData = _masterCommandService.GetViewLayouts(); }, probe.Finish);
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, handleExceptions, MasterServerId, new ViewdataErrorInformation());
            }

            return viewLayoutsData;
        }

        /// <summary>
        /// Exceptions are not caught here and reach the caller unchanged; the finally block still
        /// finishes the probe and logs the elapsed time on success, failure or cancellation. The
        /// probe is resolved before the try, so a failure resolving it skips the finally.
        /// </summary>
        public async Task<IList<ViewGroupDataInfo>> GetViewGroupsRecursiveAsync(CancellationToken cancellationToken)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            var probe = NotRecommendedIoCUtils.ResolveDependency<IPerformanceProbesManager>(true).Counters["FetchConfigurationViewTime"];

            probe.Start();

            try
            {
                return await _masterCommandService.GetViewGroupsRecursiveAsync(cancellationToken);
            }
            finally
            {
                probe.Finish();
                stopwatch.Stop();

                Application.Logger?.LogInformation("******************************************** ParallelGroup:1 ***");
                Application.Logger?.LogInformation("*** Get ViewGroups time : {ElapsedMs} ms", stopwatch.ElapsedMilliseconds);
                Application.Logger?.LogInformation("****************************************************************");
            }
        }

        /// <summary>
        /// Forwards to the master. The try only covers creating the task: a synchronous throw, such
        /// as _masterCommandService being null after Logout, is wrapped in
        /// CommandApiViewGroupLoadSaveException with UnspecifiedError, while a failure inside the
        /// returned task reaches the awaiting caller unwrapped. The view and group methods below
        /// follow the same pattern.
        /// </summary>
        public Task<IList<ViewGroupData>> GetViewGroupsAsync(CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.GetViewGroupsAsync(cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        /// <summary>
        /// Same wrapping rule as GetViewGroupsAsync, for a single view group by id.
        /// </summary>
        public Task<ViewGroupData> GetViewGroupAsync(Guid viewGroupId, CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.GetViewGroupAsync(viewGroupId, cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        /// <summary>
        /// Same pattern, returning one group by id from the master.
        /// </summary>
        public Task<GroupData> GetGroupAsync(Guid groupId, CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.GetGroupAsync(groupId, cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        /// <summary>
        /// Returns the subgroups of groupId from the master; only synchronous throws are wrapped.
        /// </summary>
        public Task<IList<GroupData>> GetSubGroupsAsync(Guid groupId, CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.GetSubGroupsAsync(groupId, cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        /// <summary>
        /// Has no Async suffix, yet it forwards to GetViewsAsync and returns that task for the
        /// caller to await.
        /// </summary>
        public Task<IList<ViewData>> GetViews(Guid groupId, CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.GetViewsAsync(groupId, cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        public Task<ViewData> GetViewAsync(Guid viewId, CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.GetViewAsync(viewId, cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        /// <summary>
        /// Creates viewData under parentId on the master; the returned task completes when the
        /// master's task does.
        /// </summary>
        public Task CreateViewAsync(Guid parentId, ViewData viewData, CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.CreateViewAsync(parentId, viewData, cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        /// <summary>
        /// Creates groupData under parentId on the master, with the same wrapping of synchronous
        /// throws.
        /// </summary>
        public Task CreateGroupAsync(Guid parentId, GroupData groupData, CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.CreateGroupAsync(parentId, groupData, cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        /// <summary>
        /// Sends the changed group to the master; the group to update is identified by groupData
        /// itself, as no id is passed.
        /// </summary>
        public Task UpdateGroupAsync(GroupData groupData, CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.UpdateGroupAsync(groupData, cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        /// <summary>
        /// Sends the changed view to the master; as with groups, only viewData identifies the
        /// target.
        /// </summary>
        public Task UpdateViewAsync(ViewData viewData, CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.UpdateViewAsync(viewData, cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        /// <summary>
        /// Deletion of a view needs both the parent id and the view id, both passed through
        /// unchanged.
        /// </summary>
        public Task DeleteViewAsync(Guid parentId, Guid id, CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.DeleteViewAsync(parentId, id, cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        /// <summary>
        /// Deletes a group by id alone on the master.
        /// </summary>
        public Task DeleteGroupAsync(Guid id, CancellationToken cancellationToken)
        {
            try
            {
                return _masterCommandService.DeleteGroupAsync(id, cancellationToken);
            }
            catch (Exception e)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, e);
            }
        }

        /// <summary>
        /// Returns the master's video walls, or an empty list when the call fails and the handler
        /// returns; errors are reported with SmartWallErrorInformation. Timing is logged in
        /// finally, so it is written even on failure.
        /// </summary>
        public async Task<List<VideoWall>> GetVideoWallsAsync(bool handleExceptions, CancellationToken cancellationToken)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            List<VideoWall> videoWalls = new List<VideoWall>();
            try
            {
                videoWalls = await _masterCommandService.GetVideoWallsAsync(cancellationToken);
            }
            catch (Exception exception)
            {
                HandleCommandExceptionIfNessesary(exception, handleExceptions, MasterServerId, new SmartWallErrorInformation());
            }
            finally
            {
                stopwatch.Stop();

                Application.Logger?.LogInformation("******************************************** ParallelGroup:1 ***");
                Application.Logger?.LogInformation("*** Get VideoWalls time : {ElapsedMs} ms", stopwatch.ElapsedMilliseconds);
                Application.Logger?.LogInformation("****************************************************************");
            }

            return videoWalls;
        }

        /// <summary>
        /// Uses MasterServerId; the overload below does the work.
        /// </summary>
        public async Task<CustomSetting> GetCustomSettingDataGlobal2Async(Guid customSettingsId, CancellationToken cancellationToken)
        {
            return await GetCustomSettingDataGlobal2Async(MasterServerId, customSettingsId,
                cancellationToken);
        }

        /// <summary>
        /// Reads a global custom setting from the given server and converts its date-times to local
        /// time before returning it. Returns null when the server id is unknown or a failure is
        /// handled; the handler is always passed true.
        /// </summary>
        public async Task<CustomSetting> GetCustomSettingDataGlobal2Async(Guid serverId, Guid customSettingsId, CancellationToken cancellationToken)
        {
            try
            {
                if (_commandServices.TryGetValue(serverId, out ICommandService commandService))
                {
                    var serverResult = await commandService.GetCustomSettingDataGlobalAsync(customSettingsId,
                        cancellationToken);
                    ConvertResultDateTimesToLocalTime(serverResult);
                    return serverResult;
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, true, serverId, new ConfigurationErrorInformation());
            }

            return null;
        }

        /// <summary>
        /// Not async: returns the overload's task directly, with MasterServerId as the server.
        /// </summary>
        public Task<CustomSetting> GetCustomSettingDataUser2Async(Guid customSettingsId,
            CancellationToken cancellationToken, bool handleExceptions = true)
        {
            return GetCustomSettingDataUser2Async(MasterServerId, customSettingsId, cancellationToken, handleExceptions);
        }

        /// <summary>
        /// Same as the global read but for the user's custom setting, and handleExceptions decides
        /// what is passed to the handler.
        /// </summary>
        public async Task<CustomSetting> GetCustomSettingDataUser2Async(Guid serverId, Guid customSettingsId,
            CancellationToken cancellationToken, bool handleExceptions = true)
        {
            try
            {
                if (_commandServices.TryGetValue(serverId, out ICommandService commandService))
                {
                    var serverResult =
                        await commandService.GetCustomSettingDataUser2Async(customSettingsId, cancellationToken);
                    ConvertResultDateTimesToLocalTime(serverResult);
                    return serverResult;
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, handleExceptions, serverId, new ConfigurationErrorInformation());
            }

            return null;
        }

        /// <summary>
        /// Master-server shortcut for the overload below.
        /// </summary>
        public async Task<SetCustomSettingResultType> SetCustomSettingDataGlobal2Async(Guid customSettingsId,
            CustomSettingData customSettingData, bool forceOverride, CancellationToken cancellationToken)
        {
            return await SetCustomSettingDataGlobal2Async(MasterServerId, customSettingsId, customSettingData, forceOverride, cancellationToken);
        }

        /// <summary>
        /// Writes a global custom setting on the given server, passing forceOverride through
        /// unchanged. The server's result goes through the same local-time conversion as reads. An
        /// unknown server id or a handled failure yields
        /// SetCustomSettingResultType.UnspecifiedError.
        /// </summary>
        public async Task<SetCustomSettingResultType> SetCustomSettingDataGlobal2Async(Guid serverId,
            Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride, CancellationToken cancellationToken)
        {
            try
            {
                if (_commandServices.TryGetValue(serverId, out ICommandService commandService))
                {
                    var serverResult = await commandService.SetCustomSettingDataGlobalAsync(customSettingsId, customSettingData, forceOverride,
                        cancellationToken);
                    ConvertResultDateTimesToLocalTime(serverResult);
                    return serverResult;
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, true, serverId, new ConfigurationErrorInformation());
            }

            return SetCustomSettingResultType.UnspecifiedError;
        }

        /// <summary>
        /// Master-server shortcut; handleException defaults to true.
        /// </summary>
        public async Task<SetCustomSettingResultType> SetCustomSettingDataUser2Async(Guid customSettingsId,
            CustomSettingData customSettingData, bool forceOverride, CancellationToken cancellationToken,
            bool handleException = true)
        {
            return await SetCustomSettingDataUser2Async(MasterServerId, customSettingsId, customSettingData, forceOverride, cancellationToken, handleException);
        }

        /// <summary>
        /// User-level write, like SetCustomSettingDataGlobal2Async except that handleException
        /// decides what is passed to the handler; returns UnspecifiedError on an unknown server or
        /// handled failure.
        /// </summary>
        public async Task<SetCustomSettingResultType> SetCustomSettingDataUser2Async(Guid serverId,
            Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride,
            CancellationToken cancellationToken, bool handleException = true)
        {
            try
            {
                if (_commandServices.TryGetValue(serverId, out ICommandService commandService))
                {
                    var serverResult = await commandService.SetCustomSettingDataUser2Async(customSettingsId, customSettingData, forceOverride, cancellationToken);
                    ConvertResultDateTimesToLocalTime(serverResult);
                    return serverResult;
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, handleException, serverId, new ConfigurationErrorInformation());
            }

            return SetCustomSettingResultType.UnspecifiedError;
        }

        /// <summary>
        /// Returns Guid.Empty when no command service is found for the device, otherwise that
        /// service's ServerId.
        /// </summary>
        private Guid GetServerIdFromDeviceId(Guid deviceId)
        {
            Guid serverId = Guid.Empty;
            ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
            if (commandService != null)
                serverId = commandService.ServerId;
            return serverId;
        }

        /// <summary>
        /// Looks the device up in the lookup configuration and maps it to its command service.
        /// Requires _lookupServerConfiguration to be set, since Logout nulls it; what an unknown
        /// device id yields depends on GetDevice and GetCommandServiceFromDevice.
        /// </summary>
        private ICommandService GetCommandServiceFromDeviceId(Guid deviceId)
        {
            Device device = _lookupServerConfiguration.GetDevice(deviceId);
            return GetCommandServiceFromDevice(device);
        }
    }
}
