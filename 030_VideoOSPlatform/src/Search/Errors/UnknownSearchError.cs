using JetBrains.Annotations;
using System;

namespace VideoOS.Platform.Search.Errors
{
    /// <summary>
    /// An <see cref="SearchError"/> for an exception that was not expected.
    /// </summary>
    public class UnknownSearchError : SearchError
    {
        /// <summary>
        /// Gets the exception if any.
        /// </summary>
        public Exception Exception { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownSearchError"/> class with the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <exception cref="ArgumentNullException"><paramref name="exception"/> is <c>null</c>.</exception>
        public UnknownSearchError([NotNull] Exception exception)
        {
            // Checked first because Message is read from the exception. ErrorType keeps its
            // default value.
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            Message = exception.Message;
            Exception = exception;
        }
    }
}
