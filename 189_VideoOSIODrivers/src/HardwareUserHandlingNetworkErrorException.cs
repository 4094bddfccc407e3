using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling network error
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingNetworkErrorException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingNetworkErrorException
        /// </summary>
        public HardwareUserHandlingNetworkErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingNetworkErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingNetworkErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingNetworkErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingNetworkErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingNetworkErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingNetworkErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
