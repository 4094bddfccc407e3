/*
 * Holds when the layer's runtime type is TMapLayer or derives from it. The type test is built
 * lazily on first use and reused on each later call. A null layer fails.
 */
using System;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications
{
    internal sealed class ItemsMapLayerByTypeSpecification<TMapLayer> : CompositeSpecification<MapLayer> where TMapLayer : MapLayer
    {
        public override bool IsSatisfiedBy(MapLayer o)
        {
            return Specification.Value.IsSatisfiedBy(o);
        }

        private Lazy<ISpecification<MapLayer>> Specification { get; } = new Lazy<ISpecification<MapLayer>>(() => new ExpressionSpecification<MapLayer>(ml => ml is TMapLayer));
    }
}
