using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling user name too long
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingUserNameTooLongException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingUserNameTooLongException
        /// </summary>
        public HardwareUserHandlingUserNameTooLongException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserNameTooLongException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingUserNameTooLongException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserNameTooLongException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingUserNameTooLongException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserNameTooLongException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingUserNameTooLongException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
