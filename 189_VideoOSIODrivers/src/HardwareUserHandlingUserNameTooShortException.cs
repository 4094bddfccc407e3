using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling user name too short
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingUserNameTooShortException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingUserNameTooShortException
        /// </summary>
        public HardwareUserHandlingUserNameTooShortException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserNameTooShortException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingUserNameTooShortException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserNameTooShortException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingUserNameTooShortException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserNameTooShortException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingUserNameTooShortException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
