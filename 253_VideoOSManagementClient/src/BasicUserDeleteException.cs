using System;

namespace VideoOS.Management.Client {
    /// <summary>
    /// Exception that is thrown when an delete operation on a basic user fails
    /// </summary>
    [Serializable]
	public class BasicUserDeleteException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserDeleteException"/> class.
        /// </summary>
        public BasicUserDeleteException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserDeleteException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        public BasicUserDeleteException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserDeleteException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        /// <param name="innerException">Underlying exception</param>
        public BasicUserDeleteException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserDeleteException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">Serialization info</param>
        /// <param name="streamingContext">Streaming context</param>
        protected BasicUserDeleteException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
