/*
 * Holds for any LayerVisibilityItemData that is not null. The check is an ExpressionSpecification
 * created on first use. Deriving from CompositeSpecification lets it be combined with other
 * specifications.
 */
using System;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications
{
    internal sealed  class NotNullLayerVisibilityItemDataSpecification : CompositeSpecification<LayerVisibilityItemData>
    {
        public override bool IsSatisfiedBy(LayerVisibilityItemData o)
        {
            return Specification.Value.IsSatisfiedBy(o);
        }

        private Lazy<ISpecification<LayerVisibilityItemData>> Specification { get; } =
            new Lazy<ISpecification<LayerVisibilityItemData>>(() => new ExpressionSpecification<LayerVisibilityItemData>(lvid => lvid != null));
    }
}
