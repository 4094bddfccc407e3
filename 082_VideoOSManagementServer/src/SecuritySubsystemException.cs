using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Base exception for errors in the security subsystem.
    /// </summary>
    [Serializable]
    public abstract class SecuritySubsystemException : VmoServiceException
    {
        /// <summary>
        /// Default constructor - meant for the XML web service proxy generator.
        /// </summary>
        protected SecuritySubsystemException() {}

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        /// <param name="message">Exception message to display to the user.</param>
        protected SecuritySubsystemException(string message) : base(message) { }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        /// <param name="message">Exception message to display to the user.</param>
        /// <param name="innerException">Previous exception that caused this exception to be thrown.</param>
        protected SecuritySubsystemException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected SecuritySubsystemException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
