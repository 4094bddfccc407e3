/*
 * Drives the reporting view by building a tile dashboard for one management site, or choosing an
 * older report view by server version and state. The constructor wires shared providers, starts a
 * state handler for the master server and picks the active view. Changing SelectedServer checks
 * the site's configuration and alarm read permission, then Refresh points the providers at the new
 * site and rebuilds the tile view model. Tile clicks flow through ShowDetails and SetDetailsFilter
 * into the details model, and the last filter is kept so GetDetailsFilter can read it back.
 * Dispose stops the state handler and detaches the static window event.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType.resources;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Common;
using VideoOS.Common.Definition;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Login;
using VideoOS.Common.State;
using VideoOS.UI.Common.Data;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.List;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.QuadaRo;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF;
using Camera = VideoOS.UI.Common.WPF.Dashboard.Camera;
using CameraGroup = VideoOS.UI.Common.WPF.Dashboard.CameraGroup;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
    /// <summary>
    /// Exposes ActiveDashboardViewModel for binding; it holds either the tile dashboard or the old
    /// report view model, switched by SetActiveDashboardViewModel.
    /// </summary>
    public class ReportViewerViewModel : ViewModelBase, IDisposable
    {
        private VideoOS.RemoteClient.Application.Controllers.ControllerManager.IControllerManager _controllerManager;
        private VideoOS.UI.Common.WPF.IFunctorCollectionBase _functorCollection;

        /// <summary>
        /// Snapshot of the most recent details filter; null until ShowDetails or SetDetailsFilter
        /// first runs, so GetDetailsFilter needs one of them called before it.
        /// </summary>
        private StatesHelper _statesHelper;
        /// <summary>
        /// Replaced on every CreateDashboardViewModel call; Refresh and Dispose stop the current
        /// one, and its state collection feeds tile updates.
        /// </summary>
        private VideoOS.Common.State.IStateHandler _dashboardTileStateHandler;

        /// <summary>
        /// Details list model shared with the tile view model; both are rebuilt together for each
        /// site.
        /// </summary>
        private VideoOS.UI.Common.WPF.Dashboard.List.ListServersAndCamerasModel _detailsModel;

        /// <summary>
        /// Created once in the constructor and kept across site changes; Refresh only reassigns
        /// their ServerId.
        /// </summary>
        private readonly DashboardSourcesProvider _dashboardSourcesProvider;
        private VideoOS.UI.Common.WPF.Dashboard.Tiles.DashboardTilesViewModel _dashboardTilesViewModel;
        private readonly DashboardDetailsProvider _dashboardDetailsProvider;
        private readonly DashboardTilesProvider _tilesProvider;

        private readonly OldReportViewModel _oldReportViewModel;

        private ViewModelBase _activeDashboardViewModel;

        /// <summary>
        /// True while the details control is shown (ShowDetailsControl sets it, HideDetailsControl
        /// clears it); SetDetailsFilter only pushes filters to the details model when it is true.
        /// </summary>
        private bool _minimized = true;

        private bool _disposed;
        private IConfigurableEntitySet _configurableEntitySet;

        public ObservableCollection<IServerInfo> ManagementServers
        {
            get => _managementServers;
            set
            {
                _managementServers = value;
                OnPropertyChanged(nameof(ManagementServers));
            }
        }

        private Guid _selectedServerId = Guid.Empty;

        public Guid SelectedServer
        {
            get => _selectedServerId;
            set
            {
                // Reselecting the current site is ignored, so no error dialog or rebuild happens.
                if (_selectedServerId == value)
                {
                    return;
                }
                var originalValue = _selectedServerId;
                // The field already holds the new id while CanChangeSelectedServer runs, so the
                // getter reports it until the deferred reset below.
                _selectedServerId = value;
                if (CanChangeSelectedServer(value))
                {
                    _selectedServerId = value;
                    Refresh();
                    OnPropertyChanged(nameof(SelectedServer));
                }
                else
                {
                    // Reset the value when we cannot change site.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Runs at ContextIdle, after the binding update that pushed the rejected
                        // value has completed, so the notification makes bound controls show the
                        // original site again.
                        _selectedServerId = originalValue;
                        OnPropertyChanged(nameof(SelectedServer));
                    }), DispatcherPriority.ContextIdle);
                }
            }
        }

        private ObservableCollection<IServerInfo> _managementServers;

        public bool SitesVisible
        {
            get => _sitesVisible;
            set
            {
                _sitesVisible = value;
                OnPropertyChanged(nameof(SitesVisible));
            }
        }

        private VideoOS.RemoteClient.Application.Data.States.ReportViewerState _state;

        private VideoOS.Common.State.StateHandlerFactory _stateHandlerFactory;

        private bool _sitesVisible;

        public ViewModelBase ActiveDashboardViewModel
        {
            get => _activeDashboardViewModel;
            set
            {
                _activeDashboardViewModel = value;
                OnPropertyChanged(nameof(ActiveDashboardViewModel));
            }
        }

        public ViewModelBase DashboardTilesViewModel
        {
            get { return _dashboardTilesViewModel; }
        }

        public ReportViewerViewModel(
            [NotNull] IControllerManager controllerManager,
            [NotNull] IFunctorCollectionBase functorCollection,
            [NotNull] ReportViewerState state,
            [NotNull] StateHandlerFactory stateHandlerFactory)
        {
            // Each argument is required; NullCheck runs before any member is touched.
            controllerManager.NullCheck();
            functorCollection.NullCheck();
            state.NullCheck();
            stateHandlerFactory.NullCheck();

            _controllerManager = controllerManager;
            var masterServerId = _controllerManager.ServerCommandController.MasterServerInfo.Id;
            _state = state;
            _stateHandlerFactory = stateHandlerFactory;
            _functorCollection = functorCollection;
            // The dashboard here is read-only: read permission always reports true and write
            // permission always false.
            _functorCollection.HasReadPermission = new FunctionObject<bool>(() => true);
            _functorCollection.HasWritePermission = new FunctionObject<bool>(() => false);

            // The details provider is built first because the entity set and, through it, the
            // tiles provider take it; all three providers start on the master server.
            _dashboardDetailsProvider = new DashboardDetailsProvider(_controllerManager, _controllerManager.ServerCommandController, masterServerId);
            _configurableEntitySet = new ConfigurableEntitySet(_dashboardDetailsProvider, new SystemsDashboardExtensionsWrapper());
            _tilesProvider = new DashboardTilesProvider(
                _controllerManager.ServerCommandController,
                masterServerId,
                new SystemsDashboardExtensionsWrapper(),
                _configurableEntitySet);

            _dashboardSourcesProvider = new DashboardSourcesProvider(_controllerManager, masterServerId);

            // Every details window opened gets themed; Dispose removes this handler from the
            // static event.
            DetailsWindowWrapper.WindowOpened += AddWindowToThemeController;
            var masterServerInfo = _controllerManager.ServerCommandController.GetServerInfo(masterServerId);
            // Needs all three providers to exist; it starts the first state handler and builds the
            // tile view model for the master server.
            CreateDashboardViewModel(masterServerInfo);

            _oldReportViewModel = new OldReportViewModel(_controllerManager, state);

            // Set on the field rather than SelectedServer so the constructor skips the permission
            // check, Refresh and change notification.
            _selectedServerId = masterServerId;
            InitServers();
            var version = _controllerManager.ServerCommandController.GetServerVersion(true, _selectedServerId);
            // Runs after both view models exist, since either one may become active.
            SetActiveDashboardViewModel(version);
        }

        private void AddWindowToThemeController(object sender, OpenedWindow e)
        {
            _controllerManager.ThemeController.AddWpfControl(e.Window, true);
        }

        /// <summary>
        /// Stops the current tile state handler, then rebuilds the dashboard for the selected site
        /// when that site reports version 0 or is newer than 800 and the old view is not enforced.
        /// </summary>
        public void Refresh()
        {
            var version = _controllerManager.ServerCommandController.GetServerVersion(true, _selectedServerId);
            // The current handler is stopped in every case; when the old view is chosen no new one
            // is started, so tile states stop updating until a later Refresh picks the tile view.
            _dashboardTileStateHandler.Stop();
            if ((version == 0 || version > 800) && !_state.EnforceOldView)
            {
                // Providers are pointed at the new site before CreateDashboardViewModel hands them
                // to the new tile and details models, and before RaiseRefresh reloads tiles.
                _dashboardSourcesProvider.ServerId = _selectedServerId;
                _dashboardDetailsProvider.ServerId = _selectedServerId;
                _tilesProvider.ServerId = _selectedServerId;

                var serviceInfo = _controllerManager.ServerCommandController.GetServerInfo(_selectedServerId);
                CreateDashboardViewModel(serviceInfo);
                _tilesProvider.RaiseRefresh();
            }
            SetActiveDashboardViewModel(version);
        }

        /// <summary>
        /// A version of 0 is treated like a new server and gets the tile dashboard, and Refresh
        /// rebuilds for the same versions.
        /// </summary>
        private void SetActiveDashboardViewModel(int version)
        {
            // Example: version 800 or an enforced old view selects the old report view; 801
            // selects the tiles.
            if (version == 0 || version > 800)
            {
                if (!_state.EnforceOldView)
                {
                    ActiveDashboardViewModel = _dashboardTilesViewModel;
                    return;
                }
            }

            // The old view model gets the current state before it becomes active.
            _oldReportViewModel.State = _state;
            ActiveDashboardViewModel = _oldReportViewModel;
        }

        /// <summary>
        /// Shows an error dialog and returns false on the first failing check: site unknown or
        /// without configuration, then missing alarm read permission.
        /// </summary>
        private bool CanChangeSelectedServer(Guid serverId)
        {
            var serverInfo = _controllerManager.ServerCommandController.GetServerInfo(serverId);

            if (serverInfo is null
                || !serverInfo.HasConfiguration)
            {
                _functorCollection.ShowErrorDialog.Do(Strings.ErrorMessageSiteNotAvailable);
                return false;
            }

            if (!AlarmPermissions.ReadPermissions(serverInfo))
            {
                _functorCollection.ShowErrorDialog.Do(Strings.ErrorMessageReportServiceAccessRestricted);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts a new state handler for the site, choosing the token-cache overload for OAuth
        /// credentials and the authentication type plus network credential otherwise, then builds
        /// the details and tile view models around one UpdateDashboardTileState over that handler's
        /// state collection.
        /// </summary>
        private void CreateDashboardViewModel(IServerInfo serverInfo)
        {
            var credentials = _controllerManager.ServerCommandController.GetCredentials(serverInfo.Id);

            var processLoggerFactory = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance;
            var logger = processLoggerFactory.CreateLogger("Client");

            if (credentials.IsOAuth)
            {
                var tokenCache = _controllerManager.ServerCommandController.GetIdentityTokenCache(serverInfo.Id);
                _dashboardTileStateHandler = _stateHandlerFactory.StartNewStateHandler(serverInfo.Uri, tokenCache, logger);
            }
            else
            {
                // Non-OAuth logins pass the application's configured authentication type as an
                // int.
                var authenticationType = (int)_controllerManager.ApplicationController.SystemInformation.LoginSettings.AuthenticationType;

                _dashboardTileStateHandler = _stateHandlerFactory.StartNewStateHandler(
                    serverInfo.Uri,
                    authenticationType,
                    credentials.NetworkCredential,
                    logger);
            }
            var updateTileState = new VideoOS.UI.Common.WPF.Dashboard.Tiles.UpdateDashboardTileState(_dashboardTileStateHandler.ObservableStatesCollection);
            _detailsModel = new VideoOS.UI.Common.WPF.Dashboard.List.ListServersAndCamerasModel(_dashboardDetailsProvider, updateTileState, CreateNvidiaGPUInfoWrapper(), true);
            // The tile view model is sized from the parent window at build time.
            var window = SystemsDashboardExtensions.GetWindowSize(SystemsDashboardExtensions.GetParent());
            _dashboardTilesViewModel = new VideoOS.UI.Common.WPF.Dashboard.Tiles.DashboardTilesViewModel(_tilesProvider, _dashboardDetailsProvider, _dashboardSourcesProvider, _functorCollection, _detailsModel, null, updateTileState, window);
        }
        private static IGPUInfoWrapper CreateNvidiaGPUInfoWrapper()
        {
            return new NvidiaGPUInfoWrapper();
        }

        private void InitServers()
        {
            // The site picker appears only when the master has slave sites and the old view is not
            // enforced; otherwise ManagementServers is left unchanged.
            if (_controllerManager.ServerCommandController.MasterServerInfo.Slaves.Count > 0 && !_state.EnforceOldView)
            {
                SitesVisible = true;
                // Lists the values of the master's flattened server hierarchy as site choices.
                var serverInfos = new ObservableCollection<IServerInfo>(_controllerManager.ServerCommandController.MasterServerInfo.Flatten().Select(f => f.Value));
                ManagementServers = serverInfos;
            }
            else
            {
                SitesVisible = false;
            }
        }

        /// <summary>
        /// Records the tile's filter, applies it to the details model, then passes the tile itself
        /// to the details model; missing ids become Guid.Empty via GetValueOrDefault.
        /// </summary>
        internal void ShowDetails(IDashboardTileViewModel viewModel)
        {
            _statesHelper = new StatesHelper(viewModel.ServerType.ServerTypeId.GetValueOrDefault(),
                viewModel.ServerType.ServerInstanceId.GetValueOrDefault(),
                viewModel.ServerType.Name,
                viewModel.TileType);

            SetDetailsFilter(viewModel.ServerType.ServerTypeId.GetValueOrDefault(), viewModel.ServerType.ServerInstanceId.GetValueOrDefault(), viewModel.ServerType.Name, viewModel.TileType);

            _detailsModel.Update(viewModel);
        }

        internal void SetDetailsFilter(Guid filterType, Guid filterInstance, string name, int tileType)
        {
            // Stored before the visibility check so GetDetailsFilter returns the latest filter
            // even while the details control is hidden.
            _statesHelper = new StatesHelper(filterType, filterInstance, name, tileType);
            if (!_minimized)
            {
                return;
            }

            // Checks run in order and the first match wins: single camera, single camera group,
            // empty type, camera-group category tile, then any other server type.
            if (filterType.Equals(CameraGroupings.SingleCamera))
            {
                // A single-camera filter without an instance id leaves the details model
                // unchanged.
                if (!filterInstance.Equals(Guid.Empty))
                {
                    _detailsModel.Camera = new Camera() { Id = filterInstance };
                }
                return;
            }

            if (filterType.Equals(CameraGroupings.SingleCameraGroup))
            {
                _detailsModel.CameraGroup = new CameraGroup() { Id = filterInstance, Name = name };
                return;
            }

            // An empty type, such as a null ServerTypeId turned into Guid.Empty by ShowDetails,
            // applies no filter.
            if (filterType.Equals(Guid.Empty))
            {
                return;
            }

            // Category tiles (the camera tile type of the dashboard) filter by a camera group whose id is the filter
            // type itself.
            if (tileType == VideoOS.UI.Common.WPF.Utils.Validation.ValidationExtensions.TileTypeFromEntity(VideoOS.UI.Common.WPF.Dashboard.ConfigurableEntityCategory.CameraGroup))
            {
                _detailsModel.CameraGroup = new CameraGroup() { Id = filterType };
                return;
            }

            // Example: a type that is neither camera grouping nor empty, on a non-category tile,
            // filters the details by a ServerType built from the name, instance and type.
            _detailsModel.ServerType = new ServerType() { Name = name, PluralName = name, ServerInstanceId = filterInstance, ServerTypeId = filterType };
        }

        /// <summary>
        /// Returns the filter stored by the last ShowDetails or SetDetailsFilter call and two flags
        /// read from the old report view model's State.
        /// </summary>
        internal void GetDetailsFilter(out Guid type, out Guid instance, out string name, out int tileType, out bool showNavigationBar, out bool refreshOnTokenChange)
        {
            type = _statesHelper.FilterType;
            instance = _statesHelper.FilterInstance;
            name = _statesHelper.Name;
            tileType = _statesHelper.TileType;
            refreshOnTokenChange = _oldReportViewModel.State.RefreshOnTokenChange;
            showNavigationBar = _oldReportViewModel.State.ShowNavigationBar;
        }

        /// <summary>
        /// Hides the details list and makes later SetDetailsFilter calls store the filter without
        /// applying it.
        /// </summary>
        internal void HideDetailsControl()
        {
            _minimized = false;
            _detailsModel.DetailsVisible = false;
        }

        internal void ShowDetailsControl()
        {
            _minimized = true;
            _detailsModel.DetailsVisible = true;
        }

        /// <summary>
        /// Immutable record of one details filter.
        /// </summary>
        private class StatesHelper
        {
            public readonly Guid FilterType;
            public readonly Guid FilterInstance;
            public readonly string Name;
            public readonly int TileType;

            internal StatesHelper(Guid type, Guid instance, string name, int tileType)
            {
                FilterType = type;
                FilterInstance = instance;
                Name = name;
                TileType = tileType;
            }
        }

        /// <summary>
        /// Managed cleanup runs once: the models are disposed, the state handler stopped and the
        /// static event handler removed, which otherwise keeps this instance reachable.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _detailsModel.Dispose();
                    _dashboardTilesViewModel.Dispose();
                    _dashboardTileStateHandler.Stop();
                    DetailsWindowWrapper.WindowOpened -= AddWindowToThemeController;
                }
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
