using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate firmware upgrade session already exists
    /// </summary>
    [Serializable]
    public class FirmwareUpgradeSessionAlreadyExistsException : Exception
    {
        /// <summary>
        /// Constructor for FirmwareUpgradeSessionAlreadyExistsException
        /// </summary>
        public FirmwareUpgradeSessionAlreadyExistsException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeSessionAlreadyExistsException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public FirmwareUpgradeSessionAlreadyExistsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeSessionAlreadyExistsException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public FirmwareUpgradeSessionAlreadyExistsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeSessionAlreadyExistsException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected FirmwareUpgradeSessionAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
