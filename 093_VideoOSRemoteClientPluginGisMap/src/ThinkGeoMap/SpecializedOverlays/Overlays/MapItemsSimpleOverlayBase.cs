/*
 * An abstract ThinkGeo marker overlay that shows the point items of a map item layer as markers,
 * each keyed by the item's id string. TryInitAsync takes the layer, attaches the Drawn handler,
 * creates a layer handler and an items handler, then adds one marker per existing item through the
 * subclass's CreateMarker. TryAddItem and HandleRemoveItem add and remove single markers, and
 * MoveToTop reorders one on the canvas. The first Drawn event marks the overlay rendered and asks
 * the host to update its status. Dispose detaches the handler, disposes both handlers and the
 * disposable markers, and clears the canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.UI.Common.WPF.Annotations;
using ThinkGeo.Core;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LegacyLinkMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    public abstract class MapItemsSimpleOverlayBase<TItem> :SimpleMarkerOverlay, IItemsMapLayerOverlay
        where TItem: PointMapItem
    {
        private MapItemLayer _mapLayer;
        private IThinkGeoOverlaysManager _host;
        private MapLayerHandler _mapLayerHandler;
        private MapItemsHandler _mapItemsHandler;
        private bool _isRendered;

        private static CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        
        /// <inheritdoc />
        GeoCollection<Marker> IItemsMapLayerOverlay.Markers { get => base.Markers; }

        #region IMapLayerOverlay implementation

        public abstract bool OnMarkerSelected(IMarker marker, SelectionOptions options);
        /// <inheritdoc />
        public abstract Marker CreateMarker(TItem mapItem);

        /// <inheritdoc />
        public bool IsSupported_DrawnEvent { get => true; }

        /// <inheritdoc />
        public bool IsRendered => _isRendered;

        public Guid OverlayId => _mapLayer.Id;

        public IThinkGeoOverlaysManager Host => _host;

        /// <inheritdoc />
        public Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, IMapLayer mapLayer)
        {
            // The cast throws InvalidCastException unless the layer is a MapItemLayer, and Name is
            // taken from that layer.
            _mapLayer = (MapItemLayer)mapLayer;
            _host = host;
            Name = _mapLayer.Name;

            AddEventHandlers();
            _mapLayerHandler = new MapLayerHandler(_mapLayer, this);
            _mapItemsHandler = new MapItemsHandler(_mapLayer, this);
            
            // Each item is cast to TItem, so an item of another type throws and stops
            // initialisation; otherwise the method always completes synchronously with true.
            foreach (IMapItem item in _mapLayer.Items)
            {
                AddMarker((TItem)item);
            }
            return Task.FromResult(true);
        }

        /// <inheritdoc />
        public Task OnMapLayerUpdatedAsync(string changedProperty)
        {
            return Task.CompletedTask;
        }

        public IGisMapModel Model => Host.HostController.Model;

        public bool TryAddItem(IMapItem mapItem)
        {
            // An id that already has a marker is not added again: the method returns false and
            // leaves the existing marker in place.
            if (!ContainsMarker(mapItem.Id.IdString()))
            {
                AddMarker((TItem)mapItem);
                return true;
            }
            return false;
        }

        public void HandleRemoveItem(IMapItem mapItem)
        {
            RemoveMarker((TItem)mapItem);
        }

        public int GetNextTopMostZIndex()
        {
            // Always returns 0.
            return 0;
        }

        public void MoveToTop(string id)
        {
            // Only LegacyLinkMarker children are searched. Removing the marker and adding it back
            // places it last in Children, so it is drawn above siblings that share its ZIndex.
            var mapMarker = base.OverlayCanvas.Children.OfType<LegacyLinkMarker>().FirstOrDefault(marker => marker.MapItem.Id.IdString() == id);
            if (mapMarker != null)
            {
                base.OverlayCanvas.Children.Remove(mapMarker);
                base.OverlayCanvas.Children.Add(mapMarker);
            }
        }
        #endregion

        #region IMapLayerOverlay implementation

        /// <inheritdoc />
        public void OnAllItemsDeselected()
        {
        }

        public async Task RequestRefreshAsync()
        {
            // CancelToken is called before Token is read, so the refresh runs with the token read
            // after that cancellation.
            CancellationTokenHandler.CancelToken();
            await base.RefreshAsync(CancellationTokenHandler.Token);
        }

        #endregion

        public void AddMarker([NotNull] TItem mapItem)
        {
            mapItem.NullCheck();

            Marker marker = CreateMarker(mapItem);
            // The id string is the key that ContainsMarker and RemoveMarker also use.
            Markers.Add(mapItem.Id.IdString(), marker);
        }

        public void RemoveMarker([NotNull] TItem item)
        {
            item.NullCheck();

            string id = item.Id.IdString();
            // The marker is fetched before it is removed so it can still be disposed afterwards;
            // markers that are not IDisposable are only removed.
            IDisposable marker = Markers[id] as IDisposable;
            Markers.Remove(item.Id.IdString());
            marker?.Dispose();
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


        private void OverlayInstance_Drawn(object sender, DrawnOverlayEventArgs e)
        {
            // Only the first Drawn event sets the flag and calls UpdateStatus; later draws do
            // nothing.
            if (!IsRendered)
            {
                _isRendered = true;
                Host.UpdateStatus();
            }
        }

        #region IDisposable

        /// <summary>
        /// Set on the first disposing call so that cleanup runs only once.
        /// </summary>
        protected bool _disposed;

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Repeated calls, and calls with disposing false, return at once without touching the
            // handlers or markers.
            if (_disposed || !disposing)
                return;
            _disposed = true;

            RemoveEventHandlers();

            _mapItemsHandler.Dispose();
            _mapLayerHandler.Dispose();

            // Disposable markers are disposed before the collection and the canvas children are
            // cleared.
            foreach (var disposable in Markers.OfType<IDisposable>())
            {
                disposable.Dispose();
            }
            Markers.Clear();
            base.OverlayCanvas.Children.Clear();

            _mapLayer = null;

            // The base overlay is disposed last, after this class has released its own handlers
            // and markers.
            base.Dispose(disposing);
            
        }

        #endregion
    }
}
