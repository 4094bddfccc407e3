/*
 * Builds a height predicate that matches either HeightOnvif on the range as given or Height on the
 * range divided by 100.
 */
using VideoOS.MetadataSearch.Plugin.Search.Predicates;

namespace VideoOS.MetadataSearch.Plugin.Search.PredicateFactories
{
    class HeightSearchPredicateFactory : ISearchPredicateFactory<(double, double)>
    {
        const double CentimetersPrMeter = 100;
        public ISearchPredicate Create(string propertyName, (double, double) parameters)
        {
            return new CompositeUnionSearchPredicate(new ISearchPredicate[]
            {
                new RangeSearchPredicate("HeightOnvif", parameters.Item1, parameters.Item2),
                new RangeSearchPredicate("Height", parameters.Item1 / CentimetersPrMeter, parameters.Item2 / CentimetersPrMeter)
            });
        }
    }
}
