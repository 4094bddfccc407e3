using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception thrown when a domain could not be resolved or reached.
    /// </summary>
    [Serializable]
    public class InvalidDomainException : SecuritySubsystemException
    {
        /// <summary>
        /// Gets the default error code for this exception: -1, as no specific code is set.
        /// </summary>
        protected override int ErrorCodeDefault => -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDomainException"/> class.
        /// </summary>
        public InvalidDomainException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDomainException"/> class.
        /// </summary>
        /// <param name="domain">The domain that could not be reached</param>
        public InvalidDomainException(string domain) : base(domain, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDomainException"/> class.
        /// </summary>
        public InvalidDomainException(string domain, Exception innerException)
            : base(string.Format(CultureInfo.CurrentCulture, VmoResources.VMO62018, domain), innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDomainException"/> class.
        /// </summary>
        protected InvalidDomainException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
