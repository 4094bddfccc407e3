namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Type of search used to find a feature code.
    /// </summary>
    public enum SearchType
    {
        /// <summary>
        /// Unknown search type
        /// </summary>
        Unknown,
        /// <summary>
        /// Find a feature code using a string that exactly matches.
        /// </summary>
        Exact,
        /// <summary>
        /// Find a feature code using a partial string match.
        /// </summary>
        Partial
    }
}
