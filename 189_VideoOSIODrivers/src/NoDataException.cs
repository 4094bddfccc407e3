using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class raised when a media stream only contains metadata and a columns or format metadata is not available.
    /// </summary>
    [Serializable]
    public class NoDataException : Exception
    {
        /// <summary>
        /// Constructor for NoDataException
        /// </summary>
        public NoDataException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for NoDataException
        /// </summary>
        /// <param name="message">Error message string.</param>
        public NoDataException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for NoDataException
        /// </summary>
        /// <param name="message">Error message string.</param>
        /// <param name="inner">Inner exception</param>
        public NoDataException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for NoDataException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected NoDataException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
