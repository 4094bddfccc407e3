using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Exception thrown if version of ConnectionInfo instance is not compatible with current version. 
    /// </summary>
    [Serializable]
    public class InvalidVersionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the InvalidVersionException class,;
        /// with a specified error message.
        /// </summary>
        /// <param name="message">A message describing the details of the exception.</param>
        public InvalidVersionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the InvalidVersionException class,
        /// </summary>
        /// <param name="message">A message describing the details of the exception.</param>
        /// <param name="exception">An Exception instance describing the inner exception that lead to this exception.</param>
        public InvalidVersionException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Initializes a new instance of the InvalidVersionException class. 
        /// </summary>
        public InvalidVersionException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the InvalidVersionException class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">
        /// The serializationInfo parameter is the object that holds the serialized object data.
        /// </param>
        /// <param name="streamingContext">
        /// The streamingContext parameter is the contextual information about the source or destination.
        /// </param>
        protected InvalidVersionException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }     
    }
}
