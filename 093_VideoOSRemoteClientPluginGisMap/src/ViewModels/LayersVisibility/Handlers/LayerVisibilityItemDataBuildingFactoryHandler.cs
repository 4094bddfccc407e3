/*
 * Builds layer-visibility data for building map layers as one link in a chain of handlers.
 * CanHandle accepts a layer only when it is non-null, passes the building-type specification,
 * satisfies the has-buildings specification, and the server reports the Buildings capability for
 * the constant below. Handle then wraps the layer as a BuildingMapLayer; otherwise it passes the
 * layer to the next handler it was given.
 */
using System;
using Autofac;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using Constants = VideoOS.GisMapSharedData.Constants;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Handlers
{
    internal sealed class LayerVisibilityItemDataBuildingFactoryHandler : ILayerVisibilityItemDataFactoryHandler
    {
        /// <summary>
        /// Passed to HasCapability together with Constants.ServerCapabilities.Buildings; when the
        /// server does not report it, CanHandle rejects the layer.
        /// </summary>
        private const Int32 CapabilitiesBuildingsGetByTargetRectangle = 1;

        private ILayerVisibilityItemDataFactoryHandler LayerVisibilityItemDataFactoryHandler { get; }

        [NotNull]
        private IGisMapViewModel GisMapViewModel { get; }

        [NotNull]
        private ISpecification<MapLayer> NotNullMapLayerSpecification { get; }

        [NotNull]
        private ISpecification<MapLayer> BuildingMapLayerSpecification { get; }

        [NotNull]
        private ISpecification<BuildingMapLayer> BuildingMapLayerHasBuildingsSpecification { get; }

        public LayerVisibilityItemDataBuildingFactoryHandler(
            [NotNull] IGisMapViewModel gisMapViewModel,
            ILayerVisibilityItemDataFactoryHandler layerVisibilityItemDataFactoryHandler)
        {
            // Checked up front because CanHandle reads GisMapViewModel.GisMapModel on every call,
            // while the next handler may legitimately be null.
            gisMapViewModel.NullCheck(nameof(gisMapViewModel));
            
            this.GisMapViewModel = gisMapViewModel;
            LayerVisibilityItemDataFactoryHandler = layerVisibilityItemDataFactoryHandler;
            NotNullMapLayerSpecification = new NotNullMapLayerSpecification();
            BuildingMapLayerSpecification = new ItemsMapLayerByTypeSpecification<BuildingMapLayer>();
            BuildingMapLayerHasBuildingsSpecification = new BuildingMapLayerHasBuildingsSpecification();
        }

        public Boolean CanHandle(MapLayer mapLayer)
        {
            // The && chain short-circuits, so the cast to BuildingMapLayer and the server query
            // run only for layers that passed the earlier checks; moving the cast ahead of the
            // type check could throw InvalidCastException.
            return NotNullMapLayerSpecification.IsSatisfiedBy(mapLayer)
                   && BuildingMapLayerSpecification.IsSatisfiedBy(mapLayer)
                   && BuildingMapLayerHasBuildingsSpecification.IsSatisfiedBy((BuildingMapLayer) mapLayer)
                   && GisMapViewModel.GisMapModel.ServerCapabilities.HasCapability(Constants.ServerCapabilities.Buildings, CapabilitiesBuildingsGetByTargetRectangle);
        }

        public LayerVisibilityItemData Handle(MapLayer mapLayer)
        {
            if (CanHandle(mapLayer) == false)
            {
                // Not handled here: defer to the next handler, or return null when this is the end
                // of the chain.
                return LayerVisibilityItemDataFactoryHandler?.Handle(mapLayer);
            }

            return new LayerVisibilityItemData((BuildingMapLayer) mapLayer);
        }
    }
}
