using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate firmware upgrade unknown error
    /// </summary>
    [Serializable]
    public class FirmwareUpgradeUnknownErrorException : Exception
    {
        /// <summary>
        /// Constructor for FirmwareUpgradeUnknownErrorException
        /// </summary>
        public FirmwareUpgradeUnknownErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeUnknownErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public FirmwareUpgradeUnknownErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeUnknownErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public FirmwareUpgradeUnknownErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeUnknownErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected FirmwareUpgradeUnknownErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
