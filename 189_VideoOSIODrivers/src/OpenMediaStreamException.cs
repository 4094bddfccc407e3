using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class for exceptions raised opening a live or playback stream.
    /// </summary>
    [Serializable]
    public class OpenMediaStreamException : Exception
    {
        /// <summary>
        /// Constructor for OpenMediaStreamException.
        /// </summary>
        public OpenMediaStreamException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for OpenMediaStreamException.
        /// </summary>
        /// <param name="message">Error message string.</param>
        public OpenMediaStreamException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for OpenMediaStreamException.
        /// </summary>
        /// <param name="message">Error message string</param>
        /// <param name="inner">Inner exception.</param>
        public OpenMediaStreamException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for OpenMediaStreamException.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected OpenMediaStreamException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
