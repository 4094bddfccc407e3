namespace VideoOS.Platform.Search.Errors
{
    /// <summary>
    /// A base class for error representation.
    /// </summary>
    public abstract class SearchError
    {
        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message { get; protected set; }

        /// <summary>
        /// Gets the error type.
        /// </summary>
        public SearchErrorType ErrorType { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchError"/> class.
        /// </summary>
        internal SearchError() { }
    }
}
