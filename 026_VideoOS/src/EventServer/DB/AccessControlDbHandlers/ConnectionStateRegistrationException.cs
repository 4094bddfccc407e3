using System;
using System.Runtime.Serialization;
namespace VideoOS.EventServer.DB.AccessControlDbHandlers
{
    /// <summary>
    /// Exception type to indicate errors related to access control connection state registration
    /// </summary>
    [Serializable]
    public class ConnectionStateRegistrationException : Exception
    {

        /// <summary>
        /// Instantiates new instance of ConnectionStateRegistrationException
        /// </summary>
        public ConnectionStateRegistrationException() { }

        /// <summary>
        /// Instantiates new instance of ConnectionStateRegistrationException
        /// </summary>
        /// <param name="message">exception detail message for log analysis</param>
        public ConnectionStateRegistrationException(string message) : base(message) { }

        /// <summary>
        /// Instantiates new instance of ConnectionStateRegistrationException
        /// </summary>
        /// <param name="message">exception detail message for log analysis</param>
        /// <param name="innerException">exception that lead to this exception being raised</param>
        public ConnectionStateRegistrationException(string message, Exception innerException)
            : base(message, innerException) { }

        #region Serializable
        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="serializationInfo">serialized information</param>
        /// <param name="streamingContext">serialization information stream</param>
        protected ConnectionStateRegistrationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }

        /// <summary>
        /// Instantiates a new instance of ConnectionStateRegistrationException
        /// </summary>
        /// <param name="info">serialized information</param>
        /// <param name="context">serialization information stream</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds no state of its own; it only passes the call on to the base, which serializes
            // the message and any inner exception.
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
