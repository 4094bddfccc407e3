/*
 * Satisfied only when both wrapped specifications accept the value. Because && short-circuits, the
 * right specification is evaluated only after the left one passes, so it is skipped whenever the
 * left one rejects the value.
 */
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Specifications
{
    internal sealed class AndSpecification<T> : CompositeSpecification<T>
    {
        private ISpecification<T> LeftSpecification { get; }
        private ISpecification<T> RightSpecification { get; }

        public AndSpecification([NotNull] ISpecification<T> left, [NotNull] ISpecification<T> right)
        {
            left.NullCheck(nameof(left));
            right.NullCheck(nameof(right));

            LeftSpecification = left;
            RightSpecification = right;
        }

        public override bool IsSatisfiedBy(T o)
        {
            return LeftSpecification.IsSatisfiedBy(o) && RightSpecification.IsSatisfiedBy(o);
        }
    }
}
