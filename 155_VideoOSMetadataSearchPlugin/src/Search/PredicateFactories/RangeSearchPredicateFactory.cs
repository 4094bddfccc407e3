/*
 * Factory that maps a (low, high) tuple straight onto a RangeSearchPredicate for the named
 * property, with no unit conversion.
 */
using VideoOS.MetadataSearch.Plugin.Search.Predicates;

namespace VideoOS.MetadataSearch.Plugin.Search.PredicateFactories
{
    class RangeSearchPredicateFactory : ISearchPredicateFactory<(double, double)>
    {
        public ISearchPredicate Create(string propertyName, (double, double) parameters)
        {
            return new RangeSearchPredicate(propertyName, parameters.Item1, parameters.Item2);
        }
    }
}
