using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware network settings management no access
    /// </summary>
    [Serializable]
    public class HardwareNetworkSettingsManagementNoAccessException : HardwareNetworkSettingsManagementException
    {
        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementNoAccessException
        /// </summary>
        public HardwareNetworkSettingsManagementNoAccessException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementNoAccessException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareNetworkSettingsManagementNoAccessException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementNoAccessException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareNetworkSettingsManagementNoAccessException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementNoAccessException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareNetworkSettingsManagementNoAccessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
