/*
 * Connects a GIS map model to a ThinkGeo map control. Initialization runs only after two events
 * have both happened: the model has finished loading its map data, and the control has raised
 * Loaded. Whichever event comes second starts it. Initialization sets up the control with an
 * extent manager, starts listening for layer collection changes, sends one telemetry summary of
 * the visible layers and refreshes the map. After that, every layer add, remove, move or reset in
 * the model is copied to the control and followed by a refresh. Disposal unsubscribes, disposes
 * the control and drops the references, and it does this only once.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.LegacyLinks;
using VideoOS.RemoteClient.GisMapData.MapLayers.Links;
using VideoOS.RemoteClient.GisMapData.MapLayers.Locations;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones;
using VideoOS.RemoteClient.Plugin.GisMap.Controllers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    public class ThinkGeoController : ViewModelBase, IThinkGeoController, IDisposable
    {
        #region Fields

        private ThinkGeoMapControl _mapControl;
        private IGisMapModel _model;
        private GisMapViewModel _viewModel;
        /// <summary>
        /// Set when the model reports it has finished loading, so that MapControl_Loaded knows it
        /// may initialize if the control loads afterwards.
        /// </summary>
        private bool _isModelDoneLoading = false;
        /// <summary>
        /// Incremented atomically by Dispose. Any nonzero value means the controller is disposed,
        /// and RefreshAsync then skips refreshing.
        /// </summary>
        private int _disposeCount;
        /// <summary>
        /// Incremented atomically by InitializeAsync, and never reset. Only the call that sees 1
        /// initializes, so if both trigger paths fire, the second one (seeing 2) does nothing.
        /// </summary>
        private int _initializationCount = 0;

        #endregion

        #region Properties

        [NotNull]
        public IWorkroom Workroom { get; private set; }

        /// <summary>
        /// Gis map Model containing all map data
        /// </summary>
        public IGisMapModel Model => _model;
        /// <summary>
        /// View model associated with map view
        /// </summary>
        [NotNull]
        public IGisMapViewModel ViewModel => _viewModel;

        /// <summary>
        /// Controls how the user can interact with the map canvas
        /// </summary>
        public IInteractionStateController InteractionStateController => Model.InteractionStateController;


        /// <summary>
        /// Manages the extent of the map view
        /// </summary>
        public VideoOS.RemoteClient.Plugin.GisMap.Settings.IMapExtentManager MapExtentManager => _mapControl.MapExtentManager;

        /// <summary>
        /// Becomes null after Dispose.
        /// </summary>
        public ThinkGeoMapControl MapControl => _mapControl;

        #endregion

        #region Constructor

        public ThinkGeoController([NotNull] IWorkroom workroom, [NotNull] GisMapViewModel viewModel)
        {
            workroom.NullCheck(nameof(workroom));
            viewModel.NullCheck(nameof(viewModel));

            Workroom = workroom;
            _viewModel = viewModel;
            _model = _viewModel.GisMapModel;

            // Subscribed in the constructor, before the control exists, so the done-loading signal
            // is not missed even if it arrives before the control loads.
            _model.DoneLoadingMapData += _model_DoneLoadingMapData;

            // map control
            _mapControl = NotRecommendedIoCUtils.ResolveDependency<ThinkGeoMapControl>(true);
            // The control's bindings resolve against this controller's properties.
            _mapControl.DataContext = this;
            _mapControl.Loaded += MapControl_Loaded;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes at most once per controller. The order matters: the control is initialized
        /// before layer listeners are attached, so layer changes are never forwarded to a control
        /// that is not ready. Telemetry and the first refresh follow.
        /// </summary>
        private async Task InitializeAsync()
        {
            if (Interlocked.Increment(ref _initializationCount) == 1)
            {
                await _mapControl.InitializeAsync(this, CreateExtentManager());
                
                AddModelListerners();
                BuildAndSendTelemetry(_model.Layers);
                await RefreshAsync();
            }
        }

        /// <summary>
        /// Creating the extent manager is extracted into its own method
        /// </summary>
        /// <returns></returns>
        internal IThinkGeoMapExtentManager CreateExtentManager()
        {
            // Wraps the control's ThinkGeoWpfMap, so it can only be called after the control has
            // been resolved in the constructor.
            return new ThinkGeoMapExtentManager(_mapControl.ThinkGeoWpfMap);
        }

        private void AddModelListerners()
        {
            // This is the only listener added here. DoneLoadingMapData was subscribed in the
            // constructor, which is why RemoveModelListerners detaches both.
            _model.Layers.CollectionChanged += Layers_CollectionChanged;
        }

        private void RemoveModelListerners()
        {
            _model.DoneLoadingMapData -= _model_DoneLoadingMapData;
            _model.Layers.CollectionChanged -= Layers_CollectionChanged;
        }

        /// <summary>
        /// This is an async void handler, so each added layer is awaited one after another. Reset
        /// clears all layers from the control without re-adding any. Replace has no case, so it
        /// leads only to the refresh at the end.
        /// </summary>
        private async void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // The foreach casts each element, so every item in the collection must be a
                    // MapLayer or the cast throws.
                    foreach (MapLayer item in e.NewItems)
                    {
                        await _mapControl.AddLayerAsync(item);                            
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (MapLayer item in e.OldItems)
                    {
                        _mapControl.RemoveLayer(item);
                    }
                    break;

                case NotifyCollectionChangedAction.Move:
                    // For a move, only OldItems are visited, and each moved layer's z-order on the
                    // control is resynchronized.
                    foreach (MapLayer oldItem in e.OldItems)
                    {
                        _mapControl.SynchronizeZOrderFor(oldItem);
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    _mapControl.ClearLayers();
                    break;
            }

            await RefreshAsync();
        }

        /// <summary>
        /// If the control is already loaded, initialization starts here. Otherwise
        /// MapControl_Loaded starts it when the control loads.
        /// </summary>
        private void _model_DoneLoadingMapData(object sender, EventArgs e)
        {
            _isModelDoneLoading = true;

            if (_mapControl.IsLoaded)
            {
                // The UI Thread must wait for the initialization task to complete before returning normal execution to the caller
                var frame = new DispatcherFrame();
                // The continuation runs on the thread pool rather than the blocked UI context. It
                // runs whether the task succeeds or faults, so the nested frame always ends.
                InitializeAsync().ContinueWith(t => frame.Continue = false, TaskScheduler.Default);
                Dispatcher.PushFrame(frame);
            }
        }


        /// <summary>
        /// Mirrors _model_DoneLoadingMapData for the case where the model finished loading before
        /// the control was loaded.
        /// </summary>
        private void MapControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_isModelDoneLoading)
            {
                // The UI Thread must wait for the initialization task to complete before returning normal execution to the caller
                var frame = new DispatcherFrame();
                InitializeAsync().ContinueWith(t => frame.Continue = false, TaskScheduler.Default);
                Dispatcher.PushFrame(frame);
            }
        }

        private async Task RefreshAsync()
        {
            // Skips the refresh once Dispose has run. This matters for a layer change handler that
            // is still awaiting when disposal happens.
            if (_disposeCount == 0)
            {
                await _mapControl?.RefreshAsync();
            }
        }

        private void BuildAndSendTelemetry(LayersCollection layers)
        {
            // With no telemetry client, nothing is collected at all.
            if (ClientControl.Instance?.TelemetryClient == null)
            {
                return;
            }

            Dictionary<string, string> facts = new Dictionary<string, string>();

            int cadLayerCount = 0;
            int imageLayerCount = 0;
            int shapeLayerCount = 0;
            // Only visible layers are counted. Types are matched exactly with GetType, so a
            // subclass of a listed layer type is not counted.
            foreach (var layer in layers)
            {
                if (layer.IsVisible)
                {
                    // Base map layers are recorded only as present ("1"), however many there are.
                    if (layer.GetType() == typeof(BingMapLayer))
                    {
                        facts["Bing map layer"] = "1";
                    }
                    if (layer.GetType() == typeof(GoogleMapLayer))
                    {
                        facts["Google map layer"] = "1";
                    }
                    if (layer.GetType() == typeof(OpenStreetMapLayer))
                    {
                        facts["Open Street map layer"] = "1";
                    }
                    // CAD, shape and image layers are totalled across all visible layers. For
                    // example, two visible CadMapLayers and one hidden one give "Cad layer count"
                    // = "2".
                    if (layer.GetType() == typeof(CadMapLayer))
                    {
                        cadLayerCount++;
                    }
                    if (layer.GetType() == typeof(ShapeFileMapLayer))
                    {
                        shapeLayerCount++;
                    }
                    if (layer.GetType() == typeof(ImageMapLayer))
                    {
                        imageLayerCount++;
                    }
                    if (layer.GetType() == typeof(BuildingMapLayer))
                    {
                        BuildingMapLayer buildingLayer = layer as BuildingMapLayer;
                        // The count is reported only if it is greater than zero. If several
                        // building layers are visible, the last one's count overwrites the earlier
                        // ones.
                        int count = buildingLayer.Buildings.Count();
                        if (count > 0)
                        {
                            facts["Building layer count"] = count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    // Item layers record their own item count under a fixed key. If two visible
                    // layers share a type, the later layer's count replaces the earlier one
                    // instead of being added to it.
                    if (layer.GetType() == typeof(CameraItemsMapLayer) && layer.Items.Count > 0)
                    {
                        facts["Camera items count"] = layer.Items.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (layer.GetType() == typeof(ViewZoneItemsMapLayer) && layer.Items.Count > 0)
                    {
                        facts["View zone items count"] = layer.Items.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (layer.GetType() == typeof(InputItemsMapLayer) && layer.Items.Count > 0)
                    {
                        facts["Input items count"] = layer.Items.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (layer.GetType() == typeof(OutputItemsMapLayer) && layer.Items.Count > 0)
                    {
                        facts["Output items count"] = layer.Items.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (layer.GetType() == typeof(MicrophoneItemsMapLayer) && layer.Items.Count > 0)
                    {
                        facts["Microphone items count"] = layer.Items.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (layer.GetType() == typeof(AccessUnitMapLayer) && layer.Items.Count > 0)
                    {
                        facts["Access Control Unit items count"] = layer.Items.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (layer.GetType() == typeof(LinkItemsMapLayer) && layer.Items.Count > 0)
                    {
                        facts["Link items count"] = layer.Items.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (layer.GetType() == typeof(LegacyLinkItemsMapLayer) && layer.Items.Count > 0)
                    {
                        facts["Legacy link items count"] = layer.Items.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (layer.GetType() == typeof(LocationItemsMapLayer) && layer.Items.Count > 0)
                    {
                        facts["Location items count"] = layer.Items.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (layer.GetType() == typeof(DrarivelItemsMapLayer) && layer.Items.Count > 0)
                    {
                        facts["Drarivel items count"] = layer.Items.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            // Zero totals are left out, so a missing key means there were no such layers.
            if (cadLayerCount > 0)
            {
                facts["Cad layer count"] = cadLayerCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (shapeLayerCount > 0)
            {
                facts["Shape layer count"] = shapeLayerCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (imageLayerCount > 0)
            {
                facts["Image layer count"] = imageLayerCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            // Sends one event carrying all collected facts as strings and no metrics.
            ClientControl.Instance.TelemetryClient.TrackEvent("Smart Map initialized", facts, null);
        }

        /// <summary>
        /// Calls with disposing false do nothing. The atomic counter lets only the first call do
        /// the cleanup, even with repeated or concurrent calls. Listeners are removed before the
        /// control is disposed, and the fields are cleared last.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (Interlocked.Increment(ref _disposeCount) == 1)
            {
                RemoveModelListerners();
                // Detached so that a later Loaded event cannot start initialization on a disposed
                // controller.
                _mapControl.Loaded -= MapControl_Loaded;
                _mapControl.Dispose();
                _mapControl = null;
                _viewModel = null;
                _model = null;
            }
        }

        #endregion

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
