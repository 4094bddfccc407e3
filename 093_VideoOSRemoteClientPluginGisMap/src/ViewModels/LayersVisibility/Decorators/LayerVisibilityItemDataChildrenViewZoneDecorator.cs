/*
 * Adds a view-zone visibility entry when the layers include one that matches
 * ItemsMapLayerByTypeSpecification<ViewZoneItemsMapLayer>. Only the first match is used, even if
 * several layers satisfy the spec. The child gets the localized view-zones headline and wraps that
 * layer. When no layer matches, FirstOrDefault gives null, NotNullMapLayerSpecification rejects
 * it, and Children stays unchanged.
 */
using System.Collections.Generic;
using System.Linq;

using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Devices;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Decorators
{
    internal sealed class LayerVisibilityItemDataChildrenViewZoneDecorator : ILayerVisibilityItemDataChildrenDecorator
    {
        #region Construction

        /// <summary>
        /// The specifications are built once per decorator and reused on every Decorate call.
        /// </summary>
        public LayerVisibilityItemDataChildrenViewZoneDecorator([NotNull] IEnumerable<MapLayer> mapLayers)
        {
            mapLayers.NullCheck();

            MapLayers = mapLayers;
            ViewZoneItemsMapLayerSpecification = new ItemsMapLayerByTypeSpecification<ViewZoneItemsMapLayer>();
            NotNullMapLayerSpecification = new NotNullMapLayerSpecification();
        }

        #endregion

        #region Private Properties

        [NotNull]
        private IEnumerable<MapLayer> MapLayers { get; }

        [NotNull]
        private ISpecification<MapLayer> ViewZoneItemsMapLayerSpecification { get; }

        [NotNull]
        private ISpecification<MapLayer> NotNullMapLayerSpecification { get; }

        #endregion

        #region ILayerVisibilityItemDataChildrenDecorator Members

        public void Decorate([NotNull] LayerVisibilityItemData layerVisibilityItemData)
        {
            layerVisibilityItemData.NullCheck();

            // Layers are enumerated lazily here, so the result reflects the collection at call
            // time, not at construction.
            var mapLayer = MapLayers.FirstOrDefault(mp => ViewZoneItemsMapLayerSpecification.IsSatisfiedBy(mp));
            if (NotNullMapLayerSpecification.IsSatisfiedBy(mapLayer))
            {
                // The child is added to the passed item's existing Children, after any entries
                // already there.
                layerVisibilityItemData.Children.Add(new LayerVisibilityItemViewZoneData(
                    resources.Strings.LayerFlyoutViewZones,
                    mapLayer as ViewZoneItemsMapLayer));
            }
        }

        #endregion
    }
}
