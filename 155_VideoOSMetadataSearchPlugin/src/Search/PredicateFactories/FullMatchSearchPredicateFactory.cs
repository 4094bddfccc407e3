/*
 * Factory that wraps the property name and parameter in a FullMatchSearchPredicate, which throws
 * if either is null.
 */
using VideoOS.MetadataSearch.Plugin.Search.Predicates;

namespace VideoOS.MetadataSearch.Plugin.Search.PredicateFactories
{
    class FullMatchSearchPredicateFactory : ISearchPredicateFactory<string>
    {
        public ISearchPredicate Create(string propertyName, string parameter)
        {
            return new FullMatchSearchPredicate(propertyName, parameter);
        }
    }
}
