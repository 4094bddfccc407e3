using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling unknown error
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingUnknownErrorException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingUnknownErrorException
        /// </summary>
        public HardwareUserHandlingUnknownErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUnknownErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingUnknownErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUnknownErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingUnknownErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUnknownErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingUnknownErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
