using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate firmware upgrade status network error
    /// </summary>
    [Serializable]
    public class FirmwareUpgradeStatusNetworkErrorException : Exception
    {
        /// <summary>
        /// Constructor for FirmwareUpgradeStatusNetworkErrorException
        /// </summary>
        public FirmwareUpgradeStatusNetworkErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusNetworkErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public FirmwareUpgradeStatusNetworkErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusNetworkErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public FirmwareUpgradeStatusNetworkErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusNetworkErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected FirmwareUpgradeStatusNetworkErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
