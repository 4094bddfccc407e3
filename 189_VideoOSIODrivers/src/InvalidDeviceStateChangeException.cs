using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class used to indicate that an attempt to change device state to an invalid state was made.
    /// </summary>
    [Serializable]
    public class InvalidDeviceStateChangeException : Exception
    {
        /// <summary>
        /// Constructor for InvalidDeviceStateChangeException.
        /// </summary>
        public InvalidDeviceStateChangeException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for InvalidDeviceStateChangeException.
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public InvalidDeviceStateChangeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for InvalidDeviceStateChangeException.
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="innerException">Inner exception.</param>
        public InvalidDeviceStateChangeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor for InvalidDeviceStateChangeException.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected InvalidDeviceStateChangeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
