using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Search.Exceptions
{
    /// <summary>
    /// Base class of the exceptions that a search passes from the thread running it to the thread
    /// handling the user interface.
    /// </summary>
    [Serializable]
    public class SearchException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchException"/> class.
        /// </summary>
        public SearchException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchException"/> class with a specified error message.
        /// </summary>
        public SearchException(string message) : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchException"/> class with a specified error message and the inner exception.
        /// </summary>
        public SearchException(string message, Exception innerException) : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchException"/> class from serialized data.
        /// </summary>
        protected SearchException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
