/*
 * Inverts a wrapped specification: a value satisfies this one exactly when the inner specification
 * rejects it. The inner specification is fixed at construction.
 */
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Specifications
{
    internal sealed class NotSpecification<T> : CompositeSpecification<T>
    {
        private ISpecification<T> Specification { get; }

        public NotSpecification([NotNull] ISpecification<T> specification)
        {
            specification.NullCheck(nameof(specification));
            Specification = specification;
        }

        public override bool IsSatisfiedBy(T o)
        {
            return !Specification.IsSatisfiedBy(o);
        }
    }
}
