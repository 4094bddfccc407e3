/*
 * Factory whose predicate only checks that the named property exists; the parameter value is
 * ignored.
 */
using VideoOS.MetadataSearch.Plugin.Search.Predicates;

namespace VideoOS.MetadataSearch.Plugin.Search.PredicateFactories
{
    class PropertyExistsPredicateFactory : ISearchPredicateFactory<string>
    {
        public ISearchPredicate Create(string propertyName, string parameter)
        {
            return new PropertyExistsPredicate(propertyName);
        }
    }
}
