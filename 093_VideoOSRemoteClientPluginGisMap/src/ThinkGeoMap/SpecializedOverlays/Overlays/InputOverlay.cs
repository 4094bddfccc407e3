/*
 * Draws input devices as markers on a ThinkGeo WPF map. On each redraw it shows either one marker
 * per item or cluster-based markers, depending on the current scale. TryInit must run first: it
 * binds the overlay to an InputItemsMapLayer, makes a change of active level trigger Refresh, and
 * creates the layer and item handlers. Markers are never added item by item; on a Redraw refresh
 * DrawCore clears the visible set and Redraw rebuilds it from the layer's clusters for the current
 * extent, scale and buildings in view. Created markers are cached by item id so later redraws
 * reuse them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ThinkGeo.MapSuite.Shapes;
using ThinkGeo.MapSuite.Wpf;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.Inputs;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.Messaging;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.InputMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    internal class InputOverlay : SimpleMarkerOverlay, IClusteringOverlay
    {
        private InputItemsMapLayer _inputItemsMapLayer;

        [NotNull]
        private ThinkGeoOverlaysManager _host;

        private MapLayerHandler _mapLayerHandler;
        private MapItemsHandler _mapItemsHandler;

        /// <summary>
        /// Items whose markers were added during the current redraw, keyed by the same id string as
        /// Markers; ClearMarkers empties it together with Markers.
        /// </summary>
        private readonly Dictionary<string, InputMapItem> _inputMapItemsToDraw =
            new Dictionary<string, InputMapItem>();

        private ClusteringDebugOverlay _debugOverlay;

        /// <summary>
        /// Read once when the overlay is constructed; when true, TryInit adds a
        /// ClusteringDebugOverlay to the map and Redraw passes it the cluster data.
        /// </summary>
        private bool _showDebugOverlay = AppSettingsCollector.GetShowClusteringDebugOverlay();
        private IBuildingsInExtentManager _buildingsInExtentManager;
        protected bool _disposed;

        /// <summary>
        /// Entries survive ClearMarkers, so a redraw that shows the same item again reuses its
        /// InputMarker instead of building a new one; entries leave only through RemoveMarker or
        /// Dispose.
        /// </summary>
        private Dictionary<string, Marker> _cachedMarkers = new Dictionary<string, Marker>();

        public InputOverlay()
        {
        }

        public bool IsSupported_DrawnEvent => false;
        public bool IsRendered => true;

        public Guid OverlayId => _inputItemsMapLayer.Id;

        public ThinkGeoOverlaysManager Host => _host;

        public IMapExtentManager MapExtentManager => Host.MapControl.MapExtentManager;

        /// <summary>
        /// The layer is cast directly, so a layer of another type throws InvalidCastException
        /// instead of returning false; otherwise the result is always true.
        /// </summary>
        public bool TryInit([NotNull] ThinkGeoOverlaysManager host, [NotNull] MapLayer mapLayer)
        {
            host.NullCheck();
            mapLayer.NullCheck();
            _inputItemsMapLayer = (InputItemsMapLayer)mapLayer;
            _inputItemsMapLayer.ItemsChanged += InputItemsMapLayerItemsChanged;
            // Clusters depend on which building level is shown, so a level change forces a full
            // Refresh.
            _inputItemsMapLayer.Model.BuildingsController.ActiveLevelChanged += BuildingsController_ActiveLevelChanged;

            Name = _inputItemsMapLayer.Name;

            _host = host;
            _mapLayerHandler = new MapLayerHandler(_inputItemsMapLayer, this);
            _buildingsInExtentManager = Host.HostController.ViewModel.BuildingsInExtentManager;

            _mapItemsHandler = new MapItemsHandler(_inputItemsMapLayer, this);

            if (_showDebugOverlay)
            {
                _debugOverlay = new ClusteringDebugOverlay();
                _host.HostController.MapControl.ThinkGeoWpfMap.Overlays.Add(_debugOverlay);
            }

            return true;
        }

        private void InputItemsMapLayerItemsChanged(object sender, EventArgs e)
        {
        }

        private void BuildingsController_ActiveLevelChanged(object sender, ActiveLevelChangedEventArgs e)
        {
            Refresh();
        }

        public void OnMapLayerUpdated(string changedProperty)
        {
        }

        public void RequestRefresh()
        {
            Refresh();
        }

        /// <summary>
        /// Returns false because input markers are created only by Redraw from the clustered items,
        /// not when an item is added to the layer.
        /// </summary>
        public bool TryAddItem(MapItem mapItem)
        {
            return false;
        }

        public void HandleUpdateItem(MapItem mapItem, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Removal also drops the cached marker, so a later redraw builds a fresh marker for that
        /// id.
        /// </summary>
        public void HandleRemoveItem(MapItem mapItem)
        {
            RemoveMarker(mapItem as InputMapItem);
        }

        /// <summary>
        /// Removing the element and adding it again as the last canvas child draws it above its
        /// siblings. When two markers share the id, a warning is logged and nothing moves.
        /// </summary>
        public void MoveToTop(string id)
        {
            var markers = OverlayCanvas?.Children.OfType<IMarker>().ToList();
            if (markers == null)
                return;
            var foundMarkers = markers.Where(m => m.Id == id).ToList();
            if (foundMarkers.Count > 1)
            {
                //More than one marker with ID
                MapLayer.Model.Logger.LogWarning($"{nameof(InputOverlay)}.{nameof(MoveToTop)}(): Overlay contains more than one marker with ID '{id}'.");
                return;
            }
            var marker = foundMarkers.SingleOrDefault() as UIElement;
            if (marker == null)
                return;
            OverlayCanvas.Children.Remove(marker);
            OverlayCanvas.Children.Add(marker);
        }

        public MapLayer MapLayer => _inputItemsMapLayer;

        public void UpdateClusterSelections()
        {
        }

        /// <summary>
        /// Uses a strict greater-than, so at exactly the configured minimum scale the items are
        /// shown individually.
        /// </summary>
        public bool ShouldClusterAtCurrentScale =>
            MapExtentManager.CurrentScale > AppSettingsCollector.GetMinimumScaleToCluster();

        private void AddMarker([NotNull] InputMapItem inputMapItem)
        {
            inputMapItem.NullCheck();
            var markerKey = inputMapItem.Id.IdString();
            // An id already in Markers is not added twice, but the item is still recorded in
            // _inputMapItemsToDraw, replacing any earlier entry for that id.
            if (!Markers.Contains(markerKey))
            {
                Marker marker;
                if (!_cachedMarkers.TryGetValue(markerKey, out marker))
                {
                    marker = new InputMarker(this, inputMapItem, _host.MapControl.MapExtentManager, Host.HostController.ViewModel);
                    _cachedMarkers.Add(markerKey, marker);
                }
                Markers.Add(markerKey, marker);
            }
            _inputMapItemsToDraw[markerKey] = inputMapItem;
        }

        private void RemoveMarker([NotNull] InputMapItem item)
        {
            item.NullCheck();
            var itemIdString = item.Id.IdString();

            // Only items with a cached marker are handled; an id that is in Markers but not in the
            // cache is left alone.
            if (!_cachedMarkers.ContainsKey(itemIdString))
                return;

            var disposable = _cachedMarkers[itemIdString] as IDisposable;
            _cachedMarkers.Remove(itemIdString);
            if (Markers.Contains(itemIdString))
            {
                Markers.Remove(itemIdString);
            }

            // The marker is disposed only after it has left both the cache and Markers.
            disposable?.Dispose();
        }

        /// <summary>
        /// A cluster outside the spatial index gets a marker for its first item only. An indexed
        /// cluster gets a marker only when it holds exactly one item; clusters of two or more items
        /// get none here.
        /// </summary>
        private void AddClusterMarker(MapItemCluster cluster)
        {
            if (cluster.Cell == IndexCell.NotIndexed)
            {
                foreach (var item in cluster.MapItems)
                {
                    AddMarker((InputMapItem)item);

                    break;
                }
            }
            else if (cluster.MapItems.Count == 1)
            {
                AddMarker((InputMapItem)cluster.MapItems.First());
            }
        }

        internal void OnAllItemsDeselected()
        {
        }

        internal bool ContainsMarker(string id)
        {
            return Markers.Contains(id);
        }

        /// <summary>
        /// A hidden overlay drops its markers. On a Redraw refresh the markers are cleared and
        /// rebuilt before the base class places them; other refresh types keep the current set.
        /// </summary>
        protected override void DrawCore(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType)
        {
            if (!IsVisible && Markers.Any())
            {
                ClearMarkers();
            }

            if (overlayRefreshType == OverlayRefreshType.Redraw)
            {
                ClearMarkers();
                Redraw(targetExtent);
            }

            base.DrawCore(targetExtent, overlayRefreshType);
        }

        private void Redraw(RectangleShape targetExtent)
        {
            // Clusters are requested for the map's current extent and scale, not for targetExtent.
            // The keys of the buildings in view and the buildings not rendered are passed so only
            // visible items are returned.
            var clusters = _inputItemsMapLayer.GetClusters(MapExtentManager.CurrentExtent, MapExtentManager.CurrentScale, _buildingsInExtentManager.BuildingsInExtent.Keys.ToList(),
               _buildingsInExtentManager.BuildingsInExtentNotRender);

            if (!clusters.Any())
                return;

            // Items the clustering excluded are gathered across all cluster data and each gets its
            // own marker at any scale.
            var excludedItems = new List<PointMapItem>();

            foreach (var clusterData in clusters)
            {
                foreach (var rectCluster in clusterData.MapItemClusters.Values)
                {
                    if (ShouldClusterAtCurrentScale)
                    {
                        AddClusterMarker(rectCluster);
                    }
                    else
                    {
                        AddMarkers(rectCluster);
                    }
                }

                excludedItems.AddRange(clusterData.ExcludedItems);
            }

            excludedItems.ForEach(item =>
            {
                AddMarker((InputMapItem)item);
            }
            );

            // Reached only when at least one cluster was returned, because an empty result returns
            // earlier.
            DisplayDebugOverlay(clusters);

        }

        private void DisplayDebugOverlay(List<ClusterData> clusterDatas)
        {
            if (_showDebugOverlay)
            {
                DrawDebugOverlay(clusterDatas);
            }
        }

        private void AddMarkers(MapItemCluster cluster)
        {
            foreach (InputMapItem item in cluster.MapItems)
            {
                AddMarker(item);
            }
        }

        private void DrawDebugOverlay(IEnumerable<MapItemCluster> inputClusters)
        {
            _debugOverlay.DrawDebug(inputClusters);
        }

        private void DrawDebugOverlay(List<ClusterData> clusterDatas)
        {
            _debugOverlay.DrawDebug(clusterDatas);
        }

        private static MapRectangle GetBufferedDrawExtent(RectangleShape targetExtent)
        {
            var clonedTargetExtent = (RectangleShape)targetExtent.CloneDeep();
            clonedTargetExtent.ScaleUp(50);
            return clonedTargetExtent.ToGisRectangleLatLong();
        }

        /// <summary>
        /// A focused marker hands focus back to the map control before it is removed, so keyboard
        /// focus does not stay on an element leaving the canvas. Cached markers are kept for reuse.
        /// </summary>
        private void ClearMarkers()
        {
            foreach (var marker in Markers)
            {
                if (marker.IsFocused)
                {
                    _host.MapControl.Focus();
                }
            }
            Markers.Clear();
            _inputMapItemsToDraw.Clear();
        }

        /// <summary>
        /// Runs once, and only for an explicit dispose. It disposes the markers in Markers and in
        /// the cache, empties the canvas, and detaches the layer's event handlers before disposing
        /// the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;
            _mapLayerHandler.Dispose();
            _mapItemsHandler.Dispose();

            foreach (var marker in Markers.OfType<InputMarker>())
            {
                marker.Dispose();
            }

            foreach (var marker in _cachedMarkers.Values)
            {
                ((InputMarker)marker).Dispose();
            }

            _cachedMarkers = null;

            Markers.Clear();
            OverlayCanvas.Children.Clear();
            if (_inputItemsMapLayer != null)
            {
                _inputItemsMapLayer.Model.BuildingsController.ActiveLevelChanged -= BuildingsController_ActiveLevelChanged;
                _inputItemsMapLayer.ItemsChanged -= InputItemsMapLayerItemsChanged;
                _inputItemsMapLayer = null;
            }

            if (_debugOverlay != null)
            {
                _debugOverlay.Dispose();
            }
            base.Dispose(true);
        }
    }
}
