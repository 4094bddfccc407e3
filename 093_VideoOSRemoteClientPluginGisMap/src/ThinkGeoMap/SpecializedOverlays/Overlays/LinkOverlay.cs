/*
 * Draws link items as markers on a ThinkGeo WPF map, one marker per item of a LinkItemsMapLayer.
 * TryInit binds the layer, subscribes to Drawn and creates a marker for every item already in the
 * layer. After that, markers follow the items through TryAddItem and HandleRemoveItem. IsRendered
 * starts false and becomes true on the first Drawn event, when the host is asked to update its
 * status.
 */
using ThinkGeo.MapSuite.Shapes;
using ThinkGeo.MapSuite.Wpf;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LinkMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    public class LinkOverlay : SimpleMarkerOverlay, IItemsMapLayerOverlay
    {
        private LinkItemsMapLayer _linkItemsMapLayer;
        private ThinkGeoOverlaysManager _host;
        private MapLayerHandler _mapLayerHandler;
        private MapItemsHandler _mapItemsHandler;
        /// <summary>
        /// Set by the first Drawn event and never reset.
        /// </summary>
        private bool _isRendered;
        protected bool _disposed;

        public LinkOverlay()
        {

        }

        public bool IsSupported_DrawnEvent => true;
        public bool IsRendered => _isRendered;

        public Guid OverlayId => _linkItemsMapLayer.Id;
        public ThinkGeoOverlaysManager Host => _host;

        /// <summary>
        /// The layer is taken with an as cast and checked only by Debug.Assert. When a layer is
        /// given, the result is always true.
        /// </summary>
        public bool TryInit([NotNull] ThinkGeoOverlaysManager host, MapLayer mapLayer)
        {
            _linkItemsMapLayer = mapLayer as LinkItemsMapLayer;
            _host = host;
            Debug.Assert(_linkItemsMapLayer != null, nameof(LinkItemsMapLayer) + " != null");
            Name = _linkItemsMapLayer.Name;
            AddEventHandlers();
            _mapLayerHandler = new MapLayerHandler(_linkItemsMapLayer, this);
            _mapItemsHandler = new MapItemsHandler(_linkItemsMapLayer, this);
            foreach (LinkMapItem item in _linkItemsMapLayer.Items)
            {
                AddMarker(item);
            }
            return true;
        }

        public void OnMapLayerUpdated(string changedProperty)
        {
        }

        /// <summary>
        /// Returns true only when no marker with the item's id existed and one was added. A
        /// duplicate id returns false and keeps the existing marker.
        /// </summary>
        public bool TryAddItem(MapItem mapItem)
        {
            Debug.Assert(mapItem is LinkMapItem, nameof(LinkMapItem));
            var item = mapItem as LinkMapItem;
            var isMatchFound = ContainsMarker(mapItem.Id.IdString());
            if (isMatchFound == false)
            {
                AddMarker(item);
                return true;
            }
            return false;
        }

        public void HandleUpdateItem(MapItem mapItem, PropertyChangedEventArgs e)
        {
        }

        public void HandleRemoveItem(MapItem mapItem)
        {
            RemoveMarker(mapItem as LinkMapItem);
        }

        /// <summary>
        /// Finds the marker whose item id matches and adds it again as the last canvas child so it
        /// draws above the others; an unknown id does nothing.
        /// </summary>
        public void MoveToTop(string id)
        {
            var marker = OverlayCanvas.Children.OfType<LinkMarker>().FirstOrDefault(el => el.MapItem.Id.IdString() == id);
            if (marker != null)
            {
                OverlayCanvas.Children.Remove(marker);
                OverlayCanvas.Children.Add(marker);
            }
        }

        public void RequestRefresh()
        {
            Refresh();
        }

        /// <summary>
        /// Each call builds a new LinkMarker keyed by the item's id string; TryAddItem checks for
        /// an existing key before calling it.
        /// </summary>
        public void AddMarker([NotNull] LinkMapItem linkItem)
        {
            if (linkItem == null)
            {
                throw new ArgumentNullException(nameof(LinkMapItem));
            }
            var devicemarker = new LinkMarker(this, linkItem,
                  _host.MapControl.MapExtentManager, Host.HostController.ViewModel);
            Markers.Add(linkItem.Id.IdString(), devicemarker);
        }

        /// <summary>
        /// The marker is taken out of Markers before it is disposed; a marker that is not
        /// IDisposable is only removed.
        /// </summary>
        public void RemoveMarker(LinkMapItem item)
        {
            var id = item.Id.IdString();
            var disposable = Markers[id] as IDisposable;

            Markers.Remove(item.Id.IdString());
            if (disposable == null)
                return;
            disposable.Dispose();
        }

        internal bool ContainsMarker(string id)
        {
            return Markers.Contains(id);
        }

        private void AddEventHandlers()
        {
            Drawn += OverlayInstance_Drawn;
        }

        private void RemoveEventHandlers()
        {
            Drawn -= OverlayInstance_Drawn;
        }

        /// <summary>
        /// Only the first Drawn event changes state and notifies the host; later draws do nothing
        /// here.
        /// </summary>
        private void OverlayInstance_Drawn(object sender, DrawnOverlayEventArgs e)
        {
            if (!IsRendered)
            {
                _isRendered = true;
                Host.UpdateStatus();
            }
        }

        /// <summary>
        /// Runs once, and only for an explicit dispose. It detaches Drawn, disposes both handlers
        /// and every disposable marker, then empties Markers and the canvas.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed || (!disposing))
            {
                return;
            }

            _disposed = true;
            RemoveEventHandlers();
            _mapItemsHandler.Dispose();
            _mapLayerHandler.Dispose();
            foreach (var marker in Markers.OfType<IDisposable>())
            {
                marker.Dispose();
            }

            Markers.Clear();
            OverlayCanvas.Children.Clear();
            _linkItemsMapLayer = null;
            base.Dispose(disposing);
        }
    }
}
