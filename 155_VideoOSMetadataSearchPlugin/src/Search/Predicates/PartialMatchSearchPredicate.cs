using System;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
	/// <summary>
	/// Predicate that only succeeds if any property has a value that partially matches that of the predicate
	/// with changed upper and lower case.
	/// </summary>
	class PartialMatchSearchPredicate : ISearchPredicate
	{
		private readonly string _propertyName;
		private readonly string _propertyValue;

        /// <summary>
        /// Creates a predicate that only succeeds if any property has a value that partially matches that of the predicate
        /// with changed upper and lower case.
        /// </summary>
        /// <param name="propertyName">Metadata property name to compare.</param>
        /// <param name="propertyValue">Value to compare with metadata property.</param>
        /// <exception cref="ArgumentNullException">Either parameter is null.</exception>
        public PartialMatchSearchPredicate(string propertyName, string propertyValue)
        {
            _propertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
            _propertyValue = propertyValue ?? throw new ArgumentNullException(nameof(propertyValue));
        }

        /// <inheritdoc />
        public bool IsMatch(IMetadataFrameObject frameObject)
        {
            // A missing property is never a match; one value containing the text is enough.
            return frameObject.TryGetProperties(_propertyName, out var propertyValues) &&
                   propertyValues.Any(IsValueMatch);
        }

        bool IsValueMatch(string value)
        {
            // Substring match: "bc" matches "ABCD". An empty search text matches every value.
            return value.IndexOf(_propertyValue, StringComparison.InvariantCultureIgnoreCase) != -1;
        }
    }
}
