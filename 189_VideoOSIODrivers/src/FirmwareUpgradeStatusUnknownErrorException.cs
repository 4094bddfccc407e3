using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate firmware upgrade status unknown error
    /// </summary>
    [Serializable]
    public class FirmwareUpgradeStatusUnknownErrorException : Exception
    {
        /// <summary>
        /// Constructor for FirmwareUpgradeStatusUnknownErrorException
        /// </summary>
        public FirmwareUpgradeStatusUnknownErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusUnknownErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public FirmwareUpgradeStatusUnknownErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusUnknownErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public FirmwareUpgradeStatusUnknownErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusUnknownErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected FirmwareUpgradeStatusUnknownErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
