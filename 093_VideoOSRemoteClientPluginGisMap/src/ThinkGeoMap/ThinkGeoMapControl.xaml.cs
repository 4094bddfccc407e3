/*
 * Hosts the WPF map declared in XAML and connects it to a host controller, turning mouse, key and
 * drag input into selection changes, zooming and request events that depend on the active
 * interaction state. Construction only configures the map; InitializeAsync must run next to create
 * the overlays manager and drag-drop controller, add each model layer as an overlay, hook the
 * input handlers, center on the home location and raise MapInitialized. A left press subscribes to
 * extent changes until release so that a pan is not taken for a click. A nesting counter freezes
 * refreshes, and Dispose cancels any pending refresh, unhooks handlers and disposes the managers
 * and the map.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.DragDrop;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using ThinkGeo.Core;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.UI.Common.WPF.Utilities;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    /// <summary>
    /// Interaction logic for ThinkGeoMapControl.xaml
    /// </summary>
    public partial class ThinkGeoMapControl : UserControl, IThinkGeoMapControl
    {
        /// <summary>
        /// Set only in InitializeAsync and cleared in Dispose; the mouse-up, redraw and drop paths
        /// use it without a null check, so they assume initialization has finished.
        /// </summary>
        private IThinkGeoMapExtentManager _mapExtentManager;
        /// <summary>
        /// Supplies the drop targets that GetDropHandler searches; it is built in InitializeAsync
        /// on top of the overlays manager.
        /// </summary>
        private DragDropController _dragDropController;
        /// <summary>
        /// Owns the overlays for layers, the building overlay and the selection helper; disposed
        /// and set to null in DisposeNullableMembers.
        /// </summary>
        private ThinkGeoOverlaysManager _thinkGeoOverlaysManager;
        /// <summary>
        /// Passed by reference to CancellationTokenHandler.CancelToken before each refresh and on
        /// dispose, so a new RefreshAsync cancels one still running.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Stays true until InitializeAsync has added the layers and hooked the handlers;
        /// RefreshAsync returns early while it is set.
        /// </summary>
        private bool _isInitializing = true;
        /// <summary>
        /// Set when the extent changes while the left button is held between press and release, so
        /// that release is not treated as a click.
        /// </summary>
        private bool _isPanningMap;
        private readonly IZoomHandler _zoomHandler;
        /// <summary>
        /// Nesting depth for FreezeUIAsync; any value above zero makes RefreshAsync skip.
        /// </summary>
        private int _freezeUI;
        /// <summary>
        /// When false, clicks and hover hit tests on the map are ignored.
        /// </summary>
        private bool _isMapContentHitTestVisible = true;

        /// <summary>
        /// Null until InitializeAsync and again after Dispose; most members below dereference it
        /// directly.
        /// </summary>
        public IThinkGeoController HostController { get; private set; }

        /// <summary>
        /// Forwards to the host controller's interaction state controller, so it can only be used
        /// after InitializeAsync.
        /// </summary>
        public InteractionState ActiveInteractionState
        {
            get
            {
                return HostController.InteractionStateController.ActiveInteractionState;
            }
            set
            {
                HostController.InteractionStateController.ActiveInteractionState = value;
            }
        }


        public IThinkGeoMapExtentManager MapExtentManager
        {
            get
            {
                return _mapExtentManager;
            }
        }


        /// <summary>
        /// Returns the first MapItemsOverlay among the map's overlays, or null when none has been
        /// added yet.
        /// </summary>
        [CanBeNull]
        public IClusteringOverlay ItemsOverlay
        {
            get
            {
                return ThinkGeoWpfMap.Overlays.OfType<MapItemsOverlay>().FirstOrDefault();
            }
        }

        [NotNull]
        public IThinkGeoOverlaysManager OverlaysManager
        {
            get
            {
                return _thinkGeoOverlaysManager;
            }
        }

        /// <summary>
        /// The null-conditional call yields null before initialization, after disposal, or when the
        /// manager has no building overlay.
        /// </summary>
        [CanBeNull]
        public BuildingOverlay BuildingOverlay
        {
            get
            {
                return _thinkGeoOverlaysManager?.TryGetBuildingOverlay();
            }
        }

        internal IBuildingsInExtentManager BuildingsInExtentManager
        {
            get
            {
                return HostController.ViewModel.BuildingsInExtentManager;
            }
        }

        /// <summary>
        /// Set only by Close; nothing here clears it.
        /// </summary>
        internal bool IsClosing { get; private set; }

        public event EventHandler<EventArgs> MapInitialized;

        /// <summary>
        /// Raised once, as the last step of InitializeAsync.
        /// </summary>
        protected virtual void FireMapInitialized()
        {
            MapInitialized?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> MapReadyChanged;

        /// <summary>
        /// Raised from OnAllOverlaysRendered.
        /// </summary>
        protected virtual void FireMapReadyChanged()
        {
            MapReadyChanged?.Invoke(this, new EventArgs());
        }

        public event EventHandler<AddLinkRequestEventArgs> AddLinkRequested;

        protected virtual void FireAddLinkRequested(MapPoint gisPoint, Point screenPoint)
        {
            AddLinkRequested?.Invoke(
                this,
                new AddLinkRequestEventArgs(
                    gisPoint,
                    screenPoint));
        }


        public event EventHandler<AddLayerRequestEventArgs> AddLayerRequested;

        private void FireAddLayerRequested(MapPoint gisPoint, Point screenPoint)
        {
            AddLayerRequested?.Invoke(
                this,
                new AddLayerRequestEventArgs(
                    gisPoint,
                    screenPoint));
        }

        public event EventHandler<AddLocationRequestEventArgs> AddLocationRequested;

        private void FireAddLocationRequested(MapPoint gisPoint, Point screenPoint, double scale)
        {
            AddLocationRequested?.Invoke(
                this,
                new AddLocationRequestEventArgs(
                    gisPoint,
                    screenPoint,
                    scale));
        }

        public event EventHandler<AddDrarivelItemRequestEventArgs> AddDrarivelItemRequested;

        /// <summary>
        /// Raised for the AddMobileServerItem interaction state; only the map point is passed, no
        /// screen point.
        /// </summary>
        private void FireAddDrarivelItemRequested(MapPoint gisPoint)
        {
            AddDrarivelItemRequested?.Invoke(this, new AddDrarivelItemRequestEventArgs(gisPoint));
        }

        public event EventHandler<AddBuildingRequestEventArgs> AddBuildingRequested;

        private void FireAddBuildingRequested(MapPoint gisPoint, Point screenPoint)
        {
            AddBuildingRequested?.Invoke(this, new AddBuildingRequestEventArgs(gisPoint, screenPoint));
        }

        public event EventHandler<ContextMenuRequestEventArgs> ContextMenuRequested;

        /// <summary>
        /// The buildings list comes from the building overlay's hit test and is empty, not null,
        /// when there is no building overlay.
        /// </summary>
        private void FireContextMenuRequested(List<IMapBuilding> buildings, MapPoint gisPoint, Point screenPoint)
        {
            ContextMenuRequested?.Invoke(
                this,
                new ContextMenuRequestEventArgs(
                    buildings,
                    gisPoint,
                    screenPoint));
        }

        /// <summary>
        /// Configures the map only; no input handler is hooked until InitializeAsync, so the
        /// control ignores input before then.
        /// </summary>
        public ThinkGeoMapControl(IZoomHandler zoomHandler)
        {
            IsClosing = false;
            InitializeComponent();
            // A DefaultZoomHandler is given this map before it is stored; any other handler is
            // kept as-is and must already know its map.
            if (zoomHandler is DefaultZoomHandler defaultZoomHandler)
            {
                defaultZoomHandler.Map = ThinkGeoWpfMap;
            }
            _zoomHandler = zoomHandler;
            // LogLevel is reached through the type, so this static setting applies beyond this
            // instance.
            ThinkGeoDebugger.LogLevel = ThinkGeoLogLevel.Verbose;


            HideMapUi();
            ThinkGeoWpfMap.MapFocusMode = MapFocusMode.Pointer;
            ThinkGeoWpfMap.ExtentOverlay.RotationMouseButton = MapMouseButton.Left;
        }

        /// <summary>
        /// The order matters: the map is initialized with the message controller and logger first,
        /// the overlays manager must exist before the drag-drop controller that takes it, and
        /// layers are added before handlers are hooked.
        /// </summary>
        internal async Task InitializeAsync([NotNull] IThinkGeoController hostController, [NotNull] IThinkGeoMapExtentManager mapExtentManager)
        {
            mapExtentManager.NullCheck(nameof(mapExtentManager));
            hostController.NullCheck(nameof(hostController));

            HostController = hostController;
            var model = hostController.Model;

            ThinkGeoWpfMap.Initialize(HostController.Workroom.WindowManager.ControllerManager.ClientMessageController, HostController.Model.Logger);
            _mapExtentManager = mapExtentManager;

            _thinkGeoOverlaysManager = new ThinkGeoOverlaysManager(hostController, this, ThinkGeoWpfMap.Overlays);
            _dragDropController = new DragDropController(model, _thinkGeoOverlaysManager);
            // Each layer is awaited before the next starts, so overlays are added in the order of
            // model.Layers.
            foreach (var layer in model.Layers)
            {
                await AddLayerAsync(layer);
            }

            AddUiEventHandlers();
            HostController.Model.Indexer.IndexChanged += Indexer_IndexChanged;
            // Cleared before centering on the home location, so refreshes from this point on are
            // no longer skipped.
            _isInitializing = false;
            RefreshOnHomeLocation();

            FireMapInitialized(); 
        }

        /// <summary>
        /// These layer methods delegate to the overlays manager and need InitializeAsync to have
        /// run, since the manager is null before then.
        /// </summary>
        internal async Task AddLayerAsync(MapLayer layer)
        {
            await _thinkGeoOverlaysManager.AddOverlayAsync(layer);
        }

        internal void RemoveLayer(MapLayer layer)
        {
            _thinkGeoOverlaysManager.RemoveOverlay(layer);
        }

        internal void SynchronizeZOrderFor(MapLayer layer)
        {
            _thinkGeoOverlaysManager.MoveOverlay(layer);
        }

        internal void ClearLayers()
        {
            _thinkGeoOverlaysManager.ClearOverlays();
        }

        public void AddPreRenderedOverlay(Guid id, object overlay)
        {
            _thinkGeoOverlaysManager.AddPreRenderedOverlay(id, overlay);
        }

        /// <summary>
        /// Freezes nest: two freezes raise the count to 2, the first unfreeze lowers it to 1, and
        /// the second sets it to 0 and refreshes if doRefreshOnUnfreeze is true. Unfreezing at 0
        /// does nothing, so the count never goes negative. Only the flag of the final unfreeze
        /// decides the refresh, and the count before the call is returned.
        /// </summary>
        public async Task<int> FreezeUIAsync(bool doFreeze = true, bool doRefreshOnUnfreeze = true)
        {
            var prevValue = _freezeUI;
            if (doFreeze)
            {
                _freezeUI++;
            }
            else
            {
                if (_freezeUI > 1)
                {
                    _freezeUI--;
                }
                else
                {
                    if (_freezeUI == 1)
                    {
                        _freezeUI = 0;
                        if (doRefreshOnUnfreeze)
                        {
                            await RefreshAsync();
                        }
                    }
                }
            }
            return prevValue;
        }

        internal bool IsFrozenUI => _freezeUI > 0;

        /// <summary>
        /// Skipped while initializing or frozen; otherwise any earlier refresh is cancelled first
        /// and the whole canvas is cleared and redrawn.
        /// </summary>
        public async Task RefreshAsync()
        {
            if (_isInitializing || IsFrozenUI)
            {
                return;
            }
            CancellationTokenHandler.CancelToken(ref _cancellationTokenSource);
            await ThinkGeoWpfMap.RefreshAsync(OverlayRefreshType.ClearCanvas, _cancellationTokenSource.Token);
        }

        private void RefreshOnHomeLocation()
        {
            var mapSettings = HostController.Model.Settings;
            // The stored home position is latitude/longitude, converted by FromLatLongToBing into
            // the point passed to CenterOn together with the stored home scale.
            var center = mapSettings.HomeLocationPosition.FromLatLongToBing().ToPoint();
            var zoomLevel = mapSettings.HomeLocationScale;
            _mapExtentManager.CenterOn(center, zoomLevel);
        }

        public void OnAllOverlaysRendered()
        {
            FireMapReadyChanged();
        }

        /// <summary>
        /// Maps rendering progress onto the StartIsBusy and EndIsBusy events.
        /// </summary>
        public void OnOverlayRendering(bool inProgress)
        {
            if (inProgress)
            {
                FireStartIsBusy();
                return;
            }
            FireEndIsBusy();
        }


        /// <summary>
        /// Turns off the map's built-in tools and double-click zoom, so double-clicks reach the
        /// mouse handlers here, which zoom through the zoom handler.
        /// </summary>
        private void HideMapUi()
        {
            ThinkGeoWpfMap.MapTools.PanZoomBar.IsEnabled = false;
            ThinkGeoWpfMap.MapTools.ScaleLine.IsEnabled = false;
            ThinkGeoWpfMap.MapTools.Logo.IsEnabled = false;
            ThinkGeoWpfMap.MapTools.MouseCoordinate.IsEnabled = false;
            ThinkGeoWpfMap.ExtentOverlay.DoubleRightClickMode = MapDoubleClickMode.None;
            ThinkGeoWpfMap.ExtentOverlay.DoubleLeftClickMode = MapDoubleClickMode.None;
        }

        /// <summary>
        /// Returns the first drop target whose CanDrop accepts the data; when several would accept,
        /// the order of DropTargets decides.
        /// </summary>
        private IDragDropItemTarget GetDropHandler(IDataObject dataObject)
        {
            return _dragDropController.DropTargets.FirstOrDefault(dropTarget => dropTarget.CanDrop(dataObject));
        }

        /// <summary>
        /// Accepts the drag only in the Editing workspace state and only when some drop target can
        /// take the data; the target also sets the cursor.
        /// </summary>
        private void HandleDraggingIntoMap(DragEventArgs e)
        {
            IDragDropItemTarget handler = null;
            if (CanModifyMap)
            {

                if ((handler = GetDropHandler(e.Data)) != null)
                {
                    handler.SetCursor(e.Data);
                    e.Effects = DragDropEffects.Copy;
                    e.Handled = true;
                    return;
                }
            }
            // Clears every allowed effect bit, so Copy|Move with Copy|Move allowed becomes None;
            // the event is marked handled either way.
            e.Effects = e.Effects & ~e.AllowedEffects;
            e.Handled = true;
        }

        private bool CanModifyMap
        {
            get
            {
                return HostController.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Editing;
            }
        }

        /// <summary>
        /// The setter applies only to the MarkerOverlay instances in the map at the time it runs;
        /// overlays added later are not updated by it.
        /// </summary>
        public bool IsMapContentHitTestVisible
        {
            get
            {
                return _isMapContentHitTestVisible;
            }
            set
            {
                ThinkGeoWpfMap.Overlays.OfType<MarkerOverlay>().ForEach(overlay => overlay.OverlayCanvas.IsHitTestVisible = value);
                _isMapContentHitTestVisible = value;
            }
        }

        public event EventHandler<EventArgs> StartIsBusy;
        public void FireStartIsBusy()
        {
            StartIsBusy?.Invoke(this, new EventArgs());
        }

        public event EventHandler<EventArgs> EndIsBusy;

        public void FireEndIsBusy()
        {
            EndIsBusy?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Must stay in step with RemoveUiEventHandlers so that Dispose unhooks everything hooked
        /// here.
        /// </summary>
        private void AddUiEventHandlers()
        {
            Keyboard.AddPreviewKeyDownHandler(this, ThinkGeoWpfMap_OnPreviewKeyDown);
            Drop += ThinkGeoWpfMap_OnDrop;
            DragEnter += ThinkGeoWpfMap_OnDragEnter;
            DragOver += ThinkGeoWpfMap_OnDragOver;
            MouseMove += ThinkGeoWpfMap_MouseMove;
            MouseLeftButtonDown += ThinkGeoWpfMap_MouseLeftButtonDown;
            MouseLeftButtonUp += ThinkGeoWpfMap_MouseLeftButtonUp;
            MouseRightButtonDown += ThinkGeoWpfMap_MouseRightButtonDown;
            MouseRightButtonUp += ThinkGeoWpfMap_MouseRightButtonUp;
            ThinkGeoWpfMap.Redrawing += ThinkGeoWpfMap_Redrawing;
        }

        private void RemoveUiEventHandlers()
        {
            Keyboard.RemovePreviewKeyDownHandler(this, ThinkGeoWpfMap_OnPreviewKeyDown);
            Drop -= ThinkGeoWpfMap_OnDrop;
            DragEnter -= ThinkGeoWpfMap_OnDragEnter;
            DragOver -= ThinkGeoWpfMap_OnDragOver;
            MouseMove -= ThinkGeoWpfMap_MouseMove;
            MouseLeftButtonDown -= ThinkGeoWpfMap_MouseLeftButtonDown;
            MouseLeftButtonUp -= ThinkGeoWpfMap_MouseLeftButtonUp;
            MouseRightButtonDown -= ThinkGeoWpfMap_MouseRightButtonDown;
            MouseRightButtonUp -= ThinkGeoWpfMap_MouseRightButtonUp;
            ThinkGeoWpfMap.Redrawing -= ThinkGeoWpfMap_Redrawing;
        }

        private async void Indexer_IndexChanged(object sender, EventArgs e)
        {
            // Refreshes the items overlay whenever the index changes; without that overlay the
            // completed task is awaited.
            await (ItemsOverlay?.RequestRefreshAsync() ?? Task.CompletedTask);
        }

        /// <summary>
        /// Return is handled only when a preview of the selected cameras was shown. Delete acts
        /// only when no popup is open, in setup mode and with at least one deletable item selected;
        /// Handled then takes the result of DeleteMapItems.
        /// </summary>
        private void ThinkGeoWpfMap_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch(e.Key)
            {
                case Key.Return when HostController.Model.ModelController.ShowPreviewOfSelectedCameras():
                    e.Handled = true;
                    break;
                case Key.Delete when PopupHelper.GetOpenPopups().FirstOrDefault() == null:
                    var selectedDeletableItems = HostController.Model.ModelController.SelectedItems.OfType<IDeletableMapItem>().ToList();
                    if (HostController.Model.ModelController.IsApplicationInSetupMode && selectedDeletableItems.Any())
                    {
                        e.Handled = HostController.Model.ModelController.DeleteMapItems(selectedDeletableItems);
                    }
                    break;
            }
        }

        /// <summary>
        /// The drop point is taken relative to the map. A level is passed only when the target
        /// supports building drops and the hit test selects a building, otherwise null; a same-type
        /// selection is started before the target handles the drop.
        /// </summary>
        private void ThinkGeoWpfMap_OnDrop(object sender, DragEventArgs e)
        {

            var handler = GetDropHandler(e.Data);
            if (handler != null)
            {
                var screenDropPoint = e.GetPosition(ThinkGeoWpfMap);
                MapLevel mapLevel = null;
                if (handler.SupportsDropOnBuilding)
                {
                    var hitTestBuilding = BuildingOverlay?.TrySelectBuilding(screenDropPoint) ?? false;
                    if(hitTestBuilding)
                    {
                        mapLevel = HostController.Model.BuildingsController.ActiveBuilding.SelectedLevel;
                    }
                }
                e.Handled = true;
                OverlaysManager.SelectionHelper.StartSelection(new SelectionOptions(SelectionType.SameType));
                handler.HandleDropAsync(e, _mapExtentManager.ToWorldCoordinate(screenDropPoint), mapLevel);
            }
        }

        private void ThinkGeoWpfMap_OnDragEnter(object sender, DragEventArgs e)
        {
            HandleDraggingIntoMap(e);
        }

        private void ThinkGeoWpfMap_OnDragOver(object sender, DragEventArgs e)
        {
            HandleDraggingIntoMap(e);
        }

        /// <summary>
        /// Clears the selection and item highlighting, refreshes the view zone overlay if present,
        /// hides camera previews, then tries to select a building under the click.
        /// </summary>
        private async void ResetMapItemsSelection(Point mousePositionRelativeToMap)
        {
            OverlaysManager.SelectionHelper.ResetSelection();
            ItemsOverlay?.OnAllItemsDeselected();
            await (OverlaysManager.GetOverlay<ViewZoneOverlay>()?.RequestRefreshAsync() ?? Task.CompletedTask);
            HostController.Model.ModelController.HidePreviewOfCameras();
            _thinkGeoOverlaysManager.TryGetBuildingOverlay()?.TrySelectBuilding(mousePositionRelativeToMap);
        }

        /// <summary>
        /// States not listed in the switch do nothing, but OnMapClicked is still called for every
        /// click that passes the hit-test check.
        /// </summary>
        private void OnMapLeftClick(Point mousePositionRelativeToMap, MapPoint mapPoint)
        {
            if (!IsMapContentHitTestVisible)
            {
                return;
            }

            InteractionState interactionState = ActiveInteractionState;
            switch (interactionState)
            {
                case InteractionState.Default:
                case InteractionState.DefiningCameraViewZone:
                case InteractionState.EditingCameraViewZone:
                    ResetMapItemsSelection(mousePositionRelativeToMap);
                    break;
                case InteractionState.AddLink:
                    FireAddLinkRequested(mapPoint, mousePositionRelativeToMap);
                    break;
                case InteractionState.AddLayer:
                    BuildingOverlay?.TrySelectBuilding(mousePositionRelativeToMap);
                    FireAddLayerRequested(mapPoint, mousePositionRelativeToMap);
                    break;
                case InteractionState.AddLocation:
                    FireAddLocationRequested(mapPoint, mousePositionRelativeToMap, ThinkGeoWpfMap.CurrentScale);
                    break;
                case InteractionState.AddMobileServerItem:
                    FireAddDrarivelItemRequested(mapPoint);
                    break;
                case InteractionState.AddBuilding:
                    // Only this case converts to screen coordinates; the other cases pass the
                    // point relative to this control.
                    FireAddBuildingRequested(mapPoint, PointToScreen(mousePositionRelativeToMap));
                    break;
            }
            HostController.InteractionStateController.OnMapClicked();
            // Carries the Conditional("DEBUG") attribute, so the call is dropped from builds
            // without the DEBUG symbol.
            __DumpClickInfo(HostController.Model.InteractionStateController.ActiveInteractionState, mousePositionRelativeToMap, mapPoint);
        }

        [Conditional("DEBUG")]
        private void __DumpClickInfo(InteractionState interactionState, Point screenPoint, MapPoint mapPoint)
        {
        }

        private void OnMapRightClick(Point screenPoint, MapPoint mapPoint)
        {
            if (!IsMapContentHitTestVisible)
            {
                return;
            }
            // Collects the buildings under the mouse for the context menu; afterwards the
            // interaction state is reset to Default unless a camera view zone is being defined.
            var buildings = BuildingOverlay?.GetBuildingsAtMousePosition() ?? new List<IMapBuilding>();
            FireContextMenuRequested(buildings, mapPoint, screenPoint);
            HostController.Model.InteractionStateController.ResetToDefaultIf(interactionState => interactionState != InteractionState.DefiningCameraViewZone);
        }

        /// <summary>
        /// A press with ClickCount of 2 or more zooms in. Every press clears the pan flag and
        /// subscribes to extent changes, which left-button release unsubscribes.
        /// </summary>
        private async void ThinkGeoWpfMap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                await (_zoomHandler?.ZoomInAsync() ?? Task.CompletedTask);
            }
            _isPanningMap = false;
            ThinkGeoWpfMap.CurrentExtentChanging += ThinkGeoWpfMap_CurrentExtentChanging;
        }

        private void ThinkGeoWpfMap_CurrentExtentChanging(object sender, CurrentExtentChangingMapViewEventArgs e)
        {
            // Counts as panning only while the left button is still down.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                _isPanningMap = true;                
            }           
        }

        private void ThinkGeoWpfMap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The release is treated as a click only when the extent did not change during the
            // press; the point is taken relative to this control.
            if (!_isPanningMap)
            {
                var mousePositionRelativeToMap = e.GetPosition(this);
                MapPoint mapPoint = MapExtentManager.ToWorldCoordinate(mousePositionRelativeToMap);
                OnMapLeftClick(mousePositionRelativeToMap, mapPoint);
            }
            _isPanningMap = false;
            ThinkGeoWpfMap.CurrentExtentChanging -= ThinkGeoWpfMap_CurrentExtentChanging;
        }

        private async void ThinkGeoWpfMap_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Single right presses pass through; a double right-click zooms out and is marked
            // handled.
            if (e.ClickCount < 2)
            {
                return;
            }

            await (_zoomHandler?.ZoomOutAsync() ?? Task.CompletedTask);
            e.Handled = true;
        }

        private void ThinkGeoWpfMap_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Every right release leads to a context menu request, subject to the hit-test check
            // in OnMapRightClick.
            var mousePositionRelativeToMap = e.GetPosition(this);
            MapPoint mapPoint = MapExtentManager.ToWorldCoordinate(mousePositionRelativeToMap);
            OnMapRightClick(mousePositionRelativeToMap, mapPoint);
        }
        private void ThinkGeoWpfMap_MouseMove(object sender, MouseEventArgs e)
        {
            // Skips the hover hit test before initialization, while panning, or when map content
            // is not hit-test visible.
            if (MapExtentManager is null || _isPanningMap || !IsMapContentHitTestVisible)
            {
                return;
            }
            BuildingOverlay?.HitTestVisibleBuildings(e.GetPosition(ThinkGeoWpfMap), true);
        }

        /// <summary>
        /// Each redraw stores the current center and scale in the settings and reloads the
        /// buildings only when the manager reports the new extent, in latitude/longitude, needs it.
        /// </summary>
        internal  void ThinkGeoWpfMap_Redrawing(object sender, WpfMapRedrawingEventArgs e)
        {
            HostController.Model.Settings.CurrentLocation = MapExtentManager.GetCenter();
            HostController.Model.Settings.CurrentScale = MapExtentManager.CurrentScale;
            if (BuildingsInExtentManager.IsBuildingsUpdateNeeded(e.NewExtent.ToGisRectangleLatLong()))
            {
                BuildingsInExtentManager.UpdateBuildingsInExtent(e.NewExtent);
            }
        }

        /// <summary>
        /// Runs the same building hover test as the map's mouse-move handler, for a point the
        /// caller supplies, without that handler's panning and visibility checks.
        /// </summary>
        public void OnMarkerMouseMove(Point screenPoint)
        {
            BuildingOverlay?.HitTestVisibleBuildings(screenPoint, true);
        }

        /// <summary>
        /// Runs the left-click logic directly, skipping the pan detection done on mouse release.
        /// </summary>
        internal void FireOnMapClick(Point mousePositionRelativeToMap)
        {
            MapPoint mapPoint = _mapExtentManager.ToWorldCoordinate(mousePositionRelativeToMap);
            OnMapLeftClick(mousePositionRelativeToMap, mapPoint);
        }

        /// <summary>
        /// Only sets the flag; nothing is released until Dispose.
        /// </summary>
        public void Close()
        {
            IsClosing = true;
        }

        #region Dispose

        private bool _disposed;

        /// <summary>
        /// Runs once and only for disposing; the order is to cancel the refresh, unhook input and
        /// indexer handlers, drop the drag-drop controller, dispose the managers, then the map, and
        /// clear the host controller last.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }
            _disposed = true;
            CancellationTokenHandler.CancelToken(ref _cancellationTokenSource);
            RemoveUiEventHandlers();
            // HostController is null when InitializeAsync never ran, so the indexer handler was
            // never added.
            if (HostController != null)
            {
                HostController.Model.Indexer.IndexChanged -= Indexer_IndexChanged;
            }
            _dragDropController = null;
            DisposeNullableMembers();
            ThinkGeoWpfMap.Dispose();
            HostController = null;
        }

        /// <summary>
        /// Both managers are null when InitializeAsync never ran, so each is checked before it is
        /// disposed and then cleared.
        /// </summary>
        private void DisposeNullableMembers()
        {
            if (_thinkGeoOverlaysManager != null)
            {
                _thinkGeoOverlaysManager.Dispose();
                _thinkGeoOverlaysManager = null;
            }

            if (_mapExtentManager != null)
            {
                _mapExtentManager.Dispose();
                _mapExtentManager = null;
            }
        }

        /// <summary>
        /// The public entry of the dispose pattern; suppressing finalization is safe because
        /// Dispose(false) does nothing here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
