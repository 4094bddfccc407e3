using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate firmware upgrade status unsupported error
    /// </summary>
    [Serializable]
    public class FirmwareUpgradeStatusUnsupportedErrorException : Exception
    {
        /// <summary>
        /// Constructor for FirmwareUpgradeStatusUnsupportedErrorException
        /// </summary>
        public FirmwareUpgradeStatusUnsupportedErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusUnsupportedErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public FirmwareUpgradeStatusUnsupportedErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusUnsupportedErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public FirmwareUpgradeStatusUnsupportedErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusUnsupportedErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected FirmwareUpgradeStatusUnsupportedErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
