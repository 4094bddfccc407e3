using JetBrains.Annotations;
using System;

namespace VideoOS.Platform.Search.Errors
{
    /// <summary>
    /// This is a <see cref="SearchError"/> that is added by the plugin.
    /// </summary>
    public class CustomSearchError : SearchError
    {
        /// <summary>
        /// Gets the exception if any.
        /// </summary>
        public Exception Exception { get; protected set; }

        /// <summary>
        /// This constructor is used by derived classes that handle their own message logic.
        /// Use with caution.
        /// </summary>
        protected CustomSearchError() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomSearchError"/> class with the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public CustomSearchError([NotNull] string message)
            : this(message, SearchErrorType.Error) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomSearchError"/> class with the specified type.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="errorType">The error type.</param>
        public CustomSearchError([NotNull] string message, SearchErrorType errorType)
        {
            // message is not checked for null here, unlike the exception overloads below.
            Message = message;
            ErrorType = errorType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomSearchError"/> class with the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <exception cref="ArgumentNullException"><paramref name="exception"/> is <c>null</c>.</exception>
        public CustomSearchError([NotNull] Exception exception)
            : this(exception, SearchErrorType.Error) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomSearchError"/> class with the specified exception and type.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="errorType">The error type.</param>
        /// <exception cref="ArgumentNullException"><paramref name="exception"/> is <c>null</c>.</exception>
        public CustomSearchError([NotNull] Exception exception, SearchErrorType errorType)
        {
            // Checked before use because Message is read from the exception.
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            // The exception's message is copied now, so later changes to the exception do not show
            // in Message.
            Message = exception.Message;
            Exception = exception;
            ErrorType = errorType;
        }

        /// <summary>
        /// Gets a human understandable message.
        /// </summary>
        public string DisplayMessage
        {
            get
            {
                // Returns Message as is, with no added formatting.
                return Message;
            }
        }
    }
}
