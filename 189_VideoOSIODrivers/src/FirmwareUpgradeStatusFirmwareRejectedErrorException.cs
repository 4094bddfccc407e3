using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate firmware upgrade status firmware rejected error
    /// </summary>
    [Serializable]
    public class FirmwareUpgradeStatusFirmwareRejectedErrorException : Exception
    {
        /// <summary>
        /// Constructor for FirmwareUpgradeStatusFirmwareRejectedErrorException
        /// </summary>
        public FirmwareUpgradeStatusFirmwareRejectedErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusFirmwareRejectedErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public FirmwareUpgradeStatusFirmwareRejectedErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusFirmwareRejectedErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public FirmwareUpgradeStatusFirmwareRejectedErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusFirmwareRejectedErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected FirmwareUpgradeStatusFirmwareRejectedErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
