/*
 * Supplies camera and server dashboard tiles built from the management server's system dashboard
 * configurations, and turns tile edits into creating, updating or deleting those configurations.
 * The configuration set is loaded at construction and reloaded by Refresh. When failover is not
 * licensed, failover-service entries are left out. Camera and server tile lists are built lazily
 * through the base class's CreateTile and cached until Refresh clears them. A successful create or
 * delete, and an update when asked for, calls Refresh, which reloads the configurations and raises
 * OnRefresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Services;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.Utilities.Validation;

namespace VideoOS.Administration.AddIn
{
    public class DashboardTilesProvider : DashboardTilesProviderBase, IDashboardTilesProviderExtended
    {
        PermissionCheckedCollection<SystemDashboardConfiguration> _dashboardCollection;
        private IEnumerable<DashboardTile> _cameraTiles;
        private IEnumerable<DashboardTile> _serverTiles;


        /// <summary>
        /// Fetches the configurations through HandledVmoAccess and blocks on Result before chaining
        /// to the constructor that takes a collection.
        /// </summary>
        public DashboardTilesProvider(IConfigurableEntitySet entitySet) 
            : this(HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.SystemDashboardConfigurations).Result, entitySet)
        {
            
        }

        public DashboardTilesProvider(IEnumerable<SystemDashboardConfiguration> dashboardCollection, IConfigurableEntitySet entitySet)
        : base(
        new SystemsDashboardExtensionsWrapper(),
        entitySet
        )
        {
            SetSystemDashboard(dashboardCollection);
        }


        /// <summary>
        /// The licence is checked on every call, so each successful Refresh applies the current
        /// licence state. When licensed, every configuration is kept. Otherwise, those whose
        /// StateSourceType matches the failover service type name, ignoring case, are dropped.
        /// </summary>
        private void SetSystemDashboard(IEnumerable<SystemDashboardConfiguration> dashboardCollection)
        {
            var failoverSupported = HandledVmoAccess.Instance
                .VmoAccess(() => StaticApp.App.FeatureManager.IsFeatureLicensed("RecordingServerFailover"))
                .Result;

            _dashboardCollection = new PermissionCheckedCollection<SystemDashboardConfiguration>(dashboardCollection.Where(i => (!failoverSupported && !string.Equals(i.StateSourceType, ServiceTypes.ServiceType_FailoverService.ToString(), StringComparison.OrdinalIgnoreCase) || failoverSupported)));
        }


        #region IDashboardTilesProvider implementation


        public event EventHandler<RefreshEventArgs> OnRefresh;

        public bool CustomizeTileAvailable => true;

        public IEnumerable<DashboardTile> GetCamerasTiles()
        {
            ConfigurableEntityRequest request = new ConfigurableEntityRequest(ConfigurableEntityCategory.Camera);

            // Gathers the SingleStateSourceId of camera configurations that have both a type and
            // an id. The request is narrowed to those entities as camera groups and as cameras.
            var filterItems = _dashboardCollection.Where(t => SystemsDashboardExtensions.IsCamera(t) && !string.IsNullOrEmpty(t.StateSourceType) && !string.IsNullOrEmpty(t.SingleStateSourceId)).Select(t => t.SingleStateSourceId);

            request.AddFilter(ConfigurableEntityCategory.CameraGroup, filterItems);
            request.AddFilter(ConfigurableEntityCategory.Camera, filterItems);

            // The request is rebuilt on every call but only used when the cache is empty. After
            // that, the same list is returned until Refresh sets it to null.
            return _cameraTiles ?? (_cameraTiles = _dashboardCollection
                .Where(s => s.IsCamera())
                .Select(s => new { ss = s, dashboard = new VideoOS.RemoteClient.Common.Types.SystemDashboard { EventTypes = s.EventTypes, Id = s.DashboardId, Name = s.Name, Position = s.Position, SingleStateSourceId = s.SingleStateSourceId, StateSourceType = s.StateSourceType } })
                .Select(a => CreateTile(a.dashboard, request))
                .ToList());
        }

        public IEnumerable<DashboardTile> GetServerTiles()
        {
            // Unlike the camera request, this one carries no filter.
            ConfigurableEntityRequest request = new ConfigurableEntityRequest(ConfigurableEntityCategory.Server);
            return _serverTiles ?? (_serverTiles = _dashboardCollection
                .Where(s => s.IsServer())
                .Select(s => new { ss = s, dashboard = new VideoOS.RemoteClient.Common.Types.SystemDashboard { EventTypes = s.EventTypes, Id = s.DashboardId, Name = s.Name, Position = s.Position, SingleStateSourceId = s.SingleStateSourceId, StateSourceType = s.StateSourceType } })
                .Select(a => CreateTile(a.dashboard, request))
                .ToList());
        }

        public void  Refresh()
        {
            Refresh(UpdateCategory.All);
        }

        /// <summary>
        /// The category only travels to OnRefresh subscribers, because the reload is the same for
        /// every category. The caches are cleared before the reload, so if it fails, the next Get
        /// call rebuilds tiles from the previous collection.
        /// </summary>
        public void Refresh(UpdateCategory category)
        {
            _cameraTiles = null;
            _serverTiles = null;
            var status = HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.SystemDashboardConfigurations.Refresh(true));

            if (status.Success)
            {
                SetSystemDashboard(StaticApp.App.VmoClient.ManagementServer.SystemDashboardConfigurations);
            

                // Raised only after a successful reload, so subscribers see the new collection.
                OnRefresh?.Invoke(this, new RefreshEventArgs(category));
            }
        }

        public void AddNewTile(DashboardTile newTile, IConfigurableEntity selection)
        {
            newTile.NullCheck();
            selection.NullCheck();

            // The new id is one above the highest in the collection: ids 3 and 7 give 8, and an
            // empty collection gives 1.
            var maxId = !_dashboardCollection.Any() ? 0 : _dashboardCollection.Max(configuration => configuration.DashboardId);
            var serviceType = selection.TypeId;
            // An empty InstanceId means no single source, so SingleStateSourceId stays null.
            var selectionUid = selection.InstanceId == Guid.Empty ? null : (Guid?)selection.InstanceId;


            // Position is one above the highest cached position, or 0 when nothing is cached. For
            // example, server tiles at 0, 1 and 2 give 3. Camera positions count only for camera
            // types. The else branch also runs for a camera type when no camera tiles are cached.
            // Caches are filled only by the Get methods, so before those are called positions
            // start at 0.
            var maxPosition = -1;
            if (_cameraTiles != null && _cameraTiles.Any() && SystemsDashboardExtensions.IsCamera(serviceType.ToString()))
            {
                maxPosition = _cameraTiles.Max(tile => tile.Position);
            }
            else if (_serverTiles != null && _serverTiles.Any())
            {
                maxPosition = _serverTiles.Max(tile => tile.Position);
            }

            // Each new configuration gets a fresh GUID string alongside the next numeric id.
            var newConfiguration = new SystemDashboardConfiguration(Guid.NewGuid().ToString(), maxId + 1, HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.Repositories).Result)
            {
                Name = newTile.DisplayHeader,
                EventTypes = new List<int>(newTile.EventSources.Select(e => e.Id)),
                StateSourceType = serviceType.ToString(),
                SingleStateSourceId = selectionUid?.ToString(),
                Position = maxPosition + 1
            };

            // If Create fails, nothing is reloaded and the new configuration is not kept.
            if (HandledVmoAccess.Instance.VmoAccess(newConfiguration.Create).Success)
            {
                Refresh();
            }
        }

        public void DeleteTile(DashboardTile deletedTile)
        {
            deletedTile.NullCheck();

            // The lookup is by DashboardId. The NullCheck below rejects a tile whose id is not in
            // the current, licence-filtered collection.
            SystemDashboardConfiguration config = _dashboardCollection.FirstOrDefault(s => s.DashboardId == deletedTile.DashboardId);

            config.NullCheck();

            if (HandledVmoAccess.Instance.VmoAccess(config.Delete).Success)
            {
                Refresh();
            }
        }

        /// <summary>
        /// The update flag decides whether a successful save triggers a reload. The properties are
        /// written onto the object held in the collection before Update runs, so the local values
        /// change whether or not Update succeeds.
        /// </summary>
        public void UpdateTile(DashboardTile updatedTile, IConfigurableEntity selection, bool update)
        {
            updatedTile.NullCheck();
            selection.NullCheck();

            SystemDashboardConfiguration config = _dashboardCollection.FirstOrDefault(s => s.DashboardId == updatedTile.DashboardId);
            
            config.NullCheck();

            var dashboardId = updatedTile.DashboardId;
            var serviceType = selection.TypeId;
            var selectionUid = selection.InstanceId == Guid.Empty ? null : (Guid?)selection.InstanceId;

            config.StateSourceType = serviceType.ToString();
            // An empty InstanceId is stored here as an empty string, whereas AddNewTile stores
            // null.
            config.SingleStateSourceId = selectionUid.HasValue ? selectionUid.Value.ToString() : string.Empty;
            config.DashboardId = dashboardId;
            config.EventTypes = new List<int>(updatedTile.EventSources.Select(e => e.Id));
            config.Name = updatedTile.DisplayHeader;
            config.Position = updatedTile.Position;

            if (HandledVmoAccess.Instance.VmoAccess(config.Update).Success)
            {
                if (update)
                {
                    Refresh();
                }
            }
        }

        #endregion IDashboardTilesProvider implementation    
    
    
    }
}
