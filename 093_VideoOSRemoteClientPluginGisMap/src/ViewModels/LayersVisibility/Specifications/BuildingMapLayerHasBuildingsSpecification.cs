/*
 * Holds for a building layer whose Buildings collection is not null and has at least one entry.
 * The test is built on the first IsSatisfiedBy call and reused for later calls on the same
 * instance. For example, an empty Buildings collection fails.
 */
using System;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications
{
    internal sealed class BuildingMapLayerHasBuildingsSpecification : CompositeSpecification<BuildingMapLayer>
    {
        public override bool IsSatisfiedBy(BuildingMapLayer o)
        {
            return Specification.Value.IsSatisfiedBy(o);
        }

        private Lazy<ISpecification<BuildingMapLayer>> Specification { get; } = new Lazy<ISpecification<BuildingMapLayer>>(() =>
                                                                                                                            new ExpressionSpecification<BuildingMapLayer>(bml => bml.Buildings != null && bml.Buildings.Any()));
    }
}
