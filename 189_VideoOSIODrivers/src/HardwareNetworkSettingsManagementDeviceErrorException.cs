using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware network settings management device error
    /// </summary>
    [Serializable]
    public class HardwareNetworkSettingsManagementDeviceErrorException : HardwareNetworkSettingsManagementException
    {
        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementDeviceErrorException
        /// </summary>
        public HardwareNetworkSettingsManagementDeviceErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementDeviceErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareNetworkSettingsManagementDeviceErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementDeviceErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareNetworkSettingsManagementDeviceErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementDeviceErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareNetworkSettingsManagementDeviceErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
