/*
 * Satisfied when either wrapped specification accepts the value. Because || short-circuits, the
 * right specification is evaluated only when the left one rejects the value, so its cost is
 * skipped otherwise.
 */
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Specifications
{
    internal sealed class OrSpecification<T> : CompositeSpecification<T>
    {
        private ISpecification<T> LeftSpecification { get; }
        private ISpecification<T> RightSpecification { get; }

        public OrSpecification([NotNull] ISpecification<T> left, [NotNull] ISpecification<T> right)
        {
            left.NullCheck(nameof(left));
            right.NullCheck(nameof(right));

            LeftSpecification = left;
            RightSpecification = right;
        }

        public override bool IsSatisfiedBy(T o)
        {
            return LeftSpecification.IsSatisfiedBy(o) || RightSpecification.IsSatisfiedBy(o);
        }
    }
}
