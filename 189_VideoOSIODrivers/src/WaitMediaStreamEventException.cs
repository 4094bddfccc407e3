using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class used to indicate that an wait for media stream flow event waiting timed out.
    /// </summary>
    [Serializable]
    public class WaitMediaStreamEventException : Exception
    {
        /// <summary>
        /// Construcgtor for WaitMediaStreamEventException
        /// </summary>
        public WaitMediaStreamEventException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for WaitMediaStreamEventException
        /// </summary>
        /// <param name="message">Error message string</param>
        public WaitMediaStreamEventException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Construcgtor for WaitMediaStreamEventException
        /// </summary>
        /// <param name="message">Error message string</param>
        /// <param name="inner">Inner exception</param>
        public WaitMediaStreamEventException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for WaitMediaStreamEventException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected WaitMediaStreamEventException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
