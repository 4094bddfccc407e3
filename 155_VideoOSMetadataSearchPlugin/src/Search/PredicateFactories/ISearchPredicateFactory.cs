/*
 * Builds an ISearchPredicate for one property name from parameters of type T.
 */
using VideoOS.MetadataSearch.Plugin.Search.Predicates;

namespace VideoOS.MetadataSearch.Plugin.Search.PredicateFactories
{
    interface ISearchPredicateFactory<T>
    {
        ISearchPredicate Create(string propertyName, T parameters);
    }
}
