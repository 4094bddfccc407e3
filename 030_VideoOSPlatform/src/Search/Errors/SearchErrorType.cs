namespace VideoOS.Platform.Search.Errors
{
    /// <summary>
    /// Severity of a search error
    /// </summary>
    public enum SearchErrorType
    {
        /// <summary>
        /// Error
        /// </summary>
        Error = 0,

        /// <summary>
        /// Warning
        /// </summary>
        Warning = 1
    }
}
