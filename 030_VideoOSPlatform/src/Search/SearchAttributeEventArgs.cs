using System;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// EventArgs used by <see cref="SearchAttributeCollectionUserControl"/> when an attribute changes.
    /// </summary>
    class SearchAttributeEventArgs : EventArgs
    {
        /// <summary>
        /// Constructs a new <see cref="SearchAttributeEventArgs"/> instance with the changed <see cref="SearchAttribute"/>.
        /// </summary>
        /// <param name="searchAttribute">The changed <see cref="SearchAttribute"/> in the search definition.</param>
        public SearchAttributeEventArgs(SearchAttribute searchAttribute)
        {
            // The value is stored as given; null is accepted, and it is read back unchanged
            // through the read-only property.
            SearchAttribute = searchAttribute;
        }

        /// <summary>
        /// <see cref="SearchAttribute"/> that is changed in the search definition.
        /// </summary>
        public SearchAttribute SearchAttribute { get; }
    }
}
