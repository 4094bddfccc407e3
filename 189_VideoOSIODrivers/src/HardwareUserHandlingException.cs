using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class for hardware user handling exceptions
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingException : Exception
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingException
        /// </summary>
        public HardwareUserHandlingException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingException
        /// </summary>
        /// <param name="message">Error message string.</param>
        public HardwareUserHandlingException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingException
        /// </summary>
        /// <param name="message">Error message string.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
