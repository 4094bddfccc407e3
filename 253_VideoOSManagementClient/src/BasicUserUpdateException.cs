using System;

namespace VideoOS.Management.Client {
    /// <summary>
    /// Exception that is thrown when an update operation on a basic user fails
    /// </summary>
    [Serializable]
	public class BasicUserUpdateException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserUpdateException"/> class.
        /// </summary>
        public BasicUserUpdateException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserUpdateException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        public BasicUserUpdateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserUpdateException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        /// <param name="innerException">Underlying exception</param>
        public BasicUserUpdateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserUpdateException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">Serialization info</param>
        /// <param name="streamingContext">Streaming context</param>
        protected BasicUserUpdateException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
