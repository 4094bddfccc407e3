using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling too many users
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingTooManyUsersException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingTooManyUsersException
        /// </summary>
        public HardwareUserHandlingTooManyUsersException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingTooManyUsersException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingTooManyUsersException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingTooManyUsersException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingTooManyUsersException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingTooManyUsersException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingTooManyUsersException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
