using System;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
    /// <summary>
    /// Predicate that only succeeds if any property has a value of type IntRange that overlaps with the specified range.
    /// </summary>
    class OnvifAgeSearchPredicate : ISearchPredicate
    {
        private const double absalonPrecision = 0.001;
        private IOnvifIntRangeParser _onvifIntRangeParser;
        private readonly string _propertyName;
        private readonly int _low;
        private readonly int _high;

        /// <summary>
        /// Creates a predicate that only succeeds if any property has a value of type IntRange that overlaps with the specified range.
        /// </summary>
        /// <param name="propertyName">Property name for the property that contains the ONVIF age value(s) in the metadata.</param>
        /// <param name="low">Low end of the ONVIF Age range to match with metadata property.</param>
        /// <param name="high">High end of the ONVIF Age range to match with metadata property.</param>
        /// <param name="onvifIntRangeParser">Parser for ONVIF IntRange format values.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public OnvifAgeSearchPredicate(string propertyName, int low, int high, IOnvifIntRangeParser onvifIntRangeParser)
        {
            _low = low;
            _high = high;
            _propertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
            _onvifIntRangeParser = onvifIntRangeParser ?? throw new ArgumentNullException(nameof(onvifIntRangeParser));
        }

        /// <inheritdoc />
        public bool IsMatch(IMetadataFrameObject frameObject)
        {
            // Without the property the object never matches.
            if (!frameObject.TryGetProperties(_propertyName, out var propertyValues))
            {
                return false;
            }
            
            // Values that do not parse as an ONVIF range are skipped; any one overlapping range is
            // enough.
            return propertyValues.Any(x => _onvifIntRangeParser.TryParseIntRange(x, out var intRange) && DoRangesOverlap(_low, _high, intRange.Item1, intRange.Item2));
        }

        /// <summary>
        /// Inclusive overlap: search 20–30 matches stored 30–40 but not 31–40.
        /// </summary>
        bool DoRangesOverlap(int low1, int high1, int low2, int high2)
        {
            return (high1 >= low2 && low1 <= high2);
        }
    }
}
