using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate that a new password is too short
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingPasswordTooShortException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingPasswordTooShortException
        /// </summary>
        public HardwareUserHandlingPasswordTooShortException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingPasswordTooShortException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingPasswordTooShortException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingPasswordTooShortException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingPasswordTooShortException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingPasswordTooShortException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingPasswordTooShortException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
