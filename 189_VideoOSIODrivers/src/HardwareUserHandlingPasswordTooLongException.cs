using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling password too long
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingPasswordTooLongException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingPasswordTooLongException
        /// </summary>
        public HardwareUserHandlingPasswordTooLongException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingPasswordTooLongException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingPasswordTooLongException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingPasswordTooLongException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingPasswordTooLongException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingPasswordTooLongException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingPasswordTooLongException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
