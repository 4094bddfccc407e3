/*
 * Keeps a ThinkGeo overlay collection in step with the map model's layers. Each MapLayer handed in
 * gets a MapLayerInfo record keyed by its Id. An overlay is built for a layer only once it is
 * visible, and for delay-load layers only once its extent shows on screen. Creation goes through
 * CreateOverlayAsync, which serializes work per layer with a semaphore and inserts the overlay at
 * an index derived from the model's layer order; item layers of the same overlay type may share
 * one overlay. Extent changes, IsVisible changes and disable toggles all route through
 * UpdateMapLayerUiStateAsync, which creates, shows or hides overlays, and Dispose unhooks the
 * constructor's event subscriptions before deleting every layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ThinkGeo.Core;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.UI.Common.WPF.Extensions;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    /// <summary>
    /// Only overlay creation and the overlay collection inside CreateOverlayAsync are guarded by
    /// locks; the layer and prerendered dictionaries are read and written without locking.
    /// </summary>
    public class ThinkGeoOverlaysManager : IThinkGeoOverlaysManager, IDisposable
    {
        #region private class MapLayerInfo

        /// <summary>
        /// Per-layer record whose flags are computed once, from the overlay type the mapping would
        /// produce for the layer, so a later change to the delay-load setting does not affect
        /// layers already added.
        /// </summary>
        private class MapLayerInfo
        {
            /// <summary>
            /// The default is always overwritten by the constructor, where it becomes false only
            /// for DrarivelItemsMapLayer.
            /// </summary>
            public bool CanShareOverlay { get; set; } = true;

            public MapLayerInfo(MapLayer mapLayer)
            {
                Id = mapLayer.Id;
                MapLayer = mapLayer;
                var overlayType = MapLayerToOverlayMapping.GetOverlayTypeFromMapLayer(mapLayer);
                // A layer is delay-load only when both the configuration switch is on and its
                // overlay type implements IDelayLoadOverlay.
                IsDelayLoadLayer = ClientApplicationConfiguration.SmartMap_DelayLoadOverlayEnabled &&
                                   typeof(IDelayLoadOverlay).IsAssignableFrom(overlayType);
                IsReCreatableLayer = typeof(IReCreatableOverlay).IsAssignableFrom(overlayType);
                MapLayerOverlay = null;
                CanShareOverlay = !(mapLayer is DrarivelItemsMapLayer);
            }

            public Guid Id { get; }
            public MapLayer MapLayer { get; }
            public bool IsDelayLoadLayer { get; }
            public bool IsReCreatableLayer { get; }
            /// <summary>
            /// Stays null until the overlay is created, and may point at the same overlay instance
            /// as other MapLayerInfo entries when item layers share one.
            /// </summary>
            public IMapLayerOverlay MapLayerOverlay { get; set; }
        }
        #endregion private class MapLayerInfo



        /// <summary>
        /// The collection supplied by the caller; its index order is what FindMapLayerOrderIndex
        /// computes and OrderMapLayer restores, and CreateOverlayAsync stores each new overlay
        /// under the layer Id string as its key.
        /// </summary>
        private GeoCollection<Overlay> _overlays;

        /// <summary>
        /// Presence of an Id here means the layer is tracked, even while its overlay has not been
        /// created yet.
        /// </summary>
        private Dictionary<Guid, MapLayerInfo> _mapLayersDictionary = new Dictionary<Guid, MapLayerInfo>();

        /// <summary>
        /// Holds objects stored by AddPreRenderedOverlay until TryGetAndRemovePrerenderedOverlay
        /// takes each one out once.
        /// </summary>
        private Dictionary<Guid, object> _prerenderedMapLayers = new Dictionary<Guid, object>();
        /// <summary>
        /// One semaphore per layer Id string, created on first use and dropped when that layer is
        /// deleted.
        /// </summary>
        private readonly Dictionary<string, SemaphoreSlim> _overlayCreationLocks = new Dictionary<string, SemaphoreSlim>();
        private readonly object _overlayCreationLocksSync = new object();
        private readonly object _overlaysSync = new object();
        private IThinkGeoMapControl _mapControl;
        private bool _disposed;

        [NotNull]
        public IThinkGeoMapControl MapControl => _mapControl;

        public IThinkGeoController HostController {
            get;
            private set;
        }

        public ISelectionHelper SelectionHelper {get;}

        /// <summary>
        /// Subscribes to extent, workspace-state and model-change events; Dispose removes the same
        /// three handlers.
        /// </summary>
        internal ThinkGeoOverlaysManager([NotNull]IThinkGeoController hostController, [NotNull]IThinkGeoMapControl mapControl, [NotNull]GeoCollection<Overlay> overlays)
        {
            hostController.NullCheck(nameof(hostController));
            mapControl.NullCheck(nameof(mapControl));
            overlays.NullCheck(nameof(overlays));

            HostController = hostController;
            _mapControl = mapControl;
            _overlays = overlays;
            SelectionHelper = new SpecializedOverlays.Overlays.SelectionHelper(HostController.Model.ModelController, this);

            _mapControl.MapExtentManager.CurrentExtentChanged += ExtentManager_CurrentExtentChanged;
            HostController.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            HostController.Model.ModelChanged += Model_ModelChanged;
        }

        /// <summary>
        /// A duplicate Id returns without touching RejectedByMapControl, while a layer the mapping
        /// cannot handle is flagged as rejected and never tracked.
        /// </summary>
        internal async Task AddOverlayAsync(MapLayer mapLayer)
        {
            if (_mapLayersDictionary.ContainsKey(mapLayer.Id))
            {
                return;
            }
            if (!MapLayerToOverlayMapping.CanHandleMapLayer(mapLayer))
            {
                mapLayer.RejectedByMapControl = true;
                return;
            }
            // UpdateStatus afterwards fires the all-rendered notification at once if no visible
            // overlay is still waiting to draw.
            await AddMapLayerAsync(mapLayer);
            mapLayer.RejectedByMapControl = false;
            UpdateStatus();
        }

        public IMapBuildingsController BuildingsController => HostController.Model.BuildingsController;

        internal void RemoveOverlay(MapLayer layer)
        {
            DeleteMapLayer(layer);
        }

        internal void MoveOverlay(MapLayer layer)
        {
            OrderMapLayer(layer);
        }

        internal void ClearOverlays()
        {
            DeleteAllMapLayers();
        }

        /// <summary>
        /// A second call with the same Id replaces the earlier object rather than throwing.
        /// </summary>
        internal void AddPreRenderedOverlay(Guid id, object overlay)
        {
            if (_prerenderedMapLayers.ContainsKey(id))
            {
                _prerenderedMapLayers.Remove(id);
            }
            _prerenderedMapLayers.Add(id, overlay);
        }

        /// <summary>
        /// Returns null when nothing is stored for the Id, and removing the entry makes each stored
        /// object retrievable only once.
        /// </summary>
        public object TryGetAndRemovePrerenderedOverlay(Guid id)
        {
            if (_prerenderedMapLayers.TryGetValue(id, out var prerenderedMapLayer))
            {
                _prerenderedMapLayers.Remove(id);
            }
            return prerenderedMapLayer;
        }

        [CanBeNull]
        public TOverlay GetOverlay<TOverlay>() where TOverlay : Overlay
        {
            // Takes the first match in collection order, or null when no overlay of that type is
            // present.
            return _overlays.OfType<TOverlay>().FirstOrDefault();
        }

        [CanBeNull]
        public IItemsMapLayerOverlay GetOverlayFor([CanBeNull] IPointMapItem mapItem)
        {
            if (mapItem == null)
            {
                return null;
            }

            // Also yields null when the item's layer is tracked but its overlay has not been
            // created yet, because the cast of a null reference gives null.
            if (_mapLayersDictionary.TryGetValue(mapItem.Layer.Id, out var mapLayerInfo))
            {
                return (IItemsMapLayerOverlay)mapLayerInfo.MapLayerOverlay;
            }
            return null;
        }

        internal BuildingOverlay TryGetBuildingOverlay()
        {
            // Without version 1 of the Buildings capability on the server the collection is not
            // searched at all.
            if (!HostController.Model.ServerCapabilities.HasCapability(ServerCapabilities.Buildings, 1))
            {
                return null;
            }
            return _overlays.OfType<BuildingOverlay>().FirstOrDefault();
        }

        internal ViewZoneOverlay TryGetViewZoneOverlay()
        {
            return _overlays.OfType<ViewZoneOverlay>().FirstOrDefault();
        }

        /// <summary>
        /// Does nothing while an overlay is still pending; the notification then has to come from a
        /// later call once drawing has finished.
        /// </summary>
        public void UpdateStatus()
        {
            if (!IsRenderingInProgress)
            {
                _mapControl.OnAllOverlaysRendered();
            }
        }

        /// <summary>
        /// Hidden layers are skipped, and an overlay shared by several visible layers gets one
        /// UpdateClusterSelections call per layer.
        /// </summary>
        public void UpdateClusterSelections()
        {
            foreach (var value in _mapLayersDictionary.Values)
            {
                if (value.MapLayer.IsVisible)
                {
                    if (value.MapLayerOverlay is IClusteringOverlay clutteringOverlay)
                    {
                        clutteringOverlay.UpdateClusterSelections();
                    }
                }
            }
        }

        public void RenderingInProgress(bool inProgress)
        {
            _mapControl.OnOverlayRendering(inProgress);
        }

        /// <summary>
        /// Reports false after disposal, and otherwise true as soon as one visible layer's overlay
        /// supports the drawn event but is not yet rendered.
        /// </summary>
        public bool IsRenderingInProgress
        {
            get
            {
                if (_disposed)
                {
                    return false;
                }
                foreach (var value in _mapLayersDictionary.Values)
                {
                    if (value.MapLayerOverlay != null && value.MapLayer.IsVisible)
                    {
                        // Overlays without a drawn event are left out of this check, so only
                        // overlays that report drawing can hold back the all-rendered notification.
                        if (!value.MapLayerOverlay.IsRendered && value.MapLayerOverlay.IsSupported_DrawnEvent)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        
        /// <summary>
        /// Only delay-load layers are re-checked, one after another, with the new extent converted
        /// to a lat/long rectangle and delayedAdd set so creation is handed to the UI dispatcher.
        /// </summary>
        private async void ExtentManager_CurrentExtentChanged(object sender, CurrentExtentChangedMapViewEventArgs e)
        {
            foreach (var mapLayerInfo in _mapLayersDictionary.Values.Where(x => x.IsDelayLoadLayer))
            {
                await UpdateMapLayerUiStateAsync(e.NewExtent.ToGisRectangleLatLong(), mapLayerInfo, true);
            }
        }

        /// <summary>
        /// Searches the whole overlay collection, so overlays added by other code that implement
        /// IWorkSpaceStateAware are notified as well.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            foreach (var stateAwareOverlay in _overlays.OfType<IWorkSpaceStateAware>())
            {
                stateAwareOverlay.OnWorkSpaceStateChanged();
            }
        }

        // React to event from model
        private async void Model_ModelChanged(object sender, EventArgs e)
        {
            await _mapControl.MapExtentManager.RequestRefreshAsync();
        }

        private async void MapLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is MapLayer mapLayer)
            {
                // Other property changes are ignored; only IsVisible can trigger overlay creation
                // or a visibility update here.
                if (e.PropertyName == nameof(mapLayer.IsVisible))
                {
                    await UpdateMapLayerVisibilityAsync(mapLayer);
                }
            }
        }

        private async void DisableableFeature_IsDisabledChanged(object sender, EventArgs e)
        {
            if (sender is MapLayer mapLayer)
            {
                await UpdateMapLayerVisibilityAsync(mapLayer);
            }
        }

        /// <summary>
        /// Layers not tracked by this manager are ignored; tracked ones are re-evaluated against
        /// the current extent with immediate creation.
        /// </summary>
        private async Task UpdateMapLayerVisibilityAsync(MapLayer mapLayer)
        {
            MapLayerInfo mapLayerInfo = null;
            if (_mapLayersDictionary.TryGetValue(mapLayer.Id, out mapLayerInfo))
            {
                await UpdateMapLayerUiStateAsync(_mapControl.MapExtentManager.CurrentExtent, mapLayerInfo, false);
            }
        }

        /// <summary>
        /// The record is added before the await so that a repeated AddOverlayAsync for the same Id
        /// returns early instead of adding it twice.
        /// </summary>
        private async Task AddMapLayerAsync(MapLayer mapLayer)
        {
            if (!_mapLayersDictionary.ContainsKey(mapLayer.Id))
            {
                var mapLayerInfo = new MapLayerInfo(mapLayer);
                _mapLayersDictionary.Add(mapLayerInfo.Id, mapLayerInfo);

                await UpdateMapLayerUiStateAsync(_mapControl.MapExtentManager.CurrentExtent, mapLayerInfo, false);

                // Handlers are attached only after the first UI update, and DeleteMapLayer
                // detaches the same two handlers.
                mapLayer.PropertyChanged += MapLayer_PropertyChanged;
                if (mapLayer is IDisableableFeature featureMapLayer)
                {
                    featureMapLayer.IsDisabledChanged += DisableableFeature_IsDisabledChanged;
                }
            }
        }

        private void DeleteMapLayer(MapLayer mapLayer)
        {
            if (_mapLayersDictionary.ContainsKey(mapLayer.Id))
            {
                DeleteMapLayer(_mapLayersDictionary[mapLayer.Id]);
            }
        }

        /// <summary>
        /// RemoveOverlay runs while the record is still in the dictionary; its own sharing check
        /// excludes this record, so the order does not change whether a shared overlay survives.
        /// </summary>
        private void DeleteMapLayer(MapLayerInfo mapLayerInfo)
        {
            if (_mapLayersDictionary.ContainsKey(mapLayerInfo.Id))
            {
                RemoveOverlay(mapLayerInfo);
                if (_mapLayersDictionary.ContainsKey(mapLayerInfo.Id))
                {
                    _mapLayersDictionary.Remove(mapLayerInfo.Id);
                }

                mapLayerInfo.MapLayer.PropertyChanged -= MapLayer_PropertyChanged;
                if (mapLayerInfo.MapLayer is IDisableableFeature featureMapLayer)
                {
                    featureMapLayer.IsDisabledChanged -= DisableableFeature_IsDisabledChanged;
                }

                // Dropping the lock lets a later layer with the same Id start with a fresh
                // semaphore.
                RemoveOverlayCreationLock(mapLayerInfo.Id.ToString());
            }
        }
        
        /// <summary>
        /// Layers without a created overlay have no position to fix; otherwise the overlay is moved
        /// from its current index to the one FindMapLayerOrderIndex computes.
        /// </summary>
        private void OrderMapLayer(MapLayer mapLayer)
        {
            if (_mapLayersDictionary.TryGetValue(mapLayer.Id, out var mapLayerInfo))
            {
                if (mapLayerInfo.MapLayerOverlay != null)
                {
                    int currentIndex = _overlays.IndexOf((Overlay)mapLayerInfo.MapLayerOverlay);
                    var newIndex = FindMapLayerOrderIndex(mapLayerInfo);
                    if (currentIndex != newIndex)
                    {
                        _overlays.MoveTo(currentIndex, newIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Always deletes the first element again, because DeleteMapLayer changes the dictionary
        /// and a foreach over it would fail on the next step.
        /// </summary>
        private void DeleteAllMapLayers()
        {
            while (_mapLayersDictionary.Any())
            {
                DeleteMapLayer(_mapLayersDictionary.Values.ElementAt(0));
            }
        }

        /// <summary>
        /// Counts how many overlays should sit before this layer: it walks the tracked layers in
        /// model order up to this one and adds one for each visible layer with a created overlay,
        /// but counts MapItemsOverlay only once because item layers share it. Example: visible
        /// raster A, visible items B and visible items C, then the target D, gives 1 + 1 + 0 = 2.
        /// </summary>
        private int FindMapLayerOrderIndex(MapLayerInfo mapLayerInfo)
        {
            var result = 0;
            // Sorting by the layer's position in the model's Layers list is what ties the overlay
            // index to the model's layer order.
            var layers = _mapLayersDictionary.Values.OrderBy(x => HostController.Model.Layers.IndexOf(x.MapLayer)).ToList();

            var cnt = 0;

            foreach (var layer in layers)
            {
                if (mapLayerInfo == layer)
                {
                    break;
                }
                if (layer.MapLayerOverlay != null)
                {
                    if (layer.MapLayer.IsVisible)
                    {
                        if (layer.MapLayerOverlay is MapItemsOverlay)
                        {
                            // The post-increment is 0 only the first time, so the first
                            // MapItemsOverlay adds one and every later one adds nothing.
                            if (cnt++ == 0)
                            {
                                result++;
                            }
                        }
                        else
                        {
                            result++;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Works in two phases: first create a missing overlay if the layer qualifies, then set the
        /// overlay's visibility from the layer state and, for delay-load layers, from the extent.
        /// Despite its name, isCreateDelayLoadLayer covers every layer type.
        /// </summary>
        private async Task UpdateMapLayerUiStateAsync(MapRectangle currentExtent, MapLayerInfo mapLayerInfo, bool delayedAdd)
        {
            var isCreateDelayLoadLayer = false;
            if (mapLayerInfo.MapLayerOverlay == null && mapLayerInfo.MapLayer.IsVisible)
            {
                // Layers that are not delay-load, and delay-load layers with an empty extent, are
                // created at once; other delay-load layers wait until their extent is visible on
                // screen at the configured minimum size.
                if (!(mapLayerInfo.IsDelayLoadLayer) || mapLayerInfo.MapLayer.Extent == MapRectangle.Empty)
                {
                    isCreateDelayLoadLayer = true;
                }
                else
                {
                    isCreateDelayLoadLayer = _mapControl.MapExtentManager.IsRectangleVisibleOnScreen(currentExtent, mapLayerInfo.MapLayer.Extent, ClientApplicationConfiguration.SmartMap_DelayLoadOverlayMinSize);
                }
            }
            if (isCreateDelayLoadLayer)
            {
                if (delayedAdd)
                {
                    // Invoke with an async lambda returns at the lambda's first await, so this
                    // method does not wait for creation to finish, and the visibility step below
                    // may run before MapLayerOverlay is assigned.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(async () =>
                    {
                        mapLayerInfo.MapLayerOverlay = await CreateOverlayAsync(mapLayerInfo);
                        await _mapControl.RefreshAsync();
                    }));
                }
                else
                {
                    mapLayerInfo.MapLayerOverlay = await CreateOverlayAsync(mapLayerInfo);
                    await _mapControl.RefreshAsync();
                }
            }
            if (mapLayerInfo.MapLayerOverlay != null)
            {
                var disableable = mapLayerInfo.MapLayer as IDisableableFeature;
                // A layer that is not IDisableableFeature gives null here, which counts the same
                // as not disabled.
                if (mapLayerInfo.MapLayer.IsVisible && disableable?.IsDisabled != true)
                {
                    // Even a visible, enabled delay-load layer keeps its overlay hidden while its
                    // extent is off screen or below the minimum size.
                    mapLayerInfo.MapLayerOverlay.IsVisible = (!(mapLayerInfo.IsDelayLoadLayer) || _mapControl.MapExtentManager.IsRectangleVisibleOnScreen(currentExtent, mapLayerInfo.MapLayer.Extent, ClientApplicationConfiguration.SmartMap_DelayLoadOverlayMinSize));
                }
                else
                {
                    // Not visible in client or disabled in server, set IsVisible = false
                    mapLayerInfo.MapLayerOverlay.IsVisible = false;
                }
            }
        }

        private async void ThinkGeoOverlaysManager_ReCreateOverlay(object sender, EventArgs e)
        {
            // an overlay has requested to be re-created with a new state
            if (sender is IReCreatableOverlay reCreateOverlay)
            {
                if (sender is IMapLayerOverlay oldOverlay)
                {
                    // The record is found by overlay reference; the old overlay is then removed
                    // and disposed before a replacement is built for the same record.
                    var mapLayerInfo = _mapLayersDictionary.Values.FirstOrDefault(x => x.MapLayerOverlay == oldOverlay);
                    RemoveOverlay(mapLayerInfo);
                    mapLayerInfo.MapLayerOverlay = await CreateOverlayAsync(mapLayerInfo);
                    await _mapControl.RefreshAsync();
                }
            }
        }

        /// <summary>
        /// The per-layer semaphore serializes creation for one layer across awaits, and the layer
        /// Id string doubles as the overlay's key in the collection.
        /// </summary>
        private async Task<IMapLayerOverlay> CreateOverlayAsync(MapLayerInfo mapLayerInfo)
        {
            var overlayKey = mapLayerInfo.Id.ToString();
            var overlayCreationLock = GetOverlayCreationLock(overlayKey);
            await overlayCreationLock.WaitAsync();
            try
            {
                IMapLayerOverlay overlay;
                var insertOverlay = false;
                lock (_overlaysSync)
                {
                    // An overlay already stored under this layer's key is returned as it is,
                    // without a second TryInitAsync.
                    if (_overlays.Contains(overlayKey))
                    {
                        return (IMapLayerOverlay)_overlays[overlayKey];
                    }
                    // The candidate is built even when a shared overlay is used below; the scale
                    // falls back to 0 when there is no extent manager.
                    var candidateOverlay = MapLayerToOverlayMapping.GetOverlayFromMapLayer(mapLayerInfo.MapLayer, _mapControl.MapExtentManager != null ? _mapControl.MapExtentManager.CurrentScale : 0);
                    overlay = null;
                    // Item layers may share one overlay per overlay type; DrarivelItemsMapLayer sets
                    // CanShareOverlay to false, so it always gets its own instance.
                    if ((mapLayerInfo.MapLayer is MapItemLayer) && (mapLayerInfo.CanShareOverlay))
                    {
                        overlay = (IMapLayerOverlay)_overlays.FirstOrDefault(i => i.GetType() == candidateOverlay.GetType());
                    }
                    insertOverlay = (overlay == null);
                    if (insertOverlay)
                    {
                        overlay = candidateOverlay;
                    }
                }
                // Initialization runs outside the lock because C# does not allow await inside a
                // lock block. A shared overlay is initialized again with each new layer it serves.
                await overlay.TryInitAsync(this, mapLayerInfo.MapLayer);
                if (insertOverlay)
                {
                    lock (_overlaysSync)
                    {
                        // The collection is checked again after the await: if something was stored
                        // under the key meanwhile, the new candidate is disposed unless it is that
                        // same instance, and the stored overlay is returned.
                        if (_overlays.Contains(overlayKey))
                        {
                            var existingOverlay = (IMapLayerOverlay)_overlays[overlayKey];
                            if (!ReferenceEquals(existingOverlay, overlay))
                            {
                                overlay.Dispose();
                            }
                            return existingOverlay;
                        }
                        // The index is computed inside the lock at insertion time, so it reflects
                        // the overlays present at that moment.
                        var idx = FindMapLayerOrderIndex(mapLayerInfo);
                        _overlays.Insert(idx, overlayKey, (Overlay)overlay);
                    }
                }
                // ReCreate is hooked only for newly inserted overlays, so reusing a shared overlay
                // does not subscribe the handler twice.
                if ((mapLayerInfo.IsReCreatableLayer) && insertOverlay)
                {
                    ((IReCreatableOverlay)overlay).ReCreate += ThinkGeoOverlaysManager_ReCreateOverlay;
                }

                return overlay;
            }
            finally
            {
                // Released in finally, so a failed TryInitAsync does not leave the layer's
                // semaphore held.
                overlayCreationLock.Release();
            }
        }

        /// <summary>
        /// Creation and lookup share one lock, so two callers for the same key always receive the
        /// same semaphore.
        /// </summary>
        private SemaphoreSlim GetOverlayCreationLock(string overlayKey)
        {
            lock (_overlayCreationLocksSync)
            {
                if (!_overlayCreationLocks.TryGetValue(overlayKey, out var overlayLock))
                {
                    overlayLock = new SemaphoreSlim(1, 1);
                    _overlayCreationLocks.Add(overlayKey, overlayLock);
                }
                return overlayLock;
            }
        }

        /// <summary>
        /// The semaphore is not disposed; a caller already holding it keeps its own reference and
        /// releases that instance.
        /// </summary>
        private void RemoveOverlayCreationLock(string overlayKey)
        {
            lock (_overlayCreationLocksSync)
            {
                _overlayCreationLocks.Remove(overlayKey);
            }
        }

        private void RemoveOverlay(MapLayerInfo mapLayerInfo)
        {
            if (mapLayerInfo.MapLayerOverlay != null)
            {
                // The ReCreate handler is removed before the overlay is disposed, so a disposed
                // overlay cannot ask to be rebuilt. An overlay still used by another layer is kept.
                if (_mapLayersDictionary.Values.Any(x => x != mapLayerInfo && x.MapLayerOverlay == mapLayerInfo.MapLayerOverlay))
                {
                    mapLayerInfo.MapLayerOverlay = null;
                    return;
                }
                // Removed from the collection before it is disposed, so the overlay list never
                // holds a disposed overlay.
                _overlays.Remove((Overlay)mapLayerInfo.MapLayerOverlay);
                if (mapLayerInfo.IsReCreatableLayer)
                {
                    ((IReCreatableOverlay)mapLayerInfo.MapLayerOverlay).ReCreate -= ThinkGeoOverlaysManager_ReCreateOverlay;
                }
                mapLayerInfo.MapLayerOverlay.Dispose();
                mapLayerInfo.MapLayerOverlay = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed is set first, so a repeated call returns at once and IsRenderingInProgress
        /// reports false during teardown.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            // Handlers are removed before the layers are deleted, so no extent, workspace or model
            // event reaches the manager while its overlays are being disposed.
            _mapControl.MapExtentManager.CurrentExtentChanged -= ExtentManager_CurrentExtentChanged;
            HostController.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            HostController.Model.ModelChanged -= Model_ModelChanged;

            ClearOverlays();
            _prerenderedMapLayers.Clear();
        }
    }
}
