/*
 * Hosts a GIS map in a view item. It builds the map model, view model and view, then wires their
 * events to the view item and the workroom. It also keeps short-lived map state (center, scale,
 * active building and level) in a store keyed by workroom and view item. The constructor resolves
 * the store, runs Initialize and then starts loading the map without awaiting it. State is
 * captured when the view item or workroom loses selection or the holder closes, and restored once
 * after the map control reports initialization. Close captures state, then saves the map or
 * cancels its load, and finally disposes everything.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Autofac;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Common.Telemetry;
using VideoOS.GisMapCommunication;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.IoC;
using VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.SessionState;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.View;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.Gis;
using VideoOS.UI.Common.Facilitators;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Common.SharedComponent.Options;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microphone = VideoOS.Shared.ServerAPI.Microphone;
using Speaker = VideoOS.Shared.ServerAPI.Speaker;
using OptionGisMapKeepState = VideoOS.RemoteClient.Application.Managers.OptionManagers.OptionGisMapKeepState;

namespace VideoOS.RemoteClient.Plugin.GisMap
{
    public class GisMapContentHolder : ContentHolderBase, IToolBarItemSendCameraToSmartWallProvider, IGisMapContentHolderViewControl, IRelatedToAudioDevices, IDisposable
    {
        /// <summary>
        /// Static, so every instance shares one logger; it is used only for debug messages when
        /// capturing, restoring or resetting transient state throws.
        /// </summary>
        private static readonly ILogger _transientStateLogger = global::VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        /// <summary>
        /// Data Collection Interval for changed location data
        /// </summary>
        public const int DataCollectionByMilliseconds = 100;

        public const double ForcedMinScaleToCluster = 1500;

        [NotNull]
        private GisMapViewModel _gisMapViewModel;
        [NotNull]
        private GisMapView _gisMapView;
        /// <summary>
        /// Guards the lazy creation in MapModel so that concurrent first reads create only one
        /// model.
        /// </summary>
        private readonly object _modelLock = new object();
        /// <summary>
        /// Backing field for MapModel. Some methods read it directly so they neither create a model
        /// nor hit the ObjectDisposedException thrown after disposal; DisposeReferences sets it
        /// back to null.
        /// </summary>
        private IGisMapModel _mapModel;
        private ContentHolderDrarivelMessageManager _drarivelMessageManager;
        private readonly ISmartMapTransientStateStore _transientStateStore;
        /// <summary>
        /// Remembers whether this view item was the selected one at the last selection change, so
        /// that only a change from selected to unselected triggers a capture.
        /// </summary>
        private bool _wasSelectedViewItem;
        /// <summary>
        /// Set after a successful save so that later deselections or Close do not overwrite the
        /// snapshot; only ResetTransientStateToDefault clears it.
        /// </summary>
        private bool _transientStateCaptured;
        /// <summary>
        /// Set once a stored snapshot has been found and applied, so a repeated MapInitialized does
        /// not restore again; ResetTransientStateToDefault clears it.
        /// </summary>
        private bool _transientStateRestoreAttempted;
        /// <summary>
        /// Set at the start of Dispose(bool); MapModel throws and the transient-state and workspace
        /// handlers return early once it is true.
        /// </summary>
        internal bool _disposed;

        public GisMapViewItem ViewItem
        {
            get
            {
                return (GisMapViewItem)_viewItem;
            }
        }

        private IUIComponentControlBase UiComponentControl
        {
            get
            {
                return _uiComponentControl;
            }
        }

        /// <summary>
        /// The model is created on first read through GisMapViewFacade with this workroom, and the
        /// same instance is returned afterwards. The disposed check runs before the lock.
        /// </summary>
        internal IGisMapModel MapModel
        {
            get
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(nameof(GisMapContentHolder));
                }

                lock (_modelLock)
                {
                    if (_mapModel == null)
                    {
                        _mapModel = GisMapViewFacade.CreateGisMapModel(base.Workroom);
                    }
                }

                return _mapModel;
            }
        }

        /// <summary>
        /// The same stack instance is handed to the view model, which is where navigation history
        /// entries are pushed and popped.
        /// </summary>
        [NotNull]
        private System.Collections.Generic.Stack<NavigationHistoryEntry> _navigationsHistory = new System.Collections.Generic.Stack<NavigationHistoryEntry>();

        /// <summary>
        /// Order matters here. The store is resolved first, Initialize builds the model, view model
        /// and view, and only then does LoadMapBy start the asynchronous map load.
        /// </summary>
        public GisMapContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : base(viewItem, workroom)
        {
            // If nothing is resolved the field stays null, and capture and restore then return
            // without doing anything.
            NotRecommendedIoCUtils.TryResolveDependency(out _transientStateStore);

            Initialize(_workroom);
            LoadMapBy(GisMapViewItem.MapId);
        }

        public IMapExtentManager MapExtentManager => _gisMapViewModel.MapExtentManager;

        /// <summary>
        /// Each step relies on the ones before it. Startup and home location are written into
        /// MapModel.Settings before the view model is built. The view needs the view model. The
        /// message manager is initialized once the view exists. SubscribeEvents runs last because
        /// it hooks the view and the view model's map control.
        /// </summary>
        private void Initialize(IWorkroom workroom)
        {
            // Map position changes pass through a buffer with a delay of
            // DataCollectionByMilliseconds, then go out as the
            // "SmartClient.SmartMapPositionChangedIndication" message through EnvironmentManager.
            _drarivelMessageManager = new ContentHolderDrarivelMessageManager(this, workroom,
                new EventDrivenBufferWithDelay<SmartMapPositionData>(
                    data => EnvironmentManager.Instance.PostMessage(new Message("SmartClient.SmartMapPositionChangedIndication", data)),
                    DataCollectionByMilliseconds));
            UpdateStartupLocation();
            UpdateHomeLocationInModel();
            InitializeGisMapViewModel();
            InitialiseGisMapView();
            ToolbarItemSendCameraToSmartWallProviderUpdate();
            _drarivelMessageManager.Initialize();
            SubscribeEvents();
        }

        private void InitializeGisMapViewModel()
        {
            // The button and selector visibility flags are copied from the view item only here, so
            // later changes on the view item are not reflected.
            _gisMapViewModel = new GisMapViewModel(_workroom, MapModel, _navigationsHistory)
            {
                IsLocationSelectionVisible = ViewItem.IsLocationSelectorVisible,
                IsBackButtonVisible = ViewItem.IsBackButtonVisible,
                IsHomeButtonVisible = ViewItem.IsHomeButtonVisible,
                IsReCenterButtonVisible = ViewItem.IsReCenterButtonVisible
            };
        }

        /// <summary>
        /// Declared async void, so callers cannot await the load or observe its exceptions; the
        /// constructor returns while the map is still loading.
        /// </summary>
        internal async void LoadMapBy(Guid mapId)
        {
            await MapModel.LoadMapAsync(mapId, MapModel.UiContext);
        }

        private void InitialiseGisMapView()
        {
            // SetContent places the new view into the UI component under the name
            // "SmartMapViewItem".
            _gisMapView = CreateGisMapView();
            UiComponentControl.SetContent(_gisMapView, "SmartMapViewItem");
        }

        private GisMapView CreateGisMapView()
        {
            return new GisMapView(_gisMapViewModel) { FocusVisualStyle = null };
        }

        /// <summary>
        /// Also runs from GisMapViewItem_PropertyChangedEvent when the view item's home location id
        /// differs from the model's.
        /// </summary>
        internal void UpdateHomeLocationInModel()
        {
            // If we have map locations data sent by dragging then we don't want to override it with the default one here
            var locationsData = ViewItem.DragMapToSmartWallData;
            if (!locationsData.HasInfo(base.Workroom))
            {
                MapModel.Settings.HomeLocationId = ViewItem.HomeLocationId;
            }
        }

        /// <summary>
        /// Drag data takes priority. With it, the position and its current scale are used; without
        /// it, the view item's startup position is used with the configured default zoom to a
        /// camera marker. If the chosen position is blank, the model settings are left untouched.
        /// </summary>
        internal void UpdateStartupLocation()
        {
            double maxScaleToFit;

            var locationsData = ViewItem.DragMapToSmartWallData;
            string startupPosition;
            if (locationsData.HasInfo(base.Workroom))
            {
                startupPosition = locationsData.StartupPosition;
                maxScaleToFit = locationsData.CurrentScale;
            }
            else
            {
                startupPosition = ViewItem.StartupPosition;
                maxScaleToFit = ClientApplicationConfiguration.SmartMap_DefaultZoomToCameraMarker;
            }

            // Only override, if we have data
            if (!string.IsNullOrWhiteSpace(startupPosition))
            {
                // The position string is parsed into a GisPoint and then converted to the model's
                // MapPoint type.
                MapModel.Settings.HomeLocationPosition = (MapPoint)new Shared.Gis.GisPoint(startupPosition);

                var allZoomLevels = ZoomLevels.GetZoomLevels<ThinkGeo.Core.ZoomLevelSet>();
                // Picks the first scale in the returned list that is not greater than
                // maxScaleToFit. With a list of 10000, 5000, 2000 and 1000 and a maximum of 3000,
                // the result is 2000. If no scale qualifies, FirstOrDefault yields 0.
                var scaleBelowMaxScale = allZoomLevels.FirstOrDefault(scale => scale <= maxScaleToFit);
                MapModel.Settings.HomeLocationScale = scaleBelowMaxScale;
            }
        }

        /// <summary>
        /// Searches only MapItemLayer layers and stops at the first item whose Id matches. A match
        /// is activated only when it is a PointMapItem; other item types and missing ids are
        /// ignored.
        /// </summary>
        private async System.Threading.Tasks.Task ForceActivateMapItem(Guid mapItemId)
        {
            var pointLayer = _mapModel.Layers
                .OfType<MapItemLayer>();

            IMapItem mapItem = null;
            foreach (var mapItemLayer in pointLayer)
            {
                mapItem = mapItemLayer.Items
                    .FirstOrDefault(x => x.Id == mapItemId);

                if (mapItem != null)
                {
                    break;
                }
            }

            if (mapItem != null)
            {
                var pointMapItem = mapItem as PointMapItem;

                if (pointMapItem != null)
                    await pointMapItem.ForceActivateAsync();
            }
        }

        /// <summary>
        /// Copies the model's home location back to the view item, the reverse of
        /// UpdateHomeLocationInModel. If that raises PropertyChangedEvent, the handler sees equal
        /// ids and does nothing.
        /// </summary>
        private void SetNewHomeLocation()
        {
            ViewItem.HomeLocationId = MapModel.Settings.HomeLocationId;
        }

        private void SubscribeEvents()
        {
            _gisMapView.HeadlineDoubleClicked += View_OnMouseDoubleClick;
            _gisMapView.PreviewMouseDown += View_PreviewMouseDown;
            _gisMapViewModel.MapControl.MapInitialized += MapControl_MapInitializedAsync;
            MapModel.Settings.HomeLocationChanged += MapModel_HomeLocationChanged;
            ViewItem.PropertyChangedEvent += GisMapViewItem_PropertyChangedEvent;
            base.Workroom.ViewSelector.SelectedViewItemChanged += GisMapViewItem_ApplicationControllerOnSelectedViewItemChanged;
            base.Workroom.SelectionChanged += Workroom_SelectionChanged;
            base.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChanged;
            // The starting selection is recorded after subscribing, so the first
            // SelectedViewItemChanged can detect a change away from this item.
            _wasSelectedViewItem = base.Workroom.ViewSelector.SelectedViewItem == ViewItem;
        }

        /// <summary>
        /// Does two separate things. Microphones are unmuted when the newly selected item is a
        /// GisMapViewItem and this holder is Selected. State is captured when this item changes
        /// from selected to not selected; for example, true then false captures, while false then
        /// false does nothing.
        /// </summary>
        private void GisMapViewItem_ApplicationControllerOnSelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            var selectedGisMapViewItem = e.ViewItem as GisMapViewItem;
            if (selectedGisMapViewItem is not null && Selected)
            {
                MapModel.GisMapAudioController.UnmuteAllMicrophones();
            }

            var isSelectedViewItem = ReferenceEquals(e.ViewItem, ViewItem);
            if (_wasSelectedViewItem && !isSelectedViewItem)
            {
                CaptureTransientStateSafe();
            }

            _wasSelectedViewItem = isSelectedViewItem;
        }

        /// <summary>
        /// Deselecting the whole workroom captures state, whichever view item is selected.
        /// </summary>
        private void Workroom_SelectionChanged(object sender, WorkroomSelectionChangedEventArgs e)
        {
            if (!e.IsSelected)
            {
                CaptureTransientStateSafe();
            }
        }

        public event EventHandler MapInitialized;

        /// <summary>
        /// Runs in this order: raise MapInitialized, apply layer visibility from drag data,
        /// force-activate the remembered map item, then restore transient state. Because restore
        /// comes last, a saved camera position overrides earlier navigation. ConfigureAwait(true)
        /// keeps the continuation on the captured context.
        /// </summary>
        private async void MapControl_MapInitializedAsync(object sender, EventArgs e)
        {
            MapInitialized?.Invoke(this, EventArgs.Empty);
            var locationsData = ViewItem.DragMapToSmartWallData;
            if (locationsData.HasInfo(base.Workroom) && _mapModel.Layers != null)
            {
                foreach (var layerDragInfo in locationsData.LayerDragInfos)
                {
                    // Layers are matched by Id; drag entries for layers that are not present are
                    // skipped.
                    var layer = _mapModel.Layers.FirstOrDefault(x => x.Id == layerDragInfo.Id);
                    if (layer != null)
                    {
                        layer.IsVisible = layerDragInfo.IsVisible;
                    }
                }
            }
            if (ViewItem.ActivatedMapItemId != Guid.Empty)
            {
                await ForceActivateMapItem(ViewItem.ActivatedMapItemId);
            }

            await TryRestoreTransientStateAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Mirrors SubscribeEvents. It reads _mapModel instead of MapModel because Dispose sets
        /// _disposed before calling this, so MapModel would throw.
        /// </summary>
        private void UnsubscribeEvents()
        {
            if (_gisMapView != null)
            {
                _gisMapView.HeadlineDoubleClicked -= View_OnMouseDoubleClick;
                _gisMapView.PreviewMouseDown -= View_PreviewMouseDown;
                _gisMapViewModel.MapControl.MapInitialized -= MapControl_MapInitializedAsync;
            }
            ViewItem.PropertyChangedEvent -= GisMapViewItem_PropertyChangedEvent;
            base.Workroom.ViewSelector.SelectedViewItemChanged -= GisMapViewItem_ApplicationControllerOnSelectedViewItemChanged;
            base.Workroom.SelectionChanged -= Workroom_SelectionChanged;
            base.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChanged;

            if (_mapModel != null)
            {
                _mapModel.Settings.HomeLocationChanged -= MapModel_HomeLocationChanged;
            }
        }

        private void MapModel_HomeLocationChanged(object sender, EventArgs e)
        {
            SetNewHomeLocation();
        }

        private void GisMapViewItem_PropertyChangedEvent(object sender, EventArgs e)
        {
            if (ViewItem.HomeLocationId != MapModel.Settings.HomeLocationId)
            {
                UpdateHomeLocationInModel();
            }
        }

        private void View_OnMouseDoubleClick(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            FireDoubleClickEvent();
        }

        private void View_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            FireClickEvent();
        }

        /// <summary>
        /// CaptureTransientStateSafe must run before Dispose, because it returns early once
        /// _disposed is set. In setup mode the map is saved; otherwise any running load is
        /// cancelled. The map control is closed before disposal releases the view model.
        /// </summary>
        public override void Close()
        {
            CancellationTokenHandler.CancelToken();
            CaptureTransientStateSafe();
            _drarivelMessageManager.Close();
            if (MapModel.ModelController.IsApplicationInSetupMode)
            {
                MapModel.SaveMap(MapModel.UiContext);
            }
            else
            {
                if (MapModel.LoadCancellationTokenSource != null)
                {
                    MapModel.LoadCancellationTokenSource.Cancel();
                }
            }
            _gisMapViewModel.MapControl.Close();
            Dispose();
            base.Close();
        }

        /// <summary>
        /// A workroom without an id gets the default key; callers check IsEmpty and then skip the
        /// store.
        /// </summary>
        private SmartMapStateKey BuildTransientStateKey()
        {
            if (base.Workroom.Id == Guid.Empty)
            {
                return default;
            }

            return new SmartMapStateKey(base.Workroom.Id, ViewItem.Id);
        }

        /// <summary>
        /// Every failure is logged at debug level and swallowed, so Close and the selection
        /// handlers keep going. With the keep-state option disabled, any stored entry is removed
        /// instead of saved. The building and level ids stay null when no building is active.
        /// </summary>
        private void CaptureTransientStateSafe()
        {
            try
            {
                if (_transientStateCaptured || _disposed || _transientStateStore == null)
                {
                    return;
                }

                var key = BuildTransientStateKey();
                if (key.IsEmpty)
                {
                    return;
                }

                if (ApplicationSettings.SmartMapKeepState == OptionGisMapKeepState.Disabled)
                {
                    _transientStateStore.Remove(key);
                    return;
                }

                if (_gisMapViewModel == null || _mapModel == null)
                {
                    return;
                }

                var extentManager = _gisMapViewModel.MapExtentManager;
                if (extentManager == null)
                {
                    return;
                }

                var center = extentManager.GetCenter();
                var scale = extentManager.CurrentScale;

                // Null-conditional access, because a model may have no buildings controller or no
                // active building.
                var activeBuildingId = _mapModel.BuildingsController?.ActiveBuilding?.Id;
                var selectedLevelId = _mapModel.BuildingsController?.ActiveBuilding?.SelectedLevel?.Id;

                var snapshot = new SmartMapTransientSnapshot(center, scale, activeBuildingId, selectedLevelId);
                _transientStateStore.Save(key, snapshot);
                _transientStateCaptured = true;
            }
            catch (Exception ex)
            {
                _transientStateLogger.LogDebug(ex, "Failed to capture SmartMap transient state");
            }
        }

        /// <summary>
        /// The attempted flag is set only once a snapshot exists. If nothing was stored yet, a
        /// later MapInitialized can still restore. Like capture, it logs and swallows exceptions.
        /// </summary>
        private async System.Threading.Tasks.Task TryRestoreTransientStateAsync()
        {
            try
            {
                if (_transientStateRestoreAttempted || _disposed || _transientStateStore == null)
                {
                    return;
                }

                var key = BuildTransientStateKey();
                if (key.IsEmpty)
                {
                    return;
                }

                if (ApplicationSettings.SmartMapKeepState == OptionGisMapKeepState.Disabled)
                {
                    _transientStateStore.Remove(key);
                    return;
                }

                // A stored null snapshot counts the same as a missing entry.
                if (!_transientStateStore.TryGet(key, out var snapshot) || snapshot == null)
                {
                    return;
                }

                _transientStateRestoreAttempted = true;

                // Restore building/level first so the camera isn't changed behind the building view.
                if (snapshot.ActiveBuildingId.HasValue)
                {
                    var building = _mapModel?.BuildingsController?.Buildings?.FirstOrDefault(b => b.Id == snapshot.ActiveBuildingId.Value);
                    if (building != null)
                    {
                        await _mapModel.BuildingsController.ActivateBuildingAsync(building).ConfigureAwait(true);

                        // The level is selected only after the building activation has completed.
                        TrySelectLevelIfPresent(building, snapshot.SelectedLevelId);
                    }
                }

                // An empty center means no position was captured, so the camera is not moved; the
                // building restore above still applies.
                if (snapshot.Center != MapPoint.EmptyMapPoint)
                {
                    _gisMapViewModel.NavigateTo(snapshot.Center, snapshot.Scale);
                }
            }
            catch (Exception ex)
            {
                _transientStateLogger.LogDebug(ex, "Failed to restore SmartMap transient state");
            }
        }

        /// <summary>
        /// Does nothing when no level id is given, when Levels is null, or when no non-null level
        /// has that id; SelectLevelBy only receives ids that are known to exist.
        /// </summary>
        private static void TrySelectLevelIfPresent(IMapBuilding building, Guid? selectedLevelId)
        {
            if (!selectedLevelId.HasValue)
            {
                return;
            }

            var hasLevel = building.Levels != null && building.Levels.Any(l => l != null && l.Id == selectedLevelId.Value);
            if (hasLevel)
            {
                building.SelectLevelBy(selectedLevelId.Value);
            }
        }

        /// <summary>
        /// Every workspace state change reaches this handler; a reset happens only while the
        /// application is in setup mode.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChanged(object sender, WorkSpaceStateEventArgs e)
        {
            if (_disposed)
            {
                return;
            }

            // Forward Work Space reset: when entering setup mode, clear transient state and return to default view.
            if (MapModel.ModelController.IsApplicationInSetupMode)
            {
                ResetTransientStateToDefault();
            }
        }

        /// <summary>
        /// Removes the stored entry and clears both flags, so the next deselection captures again
        /// and the next map initialization may restore. It then deactivates any building and moves
        /// to the home position and scale from the model settings. The ViewItem's saved settings
        /// are not changed.
        /// </summary>
        internal void ResetTransientStateToDefault()
        {
            try
            {
                var key = BuildTransientStateKey();
                if (!key.IsEmpty)
                {
                    _transientStateStore?.Remove(key);
                }

                _transientStateCaptured = false;
                _transientStateRestoreAttempted = false;

                // Return to default view (home/startup) without changing persisted configuration.
                _mapModel?.BuildingsController?.DeactivateActiveBuilding();

                if (_gisMapViewModel != null && _mapModel != null)
                {
                    _gisMapViewModel.NavigateTo(_mapModel.Settings.HomeLocationPosition, _mapModel.Settings.HomeLocationScale);
                }
            }
            catch (Exception ex)
            {
                _transientStateLogger.LogDebug(ex, "Failed to reset SmartMap transient state to default");
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Calling it more than once does nothing. _disposed is set before cleanup, so handlers
            // that run during teardown see the holder as disposed.
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            UnsubscribeEvents();
            DisposeReferences();
        }
        /// <summary>
        /// Releases the message manager, view, view model and map model (the model only if it
        /// implements IDisposable), then nulls the fields so the objects are no longer referenced.
        /// </summary>
        private void DisposeReferences()
        {
            _drarivelMessageManager.Dispose();
            _drarivelMessageManager = null;
            _gisMapView.Dispose();
            _gisMapViewModel.Dispose();
            (_mapModel as IDisposable)?.Dispose();
            _gisMapView = null;
            _gisMapViewModel = null;
            _mapModel = null;
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because Dispose(bool) does nothing when called with
            // disposing set to false.
            GC.SuppressFinalize(this);
        }

        #region IToolBarItemSendCameraToSmartWallProvider
        /// <summary>
        /// Called by BuildSubItems
        /// </summary>
        /// <param name="toolBarItem"></param>
        public void SendCameraToSmartWallSetToolBarItem(ToolBarItemSendCameraToSmartWall toolBarItem)
        {
            // Stores the item that ToolbarItemSendCameraToSmartWallProviderUpdate and
            // SendCameraToSmartWallSubitemsRootShown operate on.
            _toolBarItemSendCameraToSmartWall = toolBarItem;
        }

        /// <summary>
        /// Checks if we should enable the button for send to SmartWall.
        /// </summary>
        private void ToolbarItemSendCameraToSmartWallProviderUpdate()
        {
            // This only ever enables the button; if there are no video walls or monitors, the
            // state stays as it was.
            if (ControllerManager.ApplicationController.VideoWallManager.HasVideoWallAndMonitors)
            {
                _toolBarItemSendCameraToSmartWall.State = State.Enabled;
            }
        }

        /// <summary>
        /// Clear the list on open again
        /// </summary>
        public void SendCameraToSmartWallSubitemsRootShown()
        {
            // Sub-items are rebuilt from this view item every time the root is shown, passing null
            // as the first argument.
            _toolBarItemSendCameraToSmartWall.BuildSubItems(null, ViewItem);
        }

        private ToolBarItemSendCameraToSmartWall _toolBarItemSendCameraToSmartWall = null;
        #endregion IToolBarItemSendCameraToSmartWallProvider

        #region IGisMapContentHolderViewControl
        /// <summary>
        /// This and the following members read straight from the view model and do not check
        /// _disposed.
        /// </summary>
        public System.Collections.Generic.List<double> Scales => _gisMapViewModel.Scales;

        public double CurrentScale => _gisMapViewModel.MapExtentManager.CurrentScale;

        public bool IsNotificationMessageShown => _gisMapViewModel.IsNotificationMessageShown;

        public string NotificationMessage => _gisMapViewModel.NotificationMessage;

        /// <summary>
        /// Navigates to a point with the given scale
        /// </summary>
        /// <param name="position">The point to navigate to</param>
        /// <param name="scale">The scale value to navigate with</param>
        public void NavigateTo(VideoOS.RemoteClient.GisMapData.Common.MapPoint position, double scale)
        {
            _gisMapViewModel.NavigateTo(position, scale);
        }

        public bool NavigateTo(Guid locationId)
        {
            return _gisMapViewModel.NavigateTo(locationId);
        }

        public async System.Threading.Tasks.Task<bool> NavigateAndSelectAsync(FQID itemId, DRARIVELItem drarivelItem, double scale)
        {
            var result = await _gisMapViewModel.NavigateAndSelectAsync(itemId, drarivelItem, scale, false);
            return result;
        }

        /// <summary>
        /// Navigates to given extent box
        /// </summary>
        /// <param name="extent"></param>
        public void NavigateTo(VideoOS.RemoteClient.GisMapData.Common.MapRectangle extent)
        {
            _gisMapViewModel.NavigateTo(extent);
        }

        /// <summary>
        /// Gets the center of the map
        /// </summary>
        /// <returns></returns>
        public VideoOS.RemoteClient.GisMapData.Common.MapPoint GetCenter()
        {
            return _gisMapViewModel.GetCenter();
        }

        public void ShowNotificationMessage(string message)
        {
            // The text is assigned before the visibility flag, so the view model already holds the
            // new message when it is marked as shown.
            _gisMapViewModel.NotificationMessage = message;
            _gisMapViewModel.IsNotificationMessageShown = true;
        }

        public void HideNotificationMessage()
        {
            _gisMapViewModel.IsNotificationMessageShown = false;
        }

        /// <summary>
        /// Uses the _mapModel field, not the lazy MapModel property, so no model is created here.
        /// </summary>
        public ILayerFeatures GetFeatures(Guid kind)
        {
            return _mapModel.GetFeatures(kind);
        }

        public void SetFeatures(Guid kind, ILayerFeatures features)
        {
            _mapModel.SetFeatures(kind, features);
        }
        #endregion

        #region IRelatedToAudioDevices
        /// <summary>
        /// Microphones in GIS Map
        /// </summary>
        public System.Collections.Generic.IReadOnlyCollection<Microphone> RelatedMicrophones => GetMicrophonesInMap();

        /// <summary>
        /// Speakers in GIS Map
        /// </summary>
        public System.Collections.Generic.IReadOnlyCollection<Speaker> RelatedSpeakers => GetSpeakersInMap();

        /// <summary>
        /// Active microphones in GIS Map
        /// </summary>
        public System.Collections.Generic.IReadOnlyCollection<Microphone> ActiveRelatedMicrophones => MapModel.GisMapAudioController.GetGisMapActiveMicrophones();

        /// <summary>
        /// Speakers in GIS Map
        /// </summary>
        public System.Collections.Generic.IReadOnlyCollection<Speaker> ActiveRelatedSpeakers => RelatedSpeakers;

        #region private methods
        /// <summary>
        /// Takes every microphone in the server configuration that has a GIS point, not only items
        /// on this map, and returns a read-only snapshot list.
        /// </summary>
        private System.Collections.Generic.IReadOnlyCollection<Microphone> GetMicrophonesInMap()
        {
            var itemsInMap = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllMicrophones
                .Where(x => x.HasGisPoint).ToList();
            return itemsInMap.AsReadOnly();
        }

        private System.Collections.Generic.IReadOnlyCollection<Speaker> GetSpeakersInMap()
        {
            // Always returns an empty collection, so RelatedSpeakers and ActiveRelatedSpeakers are
            // always empty.
            var itemsInMap = new System.Collections.Generic.List<Speaker>();
            return itemsInMap.AsReadOnly();
        }

        #endregion
        #endregion IRelatedToAudioDevices
    }
}
