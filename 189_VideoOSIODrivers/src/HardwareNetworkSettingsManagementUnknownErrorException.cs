using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware network settings management unknown error
    /// </summary>
    [Serializable]
    public class HardwareNetworkSettingsManagementUnknownErrorException : HardwareNetworkSettingsManagementException
    {
        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnknownErrorException
        /// </summary>
        public HardwareNetworkSettingsManagementUnknownErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnknownErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareNetworkSettingsManagementUnknownErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnknownErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareNetworkSettingsManagementUnknownErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnknownErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareNetworkSettingsManagementUnknownErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
