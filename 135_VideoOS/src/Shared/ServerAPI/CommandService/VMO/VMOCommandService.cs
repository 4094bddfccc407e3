#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.CommandApi;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.VmoClient;
using VideoOS.RemoteClient.Common.Interfaces;
using VideoOS.RemoteClient.Data.EventArgs;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.Properties;
using VideoOS.Shared.ServerAPI.CommandService.ApiGateway;
using VideoOS.Shared.ServerAPI.CommandService.Legacy;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Utilities.Validation;
using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;

#endregion

namespace VideoOS.Shared.ServerAPI.CommandService.VMO
{
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    using Preset = VideoOS.RemoteClient.Data.VideoWall.Preset;
    /// <summary>
    /// Command service for VMO
    /// </summary>
    public class VMOCommandService : CommandServiceLegacy
    {
        private VMOViewerClientFacade _vmoViewerClientFacade;

        /// <summary>
        /// Structured-logging template shared by the map-position, icon and coverage updaters.
        /// Arguments must be passed in placeholder order: the calling method's name first, then the
        /// exception message.
        /// </summary>
        private const string CommonExceptionMsg =
            "VMOCommandService: {MethodName} failed with VMO exception. Error message: {ExceptionMessage}";

        /// <summary>
        /// Supply the identity of the private group on this site.
        /// </summary>
        public static string PrivateGroupIdentity => VMOViewerClientFacade.PrivateGroupIdentity;

        /// <summary>
        /// Domain and user name of the logged in user.
        /// </summary>
        public override string VMODomainAndUserName => _vmoViewerClientFacade.DomainAndUsername;

        /// <summary>
        /// Whether the client is allowed to log in.
        /// </summary>
        public override bool CanClientLogin => _vmoViewerClientFacade.CanClientLogin;

        /// <summary>
        /// Time zone id of the server.
        /// </summary>
        public override string ServerTimeZoneId => _vmoViewerClientFacade.ServerTimeZoneId;

        /// <summary>
        /// Chains to the full constructor with no token cache and no identity provider info.
        /// </summary>
        internal VMOCommandService(
            bool isSlaveServer,
            [NotNull] IClientCredentials credentials,
            [CanBeNull] ILogger logger) : this(isSlaveServer, credentials, null, null, logger)
        {
        }

        internal VMOCommandService(
            bool isSlaveServer,
            [NotNull] IClientCredentials credentials,
            [CanBeNull] ITokenCache identityTokenCache,
            [CanBeNull] IdpInfo idpInfo,
            [CanBeNull] ILogger logger) : base(isSlaveServer, credentials, identityTokenCache, idpInfo, logger)
        {
            // Checked before the facade is built, so null credentials fail here rather than inside
            // the facade.
            credentials.NullCheck();
            _vmoViewerClientFacade = new VMOViewerClientFacade(credentials);
            // Subscribes to RequestDone so fire-and-forget requests can report their failures. The
            // facade is disposed with this service.
            _vmoViewerClientFacade.RequestDone += VmoViewerClientFacade_RequestDone;
        }

        internal VMOCommandService(
            [NotNull] ICommandService existingCommandService,
            [CanBeNull] ILogger logger) : base(existingCommandService, logger)
        {
            existingCommandService.NullCheck();
            // Reuses the existing service's credentials, so the new facade logs in as the same
            // user.
            _vmoViewerClientFacade = new VMOViewerClientFacade(existingCommandService.Credentials);
            _vmoViewerClientFacade.RequestDone += VmoViewerClientFacade_RequestDone;
        }

        /// <summary>
        /// Connect to the master server. 
        /// </summary>
        /// <returns>True if connect was successful</returns>
        public override async Task<bool> ConnectMasterSiteAsync(CancellationToken cancellationToken)
        {
            // Only a user name or password failure escapes, as CommandAPIUnauthorizedException, so
            // the caller can tell bad credentials from an unreachable server. Every other
            // exception, including cancellation, is logged at debug level and reported as false.
            try
            {
                return await _vmoViewerClientFacade.ConnectMasterSiteAsync(ServerAddress, IdentityTokenCache, IdpInfo, cancellationToken);
            }
            catch (UserNamePasswordException exc)
            {
                throw new CommandAPIUnauthorizedException(exc.Message, exc);
            }
            catch (Exception exc)
            {
                Logger?.LogDebug(
                    "VMOCommandService:Connect failed. ServerName: {Host}, Port: {Port}.{ExceptionLog}",
                    ServerAddress.Host,
                    ServerAddress.Port,
                    CreateExceptionLog(exc));
            }

            // Reached only when a non-credential exception was caught and logged above.
            return false;
        }

        /// <summary>
        /// Connect to a child site
        /// </summary>
        /// <param name="site">information about target site</param>
        /// <param name="allowUnsecureConnection">whether connecting over an unencrypted connection (http instead of https) is permitted.
        ///                                       It must be permitted by developer AND caller (here).
        /// </param>
        /// <returns>On success, "item 1" is "true", and "item 2" is the uri to be used to communicate with the child site
        /// Might be another than the uri to talk to master site, due to client-to-server access using external addresses.
        /// It is the caller's responsibility to provide correct uri's in SiteInfo.Uri's
        /// </returns>
        public override async Task<(bool, Uri)> ConnectChildSiteAsync(
            IServerInfo site,
            bool allowUnsecureConnection,
            CancellationToken cancellationToken)
        {
            // The raw site is resolved before the try block. A wrong site type therefore throws
            // ArgumentException here, and a RawSite that is not a ServerSiteCorporate throws
            // InvalidCastException. Neither is logged or converted to a false result.
            ServerSiteCorporate serverSiteCorporate;
            {
                if (site is ServerInfo serverInfo)
                {
                    serverSiteCorporate = (ServerSiteCorporate)serverInfo.RawSite;
                }
                else if (site is APIGatewayServerInfo apiServerInfo)
                {
                    // An API gateway site wraps a VMO ServerInfo. Its RawSite is used so both
                    // kinds of site connect through the same facade call.
                    serverSiteCorporate = (ServerSiteCorporate)((ServerInfo)apiServerInfo.VMOServerInfo).RawSite;
                }
                else
                {
                    throw new ArgumentException("Unknown serverInfo type", nameof(site));
                }
            }

            try
            {
                // On success the returned Uri can differ from the master site's address, because
                // child sites may be reached through external addresses.
                return await _vmoViewerClientFacade.ConnectChildSiteAsync(serverSiteCorporate, allowUnsecureConnection, cancellationToken);
            }
            catch (UserNamePasswordException exc)
            {
                throw new CommandAPIUnauthorizedException(exc.Message, exc);
            }
            catch (UnsecureConnectionNotAllowedException exc)
            {
                // Converted to a client type so the UI can tell a refused http connection from
                // other connection failures.
                throw new CommandAPIVMOUnsecureConnectionNotAllowedException(exc.Message, exc);
            }
            catch (OperationCanceledException)
            {
                // This exception is raised when attempting to connect, but given cancellation token is
                // already canceled. It is allowed to propagate up, to have CancellationToken.IsCancellationRequested true
                throw;
            }
            catch (Exception exc)
            {
                // The log lists every configured address of the child site, joined by commas,
                // because the exception does not say which one was tried.
                Logger?.LogDebug(
                    "VMOCommandService:Connect failed. Uris: {Addresses}; Name: {SiteName}.{ExceptionLog}",
                    string.Join(",", serverSiteCorporate.Addresses.Select(x => x.ServerUrl)),
                    site.Name,
                    CreateExceptionLog(exc));
            }

            // A failure that is neither a credential, unsecure-connection nor cancellation error
            // returns no Uri.
            return (false, null);
        }

        /// <summary>
        /// Call this method to disconnect from the site.
        /// </summary>
        public override void Logout()
        {
            try
            {
                // Only VmoException is caught. Any other exception from the facade propagates and
                // skips base.Logout below.
                _vmoViewerClientFacade.LogOut();
            }
            catch (VmoException e)
            {
                // A logout failure is logged only if the session was still marked as logged in.
                // Errors from tearing down a session that never logged in are not worth an error
                // entry.
                if (_isloggedIn)
                {
                    Logger?.LogError(
                        "VMOCommandService: Logout failed with VMO exception. Error message: {ExceptionMessage}",
                        e.Message);
                }
            }

            // Runs even after a VMO logout failure, so the base class always resets its own
            // session state.
            base.Logout();
        }

        /// <summary>
        /// Overrides Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly or indirectly by a user's code. Managed and unmanaged resources can be disposed.
        /// If disposing equals false, the method has been called by the runtime from inside the finalizer and you should not reference other objects. Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The facade is a managed object, so it is disposed only on the explicit path, never
            // from the finalizer.
            if (disposing)
            {
                _vmoViewerClientFacade.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Get the list of view layouts
        /// </summary>
        public override List<ViewLayoutData> GetViewLayouts()
        {
            // Not being logged in returns null, not an exception. Callers must treat null as "no
            // session", distinct from a failed load.
            if (!_isloggedIn) return null;

            // Only VmoException is converted. Any other exception from the facade propagates
            // unchanged.
            try
            {
                return _vmoViewerClientFacade.GetViewLayouts();
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: GetViewLayouts failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            // Reached only after a VmoException. The load error is marked ignorable so the client
            // can carry on without the data.
            throw new IgnorableAPIVMOException(Resources.CommandServiceLoadError);
        }

        /// <summary>
        /// Returns a list of all video walls configured in the VMS.
        /// </summary>
        /// <returns> The list of video walls. </returns>
        /// <exception cref="ClientAuthException">Thrown if the client is not authenticated.</exception>
        /// <exception cref="CommandAPIIOException">Thrown if there is a problem communicating with the VMS.</exception>
        /// <exception cref="CommandAPIVMOEntityNotFoundException">Thrown if a VMO exception is thrown by the VMS.</exception>
        public override Task<List<VideoOS.RemoteClient.Data.VideoWall.VideoWall>> GetVideoWallsAsync(CancellationToken cancellationToken)
        {
            // Wrapped in a completed task because the facade call is synchronous. The cancellation
            // token is not observed.
            if (!_isloggedIn) return Task.FromResult<List<VideoOS.RemoteClient.Data.VideoWall.VideoWall>>(null);

            try 
            {
                return Task.FromResult(_vmoViewerClientFacade.GetVideoWalls());
            }
            catch (VmoException e)
            {
                // A system without the video wall feature reports it as an exception. That case
                // returns null, like the no-session case, and goes only to Trace, not the error
                // log.
                if (e is FeatureNotInstalledException)
                {
                    Trace.WriteLine("Feature is not installed. Exception: " + e.ToString());
                    return Task.FromResult<List<VideoOS.RemoteClient.Data.VideoWall.VideoWall>>(null);
                }

                // The full exception text, including the stack, is logged here, where the other
                // getters log only the message.
                Logger?.LogError(
                    "VMO exception: Error message: {ExceptionMessage}",
                    e.ToString());
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceLoadError);
        }

        public override List<ISystemDashboard> GetSystemDashboards()
        {
            if (!_isloggedIn) return null;

            try
            {
                return _vmoViewerClientFacade.GetSystemDashboards();
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: GetSystemDashboards failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceLoadError);
        }

        public override List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(string[] ids)
        {
            // The ids array is handed to the facade as is. Its handling of null or empty input is
            // up to the facade.
            if (!_isloggedIn) return null;

            try
            {
                return _vmoViewerClientFacade.GetSystemMonitorStateSourcesByIds(ids);
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: GetSystemMonitorStateSourcesByIds failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceLoadError);
        }

        public override List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(string[] types)
        {
            if (!_isloggedIn) return null;

            try
            {
                return _vmoViewerClientFacade.GetSystemMonitorStateSourcesByTypes(types);
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: GetSystemMonitorStateSourcesByTypes failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceLoadError);
        }

        public override IEnumerable<FailoverServerInfo> GetAllFailoverServers()
        {
            if (!_isloggedIn) return null;

            try
            {
                return _vmoViewerClientFacade.GetAllFailoverServers();
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: GetSystemMonitorStateSourcesByTypes failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceLoadError);
        }

        /// <summary>
        /// Returns the video wall with the given Id.
        /// </summary>
        /// <param name="id"> The Guid of the video wall to find. </param>
        /// <returns> The video wall with the specified Guid. </returns>
        /// <exception cref="ClientAuthException">Thrown if the client is not authenticated.</exception>
        /// <exception cref="CommandAPIIOException">Thrown if there is a problem communicating with the VMS.</exception>
        /// <exception cref="CommandAPIVMOEntityNotFoundException">Thrown if a VMO exception is thrown by the VMS.</exception>
        public override Task<VideoOS.RemoteClient.Data.VideoWall.VideoWall> GetVideoWallAsync(Guid id, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.FromResult<VideoOS.RemoteClient.Data.VideoWall.VideoWall>(null);

            try
            {
                // Returns a single wall for the given id, using the facade overload that takes an
                // id.
                return Task.FromResult(_vmoViewerClientFacade.GetVideoWalls(id));
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: GetVideoWall failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            // A failed single-wall fetch reports the update error resource, not the load error.
            throw new IgnorableAPIVMOException(Resources.CommandServiceUpdateError);
        }

        /// <summary>
        /// Stores the supplied video wall on the VMS.
        /// This function can be used to Add, Update and Delete presets and monitors.
        /// </summary>
        /// <remarks> If a preset or monitor Id is a new guid, then command service will add new preset or monitor to VMS. </remarks>
        /// <param name="videoWall"> The video wall to store. </param>
        /// <exception cref="ClientAuthException">Thrown if the client is not authenticated.</exception>
        /// <exception cref="CommandAPIIOException">Thrown if there is a problem communicating with the VMS.</exception>
        /// <exception cref="CommandAPIVMOEntityNotFoundException">Thrown if a VMO exception is thrown by the VMS.</exception>
        /// In VMO CommandService, a VideoWall can have more than one monitors. A Monitor has same properties as VideoWall.
        public override Task UpdateVideoWallAsync(VideoOS.RemoteClient.Data.VideoWall.VideoWall videoWall, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            try
            {
                // The whole wall is sent. Per the remarks above, presets or monitors with new ids
                // are added on the server, and the same call also covers deletion.
                _vmoViewerClientFacade.UpdateVideoWall(videoWall);
                return Task.CompletedTask;
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: UpdateVideoWall failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceUpdateError);
        }

        /// <summary>
        /// Gets the monitor that belongs to this video wall
        /// </summary>
        /// <param name="videoWallId">Id of parent video wall</param>
        /// <param name="monitorId">Id of monitor to get</param>
        public override Task<Monitor> GetVideoWallMonitorAsync(Guid videoWallId, Guid monitorId, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.FromResult<Monitor>(null);

            try
            {
                return Task.FromResult(_vmoViewerClientFacade.GetVideoWallMonitor(videoWallId, monitorId));
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: GetVideoWallMonitor failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceUpdateError);
        }

        /// <summary>
        /// Updates a monitor within a video wall on the VMS.
        /// </summary>
        /// <remarks> If a preset or monitor Id is a new guid, then command service will add new preset or monitor to VMS. </remarks>
        /// <param name="videoWallId">Id of parent video wall</param>
        /// <param name="monitor"> The monitor to store. </param>
        /// <exception cref="ClientAuthException">Thrown if the client is not authenticated.</exception>
        /// <exception cref="CommandAPIIOException">Thrown if there is a problem communicating with the VMS.</exception>
        /// <exception cref="CommandAPIVMOEntityNotFoundException">Thrown if a VMO exception is thrown by the VMS.</exception>
        /// In VMO CommandService, a VideoWall can have more than one monitors. A Monitor has same properties as VideoWall.
        public override Task UpdateMonitorAsync(Guid videoWallId, Monitor monitor, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            try
            {
                _vmoViewerClientFacade.UpdateMonitor(videoWallId, monitor);
                return Task.CompletedTask;
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: UpdateMonitor failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceUpdateError);
        }

        /// <summary>
        /// Updates a monitor's view and state within a video wall on the VMS.
        /// </summary>
        /// When the smart client trys to update a monitor. The monitor can metaData of names for aggregated views to display its cameras' names. 
        /// The names should be the updated the cameras' names.
        /// VMO UpdateMonitor will not update the metaData of names.
        /// So, VMOCommands define a function to update the metaData of names.
        /// <param name="videoWallId">Id of parent video wall</param>
        /// <param name="monitor"> The monitor to store. </param>
        public override Task UpdateMonitorViewAndStateAsync(Guid videoWallId,
            Monitor monitor,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            try
            {
                // Separate from UpdateMonitor because that call does not update the name metadata
                // of aggregated views. This call sends the monitor's view and state, including
                // those camera names.
                _vmoViewerClientFacade.UpdateMonitorViewAndState(videoWallId, monitor);
                return Task.CompletedTask;
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: UpdateMonitorView failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceUpdateError);
        }

        //Get the video wall preset with the given Guid.
        /// <summary>
        /// Returns the preset with the given Id.
        /// </summary>
        /// <param name="videoWall"> The video wall containing the preset and monitor with the given Ids. </param>
        /// <param name="presetId"> The Guid of the preset to find. </param>
        /// <returns> The preset with the specified Guid. </returns>
        /// <exception cref="ClientAuthException">Thrown if the client is not authenticated.</exception>
        /// <exception cref="CommandAPIIOException">Thrown if there is a problem communicating with the VMS.</exception>
        /// <exception cref="CommandAPIVMOEntityNotFoundException">Thrown if a VMO exception is thrown by the VMS.</exception>
        public override Task<VideoOS.RemoteClient.Data.VideoWall.Preset> GetVideoWallPresetAsync(VideoOS.RemoteClient.Data.VideoWall.VideoWall videoWall,
            Guid presetId,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.FromResult<Preset>(null);

            try
            {
                return Task.FromResult(_vmoViewerClientFacade.GetVideoWallPreset(videoWall, presetId));
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: GetVideoWallPreset failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceUpdateError);
        }

        /// <summary>
        /// Stores the supplied preset on the VMS.
        /// This function can be used to Add, Update and Delete presets.
        /// </summary>
        /// <remarks> If a preset Id is a new guid, then command service will add new preset to VMS. </remarks>
        /// <param name="videoWallId">Id of the parent videowall</param>
        /// <param name="preset"> The preset to store. </param>
        /// <exception cref="ClientAuthException">Thrown if the client is not authenticated.</exception>
        /// <exception cref="CommandAPIIOException">Thrown if there is a problem communicating with the VMS.</exception>
        /// <exception cref="CommandAPIVMOEntityNotFoundException">Thrown if a VMO exception is thrown by the VMS.</exception>
        public override Task UpdateVideoWallPresetAsync(Guid videoWallId,
            VideoOS.RemoteClient.Data.VideoWall.Preset preset,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            try
            {
                _vmoViewerClientFacade.UpdateVideoWallPreset(videoWallId, preset);
                return Task.CompletedTask;
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: UpdateVideoWallPreset failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceUpdateError);
        }

        /// <summary>
        /// Given a videoWall id, monitor id and preset id, activates the preset on the monitor.
        /// </summary>
        public override Task ActivatePresetAsync(Guid videoWallId, Guid presetId, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            // Fire-and-forget: there is no try block, and the outcome arrives later through
            // VmoViewerClientFacade_RequestDone. Only errors thrown while starting the request
            // surface here. The task completes before the preset is active.
            _vmoViewerClientFacade.BeginActivatePreset(videoWallId, presetId);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Get all patrolling profiles defined on a server for a specific camera.
        /// </summary>
        public override ReadOnlyCollection<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId)
        {
            if (!_isloggedIn) return null;

            try
            {
                return _vmoViewerClientFacade.GetPatrollingProfiles(deviceId);
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: GetPatrollingProfiles failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
            }

            throw new IgnorableAPIVMOException(Resources.CommandServiceUpdateError);
        }

        /// <summary>
        /// Create a new patrolling profiles on a server for a specific camera.
        /// </summary>
        public override IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            if (!_isloggedIn) return null;

            try
            {
                // Unlike the getters, patrolling-profile failures are logged and rethrown as the
                // original VmoException. This lets HandleException map them by type name to the
                // specific patrolling-profile client exceptions.
                return _vmoViewerClientFacade.CreatePatrollingProfile(patrollingProfile);
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: CreatePatrollingProfile failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
                throw;
            }
        }

        /// <summary>
        /// Update existing patrolling profiles on a server for a specific camera.
        /// </summary>
        public override IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            if (!_isloggedIn) return null;

            try
            {
                return _vmoViewerClientFacade.UpdatePatrollingProfile(patrollingProfile);
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: CreatePatrollingProfile failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
                throw;
            }
        }

        /// <summary>
        /// Delete a patrolling profiles from a server.
        /// </summary>
        public override void DeletePatrollingProfile(Guid patrollingProfileId)
        {
            if (!_isloggedIn) return;

            try
            {
                // Deleting a profile that does not exist is reported by the server as an
                // exception. HandleException maps it to
                // CommandAPIVMORemoveNonExistingPatrollingProfileException.
                _vmoViewerClientFacade.DeletePatrollingProfile(patrollingProfileId);
            }
            catch (VmoException e)
            {
                Logger?.LogError(
                    "VMOCommandService: DeletePatrollingProfile failed with VMO exception. Error message: {ExceptionMessage}",
                    e.Message);
                throw;
            }
        }

        /// <summary>
        /// Update the position of a microphone
        /// </summary>
        /// <param name="microphoneId"> The id of the Microphone to change</param>
        /// <param name="gisPoint"> The new gis point in projection to 'WGS 84' where mercator projection is used. Must be the 'Well Known Text' (WKT) format.
        /// Example of a Point object: "POINT (10.0 20.0)", where lon = 10.0 and lat = 20.0.</param>
        public override Task UpdateMicrophonePositionAsync(Guid microphoneId, string gisPoint,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            try
            {
                // gisPoint is WKT in WGS 84 with longitude first. For example, "POINT (10.0 20.0)"
                // means lon 10.0 and lat 20.0.
                _vmoViewerClientFacade.UpdateMicrophonePosition(microphoneId, gisPoint);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateMicrophonePositionAsync), e.Message);
                // The original exception is rethrown, so the returned task is never faulted.
                // Callers see the failure as a synchronous throw from this method.
                throw;
            }

            return Task.CompletedTask;
        }

        public override Task UpdateMicrophoneIconAsync(
            Guid microphoneId,
            int icon,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
            {
                return Task.CompletedTask;
            }

            try
            {
                // icon is passed through unchanged. This class applies no range check to it.
                _vmoViewerClientFacade.UpdateMicrophoneIcon(microphoneId, icon);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateMicrophoneIconAsync), e.Message);
                throw;
            }

            return Task.CompletedTask;
        }

        public override Task UpdateInputPositionAsync(Guid inputId, string gisPoint, CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
            {
                return Task.CompletedTask;
            }

            try
            {
                _vmoViewerClientFacade.UpdateInputPosition(inputId, gisPoint);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateInputPositionAsync), e.Message);
                throw;
            }

            return Task.CompletedTask;
        }

        public override Task UpdateInputIconAsync(
            Guid inputId,
            int icon,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
            {
                return Task.CompletedTask;
            }

            try
            {
                _vmoViewerClientFacade.UpdateInputIcon(inputId, icon);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateInputIconAsync), e.Message);
                throw;
            }

            return Task.CompletedTask;
        }

        public override Task UpdateOutputPositionAsync(Guid outputId, string gisPoint, CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
            {
                return Task.CompletedTask;
            }

            try
            {
                _vmoViewerClientFacade.UpdateOutputPosition(outputId, gisPoint);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateOutputPositionAsync), e.Message);
                throw;
            }

            return Task.CompletedTask;
        }

        public override Task UpdateOutputIconAsync(
            Guid outputId,
            int icon,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
            {
                return Task.CompletedTask;
            }

            try
            {
                _vmoViewerClientFacade.UpdateOutputIcon(outputId, icon);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateOutputIconAsync), e.Message);
                throw;
            }

            return Task.CompletedTask;
        }

        public override Task UpdateCameraPositionAsync(Guid cameraId, string gisPoint,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
            {
                return Task.CompletedTask;
            }

            try
            {
                _vmoViewerClientFacade.UpdateCameraPosition(cameraId, gisPoint);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateCameraPositionAsync), e.Message);
                throw;
            }

            return Task.CompletedTask;
        }

        public override Task UpdateCameraShortNameAsync(Guid cameraId, string shortName,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
            {
                return Task.CompletedTask;
            }

            try
            {
                _vmoViewerClientFacade.UpdateCameraShortName(cameraId, shortName);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateCameraShortNameAsync), e.Message);
                throw;
            }

            return Task.CompletedTask;
        }

        public override Task UpdateCameraIconAsync(
            Guid cameraId,
            int icon,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
            {
                return Task.CompletedTask;
            }

            try
            {
                _vmoViewerClientFacade.UpdateCameraIcon(cameraId, icon);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateCameraIconAsync), e.Message);
                throw;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Update the Coverage Viewing Direction of a camera
        /// </summary>
        public override void UpdateCameraCoverageDirection(Guid cameraId, double coverageDirection)
        {
            if (!_isloggedIn)
            {
                return;
            }

            try
            {
                // Each coverage property is sent in its own request. Use UpdateCameraCoverage to
                // change direction, depth and field of view together in one call.
                _vmoViewerClientFacade.UpdateCameraCoverageDirection(cameraId, coverageDirection);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateCameraCoverageDirection), e.Message);
                throw;
            }
        }

        /// <summary>
        /// Update the Coverage Viewing Depth of a camera
        /// </summary>
        public override void UpdateCameraCoverageDepth(Guid cameraId, double coverageDepth)
        {
            if (!_isloggedIn)
            {
                return;
            }

            try
            {
                _vmoViewerClientFacade.UpdateCameraCoverageDepth(cameraId, coverageDepth);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateCameraCoverageDepth), e.Message);
                throw;
            }
        }

        /// <summary>
        /// Update the Coverage Field of view of a camera
        /// </summary>
        public override void UpdateCameraCoverageFieldOfView(Guid cameraId, double coverageFieldOfView)
        {
            if (!_isloggedIn)
            {
                return;
            }

            try
            {
                _vmoViewerClientFacade.UpdateCameraCoverageFieldOfView(cameraId, coverageFieldOfView);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateCameraCoverageFieldOfView), e.Message);
                throw;
            }
        }

        /// <summary>
        /// Update coverage info of a camera
        /// </summary>
        public override void UpdateCameraCoverage(Guid cameraId, double direction, double depth, double fieldOfView)
        {
            if (!_isloggedIn)
            {
                return;
            }

            try
            {
                // Sends direction, depth and field of view in a single request, in that order.
                _vmoViewerClientFacade.UpdateCameraCoverage(cameraId, direction, depth, fieldOfView);
            }
            catch (VmoException e)
            {
                Logger?.LogError(CommonExceptionMsg, nameof(UpdateCameraCoverage), e.Message);
                throw;
            }
        }

        public override bool HasLiftPrivacyMaskPermission()
        {
            // With no session this reports "not permitted", not an error.
            if (!_isloggedIn) return false;
            try
            {
                return _vmoViewerClientFacade.HasLiftPrivacyMaskPermission();
            }
            catch (VmoException e)
            {
                Logger?.LogError("VMOCommandService: HasLiftPrivacyMaskPermission failed with VMO exception. Error message: {ExceptionMessage}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// This overload has no logged-in check. It uses the caller's https choice and token cache
        /// instead of the current session.
        /// </summary>
        public override bool HasLiftPrivacyMaskPermission(bool useHttps, ITokenCache tokenCache)
        {
            try
            {
                return _vmoViewerClientFacade.HasLiftPrivacyMaskPermission(useHttps, tokenCache);
            }
            catch (VmoException e)
            {
                Logger?.LogError("VMOCommandService: HasLiftPrivacyMaskPermission failed with VMO exception. Error message: {ExceptionMessage}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Handle an exception.
        /// </summary>
        public override CommandAPIException HandleException(Exception ex)
        {
            if (ex is VmoException)
            {
                try
                {
                    // Maps a VMO exception to a client exception by its runtime type name. The
                    // name must exactly match a member of VMOErrorCodes, since Enum.Parse is
                    // case-sensitive here. If no member matches, Enum.Parse throws
                    // ArgumentException, which the empty catch below absorbs, so control falls
                    // through to the generic wrapper. A name that parses but has no case here also
                    // falls through.
                    switch ((CommandAPIVMOException.VMOErrorCodes)Enum.Parse(
                                typeof(CommandAPIVMOException.VMOErrorCodes),
                                ex.GetType().Name))
                    {
                        // Each recognised case throws the specific CommandAPIVMO exception instead
                        // of returning it. The original VMO exception is kept as the inner
                        // exception, so callers can still reach the server-side detail.
                        case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileCreationException:
                            Logger?.LogError(
                                "VMOCommandService: ManagePatrollingProfile failed with PatrollingProfileCreationException. Error message: {ExceptionMessage}",
                                ex.Message);
                            throw new CommandAPIVMOPatrollingProfileCreationException(ex.Message, ex);

                        case CommandAPIVMOException.VMOErrorCodes.PatrollingProfilePtzNotSupportedException:
                            Logger?.LogError(
                                "VMOCommandService: ManagePatrollingProfile failed with PatrollingProfilePtzNotSupportedException. Error message: {ExceptionMessage}",
                                ex.Message);
                            throw new CommandAPIVMOPatrollingProfilePtzNotSupportedException(ex.Message, ex);

                        case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileUpdateException:
                            Logger?.LogError(
                                "VMOCommandService: ManagePatrollingProfile failed with PatrollingProfileUpdateException. Error message: {ExceptionMessage}",
                                ex.Message);
                            throw new CommandAPIVMOPatrollingProfileUpdateException(ex.Message, ex);

                        case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileRenameException:
                            Logger?.LogError(
                                "VMOCommandService: ManagePatrollingProfile failed with PatrollingProfileRenameException. Error message: {ExceptionMessage}",
                                ex.Message);
                            throw new CommandAPIVMOPatrollingProfileRenameException(ex.Message, ex);

                        case CommandAPIVMOException.VMOErrorCodes.RemoveNonExistingPatrollingProfileException:
                            Logger?.LogError(
                                "VMOCommandService: ManagePatrollingProfile failed with RemoveNonExistingPatrollingProfileException. Error message: {ExceptionMessage}",
                                ex.Message);
                            throw new CommandAPIVMORemoveNonExistingPatrollingProfileException(ex.Message, ex);

                        case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileNotFoundException:
                            Logger?.LogError(
                                "VMOCommandService: ManagePatrollingProfile failed with PatrollingProfileNotFoundException. Error message: {ExceptionMessage}",
                                ex.Message);
                            throw new CommandAPIVMOPatrollingProfileNotFoundException(ex.Message, ex);

                        case CommandAPIVMOException.VMOErrorCodes.ConnectionFailureException:
                            Logger?.LogError(
                                "VMOCommandService: ManagePatrollingProfile failed with ConnectionFailureException. Error message: {ExceptionMessage}",
                                ex.Message);
                            throw new CommandAPIVMOConnectionFailureException(ex.Message, ex);

                        case CommandAPIVMOException.VMOErrorCodes.DevicePtzPresetNotFoundException:
                            Logger?.LogError(
                                "VMOCommandService: ManagePatrollingProfile failed with DevicePtzPresetNotFoundException. Error message: {ExceptionMessage}",
                                ex.Message);
                            throw new CommandAPIVMODevicePtzPresetNotFoundException(ex.Message, ex);
                    }
                }
                catch (ArgumentException)
                {
                }

                // Unlike the mapped cases above, this result is returned, not thrown, so the
                // caller decides whether to throw it. It covers every VmoException whose type name
                // has no specific mapping.
                return new CommandAPIVMOException(ex.Message, ex);
            }

            // Exceptions that are not VMO exceptions are left to the legacy base class to
            // classify.
            return base.HandleException(ex);
        }

        /// <summary>
        /// This is an async command asking for a video to be activated in a given monitor.
        /// </summary>
        /// <param name="videoWallId">video wall to be used</param>
        /// <param name="monitorId">monitor to be used</param>
        /// <param name="layoutId">layout with matching positions to be used</param>
        public override Task ChangeViewLayoutAsync(Guid videoWallId, Guid monitorId, Guid layoutId,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            // Fire-and-forget like the other Begin* calls. Failures are reported only through the
            // RequestDone handler.
            _vmoViewerClientFacade.BeginChangeViewLayout(videoWallId, monitorId, layoutId);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is an async command asking for a view to be cleared in a given monitor.
        /// </summary>
        /// <param name="videoWallId">video wall to be used</param>
        /// <param name="monitor">monitor to be used</param>
        public override Task ClearViewAsync(Guid videoWallId, Monitor monitor,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            // Only the monitor's Id is sent. A null monitor throws NullReferenceException here,
            // not a command exception.
            _vmoViewerClientFacade.BeginClearView(videoWallId, monitor.Id);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is an async command asking for a view item to be cleared at given position in a given monitor
        /// </summary>
        /// <param name="videoWallId">video wall to be used</param>
        /// <param name="monitor">monitor to be used</param>
        /// <param name="position">position of the view item to clear</param>
        public override Task ClearViewItemAsync(Guid videoWallId, Monitor monitor,
            int position, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            _vmoViewerClientFacade.BeginClearViewItem(videoWallId, monitor.Id, position);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is an async command asking for a specific monitor state to be used
        /// </summary>
        /// <param name="videoWallId">video wall to be used</param>
        /// <param name="monitorId">monitor to be used</param>
        /// <param name="xmlState">xml to be applied</param>
        public override Task SetMonitorStateAsync(Guid videoWallId, Guid monitorId,
            string xmlState, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            _vmoViewerClientFacade.BeginSetMonitorState(videoWallId, monitorId, xmlState);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Checks if access to playback in Smart Wall is permitted for the current user/role.
        /// </summary>
        /// <param name="videoWallId">Video wall ID to check access for.</param>
        /// <param name="action">Action to check permission for.</param>
        /// <returns>True if the action is permitted.</returns>
        public override Task<bool> IsPermittedTimeBasedActionAsync(Guid videoWallId,
            SmartWallActionPermissionToken action,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.FromResult(false);

            // The token is translated before the facade is called, so an unsupported token throws
            // ArgumentOutOfRangeException without contacting the server. The wall id is sent as
            // its default hyphenated Guid string.
            return Task.FromResult(_vmoViewerClientFacade.IsPermittedTimeBasedAction(TranslatePermissionToken(action),
                videoWallId.ToString()));
        }

        private string TranslatePermissionToken(SmartWallActionPermissionToken permissionToken)
        {
            string permission = "";
            // Playback is the only token with a server permission name. Any other value throws, so
            // a new token needs a case here first.
            switch (permissionToken)
            {
                case SmartWallActionPermissionToken.Playback:
                    permission = "PLAYBACK";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(permissionToken));
            }

            return permission;
        }
        /// <summary>
        /// This is an async command asking for a given view to be used on the specified video wall
        /// </summary>
        /// <param name="videoWallId">video wall to be used</param>
        /// <param name="monitor">monitor to be applied on</param>
        /// <param name="viewId">id of the new view</param>
        public override Task SetViewAsync(Guid videoWallId, Monitor monitor, Guid viewId,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            _vmoViewerClientFacade.BeginSetView(videoWallId, monitor.Id, viewId);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is an async command asking for a given view item (xml) to be used at a given position on the specified monitor
        /// </summary>
        /// <param name="videoWallId">video wall to be used</param>
        /// <param name="monitorId">monitor to be applied on</param>
        /// <param name="viewItemXml">view item xml</param>
        /// <param name="position">position to be used</param>
        public override Task SetViewItemOnMonitorAsync(
            Guid videoWallId, Guid monitorId,
            string viewItemXml, int position,
            CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            // position is the slot index on the monitor's current layout. It is passed through
            // without a range check.
            _vmoViewerClientFacade.BeginSetViewItemOnMonitor(videoWallId, monitorId, viewItemXml, position);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is an async command asking for a view group to be returned
        /// </summary>
        /// <returns>ViewGroupData</returns>
        public override Task<ViewGroupData> GetViewGroupAsync(Guid viewGroupId, CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
                return Task.FromResult<ViewGroupData>(null);

            // The view and group calls have no try block. Facade exceptions propagate raw and can
            // be passed to HandleException.
            return Task.FromResult(_vmoViewerClientFacade.GetViewGroup(viewGroupId));
        }

        /// <summary>
        /// This is an async command asking for a root group to be returned
        /// </summary>
        /// <returns>GroupData[]</returns>
        public override Task<IList<ViewGroupData>> GetViewGroupsAsync(CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
                return Task.FromResult<IList<ViewGroupData>>(null);

            return Task.FromResult(_vmoViewerClientFacade.GetViewGroups());
        }

        /// <summary>
        /// This is an async command asking for a group to be returned
        /// </summary>
        /// <returns>GroupData</returns>
        public override Task<GroupData> GetGroupAsync(Guid groupId, CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
                return Task.FromResult<GroupData>(null);

            return Task.FromResult(_vmoViewerClientFacade.GetGroup(groupId));
        }

        /// <summary>
        /// This is an async command asking for a list og groups to be returned
        /// </summary>
        /// <returns>GroupData[]</returns>
        public override Task<IList<GroupData>> GetSubGroupsAsync(Guid groupId, CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
                return Task.FromResult<IList<GroupData>>(null);

            return Task.FromResult(_vmoViewerClientFacade.GetSubGroups(groupId));
        }

        /// <summary>
        /// This is an async command asking for a list of views to be returned
        /// </summary>
        /// <returns>ViewData[]</returns>
        public override Task<IList<ViewData>> GetViewsAsync(Guid groupId, CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
                return Task.FromResult<IList<ViewData>>(null);

            return Task.FromResult(_vmoViewerClientFacade.GetViews(groupId));
        }

        /// <summary>
        /// This is an async command asking for a view to be returned
        /// </summary>
        /// <returns>ViewData</returns>
        public override Task<ViewData> GetViewAsync(Guid viewId, CancellationToken cancellationToken)
        {
            if (!_isloggedIn)
                return Task.FromResult<ViewData>(null);

            return Task.FromResult(_vmoViewerClientFacade.GetView(viewId));
        }

        /// <summary>
        /// This is an async command asking for the server to create a new view
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="viewData"></param>
        public override Task CreateViewAsync(Guid parentId, ViewData viewData, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            // Synchronous despite the Task return. The view is created before the completed task
            // is returned.
            _vmoViewerClientFacade.CreateView(parentId, viewData);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is an async command asking for the server to create a new group
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="groupData"></param>
        public override Task CreateGroupAsync(Guid parentId, GroupData groupData, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            _vmoViewerClientFacade.CreateGroup(parentId, groupData);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is an async command asking for a group to be updated
        /// </summary>
        /// <param name="groupData"></param>
        public override Task UpdateGroupAsync(GroupData groupData, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            _vmoViewerClientFacade.UpdateGroup(groupData);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is an async command asking for a view to be updated
        /// </summary>
        /// <param name="viewData"></param>
        public override Task UpdateViewAsync(ViewData viewData, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            _vmoViewerClientFacade.UpdateView(viewData);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is an async command asking for a group to be deleted
        /// </summary>
        /// <param name="id"></param>
        public override Task DeleteGroupAsync(Guid id, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            _vmoViewerClientFacade.DeleteGroup(id);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is an async command asking for a view to be deleted
        /// </summary>
        /// <param name="id"></param>
        public override Task DeleteViewAsync(Guid parentId, Guid id, CancellationToken cancellationToken)
        {
            if (!_isloggedIn) return Task.CompletedTask;

            _vmoViewerClientFacade.DeleteView(id);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns Site Struct for the whole system.
        /// Timeout exception are culled for child site. 
        /// The specific child's children will not be included if a timeout happens.
        /// Note: This is an expensive operation due to child site being contacted.
        /// </summary>
        /// <returns></returns>
        public override Task<IServerInfo> GetMasterSlaveStructureAsync(CancellationToken cancellationToken)
        {
            // No logged-in check. This contacts every child site, and a child that times out is
            // included without its own children.
            return Task.FromResult<IServerInfo>(_vmoViewerClientFacade.GetServerStructure());
        }

        /// <summary>
        /// Get the value of a specific parameter, such as the port where edge storage retrieval bridge listens
        /// Feature name and parameter name must be known by caller before invoking this method and should be defined by programmer at compile time
        /// </summary>
        /// <param name="featureName">Name of feature, must match known constant</param>
        /// <param name="parameterName">Name of parameter for the feature, must match known constant</param>
        /// <returns>The value of the feature's parameter</returns>
        public override string GetFeatureParameterValue(string featureName, string parameterName)
        {
            try
            {
                // Feature and parameter names must be compile-time constants known to the server.
                return _vmoViewerClientFacade.GetFeatureParameterValue(featureName, parameterName);
            }
            catch (VmoException vmoEx)
            {
                // Any VMO failure, not only an unknown name, is reported as an unknown feature
                // parameter.
                throw new CommandApiUnknownFeatureParameterException(vmoEx.Message, vmoEx);
            }
        }

        public override Task<IEdgeRetrievalTask> CreateEdgeRetrievalTaskAsync(Guid deviceId, Guid recorderId, DateTime startTime, DateTime endTime, string metadata, CancellationToken cancellationToken)
        {
            // The facade takes the recorder id before the device id, the reverse of this method's
            // parameter order.
            return Task.FromResult<IEdgeRetrievalTask>(new EdgeRetrievalTask(_vmoViewerClientFacade.CreateEdgeStorageRetrieval(recorderId, deviceId, startTime, endTime, metadata)));
        }

        public override Task<IEnumerable<IEdgeRetrievalTask>> GetAllEdgeRetrievalTasksAsync(CancellationToken cancellationToken)
        {
            // The server's tasks are wrapped into a new list, so the caller gets a snapshot, not a
            // live collection.
            var tasks = _vmoViewerClientFacade.GetAllEdgeStorageTasks();
            var result = new List<EdgeRetrievalTask>();
            foreach (var rt in tasks)
            {
                result.Add(new EdgeRetrievalTask(rt));
            }
            return Task.FromResult<IEnumerable<IEdgeRetrievalTask>>(result);
        }

        public override Task<IEdgeRetrievalTask> GetEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken)
        {
            return Task.FromResult<IEdgeRetrievalTask>(new EdgeRetrievalTask(_vmoViewerClientFacade.GetEdgeStorageTask(taskId)));
        }

        public override Task StopEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken)
        {
            // No logged-in check. The stop request goes straight to the facade, and any exception
            // propagates.
            _vmoViewerClientFacade.StopEdgeRetrievalTask(taskId);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Completion callback for the Begin* requests, such as presets, view layouts, views and
        /// monitor states. Those requests are fire-and-forget, so this is the only place their
        /// failures reach the client. Results that arrive after logout are dropped without logging.
        /// </summary>
        private void VmoViewerClientFacade_RequestDone(RequestObject requestObject)
        {
            if (!_isloggedIn)
            {
                return;
            }

            // Every failed request is logged. The ErrorOccured event is raised only when the
            // request carries an exception object; an error with a message but no exception is
            // only logged.
            if (requestObject.HasError)
            {
                Logger?.LogError("{ErrorMessage}", requestObject.ErrorMessage);
                if (requestObject.Exception != null)
                {
                    // The error info is tagged with this service's ServerId so listeners can tell
                    // which site the failure came from.
                    var eventArgs = requestObject.PackErrorInfo(ServerId);
                    FireErrorOccured(eventArgs);
                }
            }
        }

        /// <summary>
        /// Builds a multi-line text of the exception and each inner exception for debug logging.
        /// For example, an exception with one inner exception produces four lines for the outer one
        /// (message, source, type, stack trace), then "--&gt;" and three lines for the inner one. A
        /// null exception yields an empty string, so the log template still formats.
        /// </summary>
        private static string CreateExceptionLog(Exception ex)
        {
            if (ex != null)
            {
                string exceptionLog = Environment.NewLine + "Exception Message: " + ex.Message;

                exceptionLog = exceptionLog + Environment.NewLine + "Source: " + ex.Source;

                exceptionLog = exceptionLog + Environment.NewLine + "ExceptionType: " + ex.GetType().FullName;

                exceptionLog = exceptionLog + Environment.NewLine + "Source: " + ex.StackTrace;

                var inner = ex.InnerException;
                // Walks the InnerException chain until it reaches null. Each level adds its
                // message, source and stack trace, but not its type name.
                while (inner != null)
                {
                    exceptionLog += "-->";
                    exceptionLog = exceptionLog + Environment.NewLine + "Message: " + inner.Message;
                    exceptionLog = exceptionLog + Environment.NewLine + "Source: " + inner.Source;
                    exceptionLog = exceptionLog + Environment.NewLine + "Source: " + inner.StackTrace;
                    inner = inner.InnerException;
                }

                return exceptionLog;
            }

            return "";
        }
    }
}
