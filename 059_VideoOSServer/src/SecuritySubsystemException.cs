using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;

namespace VideoOS.Server
{
    /// <summary>
    /// The base server exception class for all exceptions created by the security subsystem.
    /// </summary>
    [Serializable]
    public abstract class SecuritySubsystemException : VmoServiceException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SecuritySubsystemException"/> class.
        /// </summary>
        protected SecuritySubsystemException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecuritySubsystemException"/> class.
        /// </summary>
        /// <param name="message"></param>
        protected SecuritySubsystemException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecuritySubsystemException"/> class.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        protected SecuritySubsystemException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecuritySubsystemException"/> class.
        /// </summary>
        protected SecuritySubsystemException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
