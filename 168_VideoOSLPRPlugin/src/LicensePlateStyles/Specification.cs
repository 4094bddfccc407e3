/*
 * Fixed specifications for any element type: one accepts every element and the other rejects every
 * element, whatever is passed.
 */
using VideoOS.LPR.Plugin.LicensePlateStyles.Specification;

namespace VideoOS.LPR.Plugin.LicensePlateStyles
{
    internal sealed class TrueSpecification<T> : ISpecification<T>
    {
        public bool IsSatisfiedBy(T element)
        {
            return true;
        }
    }

    internal sealed class FalseSpecification<T> : ISpecification<T>
    {
        public bool IsSatisfiedBy(T element)
        {
            return false;
        }
    }
}
