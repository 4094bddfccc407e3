using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class used to indicate that a password change was requested,
    /// but the hardware device could not handle this.
    /// </summary>
    [Serializable]
    public class HardwarePasswordChangeException : Exception
    {
        /// <summary>
        /// Constructor for HardwarePasswordChangeException
        /// </summary>
        public HardwarePasswordChangeException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwarePasswordChangeException
        /// </summary>
        /// <param name="message">Error message string.</param>
        public HardwarePasswordChangeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwarePasswordChangeException
        /// </summary>
        /// <param name="message">Error message string.</param>
        /// <param name="inner">Inner exception.</param>
        public HardwarePasswordChangeException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwarePasswordChangeException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwarePasswordChangeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
