/*
 * Factory that creates a case-insensitive substring predicate for the given property name and
 * parameter text.
 */
using VideoOS.MetadataSearch.Plugin.Search.Predicates;

namespace VideoOS.MetadataSearch.Plugin.Search.PredicateFactories
{
    class PartialMatchSearchPredicateFactory : ISearchPredicateFactory<string>
    {
        public ISearchPredicate Create(string propertyName, string parameter)
        {
            return new PartialMatchSearchPredicate(propertyName, parameter);
        }
    }
}
