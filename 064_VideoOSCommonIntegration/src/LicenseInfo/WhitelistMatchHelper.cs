using System;
using System.Globalization;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Defines the different types for matching
    /// </summary>
    internal enum SearchType
    {
        /// <summary>
        /// The data doesn't match correctly
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The data matches exactly
        /// </summary>
        Exact = 0,

        /// <summary>
        /// The data matches in the list in a partial way
        /// </summary>
        Partial = 1
    }

    /// <summary>
    /// Helps with matching data in a whitelist
    /// </summary>
    internal sealed class WhitelistMatchHelper
    {
        /// <summary>
        /// Creates the match helper
        /// </summary>
        /// <param name="searchTerm">the term to search for</param>
        /// <param name="searchType">the type of search</param>
        /// <param name="maximumChannelCount">the maximum amount of channels allowed</param>
        /// <exception cref="System.ArgumentNullException">searchTerm</exception>
        /// <exception cref="System.ArgumentNullException">maximumChannelCount</exception>
        public WhitelistMatchHelper(string searchTerm, string searchType, int maximumChannelCount)
        {
            // Empty terms are rejected, since an empty partial term would match any data.
            if (string.IsNullOrEmpty(searchTerm))
            {
                throw new ArgumentNullException("searchTerm");
            }

            // Zero or negative counts are rejected, though with ArgumentNullException.
            if (maximumChannelCount <= 0)
            {
                throw new ArgumentNullException("maximumChannelCount");
            }

            if (string.IsNullOrEmpty(searchType))
            {
                // A missing search type defaults to partial matching.
                searchType = "Partial";
            }

            object searchMethod = null;
            try
            {
                // Parsing ignores case, so "exact" is accepted. Numeric strings also parse, and an
                // undefined number falls through to false in IsMatch.
                searchMethod = Enum.Parse(typeof(SearchType), searchType, true);
            }
            catch (ArgumentException)
            {
                // An unrecognised type yields Unknown, so IsMatch always returns false rather than
                // the constructor throwing.
                searchMethod = SearchType.Unknown;
            }

            SearchMethod = (SearchType)searchMethod;
            // The term is upper-cased but data is compared ordinally as given, so callers must
            // upper-case data themselves for a match.
            SearchTerm = searchTerm.ToUpper(CultureInfo.InvariantCulture);
            MaximumChannelCount = maximumChannelCount;
        }

        /// <summary>
        /// Gets the search method.
        /// </summary>
        /// <value>
        /// The search method.
        /// </value>
        public SearchType SearchMethod { get; private set; }

        /// <summary>
        /// Gets the search term.
        /// </summary>
        /// <value>
        /// The search term.
        /// </value>
        public string SearchTerm { get; private set; }

        /// <summary>
        /// Gets the maximum channel count.
        /// </summary>
        /// <value>
        /// The maximum channel count.
        /// </value>
        public int MaximumChannelCount { get; private set; }

        /// <summary>
        /// Determines whether the search term is a match for the provided data
        /// </summary>
        /// <param name="data">the data to match</param>
        /// <returns>
        ///   <c>true</c> if the search term matches the data; otherwise, <c>false</c>
        /// </returns>
        public bool IsMatch(string data)
        {
            switch (SearchMethod)
            {
                case SearchType.Unknown:
                    return false;
                case SearchType.Exact:
                    return SearchTerm.Equals(data, StringComparison.Ordinal);
                case SearchType.Partial:
                    // Null data throws here; the Exact branch returns false for null instead.
                    return data.IndexOf(SearchTerm, StringComparison.Ordinal) >= 0;
                default:
                    return false;
            }
        }
    }
}
