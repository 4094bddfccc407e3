using System;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
	/// <summary>
	/// Predicate that only succeeds if the property exists in the metadata.
	/// </summary>
	class PropertyExistsPredicate : ISearchPredicate
	{
		private readonly string _propertyName;

        /// <summary>
        /// Creates a predicate that only succeeds if the property exists in the metadata.
        /// </summary>
        /// <param name="propertyName">Metadata property name to compare.</param>
        /// <exception cref="ArgumentNullException">The parameter is null.</exception>
        public PropertyExistsPredicate(string propertyName)
        {
            _propertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
        }

        /// <inheritdoc />
        public bool IsMatch(IMetadataFrameObject frameObject)
        {
            // Only presence counts; the values are not examined.
            return frameObject.TryGetProperties(_propertyName, out _);
        }
    }
}
