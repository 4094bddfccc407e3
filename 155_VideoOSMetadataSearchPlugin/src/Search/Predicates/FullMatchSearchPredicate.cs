using System;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
	/// <summary>
	/// Predicate that only succeeds if any property has a value that exactly matches that of the predicate
	/// with changed upper and lower case.
	/// </summary>
	class FullMatchSearchPredicate : ISearchPredicate
	{
        private readonly string _propertyName;
        private readonly string _propertyValue;

        /// <summary>
        /// Creates a predicate that only succeeds if any property has a value that exactly matches that of the predicate
        /// with changed upper and lower case.
        /// </summary>
        /// <param name="propertyName">Metadata property name to compare.</param>
        /// <param name="propertyValue">Value to compare with metadata property.</param>
        /// <exception cref="ArgumentNullException">Either parameter is null.</exception>
        public FullMatchSearchPredicate(string propertyName, string propertyValue)
        {
            _propertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
            _propertyValue = propertyValue ?? throw new ArgumentNullException(nameof(propertyValue));
        }

        /// <inheritdoc />
        public bool IsMatch(IMetadataFrameObject frameObject)
		{
            // A missing property is never a match; with several values for the property, one exact
            // match is enough.
            return frameObject.TryGetProperties(_propertyName, out var propertyValues) &&
                   propertyValues.Any(IsValueMatch);
        }

        bool IsValueMatch(string value)
        {
            // Invariant culture keeps the result the same on every machine locale, so "ABC"
            // matches "abc" anywhere.
            return value.Equals(_propertyValue, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
