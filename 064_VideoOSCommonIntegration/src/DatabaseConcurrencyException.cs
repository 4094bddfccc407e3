using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Enables tracking when a database concurrency exception has occurred.
    /// </summary>
    [Serializable]
    public class DatabaseConcurrencyException : ServerServiceException
    {
        /// <summary>
        /// Initializes an instance of DatabaseConcurrencyException
        /// </summary>
        public DatabaseConcurrencyException()
        {
        }

        /// <summary>
        /// Initializes an instance of DatabaseConcurrencyException
        /// </summary>
        /// <param name="message">Message describing the exception</param>
        public DatabaseConcurrencyException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes an instance of DatabaseConcurrencyException
        /// </summary>
        /// <param name="message">Message describing the exception</param>
        /// <param name="innerException">Inner most exception that raised this exception</param>
        public DatabaseConcurrencyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #region ISerializable implementation

        /// <summary>
        /// Initializes an instance of a DatabaseConcurrencyException.
        /// This constructor is required for the serialization of exceptions.
        /// </summary>
        /// <param name="info">Object holding serialization/deserialization information</param>
        /// <param name="context">Object holding serialization/deserialization context information</param>
        protected DatabaseConcurrencyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
