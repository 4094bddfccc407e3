using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware network settings management unsupported
    /// </summary>
    [Serializable]
    public class HardwareNetworkSettingsManagementUnsupportedException : HardwareNetworkSettingsManagementException
    {
        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnsupportedException
        /// </summary>
        public HardwareNetworkSettingsManagementUnsupportedException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnsupportedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareNetworkSettingsManagementUnsupportedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnsupportedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareNetworkSettingsManagementUnsupportedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnsupportedException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareNetworkSettingsManagementUnsupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
