using System;

namespace VideoOS.Management.Client {
    /// <summary>
    /// Exception that is thrown when executing a Secure Communications operation on a basic user object fails
    /// </summary>
    [Serializable]
	public class BasicUserSecureConnectionException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserSecureConnectionException"/> class.
        /// </summary>
        public BasicUserSecureConnectionException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserSecureConnectionException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        public BasicUserSecureConnectionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserSecureConnectionException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        /// <param name="innerException">Underlying exception</param>
        public BasicUserSecureConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserSecureConnectionException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">Serialization info</param>
        /// <param name="streamingContext">Streaming context</param>
        protected BasicUserSecureConnectionException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
