using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.Links;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Decorators;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Devices;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Handlers;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using ISpecification = VideoOS.RemoteClient.Plugin.GisMap.Specifications.ISpecification<VideoOS.RemoteClient.GisMapData.MapLayers.MapLayer>;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.FixedLayers {
    /// <summary>
    /// Default <see cref="IFixedLayerManagerStrategy"/>.
    /// This class has the default behaviour for the <see cref="IFixedLayerManagerStrategy"/> which is
    /// filter, create, decorate and sort the correct way <see cref="LayerVisibilityItemData"/> for the <see cref="FixedLayersManager"/>
    /// </summary>
    internal sealed class DefaultFixedLayerManagerStrategy : IFixedLayerManagerStrategy, IDisposable {
        /// <inheritdoc cref="IGisMapViewModel"/>
        [NotNull]
        private IGisMapViewModel GisMapViewModel { get; }

        /// <inheritdoc cref="MapLayer"/>
        [NotNull]
        private IEnumerable<MapLayer> MapLayers { get; }
        
        /// <inheritdoc cref="LayerVisibilityItemDataBuildingFactoryHandler"/>
        [NotNull]
        private ILayerVisibilityItemDataFactoryHandler NonRelatedLayerVisibilityItemDataFactoryHandler {get;}
        
        /// <inheritdoc cref="LayerVisibilityItemDataDeviceFactoryHandler{T}"/>
        [NotNull]
        private LayerVisibilityItemDataDeviceFactoryHandler<AccessUnitMapLayer> AccessUnitLayerVisibilityItemDataFactoryHandler {get;}
         
        /// <inheritdoc cref="LayerVisibilityItemDataDeviceFactoryHandler{T}"/>
        [NotNull]
        private ILayerVisibilityItemDataFactoryHandler DevicesLayerVisibilityItemDataFactoryHandler { get; }

        /// <inheritdoc cref="ILayerVisibilityItemDataChildrenDecorator"/>
        [NotNull]
        private IEnumerable<ILayerVisibilityItemDataChildrenDecorator> CameraLayerVisibilityItemDataChildrenDecorators { get; }

        /// <inheritdoc cref="ILayerVisibilityItemDataChildrenDecorator"/>
        [NotNull]
        private IEnumerable<ILayerVisibilityItemDataChildrenDecorator> DevicesLayerVisibilityItemDataChildrenDecorators { get; }
        
        /// <inheritdoc cref="ILayerVisibilityItemDataChildrenDecorator"/>
        [NotNull]
        private IEnumerable<ILayerVisibilityItemDataChildrenDecorator> AccessUnitLayerVisibilityItemDataChildrenDecorators { get; }
        
        /// <inheritdoc cref="NonRelatedVisibilityLayerSpecification"/>
        [NotNull]
        private ISpecification NonRelatedVisibilityLayerSpecification { get; }
        
        /// <inheritdoc cref="NotNullLayerVisibilityItemDataSpecification"/>
        [NotNull]
        private VideoOS.RemoteClient.Plugin.GisMap.Specifications.ISpecification<LayerVisibilityItemData> NotNullLayerVisibilityItemDataSpecification { get; }

        /// <inheritdoc cref="ItemsMapLayerByTypeSpecification&lt;T&gt;"/>
        [NotNull]
        private ISpecification CameraItemsMapLayerSpecification { get; }
        
        /// <summary>
        /// House of the <see cref="LayerAccessUnitVisibilityItemDataCached"/>.
        /// As <see cref="LayerAccessUnitVisibilityItemDataCached"/> is not actually persisted,
        /// after the creation process, it movies around the application
        /// without presence anymore, from the <see cref="FixedLayersManager"/> for example
        /// there for the <see cref="LayerAccessUnitVisibilityItemDataCached"/> just needs to be
        /// disposed from here.
        /// </summary>
        [CanBeNull]
        internal LayerVisibilityItemData LayerAccessUnitVisibilityItemDataCached { get; private set; }
        
        /// <summary>
        /// House of the <see cref="LayerDeviceVisibilityItemDataCached"/>.
        /// As <see cref="LayerDeviceVisibilityItemDataCached"/> is not actually persisted,
        /// after the creation process, it movies around the application
        /// without presence anymore, from the <see cref="FixedLayersManager"/> for example
        /// there for the <see cref="LayerDeviceVisibilityItemDataCached"/> just needs to be
        /// disposed from here.
        /// </summary>
        [CanBeNull]
        internal LayerDeviceVisibilityItemData LayerDeviceVisibilityItemDataCached { get; private set; }

        /// <summary>
        /// Get the position to place either the <see cref="LayerDeviceVisibilityItemData"/> or <see cref="LayerAccessUnitVisibilityItemDataCached"/>
        /// in the <see cref="LayerVisibilityItemsData"/>
        /// </summary>
        private int DevicePosition {
            // Searches the list being built right now, so the result depends on which items were
            // already added during this rebuild.
            get {
                int linkItemsMapIndex = _layerVisibilityItemsData.ToList()
                    .FindIndex(item => item.Layer is LinkItemsMapLayer);
                
                // With no link layer in the list, the node goes to the top. Each insert at the
                // same index pushes earlier inserts down, so the devices node, added last, ends up
                // above the access-unit node.
                return linkItemsMapIndex != -1 
                    ? linkItemsMapIndex
                    : 0;
            }
        }

        /// <inheritdoc cref="IList&lt;T&gt;"/>
        private readonly IList<LayerVisibilityItemData> _layerVisibilityItemsData = new List<LayerVisibilityItemData>();

        /// <inheritdoc cref="IFixedLayerManagerStrategy.LayerVisibilityItemsData"/>
        public IList<LayerVisibilityItemData> LayerVisibilityItemsData {
            get {
                // Every read rebuilds the list from scratch and hands back the same list instance,
                // so a caller holding an earlier result sees it cleared and refilled. The rows of
                // the last build are disposed first, except the cached group nodes, which are
                // inserted again below.
                foreach (var layerVisibilityItemData in _layerVisibilityItemsData) {
                    if (layerVisibilityItemData != LayerDeviceVisibilityItemDataCached && layerVisibilityItemData != LayerAccessUnitVisibilityItemDataCached) {
                        layerVisibilityItemData.Dispose();
                    }
                }
                _layerVisibilityItemsData.Clear();
                
                // The order matters. Both grouped nodes are inserted relative to items already in
                // the list, so the non-related items must be present before DevicePosition is
                // computed.
                AddNonRelatedVisibilityItemsData();
                AddAccessUnitVisibilityItemsData();
                AddLayerDeviceVisibilityItemData();   
                
                return _layerVisibilityItemsData;
            }
        }
        
        /// <summary>
        /// Initialize's a new instance of <seealso cref="DefaultFixedLayerManagerStrategy"/> class.
        /// </summary>
        /// <param name="gisMapViewModel"><see cref="IGisMapViewModel"/>By setting the LayerVisibilityItemsData this instance will process through its <see cref="_layerVisibilityItemsData"/>
        /// Adding what is fit for insertion</param>
        /// <seealso cref="_layerVisibilityItemsData"/>
        public DefaultFixedLayerManagerStrategy([NotNull] IGisMapViewModel gisMapViewModel) {
            gisMapViewModel.NullCheck(nameof(gisMapViewModel));
            
            GisMapViewModel = gisMapViewModel;
            
            // Where is deferred, so this query is evaluated again on each use and follows later
            // changes to the model's layer collection.
            MapLayers = GisMapViewModel.GisMapModel.Layers
                .Where(l => l is IFixedZOrderMapLayer && l.IsGeographic == false);
            
            // This subscription keeps the instance alive through the controller until Dispose
            // removes it.
            GisMapViewModel.GisMapModel.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            
            // This is a chain of handlers: each one either builds the item for a layer or passes
            // the layer on to the next, ending in the default handler.
            NonRelatedLayerVisibilityItemDataFactoryHandler = new LayerVisibilityItemDataBuildingFactoryHandler(
                GisMapViewModel,
                new LayerVisibilityItemDataDrarivelFactoryHandler(
                    GisMapViewModel,
                    new LayerVisibilityItemDataDefaultFactoryHandler(null)));
            
            // With a null successor, a layer that is not an access unit yields null. The NotNull
            // specification later filters those nulls out.
            AccessUnitLayerVisibilityItemDataFactoryHandler = 
                new LayerVisibilityItemDataDeviceFactoryHandler<AccessUnitMapLayer>(null);
            
            // One node groups cameras, inputs, outputs and microphones. CanHandle on this chain
            // also selects the layers that the title and background-disk toggles below act on.
            DevicesLayerVisibilityItemDataFactoryHandler = 
                new LayerVisibilityItemDataDeviceFactoryHandler<CameraItemsMapLayer>(
                    new LayerVisibilityItemDataDeviceFactoryHandler<InputItemsMapLayer>(
                        new LayerVisibilityItemDataDeviceFactoryHandler<OutputItemsMapLayer>(
                            new LayerVisibilityItemDataDeviceFactoryHandler<MicrophoneItemsMapLayer>(null))));
            
            CameraLayerVisibilityItemDataChildrenDecorators = new List<ILayerVisibilityItemDataChildrenDecorator> {
                    new LayerVisibilityItemDataChildrenViewZoneDecorator(MapLayers)
                };
            
            DevicesLayerVisibilityItemDataChildrenDecorators = new List<ILayerVisibilityItemDataChildrenDecorator>{
                    new LayerVisibilityItemDataChildrenToggleItemDecorator<ITitleToggleable, LayerVisibilityTitleData>(
                        VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.LayerFlyoutDeviceTitles,
                        MapLayers.Where(
                            mapLayer =>
                                DevicesLayerVisibilityItemDataFactoryHandler.CanHandle(mapLayer))),
                    new LayerVisibilityItemDataChildrenToggleItemDecorator<IBackgroundDiskToggleable, LayerVisibilityBackGroundDiskData>(
                        VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.LayerFlyoutDeviceBackgrounds,
                        MapLayers.Where(
                            mapLayer =>
                                DevicesLayerVisibilityItemDataFactoryHandler.CanHandle(mapLayer)))
                };
            
            AccessUnitLayerVisibilityItemDataChildrenDecorators = new List<ILayerVisibilityItemDataChildrenDecorator>{
                    new LayerVisibilityItemDataChildrenToggleItemDecorator<ITitleToggleable, LayerVisibilityTitleData>(
                        VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.LayerFlyoutACUnitTitles,
                        MapLayers.Where(
                            mapLayer =>
                                AccessUnitLayerVisibilityItemDataFactoryHandler.CanHandle(mapLayer))),
                    new LayerVisibilityItemDataChildrenToggleItemDecorator<IBackgroundDiskToggleable, LayerVisibilityBackGroundDiskData>(
                        VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.LayerFlyoutDeviceBackgrounds,
                        MapLayers.Where(
                            mapLayer =>
                                AccessUnitLayerVisibilityItemDataFactoryHandler.CanHandle(mapLayer)))
                };
            
            NonRelatedVisibilityLayerSpecification = new NonRelatedVisibilityLayerSpecification();
            
            NotNullLayerVisibilityItemDataSpecification = new NotNullLayerVisibilityItemDataSpecification();
            
            CameraItemsMapLayerSpecification = new ItemsMapLayerByTypeSpecification<CameraItemsMapLayer>();
        }

        /// <summary>
        /// Add the <see cref="NonRelatedVisibilityLayerSpecification"/> <see cref="MapLayer"/>
        /// with their <see cref="LayerVisibilityItemDataBuildingFactoryHandler"/> <see cref="LayerVisibilityItemData"/> into the <see cref="LayerVisibilityItemsData"/>
        /// </summary>
        /// <seealso cref="LayerVisibilityItemsData"/>
        private void AddNonRelatedVisibilityItemsData() {
            // The list is materialized here, so the factory handlers run only once for each
            // rebuild.
            var visibilityItemsData = GetNonRelatedVisibilityItemsData().ToList();
            if (visibilityItemsData.Any()) {
                visibilityItemsData.ForEach(visibilityItemData => {
                    _layerVisibilityItemsData.Add(visibilityItemData);
                });
            }
        }
        
        /// <summary>
        /// Gets the enumerated list of <see cref="NonRelatedVisibilityLayerSpecification"/> <see cref="MapLayer.VisibilityManager"/>
        /// As <see cref="LayerVisibilityItemData"/>.
        /// </summary>
        /// <seealso cref="_layerVisibilityItemsData"/>
        /// <seealso cref="AddNonRelatedVisibilityItemsData"/>
        /// <returns>Returns the list of <see cref="LayerVisibilityItemData"/></returns>
        private IEnumerable<LayerVisibilityItemData> GetNonRelatedVisibilityItemsData() 
            => MapLayers
                .Where(mp => NonRelatedVisibilityLayerSpecification.IsSatisfiedBy(mp))
                .Select(mapLayer => NonRelatedLayerVisibilityItemDataFactoryHandler.Handle(mapLayer))
                .Where(layerVisibilityItemData => NotNullLayerVisibilityItemDataSpecification.IsSatisfiedBy(layerVisibilityItemData));

        /// <summary>
        /// Add the <see cref="AccessUnitLayerVisibilityItemDataFactoryHandler"/> <see cref="MapLayer.VisibilityManager"/>
        /// with their <see cref="LayerVisibilityItemDataDeviceFactoryHandler{T}"/> <see cref="LayerVisibilityItemData"/> into the <see cref="LayerVisibilityItemsData"/>
        /// </summary>
        /// <seealso cref="LayerVisibilityItemsData"/>
        private void AddAccessUnitVisibilityItemsData() {
            
            var accessUnitVisibilityItemsData = GetAccessUnitVisibilityItemsData();
            // Only the first access-unit item, by layer name, is used. Any further access-unit
            // layers get no node of their own.
            var visibilityItemData = accessUnitVisibilityItemsData.FirstOrDefault();
            
            if (visibilityItemData == null)
                return;
            
            // The item is decorated only when it is first cached. Later rebuilds reuse the cached
            // node as it is, so changes in the access-unit layers are not reflected until a
            // workspace restart clears the cache.
            if (LayerAccessUnitVisibilityItemDataCached == null) {
                LayerAccessUnitVisibilityItemDataCached = visibilityItemData;
                
                DecorateAccessUnitNode();
            } 
            
            // The cached instance is inserted instead of the fresh one, so toggle state and
            // children carry over from one rebuild to the next.
            _layerVisibilityItemsData.Insert(DevicePosition, LayerAccessUnitVisibilityItemDataCached);
        }
        
        /// <summary>
        /// Decorate the accessUnit node children with <see cref="AccessUnitLayerVisibilityItemDataChildrenDecorators"/>
        /// </summary>
        private void DecorateAccessUnitNode() {
            AccessUnitLayerVisibilityItemDataChildrenDecorators.ForEach(decorator => {
                decorator.Decorate(LayerAccessUnitVisibilityItemDataCached);
            });
        }

        /// <summary>
        /// Gets the enumerated list of <see cref="AccessUnitLayerVisibilityItemDataFactoryHandler"/> <see cref="MapLayer.VisibilityManager"/>
        /// As <see cref="LayerVisibilityItemData"/>.
        /// </summary>
        /// <seealso cref="_layerVisibilityItemsData"/>
        /// <returns>Returns the list of <see cref="LayerVisibilityItemData"/></returns>
        private IEnumerable<LayerVisibilityItemData> GetAccessUnitVisibilityItemsData() 
            => MapLayers
                .OrderBy(mapLayer => mapLayer.Name)
                .Select(mapLayer => AccessUnitLayerVisibilityItemDataFactoryHandler.Handle(mapLayer))
                .Where(layerVisibilityItemData => NotNullLayerVisibilityItemDataSpecification.IsSatisfiedBy(layerVisibilityItemData));

        /// <summary>
        /// Add the <see cref="DevicesLayerVisibilityItemDataFactoryHandler"/> <see cref="LayerVisibilityItemData"/> with their Children into the <see cref="LayerVisibilityItemsData"/>
        /// </summary>
        /// <seealso cref="_layerVisibilityItemsData"/>
        /// <seealso cref="_layerVisibilityItemsData"/>
        private void AddLayerDeviceVisibilityItemData() {
            var devicesLayerVisibilityItemData = GetDeviceVisibilityItemsData().ToList();
            if (devicesLayerVisibilityItemData.Any()) {
                // On the first build, the group node wraps the fresh items. On later builds it
                // keeps its identity and only its children are swapped.
                if (LayerDeviceVisibilityItemDataCached == null) {
                    LayerDeviceVisibilityItemDataCached = new LayerDeviceVisibilityItemData(devicesLayerVisibilityItemData);
                } 
                else {
                    CopyExistingDeviceVisibilityItemsDataChildren(devicesLayerVisibilityItemData);
                }

                // Unlike the access-unit node, this node is decorated again on every rebuild.
                DecorateDevicesNode();

                _layerVisibilityItemsData.Insert(DevicePosition, LayerDeviceVisibilityItemDataCached);
            }
        }
        
        /// <summary>
        /// Decorate the devices node children with <see cref="DevicesLayerVisibilityItemDataChildrenDecorators"/>
        /// </summary>
        private void DecorateDevicesNode() {
            DevicesLayerVisibilityItemDataChildrenDecorators.ForEach(decorator => {
                decorator.Decorate(LayerDeviceVisibilityItemDataCached);
            });
        }
        
        /// <summary>
        /// Updates the existing <see cref="LayerDeviceVisibilityItemDataCached"/> Children field for the <see cref="LayerVisibilityItemsData"/>
        /// </summary>
        /// <param name="addDeviceVisibilityItemsData">the list of <see cref="LayerVisibilityItemData"/> to exclude</param>
        private void CopyExistingDeviceVisibilityItemsDataChildren(List<LayerVisibilityItemData> addDeviceVisibilityItemsData) {
            // The loop iterates over a snapshot because the list's elements are replaced inside
            // it.
            foreach (var addDeviceVisibilityItemData in addDeviceVisibilityItemsData.ToArray()) {
                // Headline is the matching key. If two children share a headline, only the first
                // one is matched and reused.
                var existingDeviceVisibilityItemData = LayerDeviceVisibilityItemDataCached.Children
                    .FirstOrDefault(currentDeviceVisibilityItemData 
                        => currentDeviceVisibilityItemData.Headline == addDeviceVisibilityItemData.Headline);
                
                if(existingDeviceVisibilityItemData == null)
                    continue;

                var existingDeviceVisibilityItemDataHeadline = existingDeviceVisibilityItemData.Headline;
                var newDeviceVisibilityItemDataIndexToReplace = addDeviceVisibilityItemsData
                    .FindIndex(newDeviceVisibilityItemData 
                        => newDeviceVisibilityItemData.Headline == existingDeviceVisibilityItemDataHeadline);
                
                // The index is always found, because the existing child was selected by the same
                // headline. A fresh item is replaced by the cached one so that its state and
                // bindings are preserved.
                addDeviceVisibilityItemsData[newDeviceVisibilityItemDataIndexToReplace] = 
                    existingDeviceVisibilityItemData;
            }

            // A new collection replaces the old one, so items that disappeared are dropped and
            // newly added ones appear in name order.
            LayerDeviceVisibilityItemDataCached.Children = new ObservableCollection<LayerVisibilityItemData>(addDeviceVisibilityItemsData);
        }

        /// <summary>
        /// Gets the enumerated list of <see cref="DevicesLayerVisibilityItemDataFactoryHandler"/> <see cref="MapLayer.VisibilityManager"/>
        /// As <see cref="LayerVisibilityItemData"/>.
        /// </summary>
        /// <seealso cref="_layerVisibilityItemsData"/>
        /// <returns>Returns the list of <see cref="LayerVisibilityItemData"/></returns>
        private IEnumerable<LayerVisibilityItemData> GetDeviceVisibilityItemsData() {
            var layerVisibilityItemsData = MapLayers.OrderBy(mapLayer => mapLayer.Name)
                .Select(mapLayer => DevicesLayerVisibilityItemDataFactoryHandler.Handle(mapLayer))
                .Where(layerVisibilityItemData => NotNullLayerVisibilityItemDataSpecification.IsSatisfiedBy(layerVisibilityItemData))
                    .ToList();
            
            // Only the first camera layer gets the view-zone children.
            var cameraLayerVisibilityItemData = layerVisibilityItemsData.FirstOrDefault(dvl => CameraItemsMapLayerSpecification.IsSatisfiedBy(dvl.Layer));
            if (cameraLayerVisibilityItemData != null) {
                // The camera item is decorated before the group's reuse step. If the cached camera
                // child wins the headline match, this fresh decoration is discarded.
                DecorateCameraNode(cameraLayerVisibilityItemData);
            }
            
            return layerVisibilityItemsData;
        }

        /// <summary>
        /// Decorate the camera node children with <see cref="CameraLayerVisibilityItemDataChildrenDecorators"/>
        /// </summary>
        /// <param name="cameraLayerVisibilityItemData">The <see cref="LayerVisibilityItemData"/> to be decorated</param>
        private void DecorateCameraNode(LayerVisibilityItemData cameraLayerVisibilityItemData) {
            CameraLayerVisibilityItemDataChildrenDecorators.ForEach(decorator => {
                decorator.Decorate(cameraLayerVisibilityItemData);
            });
        }
        
        /// <summary>
        /// Handle the WorkSpace Area restart to dispose <see cref="LayerDeviceVisibilityItemDataCached"/> and <see cref="LayerAccessUnitVisibilityItemDataCached"/>
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e) {
            // Only a restart drops the caches, so the next rebuild creates and decorates fresh
            // group nodes.
            if(e.WorkSpaceState != WorkSpaceState.Restarting)
                return;
            
            // The children are cleared before the node is released, so a view still bound to the
            // old node shows it as empty.
            LayerDeviceVisibilityItemDataCached?.Children?.Clear();
            LayerDeviceVisibilityItemDataCached = null;
            LayerAccessUnitVisibilityItemDataCached?.Children?.Clear();
            LayerAccessUnitVisibilityItemDataCached = null;
        }
        /// <summary>
        /// Ensures the cleanup in Dispose runs at most once.
        /// </summary>
        private bool _disposed;
        
        /// <summary>
        /// Implementation of <see cref="IDisposable"/>.
        /// </summary>
        /// <param name="disposing">Set to true to explicitly cleanup, dispose of allocated resources etc.</param>
        private void Dispose(bool disposing) {
            // With no finalizer, the disposing value is always true here. The flag check alone
            // prevents a second cleanup.
            if (_disposed || !disposing)
                return;

            _disposed = true;
            // Unsubscribing first stops a restart event from nulling the caches during the
            // disposal that follows.
            GisMapViewModel.GisMapModel.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            
            LayerDeviceVisibilityItemDataCached?.Dispose();
            LayerAccessUnitVisibilityItemDataCached?.Dispose();
            
            // The list still holds the cached nodes from the last build, so those nodes can
            // receive Dispose a second time here.
            DisposeLayerCollection();
        }
        
        /// <summary>
        /// Disposing all <seealso cref="_layerVisibilityItemsData"/>
        /// </summary>
        private void DisposeLayerCollection() {
            foreach (var layerVisibilityItemData in _layerVisibilityItemsData) {
                layerVisibilityItemData.Dispose();
            }
            _layerVisibilityItemsData.Clear();
        }
        
        /// <summary>
        /// Implementation of <see cref="IDisposable"/>.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
