/*
 * Keeps an items overlay in step with a map layer. It passes the layer's navigate and zoom
 * requests to the overlay host's view model and extent manager, and copies additions and removals
 * in the layer's item collection onto the overlay. The constructor subscribes at once and Dispose
 * unsubscribes; after disposal each handler throws ObjectDisposedException. Per-item property
 * subscriptions are made only when the overlay also implements IHandleItemUpdate, which then
 * receives every change to an item.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common
{
    public class MapItemsHandler : IDisposable
    {
        [NotNull] private IMapLayer _mapLayer;
        [NotNull] private IItemsMapLayerOverlay _overlay;
        /// <summary>
        /// Mirrors the layer's items, updated on every collection change; a Reset, which carries no
        /// old items, uses it as the list of items to remove.
        /// </summary>
        private readonly List<MapItem> _knownItems = new List<MapItem>();
        private bool _disposed;

        internal MapItemsHandler([NotNull] IMapLayer mapLayer, [NotNull] IItemsMapLayerOverlay overlay)
        {
            mapLayer.NullCheck();
            overlay.NullCheck();

            _mapLayer = mapLayer;
            _overlay = overlay;

            AddEventHandlers();
        }

        #region Events

        /// <summary>
        /// Items already in the layer at construction are only recorded here, not passed to
        /// TryAddItem; only later additions reach the overlay through this class.
        /// </summary>
        private void AddEventHandlers()
        {
            _mapLayer.NavigateToPosition += MapLayer_NavigateToPosition;
            _mapLayer.ZoomToMapRectangleRequested += MapLayer_ZoomToMapRectangleRequested;
            _knownItems.AddRange(_mapLayer.Items.Cast<MapItem>());
            _mapLayer.Items.CollectionChanged += MapItems_CollectionChanged;

            if (_overlay is IHandleItemUpdate)
            {
                foreach (MapItem mapItem in _mapLayer.Items)
                {
                    mapItem.PropertyChanged += MapItem_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Unsubscribes from the items in the layer now, which are the subscribed ones as long as
        /// every collection change has been handled.
        /// </summary>
        private void RemoveEventHandlers()
        {
            _mapLayer.NavigateToPosition -= MapLayer_NavigateToPosition;
            _mapLayer.ZoomToMapRectangleRequested -= MapLayer_ZoomToMapRectangleRequested;
            _mapLayer.Items.CollectionChanged -= MapItems_CollectionChanged;

            if (_overlay is IHandleItemUpdate)
            {
                foreach (MapItem mapItem in _mapLayer.Items)
                {
                    mapItem.PropertyChanged -= MapItem_PropertyChanged;
                }
            }
        }

        private void MapLayer_NavigateToPosition(object sender, NavigateToPositionEventArgs e)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // A null ZoomScale keeps the current scale, so the map moves to the position without
            // changing zoom.
            var zoomScale = e.ZoomScale ?? _overlay.Host.HostController.MapExtentManager.CurrentScale;
            _overlay.Host.HostController.ViewModel.NavigateTo(e.Position, zoomScale);
        }

        private void MapLayer_ZoomToMapRectangleRequested(object sender, ZoomToMapRectangleRequestedEventArgs e)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            _overlay.Host.HostController.MapExtentManager.ZoomToMapRect(e.MapRectangle, true);
        }

        private async void MapItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // A Move only reorders items, so the overlay is left unchanged and no refresh is
            // requested.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            // Replace passes through both blocks, removals first: replacing item A with B calls
            // HandleRemoveItem(A) and then TryAddItem(B).
            if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace
                || e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no old items, so the items known before it are removed instead.
                var oldItems = e.Action == NotifyCollectionChangedAction.Reset
                    ? _knownItems.ToList()
                    : e.OldItems?.Cast<MapItem>();
                if (oldItems != null)
                {
                    foreach (var oldItem in oldItems)
                    {
                        // Unsubscribing happens before the overlay drops the item, so no update
                        // for it arrives after removal.
                        if (_overlay is IHandleItemUpdate)
                        {
                            oldItem.PropertyChanged -= MapItem_PropertyChanged;
                        }

                        _knownItems.Remove(oldItem);
                        _overlay.HandleRemoveItem(oldItem);
                    }
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace
                || e.Action == NotifyCollectionChangedAction.Reset)
            {
                // For a Reset the new items are the layer's whole current contents.
                var newItems = e.Action == NotifyCollectionChangedAction.Reset
                    ? _mapLayer.Items.Cast<MapItem>().ToList()
                    : e.NewItems?.Cast<MapItem>();
                if (newItems != null)
                {
                    foreach (var newItem in newItems)
                    {
                        // The item is recorded even when TryAddItem fails, so a later removal
                        // still reaches HandleRemoveItem, but a failed item gets no property
                        // subscription.
                        _knownItems.Add(newItem);
                        var success = _overlay.TryAddItem(newItem);
                        if (success && _overlay is IHandleItemUpdate)
                        {
                            newItem.PropertyChanged += MapItem_PropertyChanged;
                        }
                    }
                }
            }

            // One refresh per collection change, after all removals and additions are applied.
            await _overlay.RequestRefreshAsync();
        }

        /// <summary>
        /// The sender is cast with as, so a sender that is not a MapItem reaches HandleUpdateItem
        /// as null.
        /// </summary>
        private void MapItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            ((IHandleItemUpdate)_overlay).HandleUpdateItem(sender as MapItem, e);
        }

        /// <summary>
        /// The flag is set first, so repeated calls do nothing; handlers are removed only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                if (disposing)
                {
                    RemoveEventHandlers();
                }
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
