using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate operational state setup device not in factory default state
    /// </summary>
    [Serializable]
    public class OperationalStateSetupDeviceNotInFactoryDefaultStateException : OperationalStateSetupException
    {
        /// <summary>
        /// Constructor for OperationalStateSetupDeviceNotInFactoryDefaultStateException
        /// </summary>
        public OperationalStateSetupDeviceNotInFactoryDefaultStateException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupDeviceNotInFactoryDefaultStateException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public OperationalStateSetupDeviceNotInFactoryDefaultStateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupDeviceNotInFactoryDefaultStateException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public OperationalStateSetupDeviceNotInFactoryDefaultStateException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupDeviceNotInFactoryDefaultStateException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected OperationalStateSetupDeviceNotInFactoryDefaultStateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
