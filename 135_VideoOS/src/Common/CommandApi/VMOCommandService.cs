using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Security;
using VideoOS.Common.Interfaces;
using VideoOS.Diagnostics.Logging;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.VmoClient;
using VideoOS.RemoteClient.Data.EventArgs;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.RemoteClient.Data.View;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.Properties;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.Common.CommandApi
{
    using Preset = VideoOS.RemoteClient.Data.VideoWall.Preset;
    using ISystemDashboard = VideoOS.RemoteClient.Common.Interfaces.ISystemDashboard;
    using ISystemDashboardStateSource = VideoOS.RemoteClient.Common.Interfaces.ISystemDashboardStateSource;
    using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;
    using VideoWall = VideoOS.RemoteClient.Data.VideoWall.VideoWall;

    using ICommandService = VideoOS.Shared.ServerAPI.ICommandService;
    using SmartWallActionPermissionToken = VideoOS.Shared.ServerAPI.SmartWallActionPermissionToken;

    /// <summary>
    /// Implementation of ICommandService that uses a VMO interface for communication with responding Mobile Server
    /// </summary>
    public class VMOCommandService : CommandService, IVMOCommandService
    {
        /// <summary>
        /// A Standard VMO Exception message that will be returned using String.Format
        /// </summary>
        private static readonly string CommonExceptionMsg = "VMOCommandService: {0} failed with VMO exception. Error message: {1}";

        public delegate void ErrorOccuredEventHandler(object sender, ErrorOccuredEventArgs e);
        /// <summary>
        /// Event raised when a server error has occurred
        /// </summary>
        public event ErrorOccuredEventHandler ErrorOccured;
        // Use this facade to handle all calls to connect/disconnect and retrieval/update of data.
        private VMOViewerClientFacade _vmoViewerClientFacade;

        /// <summary>
        /// Id that indicates that settings are per user stored on the server.
        /// </summary>
        public static string PrivateGroupIdentity => VMOViewerClientFacade.PrivateGroupIdentity;
        
        /// <summary>
        /// Gets domain and user name
        /// </summary>
        public override string VMODomainAndUserName => _vmoViewerClientFacade.DomainAndUsername;

        /// <summary>
        /// Check if VMO client connection has been established
        /// </summary>
        public bool IsConnected => _vmoViewerClientFacade.IsConnected;

        /// <summary>
        /// This reads the facade's state directly and does not depend on _isloggedIn.
        /// </summary>
        public bool CanClientLogin => _vmoViewerClientFacade.CanClientLogin;

        /// <summary>
        /// The time zone id comes from the facade's current connection.
        /// </summary>
        public override string ServerTimeZoneId => _vmoViewerClientFacade.ServerTimeZoneId;

        /// <summary>
        /// Creates a VMOCommandService with the input information 
        /// </summary>
        /// <param name="isSlaveServer"> is server slave</param>
        /// <param name="credentials">The response credentials </param>
        /// <param name="logger">The log for debug</param>
        public VMOCommandService(bool isSlaveServer, [NotNull] VideoOS.Shared.ServerAPI.Interface.IClientCredentials credentials, [CanBeNull] ILog logger)
            : this(isSlaveServer, credentials, null, logger)
        {
        }

        /// <summary>
        /// Creates a VMOCommandService with the input information 
        /// </summary>
        /// <param name="isSlaveServer"> is server slave</param>
        /// <param name="credentials">The response credentials </param>
        /// <param name="identityTokenCache">An identity token cache for IDP logins</param>
        /// <param name="logger">The log for debug</param>
        /// <exception cref="NotSupportedException"></exception>
        public VMOCommandService(bool isSlaveServer, [NotNull] VideoOS.Shared.ServerAPI.Interface.IClientCredentials credentials, [CanBeNull] ITokenCache identityTokenCache, [CanBeNull] ILog logger)
            : base(isSlaveServer, credentials, identityTokenCache, logger)
        {
            // The [NotNull] attribute only annotates the parameter, so this call is what actually
            // rejects a null value at run time.
            credentials.NullCheck(nameof(credentials));
            
            // Create a facade, responsible for the VMO communication
            _vmoViewerClientFacade = new VMOViewerClientFacade(credentials);
            // The facade reports completion of its Begin* requests through RequestDone. Failures
            // of fire-and-forget calls such as ActivatePreset or SetView reach listeners only
            // through this subscription.
            _vmoViewerClientFacade.RequestDone += VmoViewerClientFacade_RequestDone;
        }

        /// <summary>
        /// Creates a new VMOCommandService based on an existing CommandService
        /// </summary>
        /// <param name="existingCommandService">The existing VMOCommandService</param>
        /// <param name="logger">The log for logging</param>
        /// <exception cref="NotSupportedException"></exception>
        public VMOCommandService([NotNull] ICommandService existingCommandService, [CanBeNull] ILog logger)
            : base(existingCommandService, logger)
        {
            // The existing service is checked here because its Credentials are read on the next
            // line to build the new facade.
            existingCommandService.NullCheck(nameof(existingCommandService));

            // Create a facade, responsible for the VMO communication
            _vmoViewerClientFacade = new VMOViewerClientFacade(existingCommandService.Credentials);
            // Same subscription as in the other constructor. Without it, errors from asynchronous
            // video wall actions would never raise ErrorOccured.
            _vmoViewerClientFacade.RequestDone += VmoViewerClientFacade_RequestDone;
        }

        /// <summary>
        /// Connects and logs in into the server using information from the ServerInfo
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <param name="port">The server port </param>
        /// <returns> True if login was successful, else return false</returns>
        public bool Connect(string serverName, int port)
        {
            try
            {
                // IdentityTokenCache is passed on every connect, so a cache replaced through
                // SetIdentityTokenCache is used by the next Connect.
                bool res = _vmoViewerClientFacade.Connect(serverName, port, IdentityTokenCache);
                
                return res;
            }
            catch (UserNamePasswordException ex)
            {
                // Bad credentials are not reported as false. They surface as
                // CommandAPIUnauthorizedException, so callers can tell an authentication failure
                // from an unreachable server.
                throw new CommandAPIUnauthorizedException(ex.Message, ex);
            }
            catch (Exception ex)
            {
                // Every other failure is logged only at debug level with the full exception chain
                // and then reported as false. The exception itself does not reach the caller.
                Logger?.LogDebug(string.Format(CultureInfo.InvariantCulture,
                    "VMOCommandService:Connect failed. ServerName: {0}, Port: {1}.{2}", serverName, port, CreateExceptionLog(ex)));
            }

            return false;
        }

        /// <summary>
        /// Connects to the slave server by logging in to it
        /// </summary>
        /// <param name="serverInfo">ServerInfo for the server to connect to.</param>
        /// <param name="allowUnsecureConnection">Value to allow an unsecure connection or not. If this parameter is false, even if an unsecure connection is possible, no connection will be made. If a secure connection is unavailable, an exception is thrown.</param>
        /// <param name="connectedUri">out. On success this parameter will contain the Uri for the connect server.</param>
        /// <returns>True if login was successful, else return false.</returns>
        public bool ConnectSlave([NotNull] ServerInfo serverInfo, bool allowUnsecureConnection, out Uri connectedUri)
        {
            // The out parameter must be assigned on every path. It stays null whenever the method
            // returns false.
            connectedUri = null;
            try
            {
                // If RawSite is not a ServerSiteCorporate, the "as" cast yields null and that null
                // is what the facade receives.
                bool res = _vmoViewerClientFacade.ConnectSlave(serverInfo.RawSite as ServerSiteCorporate, allowUnsecureConnection, out connectedUri);

                return res;
            }
            catch (UserNamePasswordException ex)
            {
                throw new CommandAPIUnauthorizedException(ex.Message, ex);
            }
            catch (UnsecureConnectionNotAllowedException ex)
            {
                // This exception is only possible when allowUnsecureConnection is false. It is
                // rethrown as a typed exception instead of becoming a plain false, so the caller
                // can offer the unsecure option.
                throw new CommandAPIVMOUnsecureConnectionNotAllowedException(ex.Message, ex);
            }
            catch (Exception ex)
            {
                // The log line reads the site's address count, so a serverInfo without a site
                // would throw from inside this catch block.
                Logger?.LogDebug(string.Format(CultureInfo.InvariantCulture,
                    "VMOCommandService:Connect failed. Uri: {0}, UriCollection Count: {1}, Name: {2}.{3}", serverInfo.Uri, serverInfo.RawSite.ServerAddresses.Count, serverInfo.Name, CreateExceptionLog(ex)));
            }

            return false;
        }


        /// <summary>
        /// End the VMO session and disconnect
        /// </summary>
        public override void Logout()
        {
            // The facade ignores LogOut when there is no active session, so calling Logout twice
            // is harmless here.
            try
            {
                // End session and disconnect. This will be ignored if we do not have an active session
                _vmoViewerClientFacade.LogOut();
            }
            catch (VmoException vmoexception)
            {
                // A logout error is only logged while _isloggedIn is still true, and it is never
                // rethrown. This guarantees that base.Logout below always runs and the base state
                // is reset.
                if (_isloggedIn)
                    LogError("VMOCommandService: Logout failed with VMO exception. Error message: {0}",
                        vmoexception.Message);
            }

            // Call base class
            base.Logout();
        }

        /// <summary>
        /// Dispose the Command service and close down client
        /// </summary>
        /// <param name="disposing">True when called from Dispose</param>
        protected override void Dispose(bool disposing)
        {
            // The facade owns sockets. It is disposed only on the explicit Dispose path, because a
            // finalizer must not touch other managed objects.
            if (disposing)
            {
                // Since the client are using sockets and are not connected we must explicitly shut down the client
                _vmoViewerClientFacade.Dispose();
            }

            // Base disposal runs last so that the facade is closed before the base class state is
            // torn down.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the identity token cache
        /// </summary>
        /// <param name="identityTokenCache">The identity token cache</param>
        public void SetIdentityTokenCache([NotNull] ITokenCache identityTokenCache)
        {
            // A null cache is rejected before anything changes, so a failed call leaves the
            // previous cache and connection state in place.
            identityTokenCache.NullCheck(nameof(identityTokenCache));

            IdentityTokenCache = identityTokenCache;
            
            // Reinitialize runs after the assignment so that the rebuilt state picks up the new
            // cache. Swapping these two lines would reinitialise with the old cache.
            Reinitialize();
        }
        


        /// <summary>Asynchronously Gets all LiveView layouts using the response API.</summary>
        /// <returns>List&lt;ViewLayoutData&gt;.</returns>
        public override List<VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData> GetViewLayouts()
        {
            // Like every getter in this class, a call made while logged out returns null instead
            // of throwing. Callers must handle null as well as an empty list.
            if (!_isloggedIn)
                return null;

            try
            {
                return _vmoViewerClientFacade.GetViewLayouts();
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: GetViewLayouts failed with VMO exception. Error message: {0}",
                    vmoexception.Message);
                // The VMO detail is only logged. The caller receives IgnorableAPIVMOException with
                // a generic load error, which it may choose to ignore.
                throw new IgnorableAPIVMOException(Resources.VMOLoadError);
            }
        }

        /// <summary>Asynchronously Gets all video walls using the response API.</summary>
        /// <returns>List&lt;VideoWall&gt;.</returns>
        public override List<VideoOS.RemoteClient.Data.VideoWall.VideoWall> GetVideoWalls()
        {
            if (!_isloggedIn)
                return null;

            try
            {
                return _vmoViewerClientFacade.GetVideoWalls();
            }
            catch (VmoException vmoexception)
            {
                // A server without the video wall feature is not an error. It returns null as if
                // logged out, and writes only a trace line rather than an error log entry.
                if (vmoexception is FeatureNotInstalledException)
                {
                    System.Diagnostics.Trace.WriteLine($"Feature is not installed. Exception: {vmoexception}");
                    return null;
                }

                // Unlike the other getters, this logs the full exception ToString, including the
                // stack, and not just the message.
                LogError("VMO exception: Error message: {0}",
                    vmoexception.ToString());
                throw new IgnorableAPIVMOException(Resources.VMOLoadError);
            }
        }

            /// <summary>
            /// Get all System Dashboards using the response API
            /// </summary>
            /// <returns>List [SystemDashboard]</returns>
            public override List<ISystemDashboard> GetSystemDashboards()
        {
            if (!_isloggedIn)
                return null;

            try
            { 
                return _vmoViewerClientFacade.GetSystemDashboards();
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: GetSystemDashboards failed with VMO exception. Error message: {0}", vmoexception.Message);
                throw new IgnorableAPIVMOException(Resources.VMOLoadError);
            }
        }

        /// <summary>
        /// Get a subset of the SystemMonitorState, defined by the input ids
        /// </summary>
        /// <returns>List[SystemDashboardState]</returns>
        public override List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(string[] ids)
        {
            if (!_isloggedIn)
                return null;

            try 
            { 
                return _vmoViewerClientFacade.GetSystemMonitorStateSourcesByIds(ids);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: GetSystemMonitorStateSourcesByIds failed with VMO exception. Error message: {0}", vmoexception.Message);
                throw new IgnorableAPIVMOException(Resources.VMOLoadError);
            }
        }

        /// <summary>
        /// Get a subset of the SystemMonitorState, defined by the input types
        /// </summary>
        /// <returns>List[SystemDashboardState]</returns>
        public override List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(string[] types)
        {
            if (!_isloggedIn)
                return null;

            try 
            { 
                return _vmoViewerClientFacade.GetSystemMonitorStateSourcesByTypes(types);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: GetSystemMonitorStateSourcesByTypes failed with VMO exception. Error message: {0}", vmoexception.Message);
                throw new IgnorableAPIVMOException(Resources.VMOLoadError);
            }
        }

        /// <summary>
        /// Returns all failover servers that are accessible by the user
        /// </summary>
        /// <returns>List[FailoverServerInfo]</returns>
        public override IEnumerable<FailoverServerInfo> GetAllFailoverServers()
        {
            if (!_isloggedIn)
                return null;

            try
            {
                return _vmoViewerClientFacade.GetAllFailoverServers();
            }
            catch (VmoException vmoexception)
            {
                // The log text names GetSystemMonitorStateSourcesByTypes, so failures of
                // GetAllFailoverServers appear in the log under that name.
                LogError("VMOCommandService: GetSystemMonitorStateSourcesByTypes failed with VMO exception. Error message: {0}", vmoexception.Message);
                throw new IgnorableAPIVMOException(Resources.VMOLoadError);
            }
        }

        /// <summary>Asynchronously Gets the video wall.</summary>
        /// <param name="id">The id.</param>
        /// <returns>VideoWall.</returns>
        public override VideoOS.RemoteClient.Data.VideoWall.VideoWall GetVideoWall(Guid id)
        {
            if (!_isloggedIn)
                return null;

            try 
            { 
                // The facade's GetVideoWalls overload that takes an id returns the single wall.
                return _vmoViewerClientFacade.GetVideoWalls(id);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: GetVideoWall failed with VMO exception. Error message: {0}", vmoexception.Message);
                // Single-item getters report VMOUpdateError instead of VMOLoadError, so the user
                // sees the update message for these failures.
                throw new IgnorableAPIVMOException(Resources.VMOUpdateError);
            }
        }

        /// <summary>
        /// Updates the video wall (all times asynchronously using the response Api)
        /// </summary>
        /// <param name="videoWall">The video wall.</param>
        /// <exception cref="ArgumentNullException">videoWall</exception>
        public override void UpdateVideoWall(VideoWall videoWall)
        {
            // Update methods are void, so while logged out the change is silently skipped and the
            // caller gets no indication that nothing was sent.
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateVideoWall(videoWall);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: UpdateVideoWall failed with VMO exception. Error message: {0}", vmoexception.Message);
                throw new IgnorableAPIVMOException(Resources.VMOUpdateError);
            }
        }
        #region VideoWall monitor

        /// <summary>
        /// Gets the video wall monitor.
        /// </summary>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="monitorId">The monitor id.</param>
        /// <returns>Monitor.</returns>
        public override Monitor GetVideoWallMonitor(Guid videoWallId, Guid monitorId)
        {
            if (!_isloggedIn)
                return null;

            try 
            { 
                return _vmoViewerClientFacade.GetVideoWallMonitor(videoWallId, monitorId);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: GetVideoWallMonitor failed with VMO exception. Error message: {0}", vmoexception.Message);
                throw new IgnorableAPIVMOException(Resources.VMOUpdateError);
            }
        }

        /// <summary>
        /// Updates the monitor.
        /// </summary>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="monitorToUpdate">The monitor to update.</param>
        public override void UpdateMonitor(Guid videoWallId, Monitor monitorToUpdate)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateMonitor(videoWallId, monitorToUpdate);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: UpdateMonitor failed with VMO exception. Error message: {0}", vmoexception.Message);
                throw new IgnorableAPIVMOException(Resources.VMOUpdateError);
            }
        }

        /// <summary>
        /// Updates the monitor only the viewlayout will be updated.
        /// </summary>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="monitor">The monitor.</param>
        public override void UpdateMonitorView(Guid videoWallId, Monitor monitor)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateMonitorView(videoWallId, monitor);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: UpdateMonitorView failed with VMO exception. Error message: {0}", vmoexception.Message);
                throw new IgnorableAPIVMOException(Resources.VMOUpdateError);
            }
        }
        #endregion

        #region Video Wall Preset

        /// <summary>
        /// Gets the video wall preset.
        /// </summary>
        /// <param name="videoWall">The video wall.</param>
        /// <param name="presetId">The preset id.</param>
        /// <returns>Preset.</returns>
        public override Preset GetVideoWallPreset(VideoWall videoWall, Guid presetId)
        {
            if (!_isloggedIn)
                return null;

            try 
            { 
                return _vmoViewerClientFacade.GetVideoWallPreset(videoWall, presetId);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: GetVideoWallPreset failed with VMO exception. Error message: {0}", vmoexception.Message);
                throw new IgnorableAPIVMOException(Resources.VMOUpdateError);
            }
        }

        /// <summary>
        /// Updates the video wall preset.
        /// </summary>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="preset">The preset.</param>
        public override  void UpdateVideoWallPreset(Guid videoWallId, Preset preset)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateVideoWallPreset(videoWallId, preset);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: UpdateVideoWallPreset failed with VMO exception. Error message: {0}", vmoexception.Message);
                throw new IgnorableAPIVMOException(Resources.VMOUpdateError);
            }
        }

        /// <summary>
        /// Activates the preset.
        /// </summary>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="presetId">The preset id.</param>
        public override void ActivatePreset(Guid videoWallId, Guid presetId)
        {
            if (!_isloggedIn)
                return;

            // Done for Mobile 1.0 from new splash preset activation does not have expected behaviour to be synchronous
            _vmoViewerClientFacade.BeginActivatePreset(videoWallId, presetId);
        }
        #endregion

        #region PTZ Patrolling profiles
        /// <summary>
        /// Gets the patrolling profiles.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>ReadOnlyCollection&lt;IPatrollingProfile&gt;.</returns>
        public override ReadOnlyCollection<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId)
        {
            if (!_isloggedIn)
                return null;

            try 
            { 
                return _vmoViewerClientFacade.GetPatrollingProfiles(deviceId);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: GetPatrollingProfiles failed with VMO exception. Error message: {0}", vmoexception.Message);
                throw new IgnorableAPIVMOException(Resources.VMOUpdateError);
            }
        }

        /// <summary>
        /// Creates the patrolling profile.
        /// </summary>
        /// <param name="patrollingProfile">The patrolling profile.</param>
        /// <returns>IPatrollingProfile.</returns>
        public override IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            if (!_isloggedIn)
                return null;

            try 
            { 
                return _vmoViewerClientFacade.CreatePatrollingProfile(patrollingProfile);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: CreatePatrollingProfile failed with VMO exception. Error message: {0}", vmoexception.Message);
                // HandleVmoException either throws a typed exception or returns. The null below is
                // only reached when the error type maps to a code that has no case in the switch.
                HandleVmoException(vmoexception);
            }

            return null;
        }

        /// <summary>
        /// Updates the patrolling profile.
        /// </summary>
        /// <param name="patrollingProfile">The patrolling profile.</param>
        /// <returns>IPatrollingProfile.</returns>
        public override IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            if (!_isloggedIn)
                return null;
            
            try 
            { 
                return _vmoViewerClientFacade.UpdatePatrollingProfile(patrollingProfile);
            }
            catch (VmoException vmoexception)
            {
                // The log text says CreatePatrollingProfile, so update failures are logged under
                // the create name.
                LogError("VMOCommandService: CreatePatrollingProfile failed with VMO exception. Error message: {0}", vmoexception.Message);
                // When HandleVmoException returns without throwing, control reaches the null
                // return below, the same as in CreatePatrollingProfile.
                HandleVmoException(vmoexception);
            }

            return null;
        }
        
        /// <summary>
        /// Deletes the patrolling profile.
        /// </summary>
        /// <param name="patrollingProfileId">The patrolling profile id.</param>
        public override void DeletePatrollingProfile(Guid patrollingProfileId)
        {
            if (!_isloggedIn)
                return;
            
            try 
            { 
                _vmoViewerClientFacade.DeletePatrollingProfile(patrollingProfileId);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: DeletePatrollingProfile failed with VMO exception. Error message: {0}", vmoexception.Message);
                // For a void method, an error code that is parsed but not handled ends here with
                // no exception and no result.
                HandleVmoException(vmoexception);
            }
        }
        #endregion

        #region Map
        /// <summary>
        /// Move Microphone on map
        /// </summary>
        /// <param name="microphoneId">inputId of the microphone</param>
        /// <param name="gisPoint">New gis coordinates</param>
        public override void UpdateMicrophonePosition(Guid microphoneId, string gisPoint)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateMicrophonePosition(microphoneId, gisPoint);
            }
            catch (VmoException vmoexception)
            {
                LogError(CommonExceptionMsg, "UpdateMicrophonePosition", vmoexception.Message);
                // This and the other map updates share one pattern. The error is logged through
                // the shared CommonExceptionMsg format, with the operation name as {0} and the VMO
                // message as {1}, and then mapped by HandleVmoException.
                HandleVmoException(vmoexception);
            }
        }

        /// <summary>
        /// Sets icon direction to newly created microphone on map
        /// </summary>
        /// <param name="microphoneId">DeviceId of the microphone</param>
        /// <param name="icon">Icon</param>
        public override void UpdateMicrophoneIcon(Guid microphoneId, int icon)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateMicrophoneIcon(microphoneId, icon);
            }
            catch (VmoException vmoexception)
            {
                LogError(CommonExceptionMsg, "UpdateMicrophoneIcon", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
        }

        /// <summary>
        /// Move Input (GPIO) on map
        /// </summary>
        /// <param name="inputId">deviceId of the Input (GPIO) device</param>
        /// <param name="gisPoint">New position value</param>
        public override void UpdateInputPosition(Guid inputId, string gisPoint)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateInputPosition(inputId, gisPoint);
            }
            catch (VmoException vmoexception)
            {
                LogError(CommonExceptionMsg, "UpdateInputPosition", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
        }

        /// <summary>
        /// Sets icon direction to newly created Input (GPIO) on map
        /// </summary>
        /// <param name="inputId">DeviceId of the Input (GPIO) device</param>
        /// <param name="icon">Icon</param>
        public override void UpdateInputIcon(Guid inputId, int icon)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateInputIcon(inputId, icon);
            }
            catch (VmoException vmoexception)
            {
                LogError(CommonExceptionMsg, "UpdateInputIcon", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
        }

        /// <summary>
        /// Move Camera on map
        /// </summary>
        /// <param name="cameraId">DeviceId of the Camera device</param>
        /// <param name="gisPoint">New position value</param>
        public override void UpdateCameraPosition(Guid cameraId, string gisPoint)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateCameraPosition(cameraId, gisPoint);
            }
            catch (VmoException vmoexception)
            {
                LogError(CommonExceptionMsg, "UpdateCameraPosition", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
        }
        /// <summary>
        /// Sets a short name to a Camera on a map
        /// </summary>
        /// <param name="cameraId">Camera Device ID</param>
        /// <param name="shortName">Desired short name</param>
        public override void UpdateCameraShortName(Guid cameraId, string shortName)
        {
            if (!_isloggedIn)
                return;

            try
            {
                _vmoViewerClientFacade.UpdateCameraShortName(cameraId, shortName);
            }
            catch (VmoException vmoexception)
            {
                LogError(CommonExceptionMsg, "UpdateCameraShortName", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
        }

        /// <summary>
        /// Sets a desired icon direction for camera on map
        /// </summary>
        /// <param name="cameraId">Camera Device ID</param>
        /// <param name="icon">Desired icon ID</param>
        public override void UpdateCameraIcon(Guid cameraId, int icon)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateCameraIcon(cameraId, icon);
            }
            catch (VmoException vmoexception)
            {
                LogError(CommonExceptionMsg, "UpdateCameraIcon", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
        }

        /// <summary>
        /// Sets a direction in degrees to a Camera device icon on map
        /// </summary>
        /// <param name="cameraId">Camera Device ID</param>
        /// <param name="coverageDirection">Desired direction in degrees</param>
        public override void UpdateCameraCoverageDirection(Guid cameraId, double coverageDirection)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateCameraCoverageDirection(cameraId, coverageDirection);
            }
            catch (VmoException vmoexception)
            {
                LogError(CommonExceptionMsg, "UpdateCameraCoverageDirection", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
        }

        /// <summary>
        /// Sets coverage depth to a Camera device icon on map
        /// </summary>
        /// <param name="cameraId">Camera Device ID</param>
        /// <param name="coverageDepth">Desired depth</param>
        public override void UpdateCameraCoverageDepth(Guid cameraId, double coverageDepth)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateCameraCoverageDepth(cameraId, coverageDepth);
            }
            catch (VmoException vmoexception)
            {
                LogError(CommonExceptionMsg, "UpdateCameraCoverageDepth", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
        }

        /// <summary>
        /// Sets coverage field of view to a Camera device icon on map
        /// </summary>
        /// <param name="cameraId">Camera Device ID</param>
        /// <param name="coverageFieldOfView">Desired field of view</param>
        public override void UpdateCameraCoverageFieldOfView(Guid cameraId, double coverageFieldOfView)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateCameraCoverageFieldOfView(cameraId, coverageFieldOfView);
            }
            catch (VmoException vmoexception)
            {
                LogError(CommonExceptionMsg, "UpdateCameraCoverageFieldOfView", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
        }

        /// <summary>
        /// Sets all coverage parameters to a Camera icon on map at once
        /// </summary>
        /// <param name="cameraId">Camera Device ID</param>
        /// <param name="direction">Desired coverage direction</param>
        /// <param name="depth">Desired coverage depth</param>
        /// <param name="fieldOfView">Desired coverage field of view</param>
        public override void UpdateCameraCoverage(Guid cameraId, double direction, double depth, double fieldOfView)
        {
            if (!_isloggedIn)
                return;

            try 
            { 
                _vmoViewerClientFacade.UpdateCameraCoverage(cameraId, direction, depth, fieldOfView);
            }
            catch (VmoException vmoexception)
            {
                LogError(CommonExceptionMsg, "UpdateCameraCoverage", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
        }
        #endregion
        /// <summary>
        /// Indicates if the user has permission to lift privacy masks
        /// </summary>
        /// <returns>True if the user has permissions, otherwise false</returns>
        public override bool HasLiftPrivacyMaskPermission()
        {
            if (!_isloggedIn)
                return false;

            try 
            { 
                return _vmoViewerClientFacade.HasLiftPrivacyMaskPermission();
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: HasLiftPrivacyMaskPermission failed with VMO exception. Error message: {0}", vmoexception.Message);
                // An unmapped error code ends with false, so a failed lookup reads the same as "no
                // permission".
                HandleVmoException(vmoexception);   
            }
            return false;
        }

        /// <summary>
        /// Indicates if the user has permission to lift privacy masks
        /// </summary>
        /// <param name="userName">a user/domain, such as mydomain\myname (Only this input with "secure" supported for now)</param>
        /// <param name="password">a user password</param>
        /// <returns>True if the user has permissions, otherwise false</returns>
        public override bool HasLiftPrivacyMaskPermission(string userName, SecureString password)
        {
            // Unlike the parameterless overload, this one has no _isloggedIn check. The facade is
            // called with the given credentials even when this service has no session.
            try 
            { 
                return _vmoViewerClientFacade.HasLiftPrivacyMaskPermission(userName, password);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: HasLiftPrivacyMaskPermission failed with VMO exception. Error message: {0}", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
            return false;
        }

        /// <summary>
        /// Indicates if the user has permission to lift privacy masks
        /// </summary>
        /// <param name="useHttps">Specifies whether request should be made via secure connection (https).</param>.
        /// <param name="tokenCache">The token cache.</param>
        /// <returns>True if the user has permissions, otherwise false</returns>
        public override bool HasLiftPrivacyMaskPermission(bool useHttps, ITokenCache tokenCache)
        {
            // This overload also skips the _isloggedIn check and relies on the supplied token
            // cache instead of this service's session.
            try 
            { 
                return _vmoViewerClientFacade.HasLiftPrivacyMaskPermission(useHttps, tokenCache);
            }
            catch (VmoException vmoexception)
            {
                LogError("VMOCommandService: HasLiftPrivacyMaskPermission failed with VMO exception. Error message: {0}", vmoexception.Message);
                HandleVmoException(vmoexception);
            }
            return false;
        }

        /// <summary>
        /// Helper method that handles any VMOException errors by raising specific CommandApi exceptions
        /// </summary>
        /// <param name="ex">The VmoException catched by the caller</param>
        private  void HandleVmoException(VmoException ex)
        {
            try
            {
                // The VMO exception's runtime type name is parsed as a member of VMOErrorCodes, so
                // a mapping only takes effect when an enum member has exactly the same name as the
                // exception class. Renaming either side silently drops that case.
                switch ((CommandAPIVMOException.VMOErrorCodes) Enum.Parse(typeof(CommandAPIVMOException.VMOErrorCodes),
                    ex.GetType().Name))
                {
                    // Each recognised case logs the failure and then throws a typed CommandAPI
                    // exception that wraps the original. Callers can then catch by type instead of
                    // inspecting message text.
                    case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileCreationException:
                        LogError(
                            "VMOCommandService: ManagePatrollingProfile failed with PatrollingProfileCreationException. Error message: {0}",
                            ex.Message);
                        throw new CommandAPIVMOPatrollingProfileCreationException(ex.Message, ex);
                    case CommandAPIVMOException.VMOErrorCodes.PatrollingProfilePtzNotSupportedException:
                        LogError(
                            "VMOCommandService: ManagePatrollingProfile failed with PatrollingProfilePtzNotSupportedException. Error message: {0}",
                            ex.Message);
                        throw new CommandAPIVMOPatrollingProfilePtzNotSupportedException(ex.Message, ex);
                    case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileUpdateException:
                        LogError(
                            "VMOCommandService: ManagePatrollingProfile failed with PatrollingProfileUpdateException. Error message: {0}",
                            ex.Message);
                        throw new CommandAPIVMOPatrollingProfileUpdateException(ex.Message, ex);
                    case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileRenameException:
                        LogError(
                            "VMOCommandService: ManagePatrollingProfile failed with PatrollingProfileRenameException. Error message: {0}",
                            ex.Message);
                        throw new CommandAPIVMOPatrollingProfileRenameException(ex.Message, ex);
                    case CommandAPIVMOException.VMOErrorCodes.RemoveNonExistingPatrollingProfileException:
                        LogError(
                            "VMOCommandService: ManagePatrollingProfile failed with RemoveNonExistingPatrollingProfileException. Error message: {0}",
                            ex.Message);
                        throw new CommandAPIVMORemoveNonExistingPatrollingProfileException(ex.Message, ex);
                    case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileNotFoundException:
                        LogError(
                            "VMOCommandService: ManagePatrollingProfile failed with PatrollingProfileNotFoundException. Error message: {0}",
                            ex.Message);
                        throw new CommandAPIVMOPatrollingProfileNotFoundException(ex.Message, ex);
                    case CommandAPIVMOException.VMOErrorCodes.ConnectionFailureException:
                        LogError(
                            "VMOCommandService: ManagePatrollingProfile failed with ConnectionFailureException. Error message: {0}",
                            ex.Message);
                        throw new CommandAPIVMOConnectionFailureException(ex.Message, ex);
                    case CommandAPIVMOException.VMOErrorCodes.DevicePtzPresetNotFoundException:
                        LogError(
                            "VMOCommandService: ManagePatrollingProfile failed with DevicePtzPresetNotFoundException. Error message: {0}",
                            ex.Message);
                        throw new CommandAPIVMODevicePtzPresetNotFoundException(ex.Message, ex);
                    // If the name parses to an enum member that has no case here, nothing is
                    // thrown. The calling method then falls through to its own default return,
                    // which is null, false or nothing.
                    default:
                        break;
                }
            }
            catch (ArgumentException)
            {
                // Enum.Parse throws ArgumentException when the type name is not a member of
                // VMOErrorCodes. In that case the original VMO exception reaches the caller
                // unchanged instead of being swallowed.
                throw ex;
            }
        }

        #region Video Wall Actions

        /// <summary>
        /// Change the view layout on the video wall.
        /// </summary>
        /// <param name="videoWallId">Identify the Video Wall to perform the action on.</param>
        /// <param name="monitorId">Identify the monitor to perform the action on</param>
        /// <param name="layoutId">New layout id</param>
        public override void ChangeViewLayout(Guid videoWallId, Guid monitorId, Guid layoutId)
        {
            if (!_isloggedIn)
                return;

            // This is fire-and-forget, like the other Begin* calls in this region. The method
            // returns before the server has applied the change, and errors arrive through
            // ErrorOccured.
            _vmoViewerClientFacade.BeginChangeViewLayout(videoWallId, monitorId, layoutId);
        }

        /// <summary>
        /// Clear the view on the video wall.
        /// </summary>
        /// <param name="videoWallId">Identify the Video Wall to perform the action on.</param>
        /// <param name="monitorId">Identify the monitor to perform the action on</param>
        public override void ClearView(Guid videoWallId, Guid monitorId)
        {
            if (!_isloggedIn)
                return;

            _vmoViewerClientFacade.BeginClearView(videoWallId, monitorId);
        }

        /// <summary>
        /// Clear a specific view position on the videowall.
        /// </summary>
        /// <param name="videoWallId">Videowall to perform the action on.</param>
        /// <param name="monitorId">Montior to perform the action on. </param>
        /// <param name="position">Position in the view to clear.</param>
        public override void ClearViewItem(Guid videoWallId, Guid monitorId, int position)
        {
            if (!_isloggedIn)
                return;

            _vmoViewerClientFacade.BeginClearViewItem(videoWallId, monitorId, position);
        }

        /// <summary>
        /// Change the state of the monitor
        /// </summary>
        /// <param name="videoWallId">Identify the Video Wall to perform the action on.</param>
        /// <param name="monitorId">Identify the monitor to perform the action on</param>
        /// <param name="xmlState">XML data of new state</param>
        public override void SetMonitorState(Guid videoWallId, Guid monitorId, string xmlState)
        {
            if (!_isloggedIn)
                return;

            // xmlState is forwarded as-is. Nothing is parsed or validated here.
            _vmoViewerClientFacade.BeginSetMonitorState(videoWallId, monitorId, xmlState);
        }

        /// <summary>
        /// Check if user has permission to perform specified video wall action.
        /// </summary>
        /// <param name="videoWallObjectId">Video wall id.</param>
        /// <param name="action">Action.</param>
        /// <returns>True if user has action permission.</returns>
        public override bool IsPermittedTimeBasedAction(Guid videoWallObjectId, SmartWallActionPermissionToken action)
        {
            if (!_isloggedIn)
                return false;

            // The id is sent as a string produced by Guid.ToString, which uses the default "D"
            // format with hyphens.
            return _vmoViewerClientFacade.IsPermittedTimeBasedAction(TranslatePermissionToken(action),
                videoWallObjectId.ToString());
        }

        private string TranslatePermissionToken(SmartWallActionPermissionToken permissionToken)
        {
            // The initial value is never returned, because the default branch throws before it
            // could be.
            string translated = "";
            // Only Playback has a server token. Any other SmartWallActionPermissionToken throws
            // ArgumentOutOfRangeException, and IsPermittedTimeBasedAction does not catch it.
            switch (permissionToken)
            {
                case SmartWallActionPermissionToken.Playback:
                    translated = "PLAYBACK";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("permissionToken");
            }

            return translated;
        }


        /// <summary>
        /// Set the view on the video wall.
        /// </summary>
        /// <param name="videoWallId">Identify the Video Wall to perform the action on.</param>
        /// <param name="monitorId">Identify the monitor to perform the action on</param>
        /// <param name="viewId">The view to output to the video wall - the view must be saved in the Management Client</param>
        public override void SetView(Guid videoWallId, Guid monitorId, Guid viewId)
        {
            if (!_isloggedIn)
                return;

            _vmoViewerClientFacade.BeginSetView(videoWallId, monitorId, viewId);
        }

        /// <summary>
        /// Set ViewItem on the monitor.
        /// </summary>
        /// <param name="videoWallId">Identify the Video Wall to perform the action on.</param>
        /// <param name="monitorId">Identify the monitor to perform the action on</param>
        /// <param name="viewItemXml">The view to output to the video wall - the view must be saved in the Management Client</param>
        /// <param name="position">The screen position</param>
        public override void SetViewItemOnMonitor(Guid videoWallId, Guid monitorId, string viewItemXml, int position)
        {
            if (!_isloggedIn)
                return;

            // position is passed through unchecked. Its range is left to the server.
            _vmoViewerClientFacade.BeginSetViewItemOnMonitor(videoWallId, monitorId, viewItemXml, position);
        }
        #endregion

        #region VmoViews

        /// <summary>
        /// Asynchronously get a specific view group using the response API.
        /// </summary>
        /// <param name="viewGroupId">The view group id.</param>
        /// <returns>The view group.</returns>
        public override ViewGroupData GetViewGroup(Guid viewGroupId)
        {
            if (!_isloggedIn)
                return null;

            try
            {
                // Every view and group method catches all exceptions, not only VmoException, and
                // wraps them as UnspecifiedError with empty names. The real cause is kept only as
                // the inner exception.
                return _vmoViewerClientFacade.GetViewGroup(viewGroupId);
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Asynchronously get all views group using the response API.
        /// </summary>
        /// <returns>The view groups.</returns>
        public override IList<ViewGroupData> GetViewGroups()
        {
            if (!_isloggedIn)
                return null;

            try
            {
                return _vmoViewerClientFacade.GetViewGroups();
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Asynchronously get a specific group using the response API.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <returns>The group.</returns>
        public override GroupData GetGroup(Guid groupId)
        {
            if (!_isloggedIn)
                return null;

            try
            {
                return _vmoViewerClientFacade.GetGroup(groupId);
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Asynchronously gets all groups or a specific group depending on the parameter using the response API.
        /// </summary>
        /// <param name="groupId">The parent group id.</param>
        /// <returns>The sub groups.</returns>
        public override IList<GroupData> GetSubGroups(Guid groupId)
        {
            if (!_isloggedIn)
                return null;

            try
            {
                return _vmoViewerClientFacade.GetSubGroups(groupId);
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Asynchronously get specific views using the response API.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <returns>The views.</returns>
        public override IList<ViewData> GetViews(Guid groupId)
        {
            if (!_isloggedIn)
                return null;

            try
            {
                return _vmoViewerClientFacade.GetViews(groupId);
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Asynchronously get a specific view using the response API.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <returns>The view.</returns>
        public override ViewData GetView(Guid viewId)
        {
            if (!_isloggedIn)
                return null;

            try
            {
                return _vmoViewerClientFacade.GetView(viewId);
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Asynchronously creates a view using the responseApi.
        /// </summary>
        /// <param name="parentId">The parent group id.</param>
        /// <param name="viewData">The view to create.</param>
        public override void CreateView(Guid parentId, ViewData viewData)
        {
            if (!_isloggedIn)
                return;

            try
            {
                _vmoViewerClientFacade.CreateView(parentId, viewData);
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Asynchronously creates a group using the responseApi.
        /// </summary>
        /// <param name="parentId">The parent group id.</param>
        /// <param name="groupData">The group to create.</param>
        public override void CreateGroup(Guid parentId, GroupData groupData)
        {
            if (!_isloggedIn)
                return;

            try
            {
                _vmoViewerClientFacade.CreateGroup(parentId, groupData);
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Asynchronously updates a group using the responseApi
        /// </summary>
        /// <param name="groupData">The group to update.</param>
        public override void UpdateGroup(GroupData groupData)
        {
            if (!_isloggedIn)
                return;

            try
            {
                _vmoViewerClientFacade.UpdateGroup(groupData);
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Asynchronously update a view using the responseApi
        /// </summary>
        /// <param name="viewData">The view to update.</param>
        public override void UpdateView(ViewData viewData)
        {
            if (!_isloggedIn)
                return;

            try
            {
                _vmoViewerClientFacade.UpdateView(viewData);
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Asynchronously deletes a group using the responseApi
        /// </summary>
        /// <param name="id">The group id.</param>
        public override void DeleteGroup(Guid id)
        {
            if (!_isloggedIn)
                return;

            try
            {
                _vmoViewerClientFacade.DeleteGroup(id);
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        /// <summary>
        /// Asynchronously delete a view using the response Api
        /// </summary>
        /// <param name="id">The view id.</param>
        public override void DeleteView(Guid id)
        {
            if (!_isloggedIn)
                return;

            try
            {
                _vmoViewerClientFacade.DeleteView(id);
            }
            catch (Exception ex)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, string.Empty, string.Empty, ex);
            }
        }

        #endregion VmoViews

        /// <summary>
        /// Returns information about all domains, including master and slave servers.
        /// </summary>
        /// <returns>The server structure.</returns>
        public override ServerInfo GetMasterSlaveStructure() => _vmoViewerClientFacade.GetServerStructure();

        /// <summary>
        /// An unknown feature or parameter surfaces as CommandApiUnknownFeatureParameterException.
        /// There is no _isloggedIn check, so this call goes straight to the facade.
        /// </summary>
        public override string GetFeatureParameterValue(string featureName, string parameterName)
        {
            try
            {
                return _vmoViewerClientFacade.GetFeatureParameterValue(featureName, parameterName);
            }
            catch (VmoException e)
            {
                throw new CommandApiUnknownFeatureParameterException(e.Message, e);
            }
        }

        /// <summary>
        /// Create a new retrieval task for the input parameters.
        /// The is an asynchronously method to first send a request to the SMC server then the server is responsible for constructing the property objects into the 
        /// EdgeRetrievalTask objects.
        /// </summary>
        /// <param name="deviceId">The device to request the storage for</param>
        /// <param name="recorderId">The recording server that has a connection to the device. Use CameraInfo.recordingServerId</param>
        /// <param name="startTime">The start time to retrieve</param>
        /// <param name="endTime">The end time to retrieve</param>
        /// <param name="metadata">Optional metadata that will be passed on and returned when the retrieval is done</param>
        /// <returns>The created retrieval task.</returns>
        public override IEdgeRetrievalTask CreateEdgeRetrievalTask(Guid deviceId, Guid recorderId, DateTime startTime, DateTime endTime, string metadata)
        {
            // The facade takes recorderId before deviceId, which is the reverse of this method's
            // parameter order. Keep the order when editing this call.
            var vmoRes = _vmoViewerClientFacade.CreateEdgeStorageRetrieval(recorderId, deviceId, startTime, endTime, metadata);
            return new EdgeRetrievalTask(vmoRes);
        }

        /// <summary>
        /// Get all retrieval tasks. The return value is an asynchronous list of EdgeRetrievalTask objects. Will ask server for updated object and there fore will return
        /// an ever increasing number of tasks until time runs out (default of 2 days)
        /// </summary>
        /// <returns>All retrieval tasks.</returns>
        public override IEnumerable<IEdgeRetrievalTask> GetAllEdgeRetrievalTasks()
        {
            // Each call asks the server again, and every result is wrapped in a new
            // EdgeRetrievalTask. Wrappers from earlier calls are not updated in place.
            var vmoResult = _vmoViewerClientFacade.GetAllEdgeStorageTasks();
            List<EdgeRetrievalTask> res = new List<EdgeRetrievalTask>();
            // If the result contains an element that is not a RequestEdgeStorageTask, the foreach
            // cast throws InvalidCastException.
            foreach (RequestEdgeStorageTask task in vmoResult)
                res.Add(new EdgeRetrievalTask(task));
            return res;
        }

        /// <summary>
        /// Get a specific retrieval task. The server will be asked for an updated object every time so the result is asynchronous.
        /// </summary>
        /// <param name="taskId">identifier of the task the get</param>
        /// <returns>The retrieval task.</returns>
        public override IEdgeRetrievalTask GetEdgeRetrievalTask(long taskId)
        {
            // A fresh wrapper is built from the server reply on every call, so the caller must
            // fetch again to see progress.
            var vmoRes = _vmoViewerClientFacade.GetEdgeStorageTask(taskId);
            return new EdgeRetrievalTask(vmoRes);
        }

        /// <summary>
        /// Requests that the server stops a task from transfering more data. The current retrieved data will still be delivered.
        /// </summary>
        /// <param name="taskId">Identifier of the task to stop</param>
        public override void StopEdgeRetrievalTask(long taskId)
        {
            // Stopping halts further transfer only. Data already retrieved is still delivered.
            _vmoViewerClientFacade.StopEdgeRetrievalTask(taskId);
        }

        #region Error handling

        /// <summary>
        /// Log errors, only while logged in
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="args">payload</param>
        private void LogError(string message, params object[] args)
        {
            // Errors raised while logged out are dropped on purpose, so that noise from a closing
            // or closed session is not logged. Any call made after Logout therefore logs nothing.
            if (_isloggedIn)
                Logger?.LogError(message, args);
        }

        /// <summary>
        /// Event handler for requests completed by the facade. Logs errors and raises ErrorOccured
        /// </summary>
        /// <param name="requestObject">Payload that is recieved on the event</param>
        private void VmoViewerClientFacade_RequestDone(RequestObject requestObject)
        {
            // Results that arrive after logout are ignored completely. No log entry is written and
            // ErrorOccured is not raised.
            if (!_isloggedIn)
                return;

            if (requestObject.HasError)
            {
                LogError(requestObject.ErrorMessage);

                // A request can report HasError without an Exception. That case is only logged,
                // because ErrorOccured is raised only when there is an exception to pack.
                if (requestObject.Exception != null)
                {
                    // ServerId tags the packed error info, so listeners that handle several
                    // servers can tell which one failed.
                    ErrorOccuredEventArgs obj = requestObject.PackErrorInfo(ServerId);
                    FireErrorOccured(obj);
                }
            }
        }

       

        #endregion

        
        /// <summary>
        /// Raises the ErrorOccured event
        /// </summary>
        /// <param name="e">Payload for event</param>
        [System.Diagnostics.DebuggerStepThrough]
        private void FireErrorOccured(ErrorOccuredEventArgs e)
        {
            // The handler is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            ErrorOccuredEventHandler handler = ErrorOccured;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Create description/trace log from the input exception.
        /// </summary>
        /// <param name="ex">Exception to pack into a log string.</param>
        /// <returns>A log string with exception information.</returns>
        private static string CreateExceptionLog(Exception ex)
        {
            // A null exception yields an empty string, so the Connect log line then ends straight
            // after the port or name.
            if (ex != null)
            {
                // The text starts with a newline so that it can be appended directly after the log
                // message. For example, an IOException with one inner exception produces four
                // outer lines and then "-->" followed by three lines for the inner exception.
                var exceptionLogContent = Environment.NewLine;

                var exception = ex;
                exceptionLogContent += "Exception Message: " + exception.Message;
                exceptionLogContent += Environment.NewLine + "Source: " + exception.Source;
                exceptionLogContent += Environment.NewLine + "ExceptionType: " + exception.GetType().FullName;
                exceptionLogContent += Environment.NewLine + "Source: " + exception.StackTrace;

                // The loop walks the whole InnerException chain, so a deeply nested exception
                // produces a long entry. The exception type is written only for the outermost
                // exception.
                for (var inner = exception.InnerException; inner != null; inner = inner.InnerException)
                {
                    exceptionLogContent += "-->";
                    exceptionLogContent += Environment.NewLine + "Message: " + inner.Message;
                    // Inner entries write only the message, source and stack trace.
                    exceptionLogContent += Environment.NewLine + "Source: " + inner.Source;
                    exceptionLogContent += Environment.NewLine + "Source: " + inner.StackTrace;
                }

                return exceptionLogContent;
            }
            return "";
        }

        
    }
}
