using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling delete current user not allowed
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingDeleteCurrentUserNotAllowedException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingDeleteCurrentUserNotAllowedException
        /// </summary>
        public HardwareUserHandlingDeleteCurrentUserNotAllowedException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingDeleteCurrentUserNotAllowedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingDeleteCurrentUserNotAllowedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingDeleteCurrentUserNotAllowedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingDeleteCurrentUserNotAllowedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingDeleteCurrentUserNotAllowedException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingDeleteCurrentUserNotAllowedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
