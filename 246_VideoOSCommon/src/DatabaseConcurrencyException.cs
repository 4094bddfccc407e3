using System;
using System.Runtime.Serialization;

namespace VideoOS.Common
{
    /// <summary>
    /// Exception that is raised when a unique key constraint violation is detected.
    /// </summary>
    [Serializable]
    public class DatabaseConcurrencyException : ServerServiceException
    {
        /// <summary>
        /// Leaves ErrorCode at zero; no constructor here accepts one.
        /// </summary>
        public DatabaseConcurrencyException()
        {
        }

        public DatabaseConcurrencyException(string message) : base(message)
        {
        }

        public DatabaseConcurrencyException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Needed so the exception survives a serialization boundary, as the Serializable attribute
        /// requires.
        /// </summary>
        protected DatabaseConcurrencyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
