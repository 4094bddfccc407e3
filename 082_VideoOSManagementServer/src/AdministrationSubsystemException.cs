using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    ///     This exception represents errors occurring in the Administration Subsystem.
    /// </summary>
    /// <remarks>
    ///     This is the base class for all exceptions thrown by the Administration Subsystem. Derived exceptions may be more specific, and wrap one
    ///     or more exceptions thrown by lower levels (e.g. database exceptions).
    /// </remarks>
    [Serializable]
    public abstract class AdministrationSubsystemException : VmoServiceException
    {
        /// <summary>
        ///     Constructor, no parameters.
        /// </summary>
        protected AdministrationSubsystemException()
        {
        }

        /// <summary>
        ///     Constructor, sets the underlying message.
        /// </summary>
        /// <param name="message">The message. Don't add trailing period.</param>
        protected AdministrationSubsystemException(string message) : base(message)
        {
        }

        /// <summary>
        ///     Constructor, sets the underlying message and the inner exception.
        /// </summary>
        /// <param name="message">The message. Don't add trailing period.</param>
        /// <param name="innerException">The inner exception.</param>
        protected AdministrationSubsystemException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected AdministrationSubsystemException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
