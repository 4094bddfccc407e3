/*
 * Declares a generic predicate over T that can be combined with others through And, Or and Not.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.Specifications
{
    internal interface ISpecification<T>
    {
        bool IsSatisfiedBy(T o);

        ISpecification<T> And(ISpecification<T> specification);

        ISpecification<T> Or(ISpecification<T> specification);

        ISpecification<T> Not(ISpecification<T> specification);
    }
}
