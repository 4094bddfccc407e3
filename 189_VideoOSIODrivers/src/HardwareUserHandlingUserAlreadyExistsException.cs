using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling user already exists
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingUserAlreadyExistsException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingUserAlreadyExistsException
        /// </summary>
        public HardwareUserHandlingUserAlreadyExistsException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserAlreadyExistsException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingUserAlreadyExistsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserAlreadyExistsException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingUserAlreadyExistsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserAlreadyExistsException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingUserAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
