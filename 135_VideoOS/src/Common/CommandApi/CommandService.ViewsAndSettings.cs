using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using VideoOS.Common.Drivers;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.VMOData;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.UI.Common.Playback;
using VideoOS.UI.Common.WPF.VideoPlayer;


namespace VideoOS.Common.CommandApi
{
    using IPTZArgs = VideoOS.RemoteClient.Common.Drivers.IPTZArgs;
    using ILoginInfo = VideoOS.Shared.ServerAPI.WCF.Interface.ILoginInfo;
    using ISetCustomSettingDataGlobalCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.ISetCustomSettingDataGlobalCompletedEventArgs;
    using ISetCustomSettingDataUserCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.ISetCustomSettingDataUserCompletedEventArgs;
    using IConfigurationInfo = VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo;
    using ICommandService = VideoOS.Shared.ServerAPI.ICommandService;
    using SetCustomSettingResultType = VideoOS.Shared.ServerAPI.SetCustomSettingResultType;

    /// <summary>
    /// CommandService implements the ICommandService
    /// </summary>
    public partial class CommandService : ICommandService, IDisposable
    {
        #region ICommandService
        #region Login/Logout
        #region LoginInternal
        /// <summary>
        /// Applies a fresh login: records its lifetime in the result, arms or reschedules the
        /// renewal timer, publishes the new token and marks the service logged in. Timer setup
        /// happens before the login info is swapped, so a renewal fired by the timer always runs
        /// against the token stored here.
        /// </summary>
        private LoginResult CompleteLogin(ILoginInfo loginInfo)
        {
            var ret = new LoginResult();
            ret.SessionRegistrationTime = loginInfo.RegistrationTime;
            // TimeToLive is in microseconds and a TimeSpan tick is 100 ns, so each microsecond is
            // 10 ticks. For example, 3,600,000,000 µs becomes 36,000,000,000 ticks, which is one
            // hour.
            ret.SessionTimeToLive = new TimeSpan(10 * loginInfo.TimeToLive.MicroSeconds);

            // Microseconds divided by 1000 gives milliseconds, which is the unit both the
            // comparison with _minLimitedTime and Timer.Change expect. For example, 3,600,000,000
            // µs becomes 3,600,000 ms.
            var tokenExpireInMSeconds = loginInfo.TimeToLive.MicroSeconds / 1000;

            // Calculate token timeout from value given us
            if (loginInfo.TimeToLiveLimited && tokenExpireInMSeconds < _minLimitedTime)
            {
                // Token is going to expire very soon
                if (IsSlaveServer)
                {
                    // Slave server will not be able to obtain any other info than to do a new login to get new information (basic user)

                    // Restart login process in X seconds until general login is restored
                    // If this is the official login and token disappear, we need to figure out what went wrong
                    if (_tokenExpireTimer != null)
                    {
                        // A period of Timeout.Infinite means the timer fires once, after
                        // _reloginIntervalSlaves, and does not repeat. The next successful login
                        // arms it again.
                        _tokenExpireTimer.Change(_reloginIntervalSlaves, System.Threading.Timeout.Infinite);
                    }
                }
                else
                {
                    // Need to somehow cause this user to logout and the application to be restarted
                    FireRestartEvent((int)tokenExpireInMSeconds);
                }
            }
            else
            {
                // For master servers
                // Wait almost until token expire and renew token
                // Make sure it is X seconds before expire to allow enough time for getting new token before expire OR
                // X% of time until expire in case token has a very short lifetime
                // Use largest waittime to give proxy a change.. 
                var waittime = tokenExpireInMSeconds - _minLimitedTime;
                // This is the share of the lifetime that is used when a fixed margin would leave
                // too little time. For example, a lifetime of 100,000 ms with _pctOfTimeToLive at
                // 0.8 gives 80,000 ms.
                var waittime2 = (long)(tokenExpireInMSeconds * _pctOfTimeToLive);

                // Renewal waits for whichever of the two is larger. With a lifetime of 600,000 ms,
                // a _minLimitedTime of 60,000 and a factor of 0.8, the candidates are 540,000 and
                // 480,000, so renewal happens after 540,000 ms. A short lifetime drives the
                // fixed-margin candidate down, so the percentage then wins.
                var waittime3 = waittime > waittime2 ? waittime : waittime2;
                // A period of Timeout.Infinite makes this a one-shot timer. Each completed login reschedules it
                // exactly once.
                if (_tokenExpireTimer != null) { _tokenExpireTimer.Change(waittime3, System.Threading.Timeout.Infinite); }
            }

            // The login info is swapped under _loginInfoLock so that other threads reading it
            // never see a half-published value.
            lock (_loginInfoLock)
            {
                _loginInfo = loginInfo;
            }
            // The event is raised only after _loginInfo holds the new token, so handlers that read
            // LoginToken get the new value.
            FireLoginTokenChangedEvent();

            System.Diagnostics.Trace.WriteLine(DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                               " Login Complete. Expire in: " +
                                               ret.SessionTimeToLive.ToString());

            // This is set last. Async completion handlers drop their results while it is false, so
            // results only start flowing once the login has been fully applied.
            _isloggedIn = true;
            return ret;
        }

        #endregion LoginInternal

        /// <summary>
        /// Support for plugins to register themselves for bookmark support
        /// </summary>
        /// <param name="pluginDefinitions"></param>
        public void RegisterPluginIntegrations(IEnumerable<VideoOS.Platform.PluginDefinition> pluginDefinitions)
        {
            // Plugins are mapped with ToArray, so they are enumerated once, before the server
            // call. A null sequence throws here, before anything is sent.
            var proxyPluginDefinitions = pluginDefinitions.Select(x => ToProxyPlugin(x)).ToArray();
            _serverService.RegisterPluginIntegrations(LoginToken, proxyPluginDefinitions);
        }

        /// <summary>
        /// Support for integrations given as the server command service's data (the event server's
        /// Transact connectors), each sent with its own AllowIntegrationRegistration.
        /// </summary>
        public void RegisterPluginIntegrations(IEnumerable<VideoOS.WebService.Common.ServerCommandService.PluginIntegration> pluginIntegrations)
        {
            _serverService.RegisterPluginIntegrations(LoginToken, pluginIntegrations.Select(x => new Common.Proxy.Server.WCF.PluginIntegration
            {
                IntegrationId = x.IntegrationId,
                IntegrationName = x.IntegrationName,
                IntegrationVersion = x.IntegrationVersion,
                ManufacturerName = x.ManufacturerName,
                AllowIntegrationRegistration = x.AllowIntegrationRegistration
            }).ToArray());
        }

        /// <summary>
        /// AllowIntegrationRegistration is always sent as false for plugins registered through this
        /// path.
        /// </summary>
        private Common.Proxy.Server.WCF.PluginIntegration ToProxyPlugin(VideoOS.Platform.PluginDefinition pluginDefinition)
        {
            return new Common.Proxy.Server.WCF.PluginIntegration
            {
                IntegrationId = pluginDefinition.Id,
                IntegrationName = pluginDefinition.Name,
                IntegrationVersion = pluginDefinition.VersionString,
                ManufacturerName = pluginDefinition.Manufacturer,
                AllowIntegrationRegistration = false
            };
        }

        /// <summary>
        /// Terminate login token from server and remove it from master server.
        /// </summary>
        public virtual void Logout()
        {
            // Due time and period of Timeout.Infinite disable the timer, so no renewal can fire while or after
            // the session is torn down.
            if (_tokenExpireTimer != null) _tokenExpireTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            try
            {
                // The server is told about the logout only if a login completed. Local state below
                // is cleared either way.
                if (_isloggedIn)
                {
                    _serverService.Logout(_loginInstanceId, LoginToken);
                }
            }
            catch (Exception) // Servers might not respond in time
            {
            }

            // Local state is reset even if the server call failed or timed out, so the client
            // always ends up logged out. Because _isloggedIn becomes false, any pending async
            // completions are discarded.
            _loginInfo = null;
            _serverConfiguration = null;
            _serverType = ServerTypes.Unknown;
            _isloggedIn = false;
        }

        /// <summary>
        /// Stop automatic token renewing.
        /// </summary>
        public void StopTokenRefresh()
        {
            // This only stops the renewal timer. The session and token stay valid until they
            // expire or Logout is called.
            if (_tokenExpireTimer != null) _tokenExpireTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        #endregion Login/Logout

        #region Lookup
        /// <summary>
        /// Lookup configuration from dataprovider
        /// </summary>
        /// <returns>ConfigurationInfo</returns>
        public IConfigurationInfo GetConfiguration()
        {
            try
            {
                var ret = _serverService.GetConfiguration(LoginToken);
                if (ret != null)
                {
                    // The server id is cached only when configuration comes back. A null result
                    // leaves the earlier id in place and is returned to the caller as null.
                    _serverId = ret.ServerId;
                }
                return ret;
            }
            catch (Exception serviceException)
            {
                // Service failures are translated by HandleException and rethrown, not returned.
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Sets up the order (preferences) of the Lookup source. Client->server, Server->client, ...
        /// </summary>
        /// <param name="serverConfiguration"></param>
        public void SetLookupConfiguration(IServerConfiguration serverConfiguration)
        {
            _serverConfiguration = serverConfiguration;
        }

        /// <summary>
        /// Get device disabled information.
        /// </summary>
        /// <returns>The disabled devices, each with its recorder and hardware</returns>
        public VideoOS.Common.Proxy.Server.WCF.DeviceDisabledInfo[] GetDevicesDisabled()
        {
            try
            {
                return _serverService.GetDevicesDisabled(LoginToken);
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }
        #endregion

        #region ViewItems
        /// <summary>
        /// Lookup preset viewlayouts from dataprovider.
        /// </summary>
        /// <returns>ViewLayoutData</returns>
        public virtual List<VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData> GetViewLayouts()
        {
            return ViewLayoutHelper.CreatePredefinedViewLayoutData();
        }
        #endregion

        /// <summary>
        /// Without a master/slave hierarchy the structure is this one server.
        /// </summary>
        public virtual ServerInfo GetMasterSlaveStructure()
        {
            return new ServerInfo(Guid.Empty, string.Empty, ServerUrl, ServerType);
        }

        #region System Dashboard
        /// <summary>
        /// Get a list of System Monitor Dashboards equal to the set on the server.
        /// </summary>
        /// <returns>System Dashboards</returns>
        public virtual List<VideoOS.RemoteClient.Common.Interfaces.ISystemDashboard> GetSystemDashboards()
        {
            //not implemented by default.
            return null;
        }

        /// <summary>
        /// Get list of System Monitor State sources with the ids specified. Pass null to get all the ones in the system for this role. If a specified ID does not exist in the list a null value will be added to the result list as a place holder.
        /// </summary>
        /// <param name="ids">unique source ids to fetch data for. </param>
        /// <returns>System Monitor State Sources</returns>
        public virtual List<VideoOS.RemoteClient.Common.Interfaces.ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(string[] ids)
        {
            //not implemented by default.
            return null;
        }

        /// <summary>
        /// Get List of System Monitor State Sources by Type.
        /// </summary>
        /// <param name="types">List of types to fetch state sources of. Set to null to get all.</param>
        /// <returns>System Monitor State Sources</returns>
        public virtual List<VideoOS.RemoteClient.Common.Interfaces.ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(string[] types)
        {
            //not implemented by default.
            return null;
        }
        #endregion

        #region HA functionality
        /// <summary>
        /// Gets all the failover servers availble.
        /// </summary>
        /// <returns>List of <see cref="FailoverServerInfo"/></returns>
        public virtual IEnumerable<FailoverServerInfo> GetAllFailoverServers()
        {
            //not implemented by default.
            return null;
        }
        #endregion

        #region ViewGroup

        /// <summary>
        /// Gets a list of ViewGroups
        /// </summary>
        public virtual IList<ViewGroupDataInfo> GetViewGroupsCommandService()
        {
            // Each view group's data is fetched on its own task, so the round trips run in
            // parallel. Task.WaitAll blocks until all have finished.
            var viewGroups = _serverService.GetViewGroups(LoginToken);
            var taskArray = new Task<ViewGroupDataInfo>[viewGroups.Length];
            for (var i = 0; i < viewGroups.Length; i++)
            {
                // The group is copied into a loop-local variable so each lambda captures its own
                // group and not a shared one.
                var vgi = viewGroups[i];
                taskArray[i] = Task<ViewGroupDataInfo>.Factory.StartNew(() =>
                {
                    return GetViewGroupDataInfo(vgi);
                });
            }
            var tasks = taskArray;
            // If any fetch throws, WaitAll throws an AggregateException and no partial list is
            // returned.
            Task.WaitAll(tasks);
            // Results come back in the same order the server listed the groups, because each slot
            // i matches viewGroups[i].
            return taskArray.Select(t => t.Result).ToList();
        }

        /// <summary>
        /// Gets ViewGroupDataInfo (including data and Groups) based on the given ID
        /// </summary>
        private ViewGroupDataInfo GetViewGroupDataInfo(IViewGroupInfo vgi)
        {
            var viewGroup = _serverService.GetViewGroupData(LoginToken, vgi.Id);
            // When the server returns no XML, an empty ViewGroupData is used, which yields an
            // empty group list and never null.
            var viewGroupData = viewGroup.ViewGroupData.ViewGroupDataXml != null ?
                VideoOS.Common.SharedComponent.ViewGroupData.CreateFromXML(viewGroup.ViewGroupData.ViewGroupDataXml.OuterXml)
                : new VideoOS.Common.SharedComponent.ViewGroupData();
            var viewGroupDataInfo = new ViewGroupDataInfo();
            // The private view group's reserved name is compared without regard to case and is
            // shown using the private-group identity in place of the raw name.
            var viewGroupDisplayName = viewGroup.ViewGroupInfo.Name.Equals(VMOViewerClientFacade.PrivateViewGroupXPCOId, StringComparison.OrdinalIgnoreCase) ? VMOViewerClientFacade.PrivateGroupIdentity : viewGroup.ViewGroupInfo.Name;
            viewGroupDataInfo.Data = new ViewGroupData(viewGroup.ViewGroupInfo.Id, viewGroupDisplayName, string.Empty, viewGroup.ViewGroupInfo.ReadOnly, DateTime.MinValue);
            viewGroupDataInfo.Groups = PopulateViewGroups(viewGroupData.Groups);
            return viewGroupDataInfo;
        }

        /// <summary>
        /// Converts the group tree recursively: each group carries its subgroups and views. The
        /// nesting depth follows the depth of the server data.
        /// </summary>
        private static IList<GroupDataInfo> PopulateViewGroups(
            System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Common.SharedComponent.GroupData> viewGroups)
        {
            var viewGroupList = new List<GroupDataInfo>();
            foreach (var viewGroup in viewGroups)
            {
                viewGroupList.Add(PopulateViewGroup(viewGroup));
            }

            return viewGroupList;
        }

        private static GroupDataInfo PopulateViewGroup(VideoOS.Common.SharedComponent.GroupData viewGroup)
        {
            return new GroupDataInfo()
            {
                Data = new GroupData(viewGroup.Id, viewGroup.PartialXML),
                Groups = PopulateViewGroups(viewGroup.Groups),
                Views = PopulateViews(viewGroup.Views)
            };
        }

        private static IList<ViewData> PopulateViews(System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Common.SharedComponent.ViewData> views)
        {
            var viewList = new List<ViewData>();
            foreach (var view in views)
            {
                viewList.Add(PopulateView(view));
            }
            return viewList;
        }

        /// <summary>
        /// Views with no item info are built with the two-argument constructor, not with an empty
        /// item list.
        /// </summary>
        private static ViewData PopulateView(VideoOS.Common.SharedComponent.ViewData view)
        {
            ViewData result;
            if (view.ViewItemsInfo != null)
            {
                result = new ViewData(view.Id, view.PartialXML, PopulateViewItems(view.ViewItemsInfo));
            }
            else
            {
                result = new ViewData(view.Id, view.PartialXML);
            }
            return result;
        }

        private static IList<ViewItemData> PopulateViewItems(
            System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Common.SharedComponent.ViewItemInfo> viewItems)
        {
            var viewItemList = new List<ViewItemData>();
            foreach (var viewItem in viewItems)
            {
                viewItemList.Add(PopulateViewItem(viewItem));
            }
            return viewItemList;
        }

        private static ViewItemData PopulateViewItem(VideoOS.Common.SharedComponent.ViewItemInfo viewItem)
        {
            return new ViewItemData(viewItem.ViewItemData.Id, viewItem.ViewItemData.PartialXML);
        }

        /// <summary>
        /// Gets the ViewGroups from the server and keeps them for the group and view operations.
        /// </summary>
        public virtual IList<ViewGroupData> GetViewGroups()
        {
            // Group data is fetched one call at a time and cached in _viewContainerManager.
            // GetSubGroups, GetViews and the create, update and delete methods all depend on this
            // cache, so this method must be called before any of them.
            var viewGroupsInfo = _serverService.GetViewGroups(LoginToken);
            var viewGroups = new List<IViewGroup>();
            foreach (var viewGroupInfo in viewGroupsInfo)
            {
                var viewGroup = _serverService.GetViewGroupData(LoginToken, viewGroupInfo.Id);
                viewGroups.Add(viewGroup);
            }
            // Each call replaces the cached manager, which discards any earlier in-memory state.
            _viewContainerManager = new VideoOS.Shared.ViewGroupSerializationController(viewGroups);
            return _viewContainerManager.GetViewGroups();
        }

        /// <summary>
        /// Temporary unavailable.
        /// </summary>
        public virtual ViewGroupData GetViewGroup(Guid viewGroupId)
        {
            return null;
        }

        /// <summary>
        /// Temporary unavailable.
        /// </summary>
        public virtual GroupData GetGroup(Guid groupId)
        {
            return null;
        }

        /// <summary>
        /// Temporary unavailable.
        /// </summary>
        public virtual ViewData GetView(Guid viewId)
        {
            return null;
        }

        /// <summary>
        /// Gets all subgroups of the group matching the groupId.
        /// </summary>
        public virtual IList<GroupData> GetSubGroups(Guid groupId)
        {
            return _viewContainerManager.GetSubGroups(groupId);
        }

        /// <summary>
        /// Gets all views of the group matching the groupId.
        /// </summary>
        public virtual IList<ViewData> GetViews(Guid groupId)
        {
            return _viewContainerManager.GetViews(groupId);
        }

        /// <summary>
        /// Creates a new view
        /// </summary>
        public virtual void CreateView(Guid parentId, ViewData viewData)
        {
            // The manager returns the changed view group, and it is written back to the server
            // straight away.
            SetViewGroupData(_viewContainerManager.CreateView(parentId, viewData));
        }

        /// <summary>
        /// Creates a new group
        /// </summary>
        public virtual void CreateGroup(Guid parentId, GroupData groupData)
        {
            SetViewGroupData(_viewContainerManager.CreateGroup(parentId, groupData));
        }

        /// <summary>
        /// Updates a group
        /// </summary>
        public virtual void UpdateGroup(GroupData groupData)
        {
            SetViewGroupData(_viewContainerManager.UpdateGroup(groupData));
        }

        /// <summary>
        /// Updates a view
        /// </summary>
        public virtual void UpdateView(ViewData viewData)
        {
            SetViewGroupData(_viewContainerManager.UpdateView(viewData));
        }

        ///<summary>
        /// Deletes a view
        ///</summary>
        public virtual void DeleteView(Guid id)
        {
            SetViewGroupData(_viewContainerManager.DeleteView(id));
        }

        /// <summary>
        /// Deletes a group
        /// </summary>
        public virtual void DeleteGroup(Guid id)
        {
            SetViewGroupData(_viewContainerManager.DeleteGroup(id));
        }
        #endregion
        #region In-the-future or obsolete stuff
        /// <summary>
        /// Saves a changed view group to the server. DataVersion is bumped before sending so the
        /// server can detect edits that happened at the same time. Anything other than Success
        /// throws, with the result converted into the exception.
        /// </summary>
        private void SetViewGroupData(IViewGroup viewGroup)
        {
            if (viewGroup == null)
            {
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError,
                    "ViewGroup is null");
            }
            // The version is incremented on the cached object itself, so it stays bumped even if
            // the save fails.
            viewGroup.ViewGroupData.DataVersion++;
            var serverResult = _serverService.SetViewGroupData(LoginToken, viewGroup.ViewGroupInfo.Id, viewGroup.ViewGroupData);
            var lastModifiedUser = string.Empty;
            // On a modification conflict the current server copy is re-read so the exception can
            // name the user who last changed it. For any other failure the user name stays empty.
            if (serverResult == Common.Proxy.Server.WCF.SetViewGroupDataResultType.ModifiedError)
            {
                var serverData = _serverService.GetViewGroupData(LoginToken, viewGroup.ViewGroupInfo.Id);
                if (serverData != null && serverData.ViewGroupInfo != null)
                {
                    lastModifiedUser = serverData.ViewGroupInfo.LastModifiedUser;
                    lastModifiedUser = lastModifiedUser.Replace("WinNT://", ""); // Strip Windows domain part
                }
            }
            if (serverResult != Common.Proxy.Server.WCF.SetViewGroupDataResultType.Success)
            {
                throw new CommandApiViewGroupLoadSaveException(ConvertSetViewGroupDataResultType(serverResult), lastModifiedUser);
            }
        }

        /// <summary>
        /// Returns a list of VideoWalls
        /// </summary>
        /// <returns>VideoWalls</returns>
        public virtual List<VideoWall> GetVideoWalls()
        {
            return null;
        }

        /// <summary>
        /// Get a CustomSetting from a specific id from the global custom settings folder.
        /// </summary>
        /// <param name="customSettingsId">Id of the group. Used for grouping custom settings.</param>
        /// <returns>CustomSetting</returns>
        public CustomSetting GetCustomSettingDataGlobal(Guid customSettingsId)
        {
            try
            {
                // A null result from the server means no setting with this id exists, and it is
                // returned as null, not thrown.
                var cs = _serverService.GetCustomSettingDataGlobal(LoginToken, customSettingsId);
                if (cs != null)
                    return new CustomSetting(cs);

                return null;
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Get a CustomSetting from a specific id from the user custom settings folder.
        /// </summary>
        /// <param name="customSettingsId">Id of the group. Used for grouping custom settings.</param>
        /// <returns>CustomSetting</returns>
        public CustomSetting GetCustomSettingDataUser(Guid customSettingsId)
        {
            try
            {
                var cs = _serverService.GetCustomSettingDataUser(LoginToken, customSettingsId);
                if (cs != null)
                    return new CustomSetting(cs);

                return null;
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Get a CustomSetting from a specific id from the user custom settings folder.
        /// </summary>
        /// <param name="customSettingsId">Id of the group. Used for grouping custom settings.</param>
        /// <returns>CustomSetting</returns>
        public CustomSetting GetCustomSettingDataUser2(Guid customSettingsId)
        {
            //When calling customsetting in commandapi, we call the User2 for local custom settings folder.
            try
            {
                // The User2 variant reads from the local custom settings folder, not the user
                // folder.
                var cs = _serverService.GetCustomSettingDataUser2(LoginToken, customSettingsId);
                if (cs != null)
                    return new CustomSetting(cs);

                return null;
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Sets a global CustomSetting to be stored in the custom settings folder.
        /// </summary>
        /// <param name="customSettingsId">Id of the group. Used for grouping custom settings.</param>
        /// <param name="customSettingData">CustomSetting to store in global custom setting folder</param>
        /// <param name="forceOverride">Force overwrite of existing custom setting</param>
        /// <returns>SetCustomSettingResultType</returns>
        public SetCustomSettingResultType SetCustomSettingDataGlobal(Guid customSettingsId,
            CustomSettingData customSettingData, bool forceOverride)
        {
            try
            {
                var resCode = _serverService.SetCustomSettingDataGlobal(LoginToken, customSettingsId,
                    _serverService.Create(customSettingData), forceOverride);
                return ConvertSetCustomSettingResultType(resCode);
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Sets a global CustomSetting to be stored in the global custom settings folder. Async version.
        /// </summary>
        /// <param name="customSettingsId">Id of the group. Used for grouping custom settings.</param>
        /// <param name="customSettingData">CustomSetting to store in global custom setting folder</param>
        /// <param name="forceOverride">Force overwrite of existing custom setting</param>
        /// <param name="asyncState">The state object from the asynchronous request.</param>
        public void AsyncSetCustomSettingDataGlobal(Guid customSettingsId, CustomSettingData customSettingData,
            bool forceOverride, object asyncState)
        {
            try
            {
                // The call returns at once. The result arrives through the matching Completed
                // handler, with asyncState wrapped so it can be given back to the caller.
                _serverService.SetCustomSettingDataGlobalAsync(LoginToken, customSettingsId,
                    _serverService.Create(customSettingData), forceOverride,
                    new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        private void _serverService_SetCustomSettingDataGlobalCompleted(object sender,
            ISetCustomSettingDataGlobalCompletedEventArgs e)
        {
            // Completions that arrive after logout are dropped without reaching the caller.
            if (!_isloggedIn)
                return;
            Logger?.LogDebug("CommandAPI.AsyncResultEventHandler_SetViewGroupData");
            var aState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                // The server result type is converted to SetCustomSettingResultType before it is
                // handed to the caller, as in the user variant.
                FireAsyncResult(ConvertSetCustomSettingResultType(e.Result), aState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                // Failures are handed to the caller as the exception object through the same
                // async-result channel, not thrown.
                FireAsyncResult(HandleException(ex), aState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Sets a user CustomSetting to be stored in the custom settings folder.
        /// </summary>
        /// <param name="customSettingsId">Id of the group. Used for grouping custom settings.</param>
        /// <param name="customSettingData">CustomSetting to store in global custom setting folder</param>
        /// <param name="forceOverride">Force overwrite of existing custom setting</param>
        /// <returns>SetCustomSettingResultType</returns>
        public SetCustomSettingResultType SetCustomSettingDataUser(Guid customSettingsId,
            CustomSettingData customSettingData, bool forceOverride)
        {
            try
            {
                var resCode = _serverService.SetCustomSettingDataUser(LoginToken, customSettingsId,
                    _serverService.Create(customSettingData), forceOverride);
                return ConvertSetCustomSettingResultType(resCode);
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Sets a user CustomSetting to be stored in the global custom settings folder.
        /// </summary>
        /// <param name="customSettingsId">Id of the group. Used for grouping custom settings.</param>
        /// <param name="customSettingData">CustomSetting to store in global custom setting folder</param>
        /// <param name="forceOverride">Force overwrite of existing custom setting</param>
        /// <returns>SetCustomSettingResultType</returns>
        public SetCustomSettingResultType SetCustomSettingDataUser2(Guid customSettingsId,
            CustomSettingData customSettingData, bool forceOverride)
        {
            try
            {
                var resCode = _serverService.SetCustomSettingDataUser2(LoginToken, customSettingsId,
                    _serverService.Create(customSettingData), forceOverride);
                return ConvertSetCustomSettingResultType(resCode);
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        private void _serverService_SetCustomSettingDataUserCompleted(object sender,
            ISetCustomSettingDataUserCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;
            Logger?.LogDebug("CommandAPI.AsyncResultEventHandler_SetViewGroupData");
            var aState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                // The server result type is converted to SetCustomSettingResultType before it is
                // handed to the caller.
                FireAsyncResult(ConvertSetCustomSettingResultType(e.Result), aState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), aState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Temporary unavailable.
        /// </summary>
        private void AsyncResultEventHandler_SetCustomSettingDataUser(IAsyncResult ar)
        {
        }

        #endregion
        #region Events

        /// <summary>
        /// Trigger the event with the eventId
        /// </summary>
        /// <param name="eventId">id of the event definition.</param>
        public void EventTrigger(Guid eventId)
        {
            try
            {
                _serverService.EventTrigger(LoginToken, eventId);
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Trigger the event with eventId and keyValue metadata.
        /// </summary>
        /// <param name="eventId">id of the event definition.</param>
        /// <param name="metadata">KeyValue items to pass with the trigger.</param>
        public void EventTriggerWithMetadata(Guid eventId, KeyValue[] metadata)
        {
            try
            {
                _serverService.EventTriggerWithMetadata(LoginToken, eventId, _serverService.Create(metadata));
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Trigger the event with eventId. Async version.
        /// </summary>
        /// <param name="eventId">id of the event definition.</param>
        /// <param name="asyncState">The state object from the asynchronous request.</param>
        public void AsyncEventTrigger(Guid eventId, object asyncState)
        {
            try
            {
                _serverService.EventTriggerAsync(LoginToken, eventId,
                    new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        private void _serverService_EventTriggerCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;
            var aState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                // An event trigger returns no value, so success is reported to the caller as a
                // null result.
                FireAsyncResult(null, aState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), aState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Trigger the event with eventId and keyValue metadata. Async version only.
        /// </summary>
        /// <param name="eventId">id of the event definition.</param>
        /// <param name="metadata">KeyValue items to pass with the trigger.</param>
        /// <param name="asyncState">The asynchronous user state.</param>
        public void AsyncEventTriggerWithMetadata(Guid eventId, KeyValue[] metadata, object asyncState)
        {
            try
            {
                // The metadata is converted into the service's key-value type before the async
                // call.
                var retMetaDataLis = _serverService.Create(metadata);
                _serverService.EventTriggerWithMetadataAsync(LoginToken, eventId, retMetaDataLis,
                    new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }
        #endregion

        #region Recorder I/O Control

        /// <summary>
        /// Activate a cameras input/output connector.
        /// </summary>
        /// <param name="outputDeviceId">DeviceId</param>
        public void OutputActivate(Guid outputDeviceId)
        {
            try
            {
                // Devices are routed to the recording server that owns them. An unknown device
                // raises an exception, which HandleException then translates.
                var rs = LookupRecorderFromDeviceId(outputDeviceId);
                if (rs == null)
                    throw new Exception("No recorder found for deviceID=" + outputDeviceId);
                rs.OutputActivate(LoginToken, outputDeviceId);
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Activate a cameras input/output connector. Async version.
        /// </summary>
        /// <param name="outputDeviceId">DeviceId</param>
        /// <param name="asyncState">The state object from the asynchronous request.</param>
        public void AsyncOutputActivate(Guid outputDeviceId, object asyncState)
        {
            try
            {
                var rs = LookupRecorderFromDeviceId(outputDeviceId);
                if (rs == null)
                    throw new Exception("No recorder found for deviceID=" + outputDeviceId);
                // The recorder is stored in the async state together with the caller's state, so
                // the completion handler can pass the caller's object back.
                rs.OutputActivateAsync(LoginToken, outputDeviceId, new AsyncStateRecorder(rs, asyncState));
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        private void recorderService_OutputActivateCompleted(object sender,
            System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
            {
                return;
            }

            // The state is the AsyncStateRecorder that was created when the call was started. Its
            // AsyncStateCaller is the object the caller passed in.
            var aState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);
                FireAsyncResult(null, aState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), aState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Deactivate a cameras input/output connector.
        /// </summary>
        /// <param name="outputDeviceId">DeviceId</param>
        public void OutputDeactivate(Guid outputDeviceId)
        {
            try
            {
                var rs = LookupRecorderFromDeviceId(outputDeviceId);
                if (rs == null)
                    throw new Exception("No recorder found for deviceID=" + outputDeviceId);
                rs.OutputDeactivate(LoginToken, outputDeviceId);
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Deactivate a cameras input/output connector. Async version.
        /// </summary>
        /// <param name="outputDeviceId">DeviceId</param>
        /// <param name="asyncState">The state object from the asynchronous request.</param>
        public void AsyncOutputDeactivate(Guid outputDeviceId, object asyncState)
        {
            try
            {
                var rs = LookupRecorderFromDeviceId(outputDeviceId);
                // There is no null check on the recorder here, so an unknown device fails on the
                // call itself and the error then goes through HandleException.
                rs.OutputDeactivateAsync(LoginToken, outputDeviceId, new AsyncStateRecorder(rs, asyncState));
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        private void recorderService_OutputDeactivateCompleted(object sender,
            System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
            {
                return;
            }

            var aState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);
                FireAsyncResult(null, aState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), aState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get the state of the output connector related to the camera.
        /// </summary>
        /// <param name="outputDeviceId">DeviceId</param>
        public IOState OutputGetState(Guid outputDeviceId)
        {
            try
            {
                var rs = LookupRecorderFromDeviceId(outputDeviceId);
                if (rs == null)
                    throw new Exception("No recorder found for deviceID=" + outputDeviceId);
                var r = rs.OutputGetState(LoginToken, outputDeviceId);
                // The state is mapped from the service enum to IOState by name, so both enums must
                // share member names. A name missing from IOState makes Enum.Parse throw.
                return (IOState)Enum.Parse(typeof(IOState), r.ToString());
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Get the state of the output connector related to the camera. Async version.
        /// </summary>
        /// <param name="outputDeviceId">DeviceId</param>
        /// <param name="asyncState">The state object from the asynchronous request.</param>
        public void AsyncOutputGetState(Guid outputDeviceId, object asyncState)
        {
            try
            {
                var rs = LookupRecorderFromDeviceId(outputDeviceId);
                rs.OutputGetStateAsync(LoginToken, outputDeviceId, new AsyncStateRecorder(rs, asyncState));
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        private void recorderService_OutputGetStateCompleted(object sender,
            Common.Proxy.Recorder.OutputGetStateCompletedEventArgs e)
        {
            if (!_isloggedIn)
            {
                return;
            }

            var aState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);
                // The result is mapped by member name, as in the sync path. A parse failure is
                // reported to the caller as an exception result.
                var oState = (IOState)Enum.Parse(typeof(IOState), e.Result.ToString());
                FireAsyncResult(oState, aState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), aState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Activate and then deactivate a cameras input/output connector.
        /// </summary>
        /// <param name="outputDeviceId">DeviceId</param>
        /// <param name="duration">The time to wait before deactivating the input/output connector.</param>
        public void OutputTrigger(Guid outputDeviceId, TimeSpan duration)
        {
            try
            {
                var rs = LookupRecorderFromDeviceId(outputDeviceId);
                if (rs == null)
                    throw new Exception("No recorder found for deviceID=" + outputDeviceId);
                // The duration is converted to the recorder's own time type before it is sent.
                rs.OutputTrigger(LoginToken, outputDeviceId, ConvertToRecorderTimeDuration(duration));
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Activate and then deactivate a cameras input/output connector. Async version.
        /// </summary>
        /// <param name="outputDeviceId">DeviceId</param>
        /// <param name="duration">The Timespan to wait before deactivating.</param>
        /// <param name="asyncState">The state object from the asynchronous request.</param>
        public void AsyncOutputTrigger(Guid outputDeviceId, TimeSpan duration, object asyncState)
        {
            try
            {
                var rs = LookupRecorderFromDeviceId(outputDeviceId);
                if (rs == null)
                    throw new Exception("No recorder found for deviceID=" + outputDeviceId);
                rs.OutputTriggerAsync(LoginToken, outputDeviceId, ConvertToRecorderTimeDuration(duration),
                    new AsyncStateRecorder(rs, asyncState));
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        private void recorderService_OutputTriggerCompleted(object sender,
            System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
            {
                return;
            }

            var aState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);
                FireAsyncResult(null, aState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), aState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get the state of the input connector related to the camera.
        /// </summary>
        /// <param name="outputDeviceId">DeviceId</param>
        public IOState InputGetState(Guid outputDeviceId)
        {
            try
            {
                // The parameter is named outputDeviceId, but it identifies the input device whose
                // state is read.
                var rs = LookupRecorderFromDeviceId(outputDeviceId);
                if (rs == null)
                    throw new Exception("No recorder found for deviceID=" + outputDeviceId);
                var r = rs.InputGetState(LoginToken, outputDeviceId);
                return (IOState)Enum.Parse(typeof(IOState), r.ToString());
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        /// <summary>
        /// Get the state of the input connector related to the camera. Async version.
        /// </summary>
        /// <param name="outputDeviceId">DeviceId</param>
        /// <param name="asyncState">The state object from the asynchronous request.</param>
        public void AsyncInputGetState(Guid outputDeviceId, object asyncState)
        {
            try
            {
                var rs = LookupRecorderFromDeviceId(outputDeviceId);
                rs.InputGetStateAsync(LoginToken, outputDeviceId, new AsyncStateRecorder(rs, asyncState));
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        private void recorderService_InputGetStateCompleted(object sender,
            Common.Proxy.Recorder.InputGetStateCompletedEventArgs e)
        {
            if (!_isloggedIn)
            {
                return;
            }

            var aState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);
                var iState = (IOState)Enum.Parse(typeof(IOState), e.Result.ToString());
                FireAsyncResult(iState, aState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), aState.AsyncStateCaller);
            }
        }

        #endregion Recorder I/O Control
        #region Recorder
        #region Recorder PTZ

        /// <summary>
        /// Move PTZ camera to absolute PTZ position
        /// </summary>
        /// <param name="deviceId">DeviceId</param>
        /// <param name="ptzArgs">arguments</param>
        public void PTZMoveAbsolute(Guid deviceId, IPTZArgs ptzArgs)
        {
            try
            {
                // The arguments are converted before the recorder lookup, so bad PTZ arguments
                // fail even when the device is unknown.
                var ptzArgs2 = ConvertPTZArgsToService(ptzArgs);
                var rs = LookupRecorderFromDeviceId(deviceId);
                if (rs == null)
                    throw new Exception("No recorder found for deviceID=" + deviceId);
                rs.PTZMoveAbsolute(LoginToken, deviceId, ptzArgs2);
            }
            catch (Exception serviceException)
            {
                throw HandleException(serviceException);
            }
        }

        #endregion Recorder PTZ
        #endregion Recorder
        #endregion
    }
}
