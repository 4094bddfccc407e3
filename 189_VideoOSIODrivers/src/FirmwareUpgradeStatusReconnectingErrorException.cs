using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate firmware upgrade status reconnecting error
    /// </summary>
    [Serializable]
    public class FirmwareUpgradeStatusReconnectingErrorException : Exception
    {
        /// <summary>
        /// Constructor for FirmwareUpgradeStatusReconnectingErrorException
        /// </summary>
        public FirmwareUpgradeStatusReconnectingErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusReconnectingErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public FirmwareUpgradeStatusReconnectingErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusReconnectingErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public FirmwareUpgradeStatusReconnectingErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusReconnectingErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected FirmwareUpgradeStatusReconnectingErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
