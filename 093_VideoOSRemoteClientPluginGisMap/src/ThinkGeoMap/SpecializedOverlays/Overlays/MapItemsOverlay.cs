/*
 * Draws the markers of map layers that are not GIS layers on a ThinkGeo marker overlay, and
 * handles their z-order, cluster selection state and right-click menus. TryInitAsync registers
 * each layer in a LayerDescriptor and eagerly creates markers for layers that are not
 * IIndexerHost. Building events and the IsVisible setter lead to RequestRefreshAsync, and the
 * resulting DrawAsyncCore calls Redraw on partial or external refreshes. Redraw asks the model's
 * indexer for clusters, adds single or cluster markers, removes transient markers that were not
 * drawn, and returns released cluster markers to a pool for reuse. Markers are also kept in
 * CachedMarkers, keyed by item id, so later draws can reuse them, and Dispose unhooks the events
 * and disposes every marker collection.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Common.Indexer;
    using Common.MapExtent;
    using IoC;
    using ObjectModel;
    using Settings;
    using IMapExtentManager = VideoOS.RemoteClient.Plugin.GisMap.Settings.IMapExtentManager;
    using ThinkGeo.Core;
    using ThinkGeoMap;
    using Interfaces;
    using Markers;
    using Markers.DeviceMarkers.ClusterMarker;
    using Microsoft.Extensions.Logging;
    using Utilities;
    using global::VideoOS.UI.Common.WPF.Annotations;
    using global::VideoOS.UI.Common.WPF.Utils;
    using global::VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
    using Utils;
    using ViewModels.Buildings;
    using GisMapData;
    using GisMapData.Common;
    using GisMapData.Common.Indexer;
    using GisMapData.Interfaces;
    using GisMapData.MapItems;
    using GisMapData.MapItems.Cameras;
    using GisMapData.resources.ContextMenu;
    using GisMapData.Utilities;
    using Map.Utilities;
    using Shared;
    using SpecializedOverlays.Common;
    using global::VideoOS.UI.Common.IoC.DoNotUse;
    using global::VideoOS.Utilities.Validation;
    using CancellationTokenHandler = global::VideoOS.RemoteClient.Plugin.GisMap.Utils.CancellationTokenHandler;
    using LanguageControl = global::VideoOS.RemoteClient.Application.Common.LanguageControl;
    using MapLayer = global::VideoOS.RemoteClient.GisMapData.MapLayers.MapLayer;

    /// <summary>
    /// <para>An overlay that represents also everything else that is NOT <see cref="MapLayerType.GIS"/>,
    /// but does not have its own specialized overlay (like, for example, cameras, Transact sites, Events, etc.),
    /// where each map item type implements <see cref="IMapItem"/> and the appropriate interface,
    /// like <see cref="ISelectableMapItem"/>, <see cref="IEditableMapItem"/>, etc.</para>
    /// <para>Draws the items on the map and handles the item selection and context menus</para>
    /// </summary>
    public partial class MapItemsOverlay
        : SimpleMarkerOverlay
        , IClusteringOverlay
        , IItemsMapLayerOverlay
    {
        /// <summary>
        /// Fixed identifier that OverlayId returns for this overlay.
        /// </summary>
        public static readonly Guid MapItemsOverlayId = Guid.Parse("{59D1CE53-3791-4D69-82FE-BF24AECE8E0F}");

        /// <summary>
        /// Assigned in TryInitAsync. Host, MapExtentManager and Model all read through it, so they
        /// can only be used after an init call.
        /// </summary>
        [NotNull]
        private IThinkGeoOverlaysManager? _host;

        /// <summary>
        /// Taken from the host view model during init. GetClusters reads the building lists from
        /// it.
        /// </summary>
        private IBuildingsInExtentManager? _buildingsInExtentManager;

        /// <summary>
        /// Resolved from the IoC container during init. AddMarker uses it to create every marker
        /// that is not a cluster marker.
        /// </summary>
        private IMarkerFactory? _markerFactory;

        /// <summary>
        /// Counter behind GetNextTopMostZIndex. MoveToTop also overwrites it with the value the
        /// marker reports back from SetZIndex.
        /// </summary>
        private int _currentTopMostZIndex;

        // To track the cluster/pushpin layer overlays currently in use
        [NotNull]
        private readonly List<LayerDescriptor> _layerDescriptors = new();

        // pool for cluster/pushpin layer
        private readonly List<ClusterMarker> _availableClusterMarkers = [];
        /// <summary>
        /// Set once by Dispose. RequestRefreshAsync checks it so that late events no longer trigger
        /// draws.
        /// </summary>
        protected bool _disposed;
        /// <summary>
        /// Exists only when the debug flag is on. It is created with the first layer and drawn into
        /// only while _showDebugOverlay is true.
        /// </summary>
        private ClusteringDebugOverlay? _debugOverlay;

        /// <summary>
        /// Holds markers built through AddMarker without bypassCache, keyed by item id string. A
        /// marker that a redraw takes out of Markers stays here and is re-initialised instead of
        /// rebuilt when its item appears again.
        /// </summary>
        private IDictionary<string, MarkerBase> CachedMarkers { get; } =
            new Dictionary<string, MarkerBase>();

        public bool IsSupported_DrawnEvent => false;

        public bool IsRendered => true;

        public Guid OverlayId => MapItemsOverlayId;

        /// <summary>
        /// Read from configuration once, when the overlay is constructed. It gates both creation of
        /// the debug overlay and debug drawing.
        /// </summary>
        private readonly bool _showDebugOverlay = ClientApplicationConfiguration.SmartMap_Clustering_ShowDebugOverlay;

        public IThinkGeoOverlaysManager Host => _host;
        public IMapExtentManager MapExtentManager => Host.MapControl.MapExtentManager;

        /// <summary>
        /// Explicit interface member that exposes the base overlay's own marker collection.
        /// </summary>
        GeoCollection<Marker> IItemsMapLayerOverlay.Markers => Markers;

        public Task<bool> TryInitAsync(
            [NotNull] IThinkGeoOverlaysManager host,
            [NotNull] IMapLayer mapLayer)
        {
            host.NullCheck(nameof(host));
            mapLayer.NullCheck(nameof(mapLayer));

            // Each call adds a descriptor, so one overlay instance can serve several layers. Every
            // descriptor is kept so that Dispose can release it.
            _layerDescriptors.Add(new LayerDescriptor(host, mapLayer, this));

            // Subscribing only when the first layer arrives keeps the building handlers from being
            // attached more than once. Dispose removes them once to match.
            if (_layerDescriptors.Count == 1)
            {
                host.BuildingsController.ActiveLevelChanged += BuildingsController_ActiveLevelChanged;
                host.BuildingsController.BuildingsLayer.PropertyChanged += BuildingsLayer_PropertyChanged;
            }

            Name = "MapItems overlay";
            // This field is overwritten on every call. With several layers, the host passed last
            // is the one that every later member uses.
            _host = host;
            _buildingsInExtentManager = Host.HostController.ViewModel.BuildingsInExtentManager;
            _markerFactory = NotRecommendedIoCUtils.ResolveDependency<IMarkerFactory>(true);

            // Indexed layers get their markers from clusters during Redraw. Other layers get them
            // here, built fresh and kept out of the cache. The cast throws if the layer holds an
            // item that is not an IPointMapItem.
            if (mapLayer is not IIndexerHost)
            {
                // Create any markers that need to be, now.
                mapLayer.Items.Cast<IPointMapItem>()
                    .ForEach((item) => AddMarker(item, true));
            }

            // Both conditions must hold, so the debug overlay is added to the map's overlays once,
            // for the first layer only.
            if (_showDebugOverlay && _layerDescriptors.Count == 1)
            {
                _debugOverlay = new ClusteringDebugOverlay();
                _host.HostController.MapControl.ThinkGeoWpfMap.Overlays.Add(_debugOverlay);
            }

            // Initialisation runs synchronously and always reports success.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Only a change of the buildings layer's visibility triggers a redraw. Errors are caught
        /// inside RequestRefreshAsync, which matters because this handler is async void.
        /// </summary>
        private async void BuildingsLayer_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MapLayer.IsVisible))
            {
                await RequestRefreshAsync();
            }
        }

        private async void BuildingsController_ActiveLevelChanged(object? sender, ActiveLevelChangedEventArgs e)
        {
            await RequestRefreshAsync();
        }

        public Task OnMapLayerUpdatedAsync(string? changedProperty)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Every refresh request comes through here: the building event handlers, and the IsVisible
        /// setter, which discards the returned task. Exceptions are logged instead of being
        /// rethrown.
        /// </summary>
        public async Task RequestRefreshAsync()
        {
            try
            {
                if (_disposed)
                {
                    return;
                }
                // Cancellation is requested through the shared handler before its Token is passed
                // on. A draw that checks its token afterwards, as DrawAsyncCore does, can then
                // return early.
                CancellationTokenHandler.CancelToken();
                await RefreshAsync(CancellationTokenHandler.Token);
            }
            catch (Exception ex)
            {
                Model?.Logger?.LogError("Failed to refresh overlay: {Exception}", ex);
            }
        }

        public IGisMapModel Model => Host.HostController.Model;

        /// <summary>
        /// Returns false and leaves the marker alone when one with the same id string is already in
        /// Markers. Otherwise the marker is built, or taken from the cache, and cached.
        /// </summary>
        public bool TryAddItem(
            [NotNull] IMapItem mapItem)
        {
            mapItem.NullCheck(nameof(mapItem));

            if (!Markers.Contains(mapItem.Id.IdString()))
            {
                AddMarker((IPointMapItem)mapItem);
                return true;
            }

            return false;
        }

        public void HandleRemoveItem(
            [NotNull] IMapItem mapItem)
        {
            mapItem.NullCheck(nameof(mapItem));

            // Items of indexed layers leave through the cache path. Items of other layers leave
            // through the permanent path, which also disposes the marker.
            if (mapItem.Layer is IIndexerHost)
            {
                RemoveTransientMarker((IPointMapItem)mapItem);
                return;
            }

            RemovePermanentMarker((IPointMapItem)mapItem);
        }

        /// <summary>
        /// <para>ThinkGeoMap uses WPF controls on the overlay that are children of the overlay canvas when markers are added.
        /// The canvas is created off-screen and added to the map and also into the visual overlay tree in order to render WPF controls.</para>
        ///
        /// <para>ThinkGeoMap does not expose a way of rearranging the overlay elements. To speed rendering, markers with the default
        /// z-index of 0 are appended to the bottom of the canvas. The problem with this approach is that sometimes we need markers
        /// to be stacked in a certain order (e.g., analytics polygons). This method gives a way to rearrange this visual ordering,
        /// which effectively simply moves the item to the top of the canvas.</para>
        /// </summary>
        public int GetNextTopMostZIndex()
        {
            // Pre-increment, so the first call returns 1. Every returned value is above the
            // default z-index of 0. For example, a counter at 5 returns 6 and stays at 6.
            return ++_currentTopMostZIndex;
        }

        /// <summary>
        /// <para>ThinkGeoMap uses WPF controls on the overlay that are children of the overlay canvas when markers are added.
        /// The canvas is created off-screen and added to the map and also into the visual overlay tree in order to render WPF controls.</para>
        ///
        /// <para>ThinkGeoMap does not expose a way of rearranging the overlay elements. To speed rendering, markers with the default
        /// z-index of 0 are appended to the bottom of the canvas. The problem with this approach is that sometimes we need markers
        /// to be stacked in a certain order (e.g., analytics polygons).</para>
        /// </summary>
        /// <param name="id">Marker id.</param>
        public void MoveToTop(string id)
        {
            // Searches the canvas children, because those carry the visual order. The result is
            // null while OverlayCanvas does not exist yet, and the method then returns.
            var matchingMarkers = OverlayCanvas?.Children.OfType<IMarker>().ToList()
                .Where(m => m.Id == id)
                .ToList();

            if (matchingMarkers is null)
            {
                return;
            }

            // When the id is ambiguous, the method logs and leaves the order unchanged rather than
            // pick one of the markers.
            if (matchingMarkers.Count > 1)
            {
                Model.Logger.LogWarning("{OverlayName}.{MethodName}(): Overlay contains more than one marker with ID '{MarkerId}'.", GetType().Name, nameof(MoveToTop), id);
                return;
            }

            var marker = matchingMarkers.SingleOrDefault();

            if (marker is null)
            {
                return;
            }

            // The counter takes whatever value SetZIndex returns. For example, with the counter at
            // 3, the marker is asked for 4; if it returns 4, both the counter and the canvas
            // z-index become 4.
            _currentTopMostZIndex = marker.SetZIndex(GetNextTopMostZIndex());

            // marker setter does not flip background render image
            Panel.SetZIndex((UIElement)marker, _currentTopMostZIndex);
        }

        /// <summary>
        /// Updates the selection state of all cluster markers.
        /// </summary>
        public void UpdateClusterSelections()
        {
            // Recomputes IsSelected and IsPartiallySelected on every cluster marker currently in
            // Markers, from the selection state of its items.
            foreach (var marker in Markers.OfType<ClusterMarker>())
            {
                UpdateClusterSelection(marker);
            }
        }

        /// <summary>
        /// The selection logic lives in the host's SelectionHelper, which receives this overlay
        /// along with the marker and options.
        /// </summary>
        public bool OnMarkerSelected(IMarker marker, SelectionOptions options)
        {
            return Host.SelectionHelper.OnMarkerSelected(this, marker, options);
        }

        public void OnWorkSpaceStateChanged()
        {
            Host.SelectionHelper.OnWorkSpaceStateChanged(this);
        }

        /// <summary>
        /// Strictly greater than the configured minimum. If the minimum were 5000, a scale of 5000
        /// would draw individual markers and a scale of 5001 would draw clusters.
        /// </summary>
        public bool ShouldClusterAtCurrentScale =>
            MapExtentManager.CurrentScale > ClientApplicationConfiguration.SmartMap_Clustering_MinimumScaleToCluster;

        /// <summary>
        /// The setter discards the assigned value and only starts a refresh. The getter keeps
        /// reporting the base value.
        /// </summary>
        public override bool IsVisible
        {
            get => base.IsVisible;
            set => _ = RequestRefreshAsync();
        }

        [NotNull]
        private IMarker AddMarker([NotNull] IPointMapItem item, bool bypassCache = false)
        {
            item.NullCheck(nameof(item));

            var id = item.Id.IdString();
            IMarker marker = null!;

            if (!Markers.Contains(id))
            {
                if (bypassCache || !CachedMarkers.TryGetValue(id, out var mark))
                {
                    mark = _markerFactory.CreateMarker(item, this, _host.MapControl.MapExtentManager, Host.HostController.ViewModel);
                    if (!bypassCache)
                    {
                        CachedMarkers.Add(id, mark);
                    }
                }

                mark.Init();
                Markers.Add(id, mark as Marker);
                marker = mark;
            }
            else
            {
                marker = (IMarker)Markers[id];
            }

            // Applies a non-zero ZIndex to the canvas element again, so an order set earlier
            // through MoveToTop holds when a marker is shown again.
            if (marker.ZIndex != 0)
            {
                Panel.SetZIndex((UIElement)marker, marker.ZIndex);
            }

            return marker;
        }

        /// <summary>
        /// Does nothing when the id is not in Markers. Otherwise the marker is removed, closed and,
        /// if disposable, disposed. CachedMarkers is not touched.
        /// </summary>
        private void RemovePermanentMarker([NotNull] IPointMapItem item)
        {
            var id = item.Id.IdString();

            if (Markers.Contains(id))
            {
                var marker = Markers[id];
                Markers.Remove(marker);
                ((IMarker)marker).Close();
                // resources that persist after marker is destroyed
                (marker as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Acts only on ids that are in CachedMarkers, so markers that were built with bypassCache
        /// are ignored here. The marker is dropped from both collections and closed, but not
        /// disposed.
        /// </summary>
        private void RemoveTransientMarker([NotNull] IPointMapItem item)
        {
            var id = item.Id.IdString();
            if (!CachedMarkers.ContainsKey(id))
            {
                return;
            }

            var marker = CachedMarkers[id];
            CachedMarkers.Remove(id);
            if (Markers.Contains(id))
            {
                Markers.Remove(id);
            }

            marker.Close();
        }

        /// <summary>
        /// Handles three cases. Items that were not indexed each get their own marker. A cluster
        /// with one item gets a plain marker. Larger clusters get a single ClusterMarker. The
        /// returned markers feed the set of ids to keep on display.
        /// </summary>
        private List<IMarker> AddClusterMarker(
                MapItemCluster cluster,
                Dictionary<Point, ClusterMarker> clusterMarkerOnDisplay)
        {
            if (cluster.Cell == IndexCell.NotIndexed)
            {
                var newMarkers = new List<IMarker>();
                foreach (var mapItem in cluster.MapItems)
                {
                    newMarkers.Add(AddMarker(mapItem));
                }
                return newMarkers;
            }

            if (cluster.MapItems.Count == 1)
            {
                return new List<IMarker> { AddMarker(cluster.MapItems.Single()) };
            }

            // The cluster position is converted with FromLatLongToBing before the lookup. The
            // first item seeds the marker only when a new one has to be built.
            var clusterMarker = GetClusterMarker(
                cluster.Position.FromLatLongToBing(),
                cluster.MapItems.First(),
                clusterMarkerOnDisplay, out var isAlreadyOnScreen);

            clusterMarker.SetMapItemCluster(cluster);

            // A marker reused from the screen is already in Markers. Adding it again is skipped.
            if (!isAlreadyOnScreen)
            {
                Markers.Add(clusterMarker);
            }

            // A reused or pooled marker may now hold different items, so its selection flags are
            // recomputed from the new cluster.
            UpdateClusterSelection(clusterMarker);

            if (clusterMarker.ZIndex != 0)
            {
                Panel.SetZIndex(clusterMarker, clusterMarker.ZIndex);
            }
            return new List<IMarker> { clusterMarker };
        }

        /// <summary>
        /// <para>Returns a ClusterMarker that will be initialized at the given position.</para>
        /// <para>If one already exists at that position, it will first try to look for that
        /// ClusterMarker and return it (a cluster marker may be already on display if the
        /// current draw extent is shifted horizontally on the map).</para>
        /// <para>Else, it will try to use a previously existing (but no longer used) ClusterMarker instead.</para>
        /// <para>If no previous ClusterMarker is available, it will create a new one.</para>
        /// </summary>
        private ClusterMarker GetClusterMarker(PointShape position,
            IPointMapItem seedingItem,
            Dictionary<Point, ClusterMarker> clusterMarkerOnDisplay,
            out bool isAlreadyOnScreen)
        {
            isAlreadyOnScreen = false;
            // The map of on-screen cluster markers is keyed by Position. Removing the entry once
            // it is claimed stops a second cluster at the same point, in the same Redraw, from
            // taking the same marker.
            if (clusterMarkerOnDisplay.TryGetValue(position.ToPoint(), out var clusterMarker))
            {
                // If a ClusterMarker is already on display at that position, we do NOT need to remove it.
                // Remove it from the current dictionary so that it doesn't get removed by 'ClearTransientMarkers'
                clusterMarkerOnDisplay.Remove(clusterMarker.Position);
                isAlreadyOnScreen = true;
                return clusterMarker;
            }

            // The pool is filled from the cluster markers that ClearTransientMarkers releases.
            // Taking the last entry keeps removal at the end of the list.
            if (_availableClusterMarkers.Any())
            {
                var existingMarker = _availableClusterMarkers.Last();
                _availableClusterMarkers.Remove(existingMarker);
                existingMarker.Init();
                return existingMarker;
            }

            // A new marker is built only when no on-screen marker matches and the pool is empty.
            var newClusterMarker = ClusterMarkerFactory(position, seedingItem);
            newClusterMarker.Init();
            return newClusterMarker;
        }

        private ClusterMarker ClusterMarkerFactory(PointShape position, IPointMapItem seedingItem)
        {
            return new ClusterMarker(this, seedingItem, position, Host.MapControl.MapExtentManager, Host.HostController.ViewModel);
        }

        /// <summary>
        /// Example: for a cluster of three items, three selected gives IsSelected true and partial
        /// false. One or two selected gives partial true. None, or an empty cluster, clears both
        /// flags. Each item is cast to ISelectableMapItem.
        /// </summary>
        private static void UpdateClusterSelection(ClusterMarker marker)
        {
            var areAllSelected = marker.MapItems.Any() && marker.MapItems.All(mapItem => ((ISelectableMapItem)mapItem).IsSelected);
            var areSomeSelected = !areAllSelected && marker.MapItems.Any(mapItem => ((ISelectableMapItem)mapItem).IsSelected);
            marker.IsSelected = areAllSelected;
            marker.IsPartiallySelected = areSomeSelected;
        }

        /// <summary>
        /// Resets only cluster markers. Single markers are left as they are here.
        /// </summary>
        public void OnAllItemsDeselected()
        {
            foreach (var marker in Markers.OfType<ClusterMarker>())
            {
                marker.IsSelected = false;
                marker.IsPartiallySelected = false;
            }
        }

        /// <summary>
        /// A cancelled token skips the whole draw, including the base draw. Only partial and
        /// external refresh types rebuild the markers before the base class draws.
        /// </summary>
        protected override async Task DrawAsyncCore(
            RectangleShape targetExtent,
            OverlayRefreshType overlayRefreshType,
            CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Passing an empty skip set removes every marker that is not permanent when the
            // overlay is hidden.
            if (!IsVisible && Markers.Any())
            {
                // This means visibility has been changed.
                ClearTransientMarkers(new HashSet<string>());
            }

            if (overlayRefreshType == OverlayRefreshType.Partial || overlayRefreshType == OverlayRefreshType.External)
            {
                Redraw(targetExtent);
            }

            await base.DrawAsyncCore(targetExtent, overlayRefreshType, cancellationToken);
        }

        /// <summary>
        /// Gets clusters, then adds markers for each sub-cluster and for excluded items, recording
        /// their ids. It then clears every transient marker not recorded and pools the released
        /// cluster markers. When GetClusters returns nothing, the whole block is skipped and the
        /// previous markers stay.
        /// </summary>
        private void Redraw(RectangleShape targetExtent)
        {
            var clusters = GetClusters();
            var markersOnDisplay = new HashSet<string>();

            // Pick up the already existing ClusterMarkers, so we can reuse them.
            var clusterMarkerOnDisplay = Markers.OfType<ClusterMarker>()
                .ToDictionary(i => i.Position, i => i);

            if (clusters.Any())
            {
                var itemsToSeedMarkerID = new List<IPointMapItem>();
                foreach (var clusterData in clusters)
                {
                    foreach (var subCluster in (clusterData.MapItemClusters).Values)
                    {
                        //Don't display further if there is no One or more
                        //This could happen if only IMapBuilding is rendered
                        if (subCluster.MapItems.Count <= 0)
                        {
                            continue;
                        }

                        // The scale check is made for each sub-cluster. Below the threshold, every
                        // item in the sub-cluster gets its own marker and no ClusterMarker is
                        // used.
                        if (ShouldClusterAtCurrentScale)
                        {
                            var markers = AddClusterMarker(subCluster, clusterMarkerOnDisplay);
                            markers.Select(i => i.Id).ForEach(i => markersOnDisplay.Add(i));
                        }
                        else
                        {
                            AddMarkers(subCluster).ForEach(i => markersOnDisplay.Add(i.Id));
                        }
                    }
                    // Excluded items are collected across all cluster data and get individual
                    // markers after the loops.
                    itemsToSeedMarkerID.AddRange(clusterData.ExcludedItems);
                }

                // AddMarker returns the existing marker for an id that is already shown, so an
                // item that appears twice adds only one marker.
                itemsToSeedMarkerID.ForEach(i => markersOnDisplay.Add(AddMarker(i).Id));

                var unusedClusterMarkers = ClearTransientMarkers(markersOnDisplay);
                _availableClusterMarkers.AddRange(unusedClusterMarkers);
                _DisplayDebugCacheStats();
                _DisplayDebugOverlay(targetExtent, clusters);
            }
        }

        private List<ClusterData> GetClusters()
        {
            // Uses the extent manager's current extent and scale, not the targetExtent passed to
            // the draw, plus the building ids in view and those not rendered.
            var clusters = Model.Indexer.GetClusters(
                MapExtentManager.CurrentExtent,
                MapExtentManager.CurrentScale,
                _buildingsInExtentManager.BuildingsInExtent.Keys.ToList(),
                _buildingsInExtentManager.BuildingsInExtentNotRender);
            return clusters;
        }

        /// <summary>
        /// Lazy: a marker is created only when the caller enumerates this sequence, as the ForEach
        /// in Redraw does.
        /// </summary>
        private IEnumerable<IMarker> AddMarkers(MapItemCluster cluster)
        {
            foreach (var item in cluster.MapItems)
            {
                yield return AddMarker(item);
            }
        }

        /// <summary>
        /// -50% of view height on Top and bottom
        /// -50% of view width on left and right
        /// </summary>
        /// <returns></returns>
        private static MapRectangle GetBufferedDrawExtent(RectangleShape targetExtent)
        {
            // Works on a deep copy, so the caller's extent is not changed.
            var drawExtent = (RectangleShape)targetExtent.CloneDeep();
            // ThinkGeo's ScaleUp grows the copy by the given percentage before it is converted to
            // a lat/long MapRectangle.
            drawExtent.ScaleUp(50d);

            var drawExtentMapRect = drawExtent.ToGisRectangleLatLong();
            return drawExtentMapRect;
        }

        /// <summary>
        /// Iterates a snapshot, because Markers is changed inside the loop. Ids in the skip set and
        /// permanent markers stay. Everything else is removed, and removed cluster markers are
        /// returned so the caller can pool them.
        /// </summary>
        private List<ClusterMarker> ClearTransientMarkers(HashSet<string> markersToSkip)
        {
            var removedMarkers = new List<ClusterMarker>();
            foreach (var marker in Markers.ToList())
            {
                var mark = (IMarker)marker;
                if (!markersToSkip.Contains(mark.Id) && !mark.IsPermanentMarker)
                {
                    // Focus moves to the map control before a focused marker leaves the visual
                    // tree, so keyboard focus is not left on a removed element.
                    if (marker.IsFocused)
                    {
                        _host.MapControl.Focus();
                    }
                    if (marker is ClusterMarker cm)
                    {
                        // The cluster's items are released before closing, so a pooled marker does
                        // not keep referring to the old cluster.
                        cm.ReleaseMapItemCluster();
                        cm.Close();
                        removedMarkers.Add(cm);
                    }

                    if (mark.IsClusterMarker || !mark.IsPermanentMarker)
                    {
                        Markers.Remove(marker);
                    }
                }
            }

            return removedMarkers;
        }

        /// <summary>
        /// Runs once, and only for explicit disposal. It releases descriptors and building
        /// handlers, then disposes on-screen cluster markers, pooled cluster markers, cached
        /// disposable markers and the remaining on-screen disposables, before clearing the
        /// collections.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }
            _disposed = true;

            foreach (var layerDescriptor in _layerDescriptors)
            {
                layerDescriptor.Dispose();
            }

            _host.BuildingsController.BuildingsLayer.PropertyChanged -= BuildingsLayer_PropertyChanged;
            _host.BuildingsController.ActiveLevelChanged -= BuildingsController_ActiveLevelChanged;

            foreach (var marker in Markers.OfType<ClusterMarker>())
            {
                marker.Dispose();
            }

            foreach (var marker in _availableClusterMarkers)
            {
                marker.Dispose();
            }

            foreach (var marker in CachedMarkers.Values.OfType<IDisposable>())
            {
                marker.Dispose();
            }

            foreach (var marker in Markers.OfType<IDisposable>())
            {
                marker.Dispose();
            }

            Markers.Clear();

            // Removes the WPF elements that markers placed on the overlay canvas.
            OverlayCanvas.Children.Clear();

            _layerDescriptors.Clear();

            _debugOverlay?.Dispose();

            base.Dispose(true);
        }

        /// <summary>
        /// Builds the menu from the current selection, grouped by each item's context-menu layer.
        /// The opened and closed action lists start with the caller's actions, and BuildContextMenu
        /// appends the layer's actions.
        /// </summary>
        public void OnMarkerRightClicked(ISelectableMarker marker,
            Action<ContextMenu>? onContextMenuOpenedAction,
            Action<ContextMenu>? onContextMenuClosedAction)
        {
            var selectedItems = Model.ModelController.SelectedItems.ToHashSet();
            var selectedItemGroups = selectedItems
                .GroupBy(i => i.ContextMenuAwareLayer)
                .ToList();

            var openedActions = new List<Action<ContextMenu>?> { onContextMenuOpenedAction };
            var closeActions = new List<Action<ContextMenu>?> { onContextMenuClosedAction };

            // If anything's selected, we show a context menu for all selected items.
            // If nothing's selected, we show a context menu for the marker the user right-clicks.
            // If the user right-clicks on something that's not valid for right-click context menus, we don't show anything.
            var menu = BuildContextMenu(marker, selectedItemGroups, selectedItems, openedActions, closeActions);
            if (menu is not null && menu.Items.Count > 0)
            {
                menu.Opened += (s, args) =>
                {
                    // Counts only visible MenuItem entries. If there are none, the menu closes at
                    // once and no opened action runs.
                    var menuItemCount = menu.Items.OfType<MenuItem>()
                        .Count(mi => mi.Visibility == Visibility.Visible);
                    if (menuItemCount == 0)
                    {
                        menu.IsOpen = false;
                        return;
                    }

                    openedActions.ForEach(a => a?.Invoke(menu));
                };

                menu.Closed += (s, args) =>
                {
                    var menuItemCount = menu.Items.OfType<MenuItem>()
                        .Count(mi => mi.Visibility == Visibility.Visible);
                    // The closed actions run only when the menu had visible entries, which matches
                    // the check made when it opened.
                    if (menuItemCount > 0)
                    {
                        closeActions.ForEach(a => a?.Invoke(menu));
                    }
                };

                // Takes the flow direction from the language settings, so the menu follows
                // right-to-left languages.
                menu.FlowDirection = LanguageControl.SelectedFlowDirection;

                // Any item still in edit mode ends its edit before the menu is shown.
                foreach (var editor in selectedItems.OfType<IEditableMapItem>())
                {
                    editor.EndEdit();
                }

                menu.IsOpen = true;
            }
        }

        /// <summary>
        /// Returns null when a selection exists but the clicked marker is neither selected nor
        /// partially selected. It also returns null when nothing is selected and the marker's first
        /// item has no context-menu layer.
        /// </summary>
        private ContextMenu? BuildContextMenu(
            ISelectableMarker marker,
            List<IGrouping<IContextMenuAwareMapLayer, ISelectableMapItem>> selectedItemGroups,
            HashSet<ISelectableMapItem> selectedItems,
            List<Action<ContextMenu>?> openedActions,
            List<Action<ContextMenu>?> closeActions)
        {
            ContextMenu? menu = null;

            // Selected items that come from more than one layer get the generic menu, built from
            // the whole selection.
            if (selectedItemGroups.Count > 1 && (marker.IsSelected || marker.IsPartiallySelected))
            {
                menu = GetContextMenuForManyTypes(selectedItems);
            }
            else if (selectedItemGroups.Count == 1 && (marker.IsSelected || marker.IsPartiallySelected))
            {
                var group = selectedItemGroups.Single();
                var selectedItems2 = group.ToList();
                var contextMenuAwareLayer = group.Key;
                menu = new ContextMenu { DataContext = contextMenuAwareLayer };
                // The layer builds the entries for its own selected items, using the marker's
                // first item as the clicked item. Resources are looked up from the overlay canvas.
                var data = contextMenuAwareLayer.GetContextMenuData(
                    (ISelectableMapItem)marker.MapItems.First(),
                    selectedItems2,
                    key => OverlayCanvas.FindResource(key));

                AddMenuItemsToContextMenu(menu, data, openedActions, closeActions);
            }
            else if (!selectedItems.Any()
                     && ((ISelectableMapItem)marker.MapItems.First()).ContextMenuAwareLayer != null)
            {
                // Single() requires the clicked marker to hold exactly one item in this case.
                var item = marker.MapItems.Single();
                menu = new ContextMenu { DataContext = ((ISelectableMapItem)item).ContextMenuAwareLayer };
                var data = ((ISelectableMapItem)item).ContextMenuAwareLayer.GetContextMenuData(
                    (ISelectableMapItem)item,
                    new List<ISelectableMapItem>(),
                    key => OverlayCanvas.FindResource(key));

                AddMenuItemsToContextMenu(menu, data, openedActions, closeActions);
            }

            return menu;
        }

        /// <summary>
        /// Always offers Zoom To, over the rectangle of the selected PointMapItems. Live preview is
        /// added only outside setup mode and when at least one camera is selected. Both commands
        /// keep the selection set they were given.
        /// </summary>
        private ContextMenu GetContextMenuForManyTypes(HashSet<ISelectableMapItem> selectedItems)
        {
            var menu = new ContextMenu();

            var zoomToCommand = new DelegateCommand((_) =>
            {
                MapExtentManager.ZoomToMapRect(
                    selectedItems.OfType<PointMapItem>().GetMapRectangle(),
                    true);
            });
            var zoomToMenuItem = new MenuItem
            {
                Header = resources.Strings.ContextMenu_ZoomTo,
                Command = zoomToCommand
            };
            menu.Items.Add(zoomToMenuItem);

            if (!Model.ModelController.IsApplicationInSetupMode
                // previewing cameras
                && selectedItems.OfType<CameraMapItem>().Any())
            {
                var previewCommand = new DelegateCommand((_) =>
                {
                    Model.ModelController.ShowPreviewOfCameras(
                        selectedItems.OfType<CameraMapItem>().ToList());
                });
                var previewMenuItem = new MenuItem
                {
                    Header = resources.Strings.ContextMenu_OpenLivePreview,
                    Command = previewCommand
                };
                menu.Items.Add(previewMenuItem);
            }

            return menu;
        }

        /// <summary>
        /// Null data, or data without items, adds no entries. The layer's actions are still
        /// appended, possibly null, because callers invoke them with a null check.
        /// </summary>
        private void AddMenuItemsToContextMenu(ContextMenu menu,
            ContextMenuData? data,
            List<Action<ContextMenu>?> openedActions,
            List<Action<ContextMenu>?> closeActions)
        {
            var items = data?.MenuItems?.ToList();
            if (items is not null && items.Any())
            {
                foreach (var item in items)
                {
                    menu.Items.Add(item);
                }
            }

            openedActions.Add(data?.ContextMenuOpenedAction);
            closeActions.Add(data?.ContextMenuClosedAction);
        }

        private void _DisplayDebugCacheStats()
        {
            _ = _showDebugOverlay;
        }

        private void _DisplayDebugOverlay(RectangleShape currentExtentInMeters, List<ClusterData> clusterData)
        {
            // Debug drawing happens only when the configuration flag is on, which is also the only
            // case in which _debugOverlay exists.
            if (_showDebugOverlay)
            {
                DrawDebugOverlay(currentExtentInMeters, clusterData);
            }
        }

        private void DrawDebugOverlay(RectangleShape currentExtentInMeters, IEnumerable<MapItemCluster> itemClusters)
        {
            _debugOverlay.DrawDebug(currentExtentInMeters, itemClusters);
        }

        private void DrawDebugOverlay(RectangleShape currentExtentInMeters, List<ClusterData> clusterDatas)
        {
            _debugOverlay.DrawDebug(currentExtentInMeters, clusterDatas);
        }

        internal partial class LayerDescriptor : IDisposable
        {
            [NotNull]
            private readonly IThinkGeoOverlaysManager _overlaysManager;

            [NotNull]
            private readonly MapItemsHandler _itemsHandler;

            [NotNull]
            public IMapLayer Layer { get; }

            public LayerDescriptor(
                [NotNull] IThinkGeoOverlaysManager overlaysManager,
                [NotNull] IMapLayer layer,
                [NotNull] IItemsMapLayerOverlay overlay)
            {
                overlaysManager.NullCheck(nameof(overlaysManager));
                layer.NullCheck(nameof(layer));
                overlay.NullCheck(nameof(overlay));

                _overlaysManager = overlaysManager;
                Layer = layer;
                _itemsHandler = new MapItemsHandler(layer, overlay);

                // The subscription is conditional because a layer is not required to implement
                // INotifyPropertyChanged. Dispose checks the same type before unsubscribing.
                if (Layer is INotifyPropertyChanged notifyPropertyChanged)
                {
                    notifyPropertyChanged.PropertyChanged += Layer_PropertyChanged;
                }
            }

            public void Dispose()
            {
                if (Layer is INotifyPropertyChanged notifyPropertyChanged)
                {
                    notifyPropertyChanged.PropertyChanged -= Layer_PropertyChanged;
                }

                _itemsHandler.Dispose();
                GC.SuppressFinalize(this);
            }
        }
    }
}
