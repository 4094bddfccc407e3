using System;
using System.Runtime.Serialization;

namespace VideoOS.Common
{
    /// <summary>
    /// Object representing an exception caused by a problem with the server.
    /// </summary>
    [Serializable]
    public class ServerException : Exception
    {
        /// <summary>
        /// Initializes an instance of ServerException
        /// </summary>
        public ServerException() { }
        /// <summary>
        /// Initializes an instance of ServerException
        /// </summary>
        /// <param name="message">Message describing the exception</param>
        public ServerException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Initializes an instance of ServerException
        /// </summary>
        /// <param name="message">Message describing the exception</param>
        /// <param name="innerException">Inner most exception that raised this exception</param>
        public ServerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes an instance of a ServerException.
        /// This constructor is required for the serialization of exceptions.
        /// </summary>
        /// <param name="info">Object holding serialization/deserialization information</param>
        /// <param name="context">Object holding serialization/deserialization context information</param>
        protected ServerException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
