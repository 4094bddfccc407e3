namespace VideoOS.Platform.Search.Errors
{
    /// <summary>
    /// A <see cref="SearchError"/> that is used for plugins when it is likely that it is a user error.
    /// </summary>
    public class NoItemsSupportedSearchError : SearchError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoItemsSupportedSearchError"/>.
        /// </summary>
        public NoItemsSupportedSearchError()
        {
            // Marked as a warning rather than the default type. Message is left unset.
            ErrorType = SearchErrorType.Warning;
        }
    }
}
