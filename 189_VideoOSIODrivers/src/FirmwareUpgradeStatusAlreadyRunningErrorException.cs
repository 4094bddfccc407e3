using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate firmware upgrade status already running error
    /// </summary>
    [Serializable]
    public class FirmwareUpgradeStatusAlreadyRunningErrorException : Exception
    {
        /// <summary>
        /// Constructor for FirmwareUpgradeStatusAlreadyRunningErrorException
        /// </summary>
        public FirmwareUpgradeStatusAlreadyRunningErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusAlreadyRunningErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public FirmwareUpgradeStatusAlreadyRunningErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusAlreadyRunningErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public FirmwareUpgradeStatusAlreadyRunningErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusAlreadyRunningErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected FirmwareUpgradeStatusAlreadyRunningErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
