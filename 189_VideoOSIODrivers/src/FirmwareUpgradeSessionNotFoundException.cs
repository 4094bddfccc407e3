using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate firmware upgrade session not found
    /// </summary>
    [Serializable]
    public class FirmwareUpgradeSessionNotFoundException : Exception
    {
        /// <summary>
        /// Constructor for FirmwareUpgradeSessionNotFoundException
        /// </summary>
        public FirmwareUpgradeSessionNotFoundException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeSessionNotFoundException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public FirmwareUpgradeSessionNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeSessionNotFoundException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public FirmwareUpgradeSessionNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for FirmwareUpgradeSessionNotFoundException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected FirmwareUpgradeSessionNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
