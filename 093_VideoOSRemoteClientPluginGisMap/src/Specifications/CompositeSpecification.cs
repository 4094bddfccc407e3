/*
 * Base for chainable specifications. Subclasses supply IsSatisfiedBy, and And and Or wrap this
 * instance together with the given specification in the matching combinator.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.Specifications
{
    internal abstract class CompositeSpecification<T> : ISpecification<T>
    {
        public abstract bool IsSatisfiedBy(T o);

        public ISpecification<T> And(ISpecification<T> specification)
        {
            return new AndSpecification<T>(this, specification);
        }

        public ISpecification<T> Or(ISpecification<T> specification)
        {
            return new OrSpecification<T>(this, specification);
        }

        public ISpecification<T> Not(ISpecification<T> specification)
        {
            return new NotSpecification<T>(specification);
        }
    }
}
