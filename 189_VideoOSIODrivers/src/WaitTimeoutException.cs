using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class used to indicate that a wait timed out.
    /// </summary>
    [Serializable]
    public class WaitTimeoutException : Exception
    {
        /// <summary>
        /// Constructor for WaitTimeoutException
        /// </summary>
        public WaitTimeoutException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for WaitTimeoutException
        /// </summary>
        /// <param name="message">Error message string</param>
        public WaitTimeoutException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for WaitTimeoutException
        /// </summary>
        /// <param name="message">Error message string</param>
        /// <param name="inner">Inner exception</param>
        public WaitTimeoutException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for WaitTimeoutException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected WaitTimeoutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
