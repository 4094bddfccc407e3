/*
 * Matches an object when any value of the named property parses as a color whose closest bucket
 * equals the filter color. Values that fail to parse are skipped rather than failing the match.
 */
using System;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Data;
using VideoOS.MetadataSearch.Plugin.Search.ColorHandling;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
    internal class ColorMatchSearchPredicate : ISearchPredicate
    {
        private readonly IColorBucketResolver _colorBucketResolver;
        private readonly string _propertyName;
        private readonly System.Windows.Media.Color _filterValue;
        private readonly CalbeviaColorParser _calbeviaColorParser;

        public ColorMatchSearchPredicate(IColorBucketResolver colorBucketResolver, string propertyName, System.Windows.Media.Color filterValue)
        {
            _colorBucketResolver = colorBucketResolver ?? throw new ArgumentNullException(nameof(colorBucketResolver));
            _propertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
            _filterValue = filterValue;
            _calbeviaColorParser = new CalbeviaColorParser();
        }
        
        public bool IsMatch(IMetadataFrameObject frameObject)
        {
            // An object without the property never matches.
            if (!frameObject.TryGetProperties(_propertyName, out var objectValue))
            {
                return false;
            }

            // For values such as one unparsable string and one color resolving to the filter's
            // bucket, Any returns true on the second.
            return objectValue.Any(x => _calbeviaColorParser.TryParseColor(x, out var objectColor) && _colorBucketResolver.GetClosestBucket(objectColor) == _filterValue);
        }
    }
}
