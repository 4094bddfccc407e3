using System;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception raised when a domain could not be resolved or reached
    /// </summary>
    [Serializable]
    public class InvalidDomainException : SecuritySubsystemException
    {
        /// <summary>
        /// Return the default error code - if it has not been set - for this exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // -1 is used as the error code only when no specific code was set.
            get { return -1; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public InvalidDomainException()
        {
        }

        /// <summary>
        /// Constructs an InvalidDomainException
        /// </summary>
        /// <param name="domain">The domain that could not be reached</param>
        public InvalidDomainException(string domain)
            : base(domain, null)
        {
        }

        /// <summary>
        /// Deserializes
        /// </summary>
        protected InvalidDomainException(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
        }

        /// <summary>
        /// Constructs an InvalidDomainException with an inner exception
        /// </summary>
        public InvalidDomainException(string domain, Exception innerException)
            : base(String.Format(CultureInfo.CurrentCulture, VmoResources.VMO62018, domain), innerException)
        {
        }
    }
}
