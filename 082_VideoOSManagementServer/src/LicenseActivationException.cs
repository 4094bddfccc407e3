using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    ///     This exception indicates the activation is not successful.
    /// </summary>
    [Serializable]
    public class LicenseActivationException : VmoServiceException
    {
        /// <summary>
        /// Reinit the base-class actual value to new code based on SQL procedure return code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Shares 64000 and VMO64000 with GeneralLicenseException. Callers that need to tell
            // the two apart must check the type.
            get { return 64000; }
        }

        /// <summary>
        /// Constructor 1. Based on resource string (in constructor 2).
        /// </summary>
        public LicenseActivationException()
            : base(Properties.VmoResources.VMO64000)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected LicenseActivationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Constructor 2.
        /// </summary>
        /// <param name="message">Exception message</param>
        public LicenseActivationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor 3.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="ex">underlying exception</param>
        public LicenseActivationException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }
}
