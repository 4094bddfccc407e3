using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class for hardware network settings management exceptions
    /// </summary>
    [Serializable]
    public class HardwareNetworkSettingsManagementException : Exception
    {
        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementException
        /// </summary>
        public HardwareNetworkSettingsManagementException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareNetworkSettingsManagementException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareNetworkSettingsManagementException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareNetworkSettingsManagementException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
