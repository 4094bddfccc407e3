/*
 * Holds for a layer that is not a ViewZoneItemsMapLayer, DeviceSubscriptionMapItemLayer or
 * AccessUnitMapLayer, nor a subtype of any of these. The constructor combines three type
 * specifications with Not and And from CompositeSpecification. IsSatisfiedBy then only runs that
 * combined check.
 */
using System;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications
{
    internal sealed class NonRelatedVisibilityLayerSpecification : CompositeSpecification<MapLayer>
    {
        private ISpecification<MapLayer> Specification { get; }

        public NonRelatedVisibilityLayerSpecification()
        {
            // Property initializers run before the constructor body, so the three Lazy values are
            // ready here and are forced at once. For example, an AccessUnitMapLayer fails the
            // third Not. A layer of none of these types passes all three.
            Specification =
                Not(ViewZoneItemsMapLayerSpecification.Value)
                .And(Not(DeviceSubscriptionMapItemLayerSpecification.Value))
                .And(Not(AccessUnitMapLayerSpecification.Value));
        }

        public override bool IsSatisfiedBy(MapLayer o)
        {
            return Specification.IsSatisfiedBy(o);
        }

        private Lazy<ISpecification<MapLayer>> ViewZoneItemsMapLayerSpecification { get; } =
            new Lazy<ISpecification<MapLayer>>(() => new ItemsMapLayerByTypeSpecification<ViewZoneItemsMapLayer>());

        private Lazy<ISpecification<MapLayer>> DeviceSubscriptionMapItemLayerSpecification { get; } =
            new Lazy<ISpecification<MapLayer>>(() => new ItemsMapLayerByTypeSpecification<DeviceSubscriptionMapItemLayer>());

        private Lazy<ISpecification<MapLayer>> AccessUnitMapLayerSpecification { get; } =
            new Lazy<ISpecification<MapLayer>>(() => new ItemsMapLayerByTypeSpecification<AccessUnitMapLayer>());

    }
}
