using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling delete user name not recognized
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingDeleteUserNameNotRecognizedException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingDeleteUserNameNotRecognizedException
        /// </summary>
        public HardwareUserHandlingDeleteUserNameNotRecognizedException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingDeleteUserNameNotRecognizedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingDeleteUserNameNotRecognizedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingDeleteUserNameNotRecognizedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingDeleteUserNameNotRecognizedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingDeleteUserNameNotRecognizedException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingDeleteUserNameNotRecognizedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
