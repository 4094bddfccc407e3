using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate firmware upgrade status cannot open file error
    /// </summary>
    [Serializable]
    public class FirmwareUpgradeStatusCannotOpenFileErrorException : Exception
    {
        /// <summary>
        /// Constructor for FirmwareUpgradeStatusCannotOpenFileErrorException
        /// </summary>
        public FirmwareUpgradeStatusCannotOpenFileErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusCannotOpenFileErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public FirmwareUpgradeStatusCannotOpenFileErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusCannotOpenFileErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public FirmwareUpgradeStatusCannotOpenFileErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeStatusCannotOpenFileErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected FirmwareUpgradeStatusCannotOpenFileErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
