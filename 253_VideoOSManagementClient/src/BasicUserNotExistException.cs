using System;

namespace VideoOS.Management.Client {
    /// <summary>
    /// Exception that is thrown when an operation is performed on a basic user that does not exist in the system
    /// </summary>
    [Serializable]
	public class BasicUserNotExistException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserNotExistException"/> class.
        /// </summary>
        public BasicUserNotExistException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserNotExistException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        public BasicUserNotExistException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserNotExistException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        /// <param name="innerException">Underlying exception</param>
        public BasicUserNotExistException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicUserNotExistException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">Serialization info</param>
        /// <param name="streamingContext">Streaming context</param>
        protected BasicUserNotExistException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
