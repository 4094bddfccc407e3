/*
 * Shows the legacy-link items of one map layer as markers on a ThinkGeo marker overlay. TryInit
 * has to run first. It stores the host manager and the layer, hooks the Drawn event, builds the
 * layer and item handlers, and adds one marker per existing item. TryAddItem and HandleRemoveItem
 * then add and remove markers, keyed by each item's Id string. The first Drawn event marks the
 * overlay as rendered and asks the host to update its status, and Dispose takes this setup apart
 * again.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ThinkGeo.MapSuite.Wpf;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LegacyLinkMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    public class LegacyLinkOverlay : SimpleMarkerOverlay, IItemsMapLayerOverlay
    {
        /// <summary>
        /// Cleans up once, and only when disposing is true; a call with false returns without
        /// setting _disposed, so a later Dispose(true) still runs. Markers are disposed before the
        /// collection and canvas are cleared, because clearing drops the references needed to
        /// dispose them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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

            _legacyLinkItemsMapLayer = null;

            base.Dispose(disposing);
        }

        public bool IsSupported_DrawnEvent => true;

        private LegacyLinkItemsMapLayer _legacyLinkItemsMapLayer;

        private ThinkGeoOverlaysManager _host;
        private MapLayerHandler _mapLayerHandler;
        private MapItemsHandler _mapItemsHandler;
        /// <summary>
        /// Set by the first Drawn event and never reset.
        /// </summary>
        private bool _isRendered;

        public bool IsRendered
        {
            get { return _isRendered; }
        }

        /// <summary>
        /// Reads the layer's Id, so it only works after TryInit and before Dispose nulls the layer.
        /// </summary>
        public Guid OverlayId { get { return _legacyLinkItemsMapLayer.Id; } }
        public ThinkGeoOverlaysManager Host { get { return _host; } }

        public bool TryInit([NotNull]ThinkGeoOverlaysManager host,MapLayer mapLayer)
        {
            // A direct cast, so a layer of another type throws InvalidCastException before
            // anything is stored.
            _legacyLinkItemsMapLayer = (LegacyLinkItemsMapLayer) mapLayer;
            _host = host;
            Name = _legacyLinkItemsMapLayer.Name;
            
            AddEventHandlers();

            _mapLayerHandler = new MapLayerHandler(_legacyLinkItemsMapLayer, this);
            _mapItemsHandler = new MapItemsHandler(_legacyLinkItemsMapLayer, this);

            foreach (LegacyLinkMapItem legacyLinkMapItem in _legacyLinkItemsMapLayer.Items)
            {
                AddMarker(legacyLinkMapItem);
            }
            return true;
        }

        public void OnMapLayerUpdated(string changedProperty)
        {
        }

        public bool TryAddItem(MapItem mapItem)
        {
            // The Id string is the Markers key, so adding the same item a second time returns
            // false and never reaches Markers.Add.
            if (!ContainsMarker(mapItem.Id.IdString()))
            {
                AddMarker((LegacyLinkMapItem)mapItem);
                return true;
            }
            return false;
        }

        public void HandleUpdateItem(MapItem mapItem, PropertyChangedEventArgs e)
        {
        }

        public void HandleRemoveItem(MapItem mapItem)
        {
            RemoveMarker((LegacyLinkMapItem)mapItem);
        }

        /// <summary>
        /// Removing and re-adding the marker puts it last among the canvas children, which WPF
        /// draws on top. With children [A, B, C], MoveToTop of A's id gives [B, C, A]. An unknown
        /// id changes nothing.
        /// </summary>
        public void MoveToTop(string id)
        {
            var legacyLinkMarker = OverlayCanvas.Children.OfType<LegacyLinkMarker>()
                .FirstOrDefault(marker => marker.MapItem.Id.IdString() == id);
            if (legacyLinkMarker != null)
            {
                OverlayCanvas.Children.Remove(legacyLinkMarker);
                OverlayCanvas.Children.Add(legacyLinkMarker);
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
            // Only the first Drawn event reaches the host; later redraws skip the status update.
            if (IsRendered == false)
            {
                _isRendered = true;

                Host.UpdateStatus();
            }
        }

        public void AddMarker(
            [NotNull]LegacyLinkMapItem legacyLinkMapItem)
        {
            if (legacyLinkMapItem == null)
            {
                throw new System.ArgumentNullException(nameof(legacyLinkMapItem));
            }
            var marker = new LegacyLinkMarker(this, legacyLinkMapItem, _host.MapControl.MapExtentManager,Host.HostController.ViewModel);
            // Uses the same Id-string key that ContainsMarker, RemoveMarker and MoveToTop look up.
            Markers.Add(legacyLinkMapItem.Id.IdString(), marker);
        }

        public void RemoveMarker(LegacyLinkMapItem item)
        {
            var id = item.Id.IdString();
            // The marker is fetched before removal so it can still be disposed once it is out of
            // the collection. A marker that is not IDisposable is only removed.
            var disposable = Markers[id] as IDisposable;
            Markers.Remove(item.Id.IdString());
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
