using JetBrains.Annotations;

namespace VideoOS.Platform.Search.Errors
{
    /// <summary>
    /// A <see cref="SearchError"/> to represent errors caused by a search filter being given an invalid value.
    /// </summary>
    public class InvalidFilterSearchError : SearchError
    {
        /// <summary>
        /// Gets the name of the filter that was given an invalid value.
        /// </summary>
        public string FilterName { get; private set; }

        /// <summary>
        /// Gets the value the filter was given.
        /// </summary>
        public string FilterValue { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidFilterSearchError"/>.
        /// </summary>
        /// <param name="filterName">The name of the filter that was given an invalid value.</param>
        /// <param name="filterValues">The value the filter was given.</param>
        public InvalidFilterSearchError([NotNull] string filterName, [NotNull] string filterValues)
        {
            // Both values are stored as given, with no null check. The parameter filterValues
            // becomes the property FilterValue.
            FilterName = filterName;
            FilterValue = filterValues;
        }
    }
}
