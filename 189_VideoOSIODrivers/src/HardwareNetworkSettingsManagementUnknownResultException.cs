using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate hardware network settings management unknown result
    /// </summary>
    [Serializable]
    public class HardwareNetworkSettingsManagementUnknownResultException : HardwareNetworkSettingsManagementException
    {
        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnknownResultException
        /// </summary>
        public HardwareNetworkSettingsManagementUnknownResultException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnknownResultException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public HardwareNetworkSettingsManagementUnknownResultException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnknownResultException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public HardwareNetworkSettingsManagementUnknownResultException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for HardwareNetworkSettingsManagementUnknownResultException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected HardwareNetworkSettingsManagementUnknownResultException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
