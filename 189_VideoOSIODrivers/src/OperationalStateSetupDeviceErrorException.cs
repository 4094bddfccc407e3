using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate operational state setup device error
    /// </summary>
    [Serializable]
    public class OperationalStateSetupDeviceErrorException : OperationalStateSetupException
    {
        /// <summary>
        /// Constructor for OperationalStateSetupDeviceErrorException
        /// </summary>
        public OperationalStateSetupDeviceErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupDeviceErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public OperationalStateSetupDeviceErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupDeviceErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public OperationalStateSetupDeviceErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupDeviceErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected OperationalStateSetupDeviceErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
