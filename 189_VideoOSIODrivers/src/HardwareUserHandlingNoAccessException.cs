using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling no access
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingNoAccessException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingNoAccessException
        /// </summary>
        public HardwareUserHandlingNoAccessException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingNoAccessException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingNoAccessException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingNoAccessException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingNoAccessException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingNoAccessException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingNoAccessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
