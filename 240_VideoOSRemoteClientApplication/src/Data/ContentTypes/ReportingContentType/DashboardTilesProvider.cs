/*
 * Builds dashboard tiles for cameras and servers from the system dashboard entries of the selected
 * server, caching both the fetched entries and each tile list. SystemDashboard fetches the entries
 * on first access; GetCamerasTiles and GetServerTiles filter them by kind and turn each into a
 * tile through the base class's CreateTile with a configurable-entity request. Assigning ServerId
 * clears all three caches so the next access fetches afresh, and RaiseRefresh lets callers
 * announce a reload of every category through OnRefresh.
 */
using System;
using VideoOS.UI.Common.WPF.Dashboard;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes.Report;
using VideoOS.Common.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.RemoteClient.Common.Interfaces;
using ISystemDashboard = VideoOS.RemoteClient.Common.Interfaces.ISystemDashboard;


namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
    public class DashboardTilesProvider : DashboardTilesProviderBase, IDashboardTilesProviderCommon
    {
        private Guid _selectedServerId;
        private readonly ISystemDashboardCommunication _dashboardCommunication;
        private IConfigurableEntitySet _entitySet;

        private List<ISystemDashboard> _systemDashboard;
        private IEnumerable<DashboardTile> _cameraTiles;
        private IEnumerable<DashboardTile> _serverTiles;

        /// <summary>
        /// Assigning even the same id clears the caches, so the next read of SystemDashboard or
        /// either tile list queries the server again.
        /// </summary>
        public Guid ServerId
        {
            get { return _selectedServerId; }
            set
            {
                _selectedServerId = value;
                //Force a reloading of data
                _systemDashboard = null;
                _cameraTiles = null; 
                _serverTiles = null;
            }
        }

        /// <summary>
        /// Fetched lazily on first read and kept until ServerId resets it to null; the true
        /// argument is passed through to the communication call unchanged.
        /// </summary>
        public List<ISystemDashboard> SystemDashboard
        {
            get
            {
                if (_systemDashboard == null)
                {
                    _systemDashboard = _dashboardCommunication.GetSystemDashboards(_selectedServerId, true);
                }
                return _systemDashboard;
            }
        }
       
        public DashboardTilesProvider(ISystemDashboardCommunication dashboardCommunication,
            Guid selectedServerId, ISystemsDashboardExtensionsBase systemsDashboardExtensionsBase, IConfigurableEntitySet entitySet) : base(systemsDashboardExtensionsBase, entitySet)
        {
            _selectedServerId = selectedServerId;
            _dashboardCommunication = dashboardCommunication;
            _entitySet = entitySet;
        }

        /// <summary>
        /// The request covers cameras and camera groups, with state filters limited to the
        /// SingleStateSourceId values of camera entries that have one.
        /// </summary>
        public IEnumerable<DashboardTile> GetCamerasTiles()
        {
            ConfigurableEntityRequest request = new ConfigurableEntityRequest(
                ConfigurableEntityCategory.Camera | ConfigurableEntityCategory.CameraGroup);
            IEnumerable<ISystemDashboard> systemDashboards = SystemDashboard.Where(i => i.IsCamera());
            //All instances that has single state
            IEnumerable<string> stateIds =
                systemDashboards.ToList().Where(i => !string.IsNullOrEmpty(i.SingleStateSourceId))
                    .Select(i => i.SingleStateSourceId); 
            request.AddFilter(ConfigurableEntityCategory.SystemScheduleBasedState, stateIds);
            request.AddFilter(ConfigurableEntityCategory.SystemEventBasedState, stateIds);
            IEnumerable<IConfigurableEntity> configurableEntities = _entitySet.GetConfigurableEntities(request);

            if (_cameraTiles == null)
            {
                // Tiles are built only when the cache is empty; ToList materialises them so later
                // calls return the same tile objects until ServerId is changed.
                _cameraTiles = SystemDashboard.Where(s => s.IsCamera()).Select(s => CreateTile(s, request)).ToList();
            }

            return _cameraTiles;
        }
        
        public IEnumerable<DashboardTile> GetServerTiles()
        {
            // Server tiles use a request for the Server category only, without state filters.
            ConfigurableEntityRequest request = new ConfigurableEntityRequest(ConfigurableEntityCategory.Server);

            if (_serverTiles == null)
            {
                _serverTiles = SystemDashboard.Where(s => s.IsServer()).Select(s => CreateTile(s, request)).ToList();
            }
            return _serverTiles;
        }
        
        /// <summary>
        /// Reports that tile customisation is never offered by this provider.
        /// </summary>
        public bool CustomizeTileAvailable => false;

        /// <summary>
        /// Declared with new, so it hides the base class event of the same name; handlers attached
        /// through a base-class reference are not invoked by RaiseRefresh.
        /// </summary>
        public new event EventHandler<RefreshEventArgs> OnRefresh;

        public void RaiseRefresh()
        {
            // The sender is null and the category is always All (a configuration change reloads every tile).
            OnRefresh?.Invoke(null, new RefreshEventArgs(UpdateCategory.All));
        }
    }
}
