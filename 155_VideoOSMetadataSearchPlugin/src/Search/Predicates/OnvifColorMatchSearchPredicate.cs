using System;
using System.Linq;
using System.Windows.Media;
using VideoOS.MetadataSearch.Plugin.Data;
using VideoOS.MetadataSearch.Plugin.Search.ColorHandling;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
    /// <summary>
    /// Predicate that only succeeds if any property has an ONVIF-color value that has been uniquely translated as a color match:
    /// <see cref="VideoOS.MetadataSearch.Plugin.Search.ColorHandling.IColorBucketResolver"/>
    /// <see cref="VideoOS.MetadataSearch.Plugin.Search.Predicates.ColorMatchSearchPredicate"/>
    /// </summary>
    class OnvifColorMatchSearchPredicate : ISearchPredicate
    {
        readonly IColorBucketResolver _colorBucketResolver;
        readonly string _propertyName;

        readonly string _colorspacePropertyName;
        readonly Color _filterValue;
        readonly IOnvifColorParser _onvifColorParser;

        /// <summary>
        /// Predicate that only succeeds if any property has an ONVIF-color value that has been uniquely translated as a color match:
        /// <see cref="VideoOS.MetadataSearch.Plugin.Search.ColorHandling.IColorBucketResolver"/>
        /// <see cref="VideoOS.MetadataSearch.Plugin.Search.Predicates.ColorMatchSearchPredicate"/>
        /// </summary>
        /// <param name="colorBucketResolver">Resolver that maps from color to color bucket and predefined colors.</param>
        /// <param name="propertyName">ONVIF metadata property name to compare.</param>
        /// <param name="colorspacePropertyName">ONVIF metadata property name to get colorspace from.</param>
        /// <param name="filterValue">Value to compare with metadata property.</param>
        /// <param name="onvifColorParser">Parser for ONVIF model supported colorspaces.</param>
        public OnvifColorMatchSearchPredicate(IColorBucketResolver colorBucketResolver, string propertyName, string colorspacePropertyName, Color filterValue, IOnvifColorParser onvifColorParser)
        {
            _colorBucketResolver = colorBucketResolver ?? throw new ArgumentNullException(nameof(colorBucketResolver));
            _propertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
            _colorspacePropertyName = colorspacePropertyName ?? throw new ArgumentNullException(nameof(colorspacePropertyName));
            _filterValue = filterValue;
            _onvifColorParser = onvifColorParser ?? throw new ArgumentNullException(nameof(onvifColorParser));
        }

        /// <inheritdoc />
        public bool IsMatch(IMetadataFrameObject frameObject)
        {
            // Without the colour property the object never matches.
            if (!frameObject.TryGetProperties(_propertyName, out var propertyValues))
            {
                return false;
            }

            // The colourspace is optional; its result is ignored and the values are passed to the
            // parser as they are.
            frameObject.TryGetProperties(_colorspacePropertyName, out var colorspaceValues);

            // Both colours are compared by their closest bucket, so different shades in the same
            // bucket match.
            return propertyValues.Any(x => _onvifColorParser.TryParseColor(x, colorspaceValues, out var logicalColor) && _colorBucketResolver.GetClosestBucket(logicalColor) == _filterValue);
        }
    }
}
