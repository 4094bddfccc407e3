/*
 * Shows camera markers on a WPF map overlay, rebuilding them whenever the overlay is asked for a
 * full redraw. On such a redraw, DrawCore clears the current markers and asks the camera layer for
 * clusters in the current extent and scale, taking into account the buildings in view. Above a
 * configured scale it places one marker per cluster; otherwise it places one marker per camera. It
 * then passes the cameras drawn to the view zone overlay. Camera markers are kept in a per-id
 * cache until their item is removed. Cluster markers are pooled and reused across redraws. TryInit
 * must run before drawing, because it sets the host and the layer every other member reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ThinkGeo.MapSuite.Shapes;
using ThinkGeo.MapSuite.Wpf;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.CameraMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.ClusterCameraMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    internal class CameraOverlay : SimpleMarkerOverlay, IClusteringOverlay, IItemsMapLayerOverlay
    {
        #region construction

        ///<inheritdoc />
        public CameraOverlay() { }

        #endregion construction

        #region properties

        #region public properties

        /// <summary>
        ///     Available ViewZoneOverlay.
        /// </summary>
        public ViewZoneOverlay ViewZoneOverlay
        {
            get
            {
                // The lookup repeats on each get while it still yields null, so a view zone
                // overlay registered later is still found. It relies on _host, which TryInit sets.
                if (_viewZoneOverlay == null)
                {
                    _viewZoneOverlay = _host.TryGetViewZoneOverlay();
                }

                return _viewZoneOverlay;
            }
        }

        ///<inheritdoc />
        public bool IsSupported_DrawnEvent => false;

        ///<inheritdoc />
        public bool IsRendered => true;

        ///<inheritdoc />
        public Guid OverlayId => _cameraItemsMapLayer.Id;

        ///<inheritdoc />
        public ThinkGeoOverlaysManager Host => _host;

        ///<inheritdoc />
        public IMapExtentManager MapExtentManager => Host.MapControl.MapExtentManager;

        #endregion public properties

        #region protected properties

        /// <summary>
        /// Camera items that received a marker during the current draw, keyed by id string.
        /// DrawCore hands them to the view zone overlay, and ClearMarkers empties them along with
        /// the markers.
        /// </summary>
        private Dictionary<string, CameraMapItem> _cameraMapItemsToDraw = new Dictionary<string, CameraMapItem>();

        [NotNull]
        private ThinkGeoOverlaysManager _host;

        private MapLayerHandler _mapLayerHandler;
        private MapItemsHandler _mapItemsHandler;

        private CameraItemsMapLayer _cameraItemsMapLayer;

        private ViewZoneOverlay _viewZoneOverlay;

        /// <summary>
        /// Read once per instance, so changing the setting affects only overlays created
        /// afterwards.
        /// </summary>
        private readonly bool _showDebugOverlay = AppSettingsCollector.GetShowClusteringDebugOverlay();
        private ClusteringDebugOverlay _debugOverlay;

        /// <summary>
        /// Idle cluster markers that can be handed out for any position. GetClusterMarker takes
        /// them from the end of the list.
        /// </summary>
        private List<ClusterCameraMarker> _availableClusterMarkers = new List<ClusterCameraMarker>();
        /// <summary>
        /// Cluster markers released by the latest ClearMarkers. The next Redraw reuses them first
        /// at an identical position, then moves the rest into the idle pool.
        /// </summary>
        private readonly List<ClusterCameraMarker> _availableClusterMarkersRecentlyUsed = new List<ClusterCameraMarker>();
        /// <summary>
        /// Camera markers by id string. They survive ClearMarkers, so a camera reappearing after a
        /// redraw gets the same marker instance.
        /// </summary>
        private Dictionary<string, Marker> _cachedMarkers = new Dictionary<string, Marker>();

        private IBuildingsInExtentManager _buildingsInExtentManager;

        #endregion construction

        #endregion properties

        #region methods

        #region public methods

        public bool TryInit([NotNull] ThinkGeoOverlaysManager host, [NotNull] MapLayer mapLayer)
        {
            host.NullCheck(nameof(host));
            mapLayer.NullCheck(nameof(mapLayer));

            // The cast throws for any layer that is not a CameraItemsMapLayer.
            _cameraItemsMapLayer = (CameraItemsMapLayer)mapLayer;

            _cameraItemsMapLayer.ItemsChanged += CameraItemsMapLayer_ItemsChanged;
            _cameraItemsMapLayer.Model.BuildingsController.ActiveLevelChanged +=
                BuildingsController_ActiveLevelChanged;

            Name = _cameraItemsMapLayer.Name;

            _host = host;
            _mapLayerHandler = new MapLayerHandler(_cameraItemsMapLayer, this);

            _buildingsInExtentManager = Host.HostController.ViewModel.BuildingsInExtentManager;
            _mapItemsHandler = new MapItemsHandler(_cameraItemsMapLayer, this);


            if (_showDebugOverlay)
            {
                _debugOverlay = new ClusteringDebugOverlay();
                _host.HostController.MapControl.ThinkGeoWpfMap.Overlays.Add(_debugOverlay);
            }

            return true;
        }

        private void CameraItemsMapLayer_ItemsChanged(object sender, EventArgs e) {}

        /// <summary>
        /// Markers depend on the active building level, so a level change triggers a full overlay
        /// refresh.
        /// </summary>
        private void BuildingsController_ActiveLevelChanged(object sender, ActiveLevelChangedEventArgs e)
        {
            Refresh();
        }

        /// <inheritdoc />
        public void OnMapLayerUpdated(string changedProperty) {}

        /// <inheritdoc />
        public void RequestRefresh()
        {
            Refresh();
        }

        /// <inheritdoc />
        public bool TryAddItem(MapItem mapItem)
        {
            // Returning false means items are never added one by one; they only get markers when
            // Redraw rebuilds them from the layer's clusters.
            return false;
        }

        /// <inheritdoc />
        public void HandleUpdateItem(MapItem mapItem, PropertyChangedEventArgs e) {}

        /// <inheritdoc />
        public void HandleRemoveItem(MapItem mapItem)
        {
            // A non-camera item becomes null through the as-cast and reaches RemoveMarker's null
            // check.
            RemoveMarker(mapItem as CameraMapItem);
        }

        /// <summary>
        /// WPF draws canvas children in collection order, so removing the marker and re-adding it
        /// as the last child brings it in front of markers with the same ZIndex. An id that matches
        /// nothing is ignored, and an id matching several markers is logged and ignored.
        /// </summary>
        public void MoveToTop(string id)
        {
            var markers = OverlayCanvas?.Children.OfType<IMarker>().ToList();

            if (markers == null)
            {
                return;
            }

            var foundMarkers = markers.Where(m => m.Id == id).ToList();
            if (foundMarkers.Count > 1)
            {
                MapLayer.Model.Logger.LogWarning(
                    $"{nameof(CameraOverlay)}.{nameof(MoveToTop)}(): Overlay contains more than one marker with ID '{id}'.");
                return;
            }

            if (!(foundMarkers.SingleOrDefault() is UIElement theMarker))
            {
                return;
            }

            OverlayCanvas.Children.Remove(theMarker);
            OverlayCanvas.Children.Add(theMarker);
        }

        public MapLayer MapLayer => _cameraItemsMapLayer;

        public void UpdateClusterSelections()
        {
            foreach (var marker in Markers.OfType<ClusterCameraMarker>())
            {
                UpdateClusterSelection(marker);
            }
        }

        /// <summary>
        /// Clustering applies when the scale denominator exceeds the configured minimum, that is,
        /// when the map is zoomed further out. For example, with a threshold of 5000, a scale of
        /// 10000 clusters but 2000 does not.
        /// </summary>
        public bool ShouldClusterAtCurrentScale => MapExtentManager.CurrentScale > AppSettingsCollector.GetMinimumScaleToCluster();

        #endregion public methods

        #region private methods

        /// <summary>
        /// Adds the camera's marker at most once per id, creating and caching it only on first use.
        /// The item is always recorded for view-zone drawing, and a later item with the same id
        /// replaces the earlier one.
        /// </summary>
        private void AddMarker([NotNull] CameraMapItem cameraItem)
        {
            cameraItem.NullCheck(nameof(cameraItem));

            var idString = cameraItem.Id.IdString();

            if (!Markers.Contains(idString))
            {
                if (!_cachedMarkers.TryGetValue(idString, out var newMarker))
                {
                    newMarker = new CameraMarker(this, cameraItem, _host.MapControl.MapExtentManager, Host.HostController.ViewModel);

                    _cachedMarkers.Add(idString, newMarker);
                }

                Markers.Add(idString, newMarker);
            }

            _cameraMapItemsToDraw[idString] = cameraItem;
        }

        /// <summary>
        /// Only items with a cached marker are handled. The marker is dropped from the cache and
        /// from Markers, then disposed if it supports IDisposable.
        /// </summary>
        private void RemoveMarker([NotNull] CameraMapItem item)
        {
            item.NullCheck(nameof(item));

            var idString = item.Id.IdString();

            if (!_cachedMarkers.ContainsKey(idString))
            {
                return;
            }

            var disposable = _cachedMarkers[idString] as IDisposable;

            _cachedMarkers.Remove(idString);

            if (Markers.Contains(idString))
            {
                Markers.Remove(idString);
            }

            if (disposable == null)
            {
                return;
            }

            disposable.Dispose();
        }

        /// <summary>
        /// A cluster becomes a plain camera marker when it is outside the index or holds a single
        /// item. Otherwise a reused or new cluster marker is placed at the cluster position,
        /// converted from lat/long, and its selection state is computed from its items.
        /// </summary>
        private void AddClusterMarker(MapItemCluster cluster)
        {
            if (cluster.Cell == IndexCell.NotIndexed)
            {
                // The loop returns after its first item, so only that item gets a marker. An empty
                // not-indexed cluster falls through to the checks below.
                foreach (var mapItem in cluster.MapItems)
                {
                    AddMarker((CameraMapItem)mapItem);
                    return;
                }
            }

            if(cluster.MapItems.Count == 1)
            {
                AddMarker((CameraMapItem)cluster.MapItems.First());
                return;
            }

            var newMarker = GetClusterMarker(cluster.Position.FromLatLongToBing());
            newMarker.SetMapItemCluster(cluster);

            Markers.Add(newMarker);

            UpdateClusterSelection(newMarker);
        }

        /// <summary>
        /// Preference order is: a marker released in the last clear at exactly this position, then
        /// the most recently added idle marker, then a new marker.
        /// </summary>
        private ClusterCameraMarker GetClusterMarker(PointShape position)
        {
            if (TryGetRecentlyUsedMarkerAt(position, out var clusterMarker))
            {
                return clusterMarker;
            }

            if (_availableClusterMarkers.Any())
            {
                var marker = _availableClusterMarkers.Last();
                _availableClusterMarkers.Remove(marker);

                return marker;
            }

            return new ClusterCameraMarker(this, Host.MapControl.MapExtentManager, Host.HostController.ViewModel);
        }

        private bool TryGetRecentlyUsedMarkerAt(PointShape position, out ClusterCameraMarker clusterMarker)
        {
            clusterMarker = null;
            
            if(!_availableClusterMarkersRecentlyUsed.Any())
            {
                return false;
            }

            // Matching needs exact equality with the converted point, so a cluster that moved even
            // slightly takes a marker from the idle pool instead.
            clusterMarker = _availableClusterMarkersRecentlyUsed.FirstOrDefault(marker => marker.Position == position.ToPoint());
            if (clusterMarker != null)
            {
                _availableClusterMarkersRecentlyUsed.Remove(clusterMarker);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Example: two selected items give IsSelected true and IsPartiallySelected false. One
        /// selected and one unselected item give false and true. No items give false for both,
        /// because allSelected requires Any.
        /// </summary>
        private static void UpdateClusterSelection(ClusterCameraMarker marker)
        {
            var allSelected = marker.MapItems.Any() && marker.MapItems.All(mapItem => mapItem.IsSelected);
            var someSelected = !allSelected && marker.MapItems.Any(mapItem => mapItem.IsSelected);

            marker.IsSelected = allSelected;
            marker.IsPartiallySelected = someSelected;
        }

        /// <summary>
        /// Only cluster markers are reset here; camera markers are not touched.
        /// </summary>
        internal void OnAllItemsDeselected()
        {
            foreach (var marker in Markers.OfType<ClusterCameraMarker>())
            {
                marker.IsSelected = false;
                marker.IsPartiallySelected = false;
            }
        }

        internal bool ContainsMarker(string id)
        {
            return Markers.Contains(id);
        }

        #endregion private methods

        #endregion methods

        #region overlay implementation

        /// <summary>
        /// Markers left on an invisible overlay are cleared so that their cluster markers go back
        /// to the pool. Only a Redraw refresh rebuilds markers; other refresh types reuse the
        /// existing ones and the items recorded for view zones.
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

            ViewZoneOverlay?.DrawViewZones(targetExtent, overlayRefreshType, _cameraMapItemsToDraw.Values);
        }

        private void Redraw(RectangleShape targetExtent)
        {
            // Clusters are requested for the extent manager's current extent and scale, and for
            // the building keys currently in extent.
            var clusterDatas = _cameraItemsMapLayer.GetClusters(MapExtentManager.CurrentExtent, MapExtentManager.CurrentScale, _buildingsInExtentManager.BuildingsInExtent.Keys.ToList(), _buildingsInExtentManager.BuildingsInExtentNotRender);
            if (!clusterDatas.Any())
            {
                return;
            }

            var notClusteredItems = new List<PointMapItem>();
            foreach (var clusterData in clusterDatas)
            {
                foreach (var cluster in clusterData.MapItemClusters.Values)
                {
                    // The scale check is evaluated per cluster, so every cluster in one redraw
                    // follows the current scale.
                    if (ShouldClusterAtCurrentScale)
                    {
                        AddClusterMarker(cluster);
                    }
                    else
                    {
                        AddMarkers(cluster);
                    }
                }

                // Items excluded from clustering always get their own camera marker, whatever the
                // scale.
                notClusteredItems.AddRange(clusterData.ExcludedItems);
            }

            notClusteredItems.ForEach(item => AddMarker((CameraMapItem)item));

            // Released cluster markers not reclaimed by position in this redraw join the idle
            // pool, so position matching only ever compares against the previous redraw.
            _availableClusterMarkers.AddRange(_availableClusterMarkersRecentlyUsed);
            _availableClusterMarkersRecentlyUsed.Clear();

            _DisplayDebugOverlay(clusterDatas);
        }

        private void _DisplayDebugOverlay(List<ClusterData> clusterDatas)
        {
            if (_showDebugOverlay)
            {
                DrawDebugOverlay(clusterDatas);
            }
        }

        private void AddMarkers(MapItemCluster cluster)
        {
            foreach (CameraMapItem cameraItem in cluster.MapItems)
            {
                AddMarker(cameraItem);
            }
        }

        #region Debugging

        private void DrawDebugOverlay(IEnumerable<MapItemCluster> cameraClusters)
        {
            _debugOverlay.DrawDebug(cameraClusters);
        }

        private void DrawDebugOverlay(List<ClusterData> clusterDatas)
        {
            _debugOverlay.DrawDebug(clusterDatas);
        }

        private static MapRectangle GetBufferedDrawExtent(RectangleShape targetExtent)
        {
            // Works on a deep copy, so ScaleUp does not enlarge the caller's extent.
            var rectangleShape = (RectangleShape)targetExtent.CloneDeep();
            rectangleShape.ScaleUp(50);

            return rectangleShape.ToGisRectangleLatLong();
        }

        #endregion Debugging

        /// <summary>
        /// Empties Markers and the view-zone items while keeping camera markers in their cache.
        /// Cluster markers release their clusters and wait in the recently used list for reuse by
        /// the next Redraw.
        /// </summary>
        private void ClearMarkers()
        {
            foreach (Marker marker in Markers)
            {
                var uiElement = (UIElement)marker;
                // Focus moves to the map control before a focused marker leaves the canvas,
                // keeping keyboard focus inside the map.
                if (uiElement.IsFocused)
                {
                    _host.MapControl.Focus();
                }

                var clusterMarker = uiElement as ClusterCameraMarker;
                if (clusterMarker != null)
                {
                    clusterMarker.ReleaseMapItemCluster();
                    _availableClusterMarkersRecentlyUsed.Add(clusterMarker);
                }
            }

            Markers.Clear();
            _cameraMapItemsToDraw.Clear();
        }

        #endregion overlay implementation

        /// <summary>
        /// Set once the first managed Dispose runs, so later calls return without disposing
        /// anything twice.
        /// </summary>
        protected bool _disposed;

        /// <summary>
        /// Only the disposing path does work. It disposes the handlers first, then the markers on
        /// the canvas, the idle pool and the cache. It then clears the canvas, unsubscribes from
        /// the layer's events and disposes the debug overlay before the base class.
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


            foreach (var item in Markers.OfType<ClusterCameraMarker>())
            {
                item.Dispose();
            }

            foreach (var item in Markers.OfType<CameraMarker>())
            {
                item.Dispose();
            }

            foreach(var item in _availableClusterMarkers)
            {
                item.Dispose();
            }
            _availableClusterMarkers = null;

            foreach (var marker in _cachedMarkers.Values)
            {
                ((CameraMarker)marker).Dispose();
            }
            _cachedMarkers = null;

            Markers.Clear();
            OverlayCanvas.Children.Clear();


            // The layer is null if TryInit never ran or after a previous cleanup, so unsubscribing
            // is skipped then.
            if (_cameraItemsMapLayer != null)
            {
                _cameraItemsMapLayer.Model.BuildingsController.ActiveLevelChanged -=
                    BuildingsController_ActiveLevelChanged;
                _cameraItemsMapLayer.ItemsChanged -= CameraItemsMapLayer_ItemsChanged;

                _cameraItemsMapLayer = null;
            }

            _debugOverlay?.Dispose();

            base.Dispose(disposing);
        }
    }
}
