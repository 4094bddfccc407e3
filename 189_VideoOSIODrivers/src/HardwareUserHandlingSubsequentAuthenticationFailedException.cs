using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling subsequent authentication failed
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingSubsequentAuthenticationFailedException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingSubsequentAuthenticationFailedException
        /// </summary>
        public HardwareUserHandlingSubsequentAuthenticationFailedException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingSubsequentAuthenticationFailedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingSubsequentAuthenticationFailedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingSubsequentAuthenticationFailedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingSubsequentAuthenticationFailedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingSubsequentAuthenticationFailedException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingSubsequentAuthenticationFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
