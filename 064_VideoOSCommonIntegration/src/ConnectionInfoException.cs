using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Exception thrown if connection cannot be established because of invalid information in ConnectionInfo instance.
    /// </summary>
    [Serializable]
    public class ConnectionInfoException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ConnectionInfoException class,;
        /// with a specified error message.
        /// </summary>
        /// <param name="message">A message describing the details of the exception.</param>
        public ConnectionInfoException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ConnectionInfoException class,
        /// </summary>
        /// <param name="message">A message describing the details of the exception.</param>
        /// <param name="exception">An Exception instance describing the inner exception that lead to this exception.</param>
        public ConnectionInfoException(string message, Exception exception) : base(message, exception)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ConnectionInfoException class. 
        /// </summary>
        public ConnectionInfoException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ConnectionInfoException class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">
        /// The serializationInfo parameter is the object that holds the serialized object data.
        /// </param>
        /// <param name="streamingContext">
        /// The streamingContext parameter is the contextual information about the source or destination.
        /// </param>
        protected ConnectionInfoException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }     
    }
}
