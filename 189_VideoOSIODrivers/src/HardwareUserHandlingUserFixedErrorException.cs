using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling user fixed error
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingUserFixedErrorException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingUserFixedErrorException
        /// </summary>
        public HardwareUserHandlingUserFixedErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserFixedErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingUserFixedErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserFixedErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingUserFixedErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserFixedErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingUserFixedErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
