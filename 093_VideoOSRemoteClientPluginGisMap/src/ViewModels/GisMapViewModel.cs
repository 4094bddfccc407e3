/*
 * Drives a map view by turning the load and save state of an IGisMapModel into the spinner,
 * notification bar and UILoadState. It also keeps the current named location and a shared history
 * stack for the Back and Home commands, and navigates to devices, access control units and
 * DRARIVEL items on request. Every navigation goes through NavigateToInternal, which centres the
 * map through MapExtentManager while a flag mutes the pan/zoom handler; otherwise that handler
 * treats any move away from the last recorded centre and scale as leaving the current location.
 * The map control's first ready event sends the map home and then attaches the pan/zoom handlers,
 * and a successful NavigateAndSelectAsync is recorded so ReCenter can replay it. Dispose detaches
 * every handler the constructor attached, releases pending DRARIVEL waiters and disposes the child
 * view models and controller it created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.Plugin.GisMap.Controllers.Devices;
using VideoOS.RemoteClient.Plugin.GisMap.Controllers.Devices.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.View;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.ContextMenu;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.Shared;
using VideoOS.Shared.Gis;
using VideoOS.Utilities.Validation;
using ZoomLevelSet = ThinkGeo.Core.ZoomLevelSet;
using CurrentExtentChangedMapViewEventArgs = ThinkGeo.Core.CurrentExtentChangedMapViewEventArgs;
using CurrentScaleChangedMapViewEventArgs = ThinkGeo.Core.CurrentScaleChangedMapViewEventArgs;
using EnumOption = VideoOS.RemoteClient.Application.Data.Options.EnumOption;
using IApplicationOptionId = VideoOS.Common.SharedComponent.Options.OptionId;
using OptionAvailable = VideoOS.Common.SharedComponent.Options.OptionAvailable;
using SmartMapViews = VideoOS.RemoteClient.GisMapData.MapLayers.SmartMapLayers.SmartMapViews;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;
using WorkSpaceStateEventArgs = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceStateEventArgs;
using IOptionManager = VideoOS.RemoteClient.Application.IOptionManager;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    public class GisMapViewModel : ViewModelBase, IGisMapViewModel, IDisposable
    {
        /// <summary>
        /// Snapshot of the arguments of the last successful NavigateAndSelectAsync call;
        /// ReCenterAsync passes these four values back unchanged, so re-centring repeats the same
        /// lookup, scale choice and selection.
        /// </summary>
        private class NavigatedItemInfo
        {
            public FQID itemId { get; set; }
            public DRARIVELItem drarivelItem { get; set; }
            public double scale { get; set; }
            public bool autoScale { get; set; }
        }

        /// <summary>
        /// Adds only a fixed name to LocationMapItem. The single instance held in DefaultLocation
        /// is compared by reference in CurrentLocation, NavigateTo and IsAtDefaultLocation, and it
        /// serves as the Home target when the home id matches no location.
        /// </summary>
        public class DefaultLocationMapItem : LocationMapItem
        {
            public DefaultLocationMapItem(double defaultLocationScale, MapPoint defaultLocationPosition)
                : base("default location", defaultLocationScale, defaultLocationPosition)
            {
            }
        }

        /// <summary>
        /// Maximum time in seconds to wait for a DRARIVEL item during Bookmark navigation.
        /// </summary>
        private const int WaitForDrarivelItemSeconds = 5;
        /// <summary>
        /// Guards _drarivelItemWaiters, which each DRARIVEL navigation adds to and removes from and
        /// which Dispose empties; every access to the list takes this lock.
        /// </summary>
        private readonly object _drarivelItemWaitersLock = new object();
        /// <summary>
        /// Waiters of DRARIVEL navigations still in progress, kept so Dispose can release them
        /// while a navigation is still awaiting its item.
        /// </summary>
        private readonly IList<DrarivelMapItemWaiter> _drarivelItemWaiters = new List<DrarivelMapItemWaiter>();

        [NotNull]
        private IGisMapModel _gisMapModel;
        private LayerVisibilityViewModel _layerFlyoutViewModel;
        private IDeviceSelectorWindowViewModel _deviceSelectorWindowViewModel;
        private IAccessUnitSelectorWindowViewModel _accessUnitSelectorWindowViewModel;
        private IBuildingsInExtentManager _buildingsInExtentManager;
        private BuildingsFlyoutViewModel _buildingsFlyoutViewModel;
        private BuildingOutlineEditorViewModel _buildingOutlineEditorViewModel;
        private IThinkGeoController _thinkGeoController;

        private bool _isNotificationMessageShown;

        private string _notificationMessage = "";
        private bool _isApplicationInSetupMode;
        /// <summary>
        /// Set by MapReadyChanged, or forced to true when loading or saving fails so the spinner
        /// hides; it is never set back to false.
        /// </summary>
        private bool _isMapReady;
        private bool _isLocationSelectionVisible = true;
        private bool _isBackButtonVisible = true;
        private bool _isHomeButtonVisible = true;
        private bool _isReCenterButtonVisible;
        private bool _shouldUpdateOnNavigation;
        /// <summary>
        /// Starts true and is cleared after the first MapReadyChanged, so only the first ready
        /// event navigates home.
        /// </summary>
        private bool _mapReadyChange_navigateToHomeFlag = true;
        private PerformanceCounterHelper _performanceCounterHelper = new PerformanceCounterHelper();
        private bool _isUiEnabled = true;
        private LoadStates _uiLoadState;
        [NotNull]
        private IOptionManager _optionManager;
        private ContextMenuViewModel _contextMenuViewModel;

        /// <summary>
        /// Remembers white space map item when selected by the user
        /// </summary>
        private LocationMapItem _currentLocation;
        /// <summary>
        /// NaN until a navigation records a centre and scale; CanReCenter returns false while it is
        /// still NaN.
        /// </summary>
        private double _lastMapExtentScale = double.NaN;
        /// <summary>
        /// Keeps SubscribePanZoomEvents and UnsubscribePanZoomEvents from attaching or detaching
        /// the handlers twice.
        /// </summary>
        private bool _isPanZoomEventsSubscribed;
        private bool _didShowMapMigrationToolInitialWarning;
        private GisMapView _gisMapView;
        /// <summary>
        /// Created on first access through the DeviceController and DeviceDataController
        /// properties, which only NavigateAndSelectAsync and its device branch read.
        /// </summary>
        private readonly Lazy<IDeviceDataController> _deviceDataController;
        private readonly Lazy<IDeviceController> _deviceController;
        

        /// <summary>
        /// Workroom, model and history stack must be non-null. The stack is kept by reference, so
        /// entries pushed or popped here are shared with the caller that passed it in.
        /// </summary>
        public GisMapViewModel([NotNull] IWorkroom workroom, [NotNull] IGisMapModel model, [NotNull] Stack<NavigationHistoryEntry> navigationsHistory)
        {
            workroom.NullCheck();
            model.NullCheck();
            navigationsHistory.NullCheck();

            Workroom = workroom;
            _optionManager = Workroom.WindowManager.ControllerManager.ApplicationController.OptionManager;
            _gisMapModel = model;
            _navigationsHistory = navigationsHistory;

            // Built once from the model settings, before any navigation can need it as the Home
            // fallback.
            DefaultLocation = new DefaultLocationMapItem(GisMapModel.Settings.DefaultLocationScale, GisMapModel.Settings.DefaultLocationPosition);

            // The controller receives this view model, and its map control raises the ready and
            // initialized events hooked further down.
            _thinkGeoController = new ThinkGeoController(Workroom, this);
            MapControl = _thinkGeoController.MapControl;

            // If this changes the stored state, UpdatePerformanceCounter starts the map load
            // counter; IsDataLoadingOrFailed stays true until UpdateUIStateFor recomputes it.
            UILoadState = LoadStates.Loading;
            IsDataLoadingOrFailed = true;

            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            // Read once here and then kept current by the workspace event; CanAddBuilding,
            // CanAddDrarivelItem and IsEditMapUnavailable depend on it.
            IsApplicationInSetupMode = Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;
            _layerFlyoutViewModel = new LayerVisibilityViewModel(this);
            _buildingsInExtentManager = new BuildingsInExtentManager(this);
            _buildingsFlyoutViewModel = new BuildingsFlyoutViewModel(this, null);
            _buildingOutlineEditorViewModel = new BuildingOutlineEditorViewModel(this);

            _deviceSelectorWindowViewModel = new DeviceSelectorWindowViewModel(Workroom, this);
            _accessUnitSelectorWindowViewModel = new AccessUnitSelectorWindowViewModel(Workroom, this);

            MapControl.MapReadyChanged += MapControl_MapReadyChanged;
            MapControl.MapInitialized += MapControl_Initialized;
            _gisMapModel.PropertyChanged += GisMapModel_PropertyChanged;
            _gisMapModel.SelectedMapItemsChanged += GisMapModel_SelectedMapItemsChanged;

            // Each CanExecute reads a property. The pan/zoom handler, NavigateToInternal and the
            // selection handler call FireCanExecuteChanged when those properties may have changed.
            BackButtonCommand = new DelegateCommand(_ => HistoryNavigateBack(), _ => CanHistoryNavigateBack);
            NavigateToHomeCommand = new DelegateCommand(_ => HistoryNavigateHome(), _ => CanHistoryNavigateHome);
            ReCenterCommand = new DelegateCommand(async _ => await ReCenterAsync(), _ => CanReCenter);
            NavigateToAttributionLinkCommand = new DelegateCommand(_ => NavigateToAttributionLink());
            ContextMenuViewModel = new ContextMenuViewModel(this);
            _deviceController = new Lazy<IDeviceController>(() => new DeviceController());
            _deviceDataController = new Lazy<IDeviceDataController>(() => new DeviceDataController(_gisMapModel));
        }

        [NotNull]
        private IDeviceDataController DeviceDataController
        {
            get
            {
                return _deviceDataController.Value;
            }
        }

        [NotNull]
        private IDeviceController DeviceController
        {
            get
            {
                return _deviceController.Value;
            }
        }

        [NotNull]
        public IWorkroom Workroom { get; }

        public bool DidShowMapMigrationToolInitialWarning
        {
            get
            {
                return _didShowMapMigrationToolInitialWarning;
            }
            set
            {
                SetProperty(ref _didShowMapMigrationToolInitialWarning, value, () => DidShowMapMigrationToolInitialWarning);
            }
        }

        public GisMapView GisMapView
        {
            get
            {
                return _gisMapView;
            }
            set
            {
                SetProperty(ref _gisMapView, value, () => GisMapView);
            }
        }

        public DefaultLocationMapItem DefaultLocation { get; private set; }

        

        public event EventHandler<LayerTransformRequestEventArgs> LayerTransformRequested;

        public event EventHandler MapControlInitialized;

        public IThinkGeoMapControl MapControl { get; set; }

        public ContextMenuViewModel ContextMenuViewModel
        {
            get
            {
                return _contextMenuViewModel;
            }
            set
            {
                SetProperty(ref _contextMenuViewModel, value, () => ContextMenuViewModel);
            }
        }

        [CanBeNull]
        public IMapExtentManager MapExtentManager
        {
            get
            {
                return _thinkGeoController.MapExtentManager;
            }
        }

        public IInteractionStateController InteractionStateController
        {
            get
            {
                return GisMapModel.InteractionStateController;
            }
        }

        public bool IsUiEnabled
        {
            get
            {
                return _isUiEnabled;
            }
            set
            {
                SetProperty(ref _isUiEnabled, value, () => IsUiEnabled);
            }
        }

        /// <summary>
        /// True only in setup mode when the EditMaps option holds anything other than Available;
        /// outside setup mode it is always false. The workspace state handler raises its change.
        /// </summary>
        public bool IsEditMapUnavailable
        {
            get
            {
                EnumOption editMapAvailable = _optionManager.GetOption(IApplicationOptionId.EditMaps) as EnumOption;
                OptionAvailable enumOption = (OptionAvailable)editMapAvailable.Value;
                bool isEditMapAvailable = enumOption == OptionAvailable.Available;
                return IsApplicationInSetupMode && !isEditMapAvailable;
            }
        }

        public LayerVisibilityViewModel LayerFlyoutViewModel
        {
            get
            {
                return _layerFlyoutViewModel;
            }
            set
            {
                SetProperty(ref _layerFlyoutViewModel, value, () => LayerFlyoutViewModel);
            }
        }
        public IDeviceSelectorWindowViewModel DeviceSelectorWindowViewModel
        {
            get
            {
                return _deviceSelectorWindowViewModel;
            }
            set
            {
                SetProperty(ref _deviceSelectorWindowViewModel, value, () => DeviceSelectorWindowViewModel);
            }
        }
        public IAccessUnitSelectorWindowViewModel AccessUnitSelectorWindowViewModel
        {
            get
            {
                return _accessUnitSelectorWindowViewModel;
            }
            set
            {
                SetProperty(ref _accessUnitSelectorWindowViewModel, value, () => AccessUnitSelectorWindowViewModel);
            }
        }

        public IBuildingsInExtentManager BuildingsInExtentManager
        {
            get
            {
                return _buildingsInExtentManager;
            }
            set
            {
                SetProperty(ref _buildingsInExtentManager, value, () => BuildingsInExtentManager);
            }
        }

        public BuildingsFlyoutViewModel BuildingsFlyoutViewModel
        {
            get
            {
                return _buildingsFlyoutViewModel;
            }
            set
            {
                SetProperty(ref _buildingsFlyoutViewModel, value, () => BuildingsFlyoutViewModel);
            }
        }

        public BuildingOutlineEditorViewModel BuildingOutlineEditorViewModel
        {
            get
            {
                return _buildingOutlineEditorViewModel;
            }
            set
            {
                SetProperty(ref _buildingOutlineEditorViewModel, value, () => BuildingOutlineEditorViewModel);
            }
        }
        [NotNull]
        public IGisMapModel GisMapModel
        {
            get
            {
                return _gisMapModel;
            }
            set
            {
                SetProperty(ref _gisMapModel, value, () => GisMapModel);
            }
        }

        public DelegateCommand BackButtonCommand { get; }
        public DelegateCommand NavigateToHomeCommand { get; }
        public DelegateCommand ReCenterCommand { get; set; }
        public DelegateCommand NavigateToAttributionLinkCommand { get; }

        public LoadStates UILoadState
        {
            get
            {
                return _uiLoadState;
            }
            set
            {
                // The counter is updated only when SetProperty reports a real change, so assigning
                // the same state again does not restart it.
                if (SetProperty(ref _uiLoadState, value, () => UILoadState))
                {
                    UpdatePerformanceCounter();
                }
            }
        }

        /// <summary>
        /// Flag indicating that the initial map load counter has ended.
        /// </summary>
        private bool _mapLoadCounterEnded = false;

        /// <summary>
        /// Each change into Loading calls StartMapLoadCounter until the first change into Loaded
        /// ends the counter. After that the method does nothing, so later reloads or saves are not
        /// timed, and a change to Failed neither starts nor ends it.
        /// </summary>
        private void UpdatePerformanceCounter()
        {
            if (_mapLoadCounterEnded)
            {
                return;
            }
            if (_uiLoadState == LoadStates.Loading)
            {
                _performanceCounterHelper.StartMapLoadCounter();
            }
            else if (_uiLoadState == LoadStates.Loaded)
            {
                _mapLoadCounterEnded = true;
                _performanceCounterHelper.EndMapLoadCounter();
            }
        }

        public bool IsApplicationInSetupMode
        {
            get
            {
                return _isApplicationInSetupMode;
            }
            set
            {
                // CanAddBuilding and CanAddDrarivelItem depend on setup mode, so their changes are
                // raised only when the mode really changes.
                if (SetProperty(ref _isApplicationInSetupMode, value, () => IsApplicationInSetupMode))
                {
                    OnPropertyChanged(() => CanAddBuilding);
                    OnPropertyChanged(() => CanAddDrarivelItem);
                }
            }
        }

        /// <summary>
        /// Needs setup mode and buildings enabled in the model's BuildingsController; its change is
        /// raised on setup changes and each time the model finishes loading.
        /// </summary>
        public bool CanAddBuilding
        {
            get
            {
                return IsApplicationInSetupMode && GisMapModel.BuildingsController.IsBuildingsEnabled;
            }
        }

        public bool CanAddDrarivelItem
        {
            get
            {
                return IsApplicationInSetupMode && GisMapModel.IsDrarivelItemsEnabled;
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification of its own; UpdateUIStateFor sets it and
        /// RefreshNotificationBarData raises the change.
        /// </summary>
        public bool IsDataLoadingOrFailed { get; set; }

        /// <summary>
        /// Visible until the map is ready or a load or save has failed, since both set _isMapReady.
        /// </summary>
        public Visibility SpinnerVisibility
        {
            get
            {
                if (!_isMapReady)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        public bool IsLocationSelectionVisible
        {
            get { return _isLocationSelectionVisible; }
            set { SetProperty(ref _isLocationSelectionVisible, value, () => IsLocationSelectionVisible); }
        }

        public bool IsBackButtonVisible
        {
            get { return _isBackButtonVisible; }
            set { SetProperty(ref _isBackButtonVisible, value, () => IsBackButtonVisible); }
        }

        public bool IsHomeButtonVisible
        {
            get { return _isHomeButtonVisible; }
            set { SetProperty(ref _isHomeButtonVisible, value, () => IsHomeButtonVisible); }
        }

        public bool IsReCenterButtonVisible
        {
            get
            {
                return _isReCenterButtonVisible;
            }
            set { SetProperty(ref _isReCenterButtonVisible, value, () => IsReCenterButtonVisible); }
        }

        public bool ShouldRecenterOnNavigation
        {
            get { return _shouldUpdateOnNavigation; }
            set { SetProperty(ref _shouldUpdateOnNavigation, value, () => ShouldRecenterOnNavigation); }
        }

        public bool IsNotificationMessageShown
        {
            get
            {
                return _isNotificationMessageShown;
            }
            set
            {
                SetProperty(ref _isNotificationMessageShown, value, () => IsNotificationMessageShown);
            }
        }

        public string NotificationMessage
        {
            get
            {
                return _notificationMessage;
            }
            set
            {
                SetProperty(ref _notificationMessage, value, () => NotificationMessage);
            }
        }

        public void UpdateMapContextMenus(ContextMenuRequestEventArgs e)
        {
            ContextMenuViewModel.UpdateContextMenus(e);
        }

        /// <summary>
        /// Occurs when a Drarivel Map Item has been requested to be removed from the system.
        /// A Drarivel Map Item is the visual representation of a Drarivel Item on the map.
        /// Drarivel items are the represented definition that Drarivel plugins registers in the system.
        /// </summary>
        public event EventHandler<EventArgs<DrarivelMapItem>> DrarivelMapItemRemoved;

        /// <summary>
        /// Triggers the DrarivelMapItemRemoved event for a given Drarivel Map Item.
        /// </summary>
        /// <param name="drarivelMapItem">The drarivel item representation to remove.</param>
        public void NotifyDrarivelMapItemRemoved(DrarivelMapItem drarivelMapItem)
        {
            DrarivelMapItemRemoved?.Invoke(this, new EventArgs<DrarivelMapItem>(drarivelMapItem));
        }

        public string NotificationBarText
        {
            get
            {
                // Formats LastError into the pattern that NotificationBarMessageFormatString
                // picks. When nothing has failed and the map is ready, the pattern is "{0}", so
                // the text is just LastError.
                return string.Format(CultureInfo.CurrentCulture, NotificationBarMessageFormatString, NotificationBarMessageText);
            }
        }

        /// <summary>
        /// Setting a new non-null location navigates to it and adds it to history. Setting null
        /// only records the change, so the map stays where it is. Either way, a real change logs
        /// telemetry and raises IsAtDefaultLocation.
        /// </summary>
        [CanBeNull]
        public LocationMapItem CurrentLocation
        {
            get
            {
                return _currentLocation;
            }
            set
            {
                // Dirty way to trigger home location update since the users default location is saved there
                if (ReferenceEquals(value, DefaultLocation))
                {
                    // Clearing first makes the next SetProperty see a change even when
                    // DefaultLocation is already current, so picking it again still navigates.
                    SetProperty(ref _currentLocation, null, () => CurrentLocation);
                }

                if (SetProperty(ref _currentLocation, value, () => CurrentLocation))
                {
                    if (_currentLocation != null)
                    {
                        // NavigateTo with history calls SetProperty again with the same item, and
                        // that call reports no change because the field already holds it.
                        NavigateTo(_currentLocation, true);
                    }

                    ClientControl.Instance.TelemetryClient.TrackEvent("New location selected");
                    OnPropertyChanged(() => IsAtDefaultLocation);
                }
            }
        }

        /// <summary>
        /// Returns true if Map is at the home or default location.
        /// It can happen that home isn't set and the default is used as home.
        /// </summary>
        public bool IsAtDefaultLocation
        {
            get
            {
                // If home are set, CurrentLocation is never set to DefaultLocation,
                // so CurrentLocation have to be null here
                return GisMapModel.Settings.HomeLocationId == Guid.Empty && CurrentLocation == DefaultLocation;
            }
        }

        /// <summary>
        /// Uses the same pattern as NotificationBarText with an empty argument, so only the
        /// pattern's own state text remains; when the pattern is "{0}" the result is empty.
        /// </summary>
        public string NotificationBarHeaderText
        {
            get
            {
                return string.Format(CultureInfo.CurrentCulture, NotificationBarMessageFormatString, "");
            }
        }

        public string NotificationBarMessageText
        {
            get
            {
                return _gisMapModel.LastError;
            }
        }

        /// <summary>
        /// Failures take priority over progress: a map or hierarchy load failure is checked first,
        /// then a save failure, then a map that is not yet ready. Example: LoadState Failed and
        /// SaveState Failed together give Strings.LoadStateFailed.
        /// </summary>
        private string NotificationBarMessageFormatString
        {
            get
            {
                if ((_gisMapModel.HierarchyLoadState == LoadStates.Failed) || (_gisMapModel.LoadState == LoadStates.Failed))
                {
                    return Strings.LoadStateFailed;
                }
                else if ((_gisMapModel.HierarchySaveState == SaveStates.Failed) || (_gisMapModel.SaveState == SaveStates.Failed))
                {
                    return Strings.SaveStateFailed;
                }
                else if (!_isMapReady)
                {
                    return Strings.LoadStateFetching;
                }

                return "{0}";
            }
        }

        public bool ShowAttribution
        {
            get
            {
                return _gisMapModel.ShowAttribution;
            }
        }

        /// <summary>
        /// Returns an empty string when the model has no attribution, so bindings never see null
        /// here.
        /// </summary>
        public string AttributionDisplayName
        {
            get
            {
                if (_gisMapModel.Attribution == null)
                {
                    return string.Empty;
                }

                return _gisMapModel.Attribution.DisplayName;
            }
        }

        /// <summary>
        /// Reads Scales straight from MapExtentManager, so callers need the map controller to have
        /// created that manager.
        /// </summary>
        internal List<double> Scales
        {
            get
            {
                return MapExtentManager.Scales;
            }
        }

        public void LocationsChanged(LocationMapItem location)
        {
            // After navigating to a new location or the locations change, we want to be sure that the current location were present in the other locations.
            // Therefore we remember the current location, call LocationsChanged, and set the current location to the remembered location to ensure that the rule holds.
            // This behavior were discovered when deleting the current location.
            LocationMapItem mapItem = _currentLocation;
            // Raising Locations can make a bound selector write CurrentLocation, so the field is
            // restored directly afterwards without a further change notification.
            OnPropertyChanged(() => Locations);
            _currentLocation = mapItem;
        }

        public void RequestLayerTransform(IRepositionableMapLayer mapLayer)
        {
            // Only raises LayerTransformRequested for the layer; the subscribers perform the
            // transform.
            FireLayerTransformRequested(mapLayer);
        }

        private void FireLayerTransformRequested(IRepositionableMapLayer mapLayer)
        {
            LayerTransformRequested?.Invoke(this, new LayerTransformRequestEventArgs(mapLayer));
        }

        /// <summary>
        /// Marks the map ready and goes home on the first ready event only. It then re-evaluates
        /// the UI state, so a model that finished loading earlier can now switch UILoadState to
        /// Loaded. The pan/zoom handlers are attached after the home navigation, so that move
        /// cannot clear CurrentLocation.
        /// </summary>
        private void MapControl_MapReadyChanged(object sender, EventArgs e)
        {
            _isMapReady = true;

            if (_mapReadyChange_navigateToHomeFlag)
            {
                NavigateToHomeCommand.Execute(null);
                _mapReadyChange_navigateToHomeFlag = false;
            }
            UpdateUIStateFor(_gisMapModel);
            SubscribePanZoomEvents();
        }

        private void MapControl_Initialized(object sender, EventArgs e)
        {
            MapControlInitialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Maps model property names to view-model notifications; property names not listed here
        /// are ignored.
        /// </summary>
        private void GisMapModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "HierarchyLoadState":
                case "HierarchySaveState":
                case "LoadState":
                case "SaveState":
                    // Any load or save state change recomputes the UI state before the extra
                    // notifications below.
                    UpdateUIStateFor(_gisMapModel);

                    // if map is changed from remote, we need to update the ui
                    if (_gisMapModel.LoadState == LoadStates.Loaded)
                    {
                        // CanAddBuilding and CanAddDrarivelItem read model state, so their changes
                        // are raised together with Locations after each completed load.
                        OnPropertyChanged("Locations");
                        OnPropertyChanged(()=>CanAddBuilding);
                        OnPropertyChanged(()=>CanAddDrarivelItem);
                    }
                    break;
                case "LastError":
                case "LastException":
                    // An error change updates the bar text, and the UI state is recomputed, which
                    // raises the remaining bar properties.
                    OnPropertyChanged(() => NotificationBarText);
                    UpdateUIStateFor(_gisMapModel);
                    break;
                case "ShowAttribution":
                    OnPropertyChanged(() => ShowAttribution);
                    OnPropertyChanged(() => AttributionDisplayName);
                    break;
                case "Locations":
                    OnPropertyChanged(() => Locations);
                    break;
            }
        }

        private void GisMapModel_SelectedMapItemsChanged(object sender, EventArgs<MapLayer> e)
        {
            if (e.Value is CameraItemsMapLayer)
            {
                // The re-center button can change its state if the selected camera changes.
                ReCenterCommand.FireCanExecuteChanged();
            }
        }

        /// <summary>
        /// Used to avoid triggering a LocationChanged when we are changing zoom level or center by using NavigateTo
        /// </summary>
        private bool _ignoreNextPanZoomEvent;
        /// <summary>
        /// Flag for indicating if dispose has already been called
        /// </summary>
        private bool _disposed;




        /// <summary>
        /// Handles both extent and scale changes. When the map has moved or zoomed away from the
        /// centre and scale last recorded by a navigation, CurrentLocation is cleared through its
        /// setter, which does not move the map. Example: after a navigation recorded scale 5000, a
        /// zoom to 2500 fails the scale comparison and the location selection is dropped.
        /// </summary>
        private void MapExtentManager_CurrentScaleExtentChanged(object sender, EventArgs e)
        {
            // Events raised while NavigateToInternal is centring the map are skipped entirely,
            // command refresh included; NavigateToInternal refreshes the Back command itself.
            if (_ignoreNextPanZoomEvent)
            {
                return;
            }
            _ignoreNextPanZoomEvent = false;
            if (!MapExtentManager.IsCurrentCenterEqualTo(_lastMapCenter, 8) || !MapExtentManager.IsCurrentScaleEqualTo(_lastMapExtentScale, 0))
            {
                CurrentLocation = null;
            }

            // The three commands are refreshed after every handled move, whether or not the
            // location was cleared.
            BackButtonCommand.FireCanExecuteChanged();
            NavigateToHomeCommand.FireCanExecuteChanged();
            ReCenterCommand.FireCanExecuteChanged();
        }

        public IEnumerable<LocationMapItem> Locations
        {
            get
            {
                // A new list is built on every read and sorted by Name with StringLogicalComparer;
                // the model's own collection is not reordered.
                var locationMapItems = GisMapModel.Locations.ToList();
                locationMapItems.Sort((i1, i2) => StringLogicalComparer.Compare(i1.Name, i2.Name));
                return locationMapItems;
            }
        }

        /// <summary>
        /// Combines map and hierarchy states by taking whichever has the larger underlying enum
        /// value, so the result depends on the numeric order of LoadStates and SaveStates. The save
        /// switch runs second and can override the load result: a model that is Loaded but Saving
        /// shows Loading. Values outside the listed cases throw ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateUIStateFor([NotNull] IGisMapModel model)
        {
            LoadStates combinedLoadState = (LoadStates)Math.Max((int)model.LoadState, (int)model.HierarchyLoadState);
            switch (combinedLoadState)
            {
                case LoadStates.Unknown:
                case LoadStates.Loading:
                    UILoadState = LoadStates.Loading;
                    break;
                case LoadStates.Loaded:
                    // Loaded is applied only once the map is ready, so until MapReadyChanged the
                    // earlier UILoadState remains.
                    if (_isMapReady)
                    {
                        UILoadState = LoadStates.Loaded;
                    }
                    break;
                case LoadStates.Failed:
                    UILoadState = LoadStates.Failed;
                    // A failure also counts as ready, so the spinner hides and the failure text is
                    // shown instead of the fetching text.
                    _isMapReady = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("loadState", combinedLoadState, null);
            }

            SaveStates combinedSaveState = (SaveStates)Math.Max((int)model.SaveState, (int)model.HierarchySaveState);
            switch (combinedSaveState)
            {
                case SaveStates.Saving:
                    UILoadState = LoadStates.Loading;
                    break;
                case SaveStates.Failed:
                    UILoadState = LoadStates.Failed;
                    _isMapReady = true;
                    break;
                case SaveStates.NotModified:
                case SaveStates.Saved:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Derived from the final UILoadState, after both switches have run.
            IsDataLoadingOrFailed = (UILoadState == LoadStates.Failed) || (UILoadState == LoadStates.Loading);

            RefreshNotificationBarData();
        }

        /// <summary>
        /// IsDataLoadingOrFailed and SpinnerVisibility raise no notifications of their own, so
        /// their changes are published here together with UILoadState and the bar text.
        /// </summary>
        private void RefreshNotificationBarData()
        {
            OnPropertyChanged(()=>UILoadState);
            OnPropertyChanged(()=>IsDataLoadingOrFailed);
            OnPropertyChanged(()=>NotificationBarText);
            OnPropertyChanged(()=>SpinnerVisibility);
        }

        private void NavigateToAttributionLink()
        {
            // Opens the attribution link through the shell with the open verb, so the operating
            // system picks the program that handles it.
            Process.Start(new ProcessStartInfo
            {
                FileName = _gisMapModel.Attribution.Link,
                UseShellExecute = true,
                Verb = "open"
            });
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // Bugfix: If app is closing and map has already been erased same from the workroom
            // Thiss triggers nullpointerexception when going to setup mode
            if (_disposed)
            {
                return;
            }
            // IsEditMapUnavailable reads the setup flag, so its change is raised once the flag and
            // UI state are updated.
            IsApplicationInSetupMode = e.WorkSpaceState == WorkSpaceState.Setup;
            UpdateUIStateFor(_gisMapModel);
            OnPropertyChanged("HistoryNavigateBack");
            OnPropertyChanged("HistoryNavigateHome");
            OnPropertyChanged(() => IsEditMapUnavailable);
        }

        internal MapPoint GetCenter()
        {
            // Centre of the current extent; like Scales, it needs MapExtentManager to exist.
            return MapExtentManager.CurrentExtent.Center();
        }

        public void ClearAllItemOutlines()
        {
            // Only the first CameraItemsMapLayer is used; with no camera layer nothing happens.
            var cameraItemsMapLayer = GisMapModel.Layers.FirstOrDefault(layer => layer is CameraItemsMapLayer) as CameraItemsMapLayer;
            cameraItemsMapLayer?.ClearAllItemOutlines();
        }

        public void SetItemOutlines(FQID itemId, List<ItemOutline> itemOutlines)
        {
            // A null id fails NullCheck and a non-camera id throws ArgumentException. Outlines go
            // to the first camera layer under the id's ObjectId and are dropped when no such layer
            // exists.
            itemId.NullCheck();
            if (itemId.Kind != Kind.Camera)
            {
                throw new ArgumentException("Item kind must be camera.", nameof(itemId));
            }
            var cameraItemsMapLayer = GisMapModel.Layers.FirstOrDefault(layer => layer is CameraItemsMapLayer) as CameraItemsMapLayer;
            cameraItemsMapLayer?.SetCameraItemOutlines(itemId.ObjectId, itemOutlines);
        }

        /// <summary>
        /// True when the map is ready and either a named location other than the home id is
        /// current, or no location is current and the map is not at DefaultLocation. Example: with
        /// CurrentLocation null, the first branch fails and the second holds, so Home is enabled.
        /// </summary>
        public bool CanHistoryNavigateHome
        {
            get
            {
                // Default location are always set, so navigate home is native
                return IsMapReady() &&
                       ((CurrentLocation != null &&
                            CurrentLocation.Id != GisMapModel.Settings.HomeLocationId) ||
                            (CurrentLocation == null && !IsAtDefaultLocation));
            }
        }

        /// <summary>
        /// Ready here means the extent manager exists and the map load state, not the hierarchy
        /// state, is Loaded; _isMapReady is not consulted.
        /// </summary>
        private bool IsMapReady()
        {
            return MapExtentManager != null && GisMapModel.LoadState == LoadStates.Loaded;
        }

        /// <summary>
        /// Returns the first location whose Id matches, or null; resolves the home id and the ids
        /// passed to NavigateTo(Guid).
        /// </summary>
        [CanBeNull]
        private LocationMapItem GetLocationBy(Guid locationId)
        {
            return _gisMapModel.Locations.FirstOrDefault(i => i.Id == locationId);
        }

        /// <summary>
        /// Remembers last navigated item and parameters
        /// </summary>
        private NavigatedItemInfo _lastNavigatedItem;

        /// <summary>
        /// Remembers map center when Bookmark, item or recenter has been navigated
        /// </summary>
        private MapPoint _lastMapCenter;

        /// <summary>
        /// False until a successful NavigateAndSelectAsync has left a recorded centre and scale.
        /// Equals is used because Double.Equals treats NaN as equal to NaN, unlike ==. With one
        /// selected camera, re-centring is offered when it is not the last navigated item or the
        /// view has moved from the recorded centre or scale; with no camera layer or any other
        /// selection count it is always offered.
        /// </summary>
        public bool CanReCenter
        {
            get
            {
                if (_lastNavigatedItem == null || _lastMapCenter == default(MapPoint) || Equals(_lastMapExtentScale, double.NaN))
                {
                    return false;
                }

                var cameraItemsMapLayer = _gisMapModel.Layers.FirstOrDefault(layer => layer is CameraItemsMapLayer) as CameraItemsMapLayer;
                if (cameraItemsMapLayer?.SelectedItems.Count == 1)
                {
                    // The cast expects every selected item in the camera layer to be a
                    // CameraMapItem.
                    var selectedCamera = (CameraMapItem)cameraItemsMapLayer.SelectedItems.First();
                    var selectedCameraId = selectedCamera.DeviceId;
                    if (selectedCameraId != _lastNavigatedItem.itemId?.ObjectId)
                    {
                        return true;
                    }
                    if (!MapExtentManager.IsCurrentCenterEqualTo(_lastMapCenter, 8) ||
                        !MapExtentManager.IsCurrentScaleEqualTo(_lastMapExtentScale, 0))
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// The top of the stack is normally the current location, so a single entry only offers a
        /// way back once the user has left it; two or more entries always do. Example: stack [A]
        /// with CurrentLocation A gives false, and after a pan clears CurrentLocation it gives
        /// true.
        /// </summary>
        public bool CanHistoryNavigateBack
        {
            get
            {
                return _navigationsHistory.Count > 1 ||
                        (_navigationsHistory.Count == 1 && CurrentLocation == null);
            }
        }

        [NotNull]
        private Stack<NavigationHistoryEntry> _navigationsHistory;

        /// <summary>
        /// Pops entries that have no location or equal the current one, recursing until one differs
        /// or the stack is empty. It then navigates to that entry without adding history, and the
        /// entry stays on top. Example: stack top-first [B, A] with B current pops B and moves to
        /// A, leaving [A].
        /// </summary>
        private void HistoryNavigateBack()
        {
            if (_navigationsHistory.Count <= 0)
            {
                return;
            }

            NavigationHistoryEntry item = _navigationsHistory.Peek();
            if (item.Location == null || item.Location == CurrentLocation)
            {
                _navigationsHistory.Pop();
                HistoryNavigateBack();
                return;
            }
            NavigateTo(item);
            OnPropertyChanged(() => NavigateToHomeCommand);

            ClientControl.Instance.TelemetryClient.TrackEvent("Back button clicked");
        }

        /// <summary>
        /// Falls back to DefaultLocation when the home id matches no location. The home centre and
        /// scale are recorded before NavigateTo, so the pan/zoom handler compares against them even
        /// when ShouldRecenterOnNavigation is false and NavigateToInternal leaves them alone.
        /// </summary>
        private void HistoryNavigateHome()
        {
            LocationMapItem homeLocation = GetLocationBy(GisMapModel.Settings.HomeLocationId) ?? DefaultLocation;

            // Remember center and zoom level, in case recenter happens
            _lastMapCenter = homeLocation.Position;
            _lastMapExtentScale = homeLocation.Scale;

            NavigateTo(homeLocation, true);
            ClientControl.Instance.TelemetryClient.TrackEvent("Home button clicked");
        }

        /// <summary>
        /// Replays the last successful NavigateAndSelectAsync; if the replay fails,
        /// _lastNavigatedItem becomes null and re-centring is disabled.
        /// </summary>
        private async Task ReCenterAsync()
        {
            if (_lastNavigatedItem != null)
            {
                await NavigateAndSelectAsync(_lastNavigatedItem.itemId, _lastNavigatedItem.drarivelItem, _lastNavigatedItem.scale, _lastNavigatedItem.autoScale);
            }
        }

        /// <summary>
        /// Moves to a free point: the current location is cleared without notification,
        /// NavigateToInternal raises its change afterwards, and centre and scale are always
        /// recorded. Nothing is pushed to history.
        /// </summary>
        public void NavigateTo(MapPoint position, double scale)
        {
            _currentLocation = null;
            _gisMapModel.Logger.LogDebug("GisMapViewModel.NavigateTo to position: {Position}", position);
            NavigateToInternal(position, scale, true);
        }

        /// <summary>
        /// With addToHistory, the entry is pushed before CurrentLocation changes; the map is then
        /// centred on the item's position and scale. Centre and scale are recorded only when
        /// ShouldRecenterOnNavigation is set.
        /// </summary>
        public void NavigateTo(LocationMapItem mapItem, bool addToHistory = true)
        {
            // Remember information needed for recenter
            if (addToHistory)
            {
                AddNavigationHistoryEntry(mapItem);
            }

            // Dirty way to trigger home location update since the users default location is saved there
            if (ReferenceEquals(mapItem, DefaultLocation))
            {
                SetProperty(ref _currentLocation, null, () => CurrentLocation);
            }
            SetProperty(ref _currentLocation, mapItem, () => CurrentLocation);

            _gisMapModel.Logger.LogDebug("GisMapViewModel.NavigateTo to location: {MapItemId}", mapItem.Id);
            NavigateToInternal(mapItem.Position, mapItem.Scale, ShouldRecenterOnNavigation);
        }

        internal bool NavigateTo(Guid locationId)
        {
            // When no location has this id, the method returns false without moving the map;
            // otherwise it navigates with history.
            var mapItem = GetLocationBy(locationId);
            if (mapItem == null)
            {
                return false;
            }
            NavigateTo(mapItem);
            return true;
        }

        public void NavigateTo(MapLayer targetLayer)
        {
            _gisMapModel.Logger.LogDebug("GisMapViewModel.NavigateTo to layer: {TargetLayerId}", targetLayer.Id);
            // Shows the layer's whole extent through NavigateTo(MapRectangle).
            NavigateTo(targetLayer.Extent);
        }

        internal void NavigateTo(MapRectangle extent)
        {
            // Sets the extent directly, without the ignore flag, so the resulting extent events
            // reach the pan/zoom handler as a user move would; history is not touched.
            MapExtentManager.CurrentExtent = extent;
        }

        /// <summary>
        /// Navigates to a camera, access unit.
        /// Used for goto bookmark, event or general navigation.
        /// </summary>
        /// <param name="itemId">FQID of device</param>
        /// <param name="scale">Predefined scale level, or used if not centering on a named map item or specific position</param>
        /// <param name="autoScale">Use default scale level based on map item Kind</param>
        /// <returns>Returns true if successful</returns>
        public async Task<bool> NavigateAndSelectAsync(FQID itemId, DRARIVELItem drarivelItem, double scale, bool autoScale)
        {
            // The log line falls back to "-" for a missing id, but the dispatch below reads
            // itemId.Kind, so itemId must be set; drarivelItem is needed only on the DRARIVEL
            // branch.
            _gisMapModel.Logger.LogDebug("GisMapViewModel.NavigateAndSelectAsync FQID: {FQID}, drarivel: {DrarivelId}", itemId?.ObjectIdString ?? "-", drarivelItem?.Id ?? "-");
            bool ok;
            // Supported devices are checked first, then access control units. Every other kind is
            // treated as a DRARIVEL item kind, whose Guid must match a DrarivelItemsMapLayer.
            if (DeviceController.IsDeviceSupported(itemId.Kind))
            {
                ok = await NavigateAndSelectDeviceItemAsync(itemId, scale, autoScale);
            }
            else if (itemId.Kind == Kind.AccessControlUnit)
            {
                ok = await NavigateAndSelectAccessUnitItemAsync(itemId, scale, autoScale);
            }
            else
            {
                ok = await NavigateAndSelectDrarivelItemAsync(itemId, drarivelItem, scale);
            }

            // Only a successful navigation is remembered; a failure replaces any earlier item with
            // null, which makes CanReCenter false.
            _lastNavigatedItem = ok ? new NavigatedItemInfo
                                                    {
                                                        itemId = itemId,
                                                        drarivelItem = drarivelItem,
                                                        scale = scale,
                                                        autoScale = autoScale
                                                    } : null;
            return ok;
        }


        private async Task<bool> NavigateAndSelectDeviceItemAsync(FQID itemId, double scale, bool autoScale)
        {
            IDeviceData deviceData = DeviceDataController.GetDeviceData(itemId.Kind, itemId.ObjectId);
            // A device unknown to DeviceDataController fails the navigation before the map moves.
            if (deviceData is NotFoundDeviceData)
            {
                // Ignore - device not found
                return false;
            }

            if (autoScale)
            {
                // The clustering minimum is capped at 1500, replaced by the first listed zoom
                // level below it, and then used to cap the item zoom. Example: minimum 2000 with
                // levels listed as 4000, 1000, 500 gives cap 1500, then level 1000, so a default
                // item zoom of 2500 becomes 1000. If no level is smaller, FirstOrDefault gives 0.
                var zoomLevels = ZoomLevels.GetZoomLevels<ZoomLevelSet>();
                double clusterScale = Math.Min(ClientApplicationConfiguration.SmartMap_Clustering_MinimumScaleToCluster, 1500);
                clusterScale = zoomLevels.FirstOrDefault(x => x < clusterScale);
                scale = Math.Min(ClientApplicationConfiguration.SmartMap_DefaultZoomToItem, clusterScale);

                // An item inside a building uses the building zoom setting instead, under the same
                // cap.
                if (deviceData.DeviceSubscriptionMapItemLayer.Indexer.IsInBuilding((IPointMapItem)deviceData.DeviceMapItem) != null)
                {
                    scale = Math.Min(ClientApplicationConfiguration.SmartMap_DefaultZoomToBuildingItem, clusterScale);
                }
            }

            // The GisPoint becomes a MapPoint of longitude, latitude and altitude; NavigateTo
            // clears the current location and records centre and scale before the selection
            // changes.
            NavigateTo(deviceData.Device.GisPoint, scale);
            GisMapModel.ModelController.DeselectAllMapItems();
            // Awaited, so success is reported only after activation completes.
            await deviceData.DeviceMapItem.ForceActivateAsync();

            return true;
        }

        private async Task<bool> NavigateAndSelectAccessUnitItemAsync(FQID itemId, double scale, bool autoScale)
        {
            // SingleOrDefault throws InvalidOperationException when more than one access unit
            // layer, or more than one item with this unit id, exists; a missing layer leaves the
            // item null and the method returns false.
            AccessUnitMapLayer acUnitLayer = GisMapModel.Layers.OfType<AccessUnitMapLayer>().SingleOrDefault();
            AccessControlUnitMapItem acUnitMapItem = acUnitLayer?.Items.OfType<AccessControlUnitMapItem>().SingleOrDefault(s => s.AcUnitId == itemId.ObjectId);

            if (acUnitMapItem == null)
            {
                // Ignore - device not found
                return false;
            }

            if (autoScale)
            {
                // Same scale calculation as for devices, with the building test made on the access
                // unit layer's indexer.
                var zoomLevels = ZoomLevels.GetZoomLevels<ZoomLevelSet>();
                double clusterScale = Math.Min(ClientApplicationConfiguration.SmartMap_Clustering_MinimumScaleToCluster, 1500);
                clusterScale = zoomLevels.FirstOrDefault(x => x < clusterScale);
                scale = Math.Min(ClientApplicationConfiguration.SmartMap_DefaultZoomToItem, clusterScale);

                if (acUnitLayer.Indexer.IsInBuilding(acUnitMapItem) != null)
                {
                    scale = Math.Min(ClientApplicationConfiguration.SmartMap_DefaultZoomToBuildingItem, clusterScale);
                }
            }

            NavigateTo(acUnitMapItem.Position, scale);
            GisMapModel.ModelController.DeselectAllMapItems();
            await acUnitMapItem.ForceActivateAsync();

            return true;
        }

        private async Task<bool> NavigateAndSelectDrarivelItemAsync(FQID itemId, DRARIVELItem item, double scale)
        {
            // Reads item.GisPoint, so item must be non-null on this branch.
            var position = new GisPoint(item.GisPoint);
            // A DRARIVEL item without a position cannot be navigated to. It counts as a failed
            // navigation and is not remembered for re-centre.
            if (position.IsPointEmpty)
            {
                return false;
            }

            // Uses the first DrarivelItemsMapLayer whose kind Guid equals itemId.Kind; a missing
            // or hidden layer fails without moving the map.
            var drarivelItemsMapLayer = GisMapModel.Layers.OfType<DrarivelItemsMapLayer>().FirstOrDefault(s => s.DrarivelKind.Guid == itemId.Kind);
            if (drarivelItemsMapLayer == null || !drarivelItemsMapLayer.IsVisible)
            {
                return false;
            }

            DrarivelMapItem drarivelMapItem = null;
            // Gets the object id and the layer's Items, and is registered before the map moves and
            // before the item is looked up.
            var waiter = new DrarivelMapItemWaiter(itemId.ObjectId, drarivelItemsMapLayer.Items);
            using (waiter)
            {
                lock (_drarivelItemWaitersLock)
                {
                    _drarivelItemWaiters.Add(waiter);
                }
                // The map moves before the lookup, so even a navigation that later times out
                // leaves the map at the item's position.
                NavigateTo(position, scale);
                // The item may already exist, in which case there is no wait at all. Otherwise the
                // wait lasts at most WaitForDrarivelItemSeconds and yields null on timeout.
                drarivelMapItem = drarivelItemsMapLayer.GetItem(itemId.ObjectId);
                if (drarivelMapItem == null)
                {
                    drarivelMapItem = await waiter.WaitForItemAsync(TimeSpan.FromSeconds(WaitForDrarivelItemSeconds));
                }
            }
            // The waiter is removed under the same lock that Dispose uses, so
            // DisposeDrarivelItemWaiters never iterates the list while it is being changed.
            lock (_drarivelItemWaitersLock)
            {
                _drarivelItemWaiters.Remove(waiter);
            }
            // A timeout returns false; the map stays where it was moved and the item is not
            // activated.
            if (drarivelMapItem == null)
            {
                return false;
            }

            // No DeselectAllMapItems call is made here; activation is left to ForceActivateAsync.
            await drarivelMapItem.ForceActivateAsync();

            return true;
        }

        private void AddNavigationHistoryEntry(LocationMapItem location)
        {
            // Pushes when the stack is empty or the top entry differs under
            // NavigationHistoryEntry's != operator, so navigating again to the entry on top adds
            // nothing when that operator compares contents.
            NavigationHistoryEntry navigationHistoryEntry = new NavigationHistoryEntry(location);
            if (_navigationsHistory.Count < 1 || _navigationsHistory.Peek() != navigationHistoryEntry)
            {
                _navigationsHistory.Push(navigationHistoryEntry);
            }
        }

        /// <summary>
        /// Does nothing before the extent manager exists, so navigation requested that early is
        /// dropped. The ignore flag covers only the synchronous CenterOn call and is reset in
        /// finally, so pan/zoom events raised inside it do not clear CurrentLocation, while later
        /// user moves are handled normally.
        /// </summary>
        private void NavigateToInternal(MapPoint position, double scale, bool updateLastCenterAndScale)
        {
            if (MapExtentManager == null)
            {
                return;
            }
            try
            {
                _ignoreNextPanZoomEvent = true;
                MapExtentManager.CenterOn(position, scale, false);
                if (updateLastCenterAndScale)
                {
                    // Taken from the manager after centring rather than from the arguments, so
                    // later comparisons use the centre and scale the map actually took.
                    _lastMapExtentScale = MapExtentManager.CurrentScale;
                    _lastMapCenter = MapExtentManager.GetCenter();
                }
            }
            finally
            {
                _ignoreNextPanZoomEvent = false;
            }

            // Callers may have written _currentLocation directly, so its change is raised here;
            // the Back command is refreshed because the pan/zoom handler skipped it.
            OnPropertyChanged(() => CurrentLocation);
            BackButtonCommand.FireCanExecuteChanged();
        }

        private void NavigateTo(GisPoint gisPoint, double scale)
        {
            NavigateTo(new MapPoint(gisPoint.Longitude, gisPoint.Latitude, gisPoint.Altitude), scale);
        }

        private void NavigateTo([NotNull] NavigationHistoryEntry entry)
        {
            // An entry with a location goes through NavigateTo(LocationMapItem) without adding
            // history; any other entry restores its raw position and scale.
            if (entry.Location != null)
            {
                NavigateTo(entry.Location, false);
                return;
            }

            _currentLocation = null; // Dirty way to avoid feedback into the current location.
            NavigateToInternal(entry.Position, entry.Scale, true);
        }

        private void SubscribePanZoomEvents()
        {
            // Called on every MapReadyChanged, but the flag lets only the first call attach;
            // extent and scale changes both go to the same handler.
            if (_isPanZoomEventsSubscribed == false)
            {
                MapExtentManager.CurrentExtentChanged += MapExtentManager_CurrentScaleExtentChanged;
                MapExtentManager.CurrentScaleChanged += MapExtentManager_CurrentScaleExtentChanged;
                _isPanZoomEventsSubscribed = true;
            }
        }

        private void UnsubscribePanZoomEvents()
        {
            // Detaches only when attached, since the handlers are added only after a ready event.
            if (_isPanZoomEventsSubscribed)
            {
                MapExtentManager.CurrentExtentChanged -= MapExtentManager_CurrentScaleExtentChanged;
                MapExtentManager.CurrentScaleChanged -= MapExtentManager_CurrentScaleExtentChanged;
                _isPanZoomEventsSubscribed = false;
            }
        }

        private void DisposeDrarivelItemWaiters()
        {
            // Disposes and forgets every waiter still registered, under the same lock that
            // DRARIVEL navigation uses to add and remove them.
            lock (_drarivelItemWaitersLock)
            {
                foreach (var waiter in _drarivelItemWaiters)
                {
                    waiter.Dispose();
                }
                _drarivelItemWaiters.Clear();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs once and only for disposing = true; a call with false returns without marking
            // the object disposed.
            if (_disposed || !disposing)
            {
                return;
            }
            _disposed = true;

            // Pending DRARIVEL waiters are released first, so awaiting navigations complete instead of
            // holding references.
            DisposeDrarivelItemWaiters();
            // Handlers on the model, workspace and map control are detached before the children
            // are disposed, so none of those events reaches a half-disposed object.
            _gisMapModel.PropertyChanged -= GisMapModel_PropertyChanged;
            _gisMapModel.SelectedMapItemsChanged -= GisMapModel_SelectedMapItemsChanged;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            _buildingsInExtentManager.Dispose();
            _contextMenuViewModel.ParentMenu = null;
            MapControl.MapReadyChanged -= MapControl_MapReadyChanged;
            MapControl.MapInitialized -= MapControl_Initialized;

            UnsubscribePanZoomEvents();

            _thinkGeoController.Dispose();
            _contextMenuViewModel.Dispose();
            _layerFlyoutViewModel.Dispose();
            _buildingsFlyoutViewModel.Dispose();
            _buildingOutlineEditorViewModel.Dispose();
            DefaultLocation?.Dispose();
            _currentLocation?.Dispose();
            _deviceSelectorWindowViewModel.Dispose();
            _accessUnitSelectorWindowViewModel.Dispose();

            // References are cleared last, after every dispose call above has run.
            _buildingsInExtentManager = null;
            _thinkGeoController = null;
            _contextMenuViewModel = null;
            _layerFlyoutViewModel = null;
            _buildingsFlyoutViewModel = null;
            _buildingOutlineEditorViewModel = null;
            DefaultLocation = null;
            _currentLocation = null;
            _deviceSelectorWindowViewModel = null;
            _accessUnitSelectorWindowViewModel = null;

            MapControl = null;
            _gisMapModel = null;
        }

        public void Dispose()
        {
            // Standard dispose pattern; SuppressFinalize tells the runtime not to run a finalizer
            // for this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
