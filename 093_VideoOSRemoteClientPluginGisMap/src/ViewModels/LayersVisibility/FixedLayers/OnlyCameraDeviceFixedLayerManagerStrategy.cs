/*
 * Builds the list of layer-visibility entries for map layers that are fixed-z-order and not
 * geographic. Every read of LayerVisibilityItemsData first disposes and clears the previous
 * entries. It then appends one entry for each layer that the non-related specification accepts and
 * the handler chain turns into an accepted entry. Finally it inserts at most one camera entry,
 * which is decorated with child nodes and placed before the first link-layer entry. Handlers,
 * decorators and specifications are built once in the constructor and reused on every rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Decorators;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Devices;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Handlers;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Streaming;
using VideoOS.RemoteClient.GisMapData.Interfaces;

using VideoOS.Utilities.Validation;

using ISpecification = VideoOS.RemoteClient.Plugin.GisMap.Specifications.ISpecification<VideoOS.RemoteClient.GisMapData.MapLayers.MapLayer>;
using VideoOS.RemoteClient.GisMapData.MapLayers.Links;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.FixedLayers
{
    internal sealed class OnlyCameraDeviceFixedLayerManagerStrategy : IFixedLayerManagerStrategy
    {
        /// <summary>
        /// Owned by this strategy: entries handed out by one read are disposed by the next read and
        /// by Dispose.
        /// </summary>
        private readonly IList<LayerVisibilityItemData> _layerVisibilityItemsData =
            new List<LayerVisibilityItemData>();

        [NotNull]
        private IGisMapViewModel GisMapViewModel { get; }


        [NotNull]
        private IEnumerable<MapLayer> MapLayers { get; }

        [NotNull]
        private ILayerVisibilityItemDataFactoryHandler NonRelatedLayerVisibilityItemDataFactoryHandler
        {
            get;
        }

        [NotNull]
        private ILayerVisibilityItemDataFactoryHandler CameraLayerVisibilityItemDataFactoryHandler
        {
            get;
        }

        [NotNull]
        private IEnumerable<ILayerVisibilityItemDataChildrenDecorator> CameraLayerVisibilityItemDataChildrenDecorators
        {
            get;
        }

        [NotNull]
        private ISpecification NonRelatedVisibilityLayerSpecification
        {
            get;
        }

        [NotNull]
        private ISpecification<LayerVisibilityItemData> NotNullLayerVisibilityItemDataSpecification
        {
            get;
        }

        /// <summary>
        /// Index of the first entry whose layer is a LinkItemsMapLayer, or 0 when there is none.
        /// Example: entries [A, link, B] give 1, so the camera entry lands between A and the link
        /// entry; with no link entry, the camera entry goes first.
        /// </summary>
        private int DevicePosition
        {
            get
            {
                int position =
                    _layerVisibilityItemsData.ToList()
                        .FindIndex(item => item.Layer is LinkItemsMapLayer);
                return position != -1 ? position : 0;
            }
        }

        public IList<LayerVisibilityItemData> LayerVisibilityItemsData
        {
            get
            {
                // The order is required: clearing first prevents duplicates from the previous
                // read. The camera entry comes last because its position is computed from the
                // entries already added.
                DisposeLayerCollection();
                AddNonRelatedVisibilityItemsData();
                AddCameraVisibilityItemData();
                return _layerVisibilityItemsData;
            }
        }

        public OnlyCameraDeviceFixedLayerManagerStrategy([NotNull] IGisMapViewModel gisMapViewModel)
        {
            gisMapViewModel.NullCheck();

            GisMapViewModel = gisMapViewModel;
            // Where is a deferred LINQ filter over the Layers collection read here, so each
            // rebuild filters the layers as they are at that moment.
            MapLayers = GisMapViewModel.GisMapModel.Layers.Where(l => l is IFixedZOrderMapLayer && !l.IsGeographic);

            // Building handler is tried first, then the DRARIVEL handler, then the default handler as
            // the last link.
            NonRelatedLayerVisibilityItemDataFactoryHandler =
                new LayerVisibilityItemDataBuildingFactoryHandler(GisMapViewModel,
                    new LayerVisibilityItemDataDrarivelFactoryHandler(GisMapViewModel,
                        new LayerVisibilityItemDataDefaultFactoryHandler(null)));
            // The camera handler has no successor, so any layer it does not accept yields null.
            CameraLayerVisibilityItemDataFactoryHandler = new LayerVisibilityItemDataCameraFactoryHandler(null);

            // Applied in list order to the camera entry: the view-zone decorator, then a
            // background-disk toggle group, then a title toggle group. Each decorator receives the
            // same filtered MapLayers.
            CameraLayerVisibilityItemDataChildrenDecorators = new List<ILayerVisibilityItemDataChildrenDecorator>
            {
                new LayerVisibilityItemDataChildrenViewZoneDecorator(MapLayers),
                new LayerVisibilityItemDataChildrenToggleItemDecorator<IBackgroundDiskToggleable, LayerVisibilityBackGroundDiskData>(
                    resources.Strings.LayerFlyoutCameraBackgrounds, MapLayers),
                new LayerVisibilityItemDataChildrenToggleItemDecorator<ITitleToggleable, LayerVisibilityTitleData>(
                    resources.Strings.LayerFlyoutCameraTitle, MapLayers)
            };

            NonRelatedVisibilityLayerSpecification = new NonRelatedVisibilityLayerSpecification();
            NotNullLayerVisibilityItemDataSpecification = new NotNullLayerVisibilityItemDataSpecification();
        }

        private void AddNonRelatedVisibilityItemsData()
        {
            // ToList runs the query and the handlers once, instead of on both Any and ForEach.
            var visibilityItemsData = GetNonRelatedVisibilityItemsData().ToList();
            if (visibilityItemsData.Any())
            {
                visibilityItemsData.ForEach(visibilityItemData => _layerVisibilityItemsData.Add(visibilityItemData));
            }
        }

        private IEnumerable<LayerVisibilityItemData> GetNonRelatedVisibilityItemsData()
        {
            // Layers that no link in the chain produces an entry for are removed by the final
            // specification filter.
            return MapLayers.Where(mp => NonRelatedVisibilityLayerSpecification.IsSatisfiedBy(mp))
                .Select(mapLayer => NonRelatedLayerVisibilityItemDataFactoryHandler.Handle(mapLayer))
                .Where(layerVisibilityItemData => NotNullLayerVisibilityItemDataSpecification.IsSatisfiedBy(layerVisibilityItemData));
        }

        private void AddCameraVisibilityItemData()
        {
            LayerVisibilityItemData visibilityItemsData = GetCameraVisibilityItemsData();
            if (visibilityItemsData != null)
            {
                _layerVisibilityItemsData.Insert(DevicePosition, visibilityItemsData);
            }
        }

        private LayerVisibilityItemData GetCameraVisibilityItemsData()
        {
            // Every filtered layer is offered to the camera handler, and non-camera layers come
            // back null. Sorting by Name makes the choice stable: if camera layers named B and A
            // are both accepted, A's entry is kept and B gets none.
            LayerVisibilityItemData cameraLayerVisibilityItemData = MapLayers
                .OrderBy(mapLayer => mapLayer.Name)
                .Select(mapLayer => CameraLayerVisibilityItemDataFactoryHandler.Handle(mapLayer))
                .FirstOrDefault(layerVisibilityItemData => NotNullLayerVisibilityItemDataSpecification.IsSatisfiedBy(layerVisibilityItemData));

            if (cameraLayerVisibilityItemData != null)
            {
                // Children are added only when a camera entry exists; the insert step skips a null
                // result.
                DecorateCameraNode(cameraLayerVisibilityItemData);
            }
            return cameraLayerVisibilityItemData;
        }

        private void DecorateCameraNode(LayerVisibilityItemData cameraLayerVisibilityItemData)
        {
            CameraLayerVisibilityItemDataChildrenDecorators.ForEach(decorator =>
                decorator.Decorate(cameraLayerVisibilityItemData));
        }

        #region IDisposable
        private bool _disposed;

        /// <summary>
        /// Only the disposing path does any work, and the _disposed flag makes later calls do
        /// nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;

                DisposeLayerCollection();
            }
        }

        /// <summary>
        /// Shared by Dispose and every rebuild; each entry is disposed before the list is cleared.
        /// </summary>
        private void DisposeLayerCollection()
        {
            foreach (LayerVisibilityItemData layerVisibilityItemData in _layerVisibilityItemsData)
            {
                layerVisibilityItemData.Dispose();
            }
            _layerVisibilityItemsData.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
