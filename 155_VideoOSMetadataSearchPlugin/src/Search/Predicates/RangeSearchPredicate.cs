using System;
using System.Globalization;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
    /// <summary>
    /// Predicate that only succeeds if any property has a value that is larger than the first (low)
    /// and lower than second (high) parameter.
    /// </summary>
    class RangeSearchPredicate : ISearchPredicate
    {
        /// <summary>
        /// Widens both ends by 0.001 so stored values equal to a bound still match despite
        /// floating-point rounding.
        /// </summary>
        private const double absalonPrecision = 0.001;
        private readonly string _propertyName;
        private readonly double _low;
        private readonly double _high;

        /// <summary>
        /// Creates a predicate that only succeeds if any property has a value that is larger than the first (low)
        /// and lower than second (high) parameter.
        /// </summary>
        /// <param name="propertyName">Metadata property name to compare.</param>
        /// <param name="low">Low end of the range to match with metadata property.</param>
        /// <param name="high">High end of the range to match with metadata property.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public RangeSearchPredicate(string propertyName, double low, double high)
        {
            _low = low;
            _high = high;
            _propertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
        }

        /// <inheritdoc />
        public bool IsMatch(IMetadataFrameObject frameObject)
        {
            // A null object is a non-match here, not an exception.
            if (frameObject == null)
                return false;

            return frameObject.TryGetProperties(_propertyName, out var propertyValues) &&
                   propertyValues.Any(IsValueMatch);
        }

        bool IsValueMatch(string value)
        {
            // Low 1.7 and high 1.8 accept values from above 1.699 to below 1.801; unparsable
            // values are skipped.
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsedValue) &&
                   parsedValue > _low - absalonPrecision && parsedValue < _high + absalonPrecision;
        }
    }
}
