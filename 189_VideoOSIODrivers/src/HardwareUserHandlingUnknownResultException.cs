using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling unknown result
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingUnknownResultException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingUnknownResultException
        /// </summary>
        public HardwareUserHandlingUnknownResultException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUnknownResultException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingUnknownResultException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUnknownResultException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingUnknownResultException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUnknownResultException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingUnknownResultException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
