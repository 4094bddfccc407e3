/*
 * Specification that a map layer is non-null, delegating to an ExpressionSpecification that is
 * created lazily on the first IsSatisfiedBy call of each instance.
 */
using System;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications
{
    internal sealed class NotNullMapLayerSpecification : CompositeSpecification<MapLayer>
    {
        public override Boolean IsSatisfiedBy(MapLayer o)
        {
            return Specification.Value.IsSatisfiedBy(o);
        }

        /// <summary>
        /// The property initializer runs per instance, so each specification object holds its own
        /// Lazy.
        /// </summary>
        private Lazy<ISpecification<MapLayer>> Specification { get; } =
            new Lazy<ISpecification<MapLayer>>(() =>
            {
                return new ExpressionSpecification<MapLayer>(ml => ml != null);
            });
    }
}
