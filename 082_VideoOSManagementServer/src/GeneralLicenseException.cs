using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// General license exception
    /// </summary>
    [Serializable]
    public class GeneralLicenseException : VmoServiceException
    {
        /// <summary>
        /// Reinit the base-class actual value to new code based on SQL procedure return code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // LicenseActivationException also uses 64000 and the same resource, so the code alone
            // cannot tell the two apart.
            get { return 64000; }
        }

        /// <summary>
        /// Constructor 1. Based on resource string (in constructor 2).
        /// </summary>
        public GeneralLicenseException()
            : base(Properties.VmoResources.VMO64000)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected GeneralLicenseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message</param>
        public GeneralLicenseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="ex">underlying exception</param>
        public GeneralLicenseException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }
}
