namespace VideoOS.Platform.Search.Exceptions
{
    /// <summary>
    /// Describes a search exception type that can be displayed to the user. The <see cref="SearchException"/> class is otherwise used to pass search exceptions
    /// from the background thread running the search to the thread handling the user interface.
    /// </summary>
    public enum SearchExceptionType
    {
        /// <summary>
        /// The exception should be displayed as an error.
        /// </summary>
        Error,
        /// <summary>
        /// The exception should be displayed as a warning.
        /// </summary>
        Warning
    }
}
