using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling access denied
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingAccessDeniedException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingAccessDeniedException
        /// </summary>
        public HardwareUserHandlingAccessDeniedException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingAccessDeniedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingAccessDeniedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingAccessDeniedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingAccessDeniedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingAccessDeniedException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingAccessDeniedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
