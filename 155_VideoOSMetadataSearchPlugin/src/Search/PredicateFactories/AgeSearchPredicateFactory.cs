/*
 * Builds an age predicate that matches when either the ONVIF age range property or the plain Age
 * property fits the requested range.
 */
using VideoOS.MetadataSearch.Plugin.Search.Predicates;

namespace VideoOS.MetadataSearch.Plugin.Search.PredicateFactories
{
    class AgeSearchPredicateFactory : ISearchPredicateFactory<(double, double)>
    {
        public ISearchPredicate Create(string propertyName, (double, double) parameters)
        {
            // The ONVIF branch casts the bounds to int, dropping fractions, so 30.9 becomes 30.
            return new CompositeUnionSearchPredicate(new ISearchPredicate[]
            {
                new OnvifAgeSearchPredicate("AgeOnvif", (int)parameters.Item1, (int)parameters.Item2, new OnvifIntRangeParser()),
                new RangeSearchPredicate("Age", parameters.Item1, parameters.Item2)
            });
        }
    }
}
