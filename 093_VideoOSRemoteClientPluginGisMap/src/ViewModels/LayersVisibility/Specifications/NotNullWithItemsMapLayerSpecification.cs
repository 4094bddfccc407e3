/*
 * Specification that a map layer is non-null and has at least one item, delegating to a lazily
 * created ExpressionSpecification.
 */
using System;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications
{
    internal sealed class NotNullWithItemsMapLayerSpecification : CompositeSpecification<MapLayer>
    {
        public override Boolean IsSatisfiedBy(MapLayer o)
        {
            return Specification.Value.IsSatisfiedBy(o);
        }

        private Lazy<ISpecification<MapLayer>> Specification { get; } =
            new Lazy<ISpecification<MapLayer>>(() =>
            {
                // && short-circuits, so Items is never read for a null layer.
                return new ExpressionSpecification<MapLayer>(ml => ml != null && ml.Items.Any());
            });
    }
}
