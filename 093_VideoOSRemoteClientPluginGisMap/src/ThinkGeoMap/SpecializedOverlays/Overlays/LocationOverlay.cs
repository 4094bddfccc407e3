/*
 * Shows the location items of one map layer as markers on a ThinkGeo marker overlay. TryInit
 * stores the host manager and the layer, hooks Drawn, creates the layer and item handlers, and
 * adds a marker for each item already in the layer. Later additions and removals come through
 * TryAddItem and HandleRemoveItem, with each marker keyed by its item's Id string. The first Drawn
 * event flags the overlay as rendered and has the host update its status, and Dispose unhooks and
 * releases everything.
 */
using System;
using System.Linq;
using ThinkGeo.MapSuite.Wpf;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LocationMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    public class LocationOverlay : SimpleMarkerOverlay, IItemsMapLayerOverlay
    {
        protected override void Dispose(bool disposing)
        {
            // Runs once and only for disposing true. The handlers, then the markers, are disposed
            // before the Markers collection and the canvas are emptied, because emptying them
            // first would lose the markers to dispose.
            if (_disposed || !disposing) return;

            _disposed = true;

            RemoveEventHandlers();

            _mapItemsHandler.Dispose();
            _mapLayerHandler.Dispose();

            foreach (var disposable in Markers.OfType<IDisposable>())
            {
                disposable.Dispose();
            }
            Markers.Clear();
            OverlayCanvas.Children.Clear();
            _locationItemsMapLayer = null;

            base.Dispose(disposing);
        }

        public bool IsSupported_DrawnEvent => true;

        private LocationItemsMapLayer _locationItemsMapLayer;
        private ThinkGeoOverlaysManager _host;
        private MapLayerHandler _mapLayerHandler;
        private MapItemsHandler _mapItemsHandler;
        /// <summary>
        /// Becomes true on the first Drawn event and stays true.
        /// </summary>
        private bool _isRendered;
        public bool IsRendered
        {
            get { return _isRendered; }
        }

        /// <summary>
        /// Depends on TryInit having stored the layer, and on Dispose not yet having set it to
        /// null.
        /// </summary>
        public Guid OverlayId => _locationItemsMapLayer.Id;
        public ThinkGeoOverlaysManager Host => _host;

        public bool TryInit([NotNull]ThinkGeoOverlaysManager host, MapLayer mapLayer)
        {
            // Unlike a direct cast, an as-cast gives null for a layer of another type instead of
            // throwing at this line.
            _locationItemsMapLayer = mapLayer as LocationItemsMapLayer;
            _host = host;
            Name = _locationItemsMapLayer.Name;

            AddEventHandlers();

            _mapLayerHandler = new MapLayerHandler(_locationItemsMapLayer,this);
            _mapItemsHandler = new MapItemsHandler(_locationItemsMapLayer, this);

            foreach (LocationMapItem locationMapItem in _locationItemsMapLayer.Items)
            {
                AddMarker(locationMapItem);
            }
            return true;
        }

        public void OnMapLayerUpdated(string changedProperty)
        {
        }

        public bool TryAddItem(MapItem mapItem)
        {
            var marker = mapItem as LocationMapItem;
            // The Id string is the key in Markers, so an item that is already shown returns false
            // and is not added twice.
            if (!ContainsMarker(mapItem.Id.IdString()))
            {
                AddMarker(marker);
                return true;
            }
            return false;
        }

        public void HandleUpdateItem(MapItem mapItem, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        public void HandleRemoveItem(MapItem mapItem)
        {
            RemoveMarker(mapItem as LocationMapItem);
        }

        public void MoveToTop(string id)
        {
            // The marker is taken out of the canvas children and added back at the end, so it
            // draws above its siblings. With children [A, B, C], moving A gives [B, C, A]. If no
            // marker has that id, nothing happens.
            var locationMarker = OverlayCanvas.Children.OfType<LocationMarker>()
                .FirstOrDefault(marker => marker.MapItem.Id.IdString() == id);
            if (locationMarker != null)
            {
                OverlayCanvas.Children.Remove(locationMarker);
                OverlayCanvas.Children.Add(locationMarker);
            }
        }

        public void RequestRefresh()
        {
            Refresh();
        }

        private void AddEventHandlers()
        {
            Drawn += OverlayInstance_Drawn;
        }

        private void RemoveEventHandlers()
        {
            Drawn -= OverlayInstance_Drawn;
        }

        private void OverlayInstance_Drawn(object sender, DrawnOverlayEventArgs e)
        {
            // The host hears about the first Drawn event only; later draws skip the status update.
            if (IsRendered == false)
            {
                _isRendered = true;

                Host.UpdateStatus();
            }
        }

        public void AddMarker(
            [NotNull]LocationMapItem locationItem)
        {
            if (locationItem == null)
            {
                throw new ArgumentNullException(nameof(LocationMapItem));
            }
            var marker = new LocationMarker(this, locationItem,
                _host.MapControl.MapExtentManager,Host.HostController.ViewModel);
            // Keyed by Id string, matching the lookups in ContainsMarker, RemoveMarker and
            // MoveToTop.
            Markers.Add(locationItem.Id.IdString(),marker);
        }

        public void RemoveMarker(LocationMapItem item)
        {
            var id = item.Id.IdString();
            // The marker is read before Remove so that it can still be disposed after it leaves
            // the collection. A marker that is not IDisposable is only removed.
            var disposable = Markers[id] as IDisposable;
            Markers.Remove(id);
            if (disposable == null) return;

            disposable.Dispose();;
        }

        internal  bool ContainsMarker(string id)
        {
            return Markers.Contains(id);
        }

        protected bool _disposed;

    }
}
