using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling user not created
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingUserNotCreatedException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingUserNotCreatedException
        /// </summary>
        public HardwareUserHandlingUserNotCreatedException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserNotCreatedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingUserNotCreatedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserNotCreatedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingUserNotCreatedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserNotCreatedException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingUserNotCreatedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
