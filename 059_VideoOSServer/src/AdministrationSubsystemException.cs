using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;

namespace VideoOS.Server
{
    /// <summary>
    /// Localized exception.
    /// </summary>
    [Serializable]
    public abstract class AdministrationSubsystemException : VmoServiceException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected AdministrationSubsystemException()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message</param>
        protected AdministrationSubsystemException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message</param>
        /// <param name="innerException">Wrapped exception</param>
        protected AdministrationSubsystemException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected AdministrationSubsystemException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Extended properties are not serialized.
        }
    }
}
