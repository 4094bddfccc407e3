using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// An exception thrown when an unauthorized operation has been performed.
    /// </summary>
    [Serializable]
    public class UnauthorizedException : ServerException
    {
        /// <summary>
        /// Initializes an instance of UnauthorizedException
        /// </summary>
        public UnauthorizedException() { }

        /// <summary>
        /// Initializes an instance of UnauthorizedException
        /// </summary>
        /// <param name="message">Message describing the exception</param>
        public UnauthorizedException(string message)
            : base(message) { }

        /// <summary>
        /// Initializes an instance of UnauthorizedException
        /// </summary>
        /// <param name="message">Message describing the exception</param>
        /// <param name="innerException">Inner most exception that raised this exception</param>
        public UnauthorizedException(string message, Exception innerException)
            : base(message, innerException) { }

        #region ISerializable implementation

        /// <summary>
        /// Initializes an instance of an UnauthorizedException.
        /// This constructor is required for the serialization of exceptions.
        /// </summary>
        /// <param name="info">Object holding serialization/deserialization information</param>
        /// <param name="context">Object holding serialization/deserialization context information</param>
        protected UnauthorizedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }
}
