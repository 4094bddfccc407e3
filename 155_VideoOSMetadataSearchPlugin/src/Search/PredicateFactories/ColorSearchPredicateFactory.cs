/*
 * Creates a color predicate that matches a frame object when either the plain color property or
 * its ONVIF form resolves to the requested color through the shared bucket resolver.
 */
using System.Windows.Media;
using VideoOS.MetadataSearch.Plugin.Search.ColorHandling;
using VideoOS.MetadataSearch.Plugin.Search.Predicates;

namespace VideoOS.MetadataSearch.Plugin.Search.PredicateFactories
{
    class ColorSearchPredicateFactory : ISearchPredicateFactory<Color>
    {
        IColorBucketResolver _colorBucketResolver;
        public ColorSearchPredicateFactory(IColorBucketResolver colorBucketResolver)
        {
            _colorBucketResolver = colorBucketResolver;
        }

        public ISearchPredicate Create(string propertyName, Color color)
        {
            var colorMatchSearchPredicate = new ColorMatchSearchPredicate(_colorBucketResolver, propertyName, color);
            // The ONVIF predicate reads the colorspace from a property named Colorspace and gets a
            // new OnvifColorParser on every call to Create.
            var onvifSearchPredicate = new OnvifColorMatchSearchPredicate(_colorBucketResolver, propertyName, "Colorspace", color, new OnvifColorParser());

            return new CompositeUnionSearchPredicate(colorMatchSearchPredicate, onvifSearchPredicate);
        }
    }
}
