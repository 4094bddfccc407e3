using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling unsupported
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingUnsupportedException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingUnsupportedException
        /// </summary>
        public HardwareUserHandlingUnsupportedException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUnsupportedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingUnsupportedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUnsupportedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingUnsupportedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUnsupportedException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingUnsupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
