using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling user level anonymous not allowed
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingUserLevelAnonymousNotAllowedException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingUserLevelAnonymousNotAllowedException
        /// </summary>
        public HardwareUserHandlingUserLevelAnonymousNotAllowedException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserLevelAnonymousNotAllowedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingUserLevelAnonymousNotAllowedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserLevelAnonymousNotAllowedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingUserLevelAnonymousNotAllowedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingUserLevelAnonymousNotAllowedException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingUserLevelAnonymousNotAllowedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
