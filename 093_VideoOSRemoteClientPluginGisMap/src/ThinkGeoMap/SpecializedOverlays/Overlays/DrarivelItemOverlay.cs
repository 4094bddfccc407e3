/*
 * Keeps map markers in step with the items of one DrarivelItemsMapLayer. TryInitAsync wires the
 * layer, a DrarivelItemsRetriever and the host's save event together. Each draw asks the retriever
 * to update, and its DrarivelItemsReady event runs UpdateMarkers on the model's dispatcher to
 * reconcile markers by item id string. Layer add and remove events change single markers, and
 * AddMarker and RemoveMarker keep the layer's Items list matching Markers. Dispose detaches every
 * subscription and disposes the markers.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using VideoOS.Common.Telemetry.ThinkGeo.MapControlMetrics;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.Session;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Extensions.ThinkGeoMap;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.ClusterDrarivelItemMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DrarivelItemMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared;
using ThinkGeo.Core;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    using RemoveDrarivelItemContextMenu = VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenu.RemoveDrarivelItemContextMenu;
    using ContextMenu = System.Windows.Controls.ContextMenu;
    /// <summary>
    /// Overlay that turns the items of one DrarivelItemsMapLayer into markers, single or clustered.
    /// Markers are keyed by the item's id string, so one id maps to at most one marker.
    /// </summary>
    internal class DrarivelItemOverlay : SimpleMarkerOverlay, IDrarivelItemOverlay
    {
        #region Fields
        /// <summary>
        /// Guards the test-and-set in CanInitialize so that two concurrent TryInitAsync calls can't
        /// both pass.
        /// </summary>
        private readonly object _initLocker = new object();
        /// <summary>
        /// Assigned in TryInitAsync and reset to null in ClearDrarivelItemsLayer; the
        /// null-forgiving start value means members that use these fields need TryInitAsync to have
        /// run first.
        /// </summary>
        private DrarivelItemsMapLayer _drarivelItemsMapLayer = null!;
        private DrarivelItemsRetriever _drarivelItemsRetriever = null!;
        private MapLayerHandler _mapLayerHandler = null!;
        private IContextMenuIcons _contextMenuIcons = null!;
        /// <summary>
        /// Built once in the constructor and passed to every single-item marker made by
        /// CreateDrarivelItemMarker.
        /// </summary>
        private readonly IDrarivelItemContextMenuElement _removeItemContextMenu;
        private bool _isInitialized;
        /// <summary>
        /// Counter behind GetNextTopMostZIndex; MoveToTop overwrites it with the value that the
        /// marker's SetZIndex returns.
        /// </summary>
        private int _currentTopMostZIndex;

        /// <summary>
        /// Set first thing in Dispose, and checked by the retriever handler and __invariant so that
        /// late callbacks stop early.
        /// </summary>
        protected bool _disposed;
        #endregion

        public DrarivelItemOverlay()
        {
            // FindResource looks the icon up from the overlay canvas's resources and throws if the
            // key is not found.
            _removeItemContextMenu = new RemoveDrarivelItemContextMenu(
                Strings.PluginElementDelete,
                Strings.PluginElementDeleteMultipleSelection,
                this,
                (ImageSource)OverlayCanvas.FindResource("ImgGisMapDeleteRedIcon"));
        }

        #region Public Methods and Operators

        public IMapLayer MapLayer => _drarivelItemsMapLayer;
        /// <summary>
        /// Dereferences the layer, so it only works after TryInitAsync.
        /// </summary>
        public Guid OverlayId => _drarivelItemsMapLayer.Id;
        public IThinkGeoOverlaysManager Host { get; private set; } = null!;

        public bool IsSupported_DrawnEvent => false;

        public bool IsRendered => true;

        public void HandleRemoveItem(IMapItem mapItem)
        {
        }

        /// <summary>
        /// Pre-increment: with the counter at 5 this returns 6 and leaves the counter at 6, so each
        /// call returns a higher value.
        /// </summary>
        public int GetNextTopMostZIndex()
        {
            return ++_currentTopMostZIndex;
        }

        public void MoveToTop(string id)
        {
            // Only canvas children of type DrarivelItemMarker are searched, matched on their
            // item's id string; if none matches, nothing changes.
            var marker = OverlayCanvas.Children.OfType<DrarivelItemMarker>().FirstOrDefault(marker => marker.MapItem.DrarivelItemId.IdString() == id);
            if (marker != null)
            {
                // The marker's own z-index is raised first, and its returned value becomes the
                // counter and the WPF panel order, so the marker draws above its siblings.
                _currentTopMostZIndex = marker.SetZIndex(GetNextTopMostZIndex());
                Panel.SetZIndex(marker, _currentTopMostZIndex);
            }
        }

        public void OnAllItemsDeselected()
        {
        }

        public Task OnMapLayerUpdatedAsync(string changedProperty)
        {
            return Task.CompletedTask;
        }

        public async Task RequestRefreshAsync()
        {
            // Cancels the shared handler's current token before RefreshAsync reads Token, so
            // UpdateMarkers and DrawAsyncCore runs that still hold the old token see cancellation.
            CancellationTokenHandler.CancelToken();
            await RefreshAsync(CancellationTokenHandler.Token);
        }

        public IGisMapModel Model => Host.HostController.Model;

        public bool TryAddItem(IMapItem mapItem)
        {
            return true;
        }

        public void UpdateClusterSelections()
        {
        }

        public void OnSetMapItemCluster(IClusterMarker clusterMarker)
        {
        }

        public bool OnMarkerSelected(IMarker marker, SelectionOptions options)
        {
            // Selection goes to the host's selection helper, with this overlay passed as the
            // source.
            return Host.SelectionHelper.OnMarkerSelected(this, marker, options);
        }

        public Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, IMapLayer mapLayer)
        {
            // A second call returns false without touching state; the flag is set before the cast
            // below, so a call that throws still counts as the one initialization.
            if (!CanInitialize()) return Task.FromResult(false);

            _drarivelItemsMapLayer = mapLayer as DrarivelItemsMapLayer
                ?? throw new ArgumentException("mapLayer must be of type DrarivelItemsMapLayer.", nameof(mapLayer));

            var controller = host.HostController;
            // The retriever gets the layer, an update strategy built from the map extent and
            // buildings-in-extent managers, and two clustering settings read from client
            // configuration.
            _drarivelItemsRetriever = new DrarivelItemsRetriever(_drarivelItemsMapLayer, new DrarivelItemsUpdateStrategy(controller.MapExtentManager, controller.ViewModel.BuildingsInExtentManager), ClientApplicationConfiguration.SmartMap_Clustering_MinimumScaleToCluster,
                ClientApplicationConfiguration.SmartMap_Clustering_ClusterLevelOffset);

            // These four subscriptions are undone in ClearDrarivelItemsLayer; the
            // DoneSavingMapData subscription below is removed by Dispose.
            _drarivelItemsMapLayer.DrarivelItemAdded += _drarivelItemsMapLayer_DrarivelItemAdded;
            _drarivelItemsMapLayer.DrarivelItemRemoved += _drarivelItemsMapLayer_DrarivelItemRemoved;
            _drarivelItemsMapLayer.PropertyChanged += _drarivelItemsMapLayer_PropertyChanged;
            _drarivelItemsRetriever.DrarivelItemsReady += _drarivelItemsRetriever_DrarivelItemsReady;
            Name = _drarivelItemsMapLayer.Name;
            Host = host;

            Host.HostController.Model.DoneSavingMapData += HandleDoneSavingMapData;

            _mapLayerHandler = new MapLayerHandler(_drarivelItemsMapLayer, this);
            _contextMenuIcons = new ContextMenuIcons(controller.MapControl, _drarivelItemsMapLayer.Model.Logger);
            return Task.FromResult(true);
        }

        private void _drarivelItemsMapLayer_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Hiding the layer deselects all of its selected items, iterating over a snapshot
            // taken by ToList rather than the live collection.
            if (e.PropertyName == nameof(_drarivelItemsMapLayer.IsVisible) && !_drarivelItemsMapLayer.IsVisible)
            {
                _drarivelItemsMapLayer.SelectedItems.ToList().ForEach(i => ((ISelectableMapItem)i).Deselect());
            }
        }

        public void RemoveMarker(IDrarivelItemMarker marker)
        {
            // Markers that are not MapItemMarkerBase<DrarivelMapItem> are ignored here.
            if (marker is MapItemMarkerBase<DrarivelMapItem> typedMarker)
            {
                RemoveMarker(typedMarker);
            }
        }

        private bool CanInitialize()
        {
            // Test-and-set: the first caller gets true and every later caller gets false.
            lock (_initLocker)
            {
                if (_isInitialized) return false;
                _isInitialized = true;
                return true;
            }
        }

        /// <summary>
        /// async void event handler; the try below swallows three exception types, so failures of
        /// those kinds during an update end silently.
        /// </summary>
        private async void _drarivelItemsRetriever_DrarivelItemsReady(object? sender, DrarivelMapItemArgs e)
        {
            // Checked here to skip dispatching, and checked again inside because disposal can
            // happen while the call waits on the dispatcher.
            if (_disposed || _drarivelItemsMapLayer.Model.IsDisposed) return;
            await _drarivelItemsMapLayer.Model.Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    // Throws ObjectDisposedException after Dispose, which the catch below absorbs.
                    __invariant();
                    if (_disposed || _drarivelItemsMapLayer.Model.IsDisposed) return;
                    await UpdateMarkers(e.DrarivelMapItems);
                }
                catch (ObjectDisposedException)
                {
                }
                catch (NullReferenceException)
                {
                }
                catch (ArgumentNullException)
                {
                }
            });
        }

        private void _drarivelItemsMapLayer_DrarivelItemAdded(object? sender, DrarivelMapItemAddedRemovedArgs e)
        {
            //This check is needed since there can be changes in model.
            if (_drarivelItemsMapLayer.Model.IsDisposed) return;

            // The model is rechecked inside the dispatched call because it may be disposed by the
            // time the call runs.
            _drarivelItemsMapLayer.Model.Dispatcher.InvokeOrCall(() =>
            {
                if (_drarivelItemsMapLayer.Model.IsDisposed) return;

                var newMarker = CreateDrarivelItemMarker(e.DrarivelMapItem);

                newMarker.Init();
                // Unlike AddMarker, this path leaves the layer's Items list alone and sets neither
                // PresentInData nor the panel z-order.
                Markers.Add(e.DrarivelMapItem.DrarivelItemId.IdString(), newMarker);
                // Calls the base draw directly, skipping this class's override, so no new
                // retriever update is triggered.
                Dispatcher.CurrentDispatcher.Invoke(new Action(async () =>
                    await base.DrawAsyncCore(Host.MapControl.MapExtentManager.CurrentExtentInMeters, OverlayRefreshType.Redraw, CancellationToken.None)));
            });
        }

        private void _drarivelItemsMapLayer_DrarivelItemRemoved(object? sender, DrarivelMapItemAddedRemovedArgs e)
        {
            // The indexer looks the marker up by id string, and RemoveMarker then also drops the
            // item from the layer and notifies the view model.
            var marker = (IDrarivelItemMarker)Markers[e.DrarivelMapItem.DrarivelItemId.IdString()];
            RemoveMarker(marker);
        }

        #endregion

        #region Methods

        protected override async Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType, CancellationToken cancellationToken)
        {
            // Each draw first asks the retriever to update for this refresh type; results come
            // back later through DrarivelItemsReady and UpdateMarkers.
            if (cancellationToken.IsCancellationRequested) return;
            _drarivelItemsRetriever.UpdateItems(overlayRefreshType);
            await base.DrawAsyncCore(targetExtent, overlayRefreshType, cancellationToken);
        }

        private DrarivelItemMarker CreateDrarivelItemMarker(DrarivelMapItem item)
        {
            return new DrarivelItemMarker(this, item, Host.MapControl.MapExtentManager, Host.HostController.ViewModel, _contextMenuIcons, _removeItemContextMenu);
        }

        /// <summary>
        /// Mark and sweep: for example, with markers A and B and data A (same name) and C, A is
        /// moved and kept, C is added, and B is left unmarked and removed; if A's name had changed,
        /// its marker would be rebuilt.
        /// </summary>
        private async Task UpdateMarkers(DrarivelMapItem[] mapItems)
        {
            Markers.OfType<IDrarivelItemMarker>().ForEach(i => i.PresentInData = false);

            foreach (var t in mapItems)
            {
                var markerKey = t.DrarivelItemId.IdString();
                MapItemMarkerBase<DrarivelMapItem>? marker = null;

                if (Markers.Contains(markerKey))
                {
                    marker = Markers[markerKey] as MapItemMarkerBase<DrarivelMapItem>;
                }

                if (marker != null)
                {
                    // string.Compare is culture-sensitive and case-sensitive; an equal name only
                    // moves the marker, and any other name replaces it.
                    if (string.Compare(marker.MapItem.Name, t.Name) == 0)
                    {
                        marker.Position = t.Position.FromLatLongToBing().ToPoint();
                        ((IDrarivelItemMarker)marker).PresentInData = true;
                    }
                    else
                    {
                        RemoveMarker(marker);
                        AddMarker(t);
                    }
                }
                else
                {
                    AddMarker(t);
                }
            }

            // Runs backwards because RemoveMarker shrinks Markers, which leaves the lower indices
            // valid; markers added in this pass are already marked present and stay.
            for (var i = Markers.Count - 1; i >= 0; i--)
            {
                var marker = Markers[i];
                if (marker is IDrarivelItemMarker typedMarker && !typedMarker.PresentInData)
                {
                    RemoveMarker(marker as MapItemMarkerBase<DrarivelMapItem>);
                }
            }

            // One redraw after reconciling, using the shared token so that a newer
            // RequestRefreshAsync can cancel it.
            await base.DrawAsyncCore(Host.MapControl.MapExtentManager.CurrentExtentInMeters, OverlayRefreshType.Redraw, CancellationTokenHandler.Token);
        }

        private void RemoveMarker(MapItemMarkerBase<DrarivelMapItem>? marker)
        {
            __invariant();
            // The item is removed from the layer and reported to the view model before the marker
            // leaves Markers and is disposed.
            _drarivelItemsMapLayer.Items.Remove(marker!.MapItem);
            Host.HostController.ViewModel.NotifyDrarivelMapItemRemoved(marker.MapItem);
            Markers.Remove(marker);
            marker.Dispose();
            // When the layer's item list becomes empty, the layer is asked to re-check its loaded
            // items.
            if (!_drarivelItemsMapLayer.Items.Any())
            {
                _drarivelItemsMapLayer.ForceLoadedItemsCheck();
            }
        }

        private void AddMarker(DrarivelMapItem drarivelMapItem)
        {
            __invariant();
            MarkerBase? newMarker = null;

            // A ClusterCount of 3 gives a cluster marker; 1 or 0 gives a single-item marker.
            if (drarivelMapItem.ClusterCount > 1)
            {
                newMarker = new ClusterDrarivelItemMarker(this, drarivelMapItem, Host.MapControl.MapExtentManager, Host.HostController.ViewModel)
                {
                    PresentInData = true
                };
            }
            else
            {
                // Normal marker
                var newItemMarker = CreateDrarivelItemMarker(drarivelMapItem);
                newItemMarker.PresentInData = true;
                newMarker = newItemMarker;
            }

            newMarker.Init();
            // Mirrors RemoveMarker: the layer's Items list gains the item as Markers gains its
            // marker.
            _drarivelItemsMapLayer.Items.Add(drarivelMapItem);
            Markers.Add(drarivelMapItem.DrarivelItemId.IdString(), newMarker);
            // Applies the marker's own ZIndex to the WPF panel order.
            Panel.SetZIndex(newMarker, newMarker.ZIndex);
        }
        #endregion

        #region Dispose
        private void __invariant()
        {
            // Guard run at the start of marker changes: it stops work after Dispose and checks the
            // host chain that the methods here dereference.
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(DrarivelItemOverlay));
            }
            Host.NullCheck();
            Host.HostController.NullCheck();
            Host.MapControl.NullCheck();
        }
        private async void HandleDoneSavingMapData(object? sender, UIContextEventArgs e)
        {
            if (_drarivelItemsMapLayer.Model.IsDisposed) return;
            // Saves that only change an item's position are ignored; any other save forces a
            // retriever update and a full refresh.
            if (e.Context is MapItemPositionChangedUIContext) return;

            _drarivelItemsRetriever.ForceUpdate();
            await RequestRefreshAsync();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the first call with disposing true does any work; the calls run in order:
            // unsubscribe, dispose markers, clear the canvas, detach the layer, then the base.
            if (_disposed || !disposing) return;

            _disposed = true;
            Host.HostController.Model.DoneSavingMapData -= HandleDoneSavingMapData;
            ClearMarkers();
            OverlayCanvas.Children.Clear();
            ClearDrarivelItemsLayer();
            base.Dispose(disposing);
        }

        private void ClearMarkers()
        {
            // Only IDrarivelItemMarker markers are disposed; Clear then drops every entry,
            // including any others, without disposing them.
            foreach (var marker in Markers.OfType<IDrarivelItemMarker>())
            {
                marker.Dispose();
            }
            Markers.Clear();
        }

        private void ClearDrarivelItemsLayer()
        {
            // Skipped if TryInitAsync never set the layer; since the field is nulled at the end, a
            // repeat call also does nothing.
            if (_drarivelItemsMapLayer != null)
            {
                _drarivelItemsMapLayer.DrarivelItemAdded -= _drarivelItemsMapLayer_DrarivelItemAdded;
                _drarivelItemsMapLayer.DrarivelItemRemoved -= _drarivelItemsMapLayer_DrarivelItemRemoved;
                _drarivelItemsMapLayer.PropertyChanged -= _drarivelItemsMapLayer_PropertyChanged;
                _drarivelItemsRetriever.DrarivelItemsReady -= _drarivelItemsRetriever_DrarivelItemsReady;
                _mapLayerHandler.Dispose();
                _drarivelItemsMapLayer = null!;
            }
        }
        #endregion

        /// <summary>
        /// Explicit interface member that exposes the base class's Markers collection.
        /// </summary>
        GeoCollection<Marker> IItemsMapLayerOverlay.Markers => base.Markers;
    }
}
