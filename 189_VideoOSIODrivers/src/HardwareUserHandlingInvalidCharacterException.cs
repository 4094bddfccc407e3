using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware user handling invalid character
    /// </summary>
    [Serializable]
    public class HardwareUserHandlingInvalidCharacterException : HardwareUserHandlingException
    {
        /// <summary>
        /// Constructor for HardwareUserHandlingInvalidCharacterException
        /// </summary>
        public HardwareUserHandlingInvalidCharacterException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingInvalidCharacterException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareUserHandlingInvalidCharacterException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingInvalidCharacterException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareUserHandlingInvalidCharacterException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareUserHandlingInvalidCharacterException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareUserHandlingInvalidCharacterException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
