using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The license file is not valid.
    /// </summary>
    [Serializable]
    public class LicenseFileInvalidException : VmoServiceException
    {
        /// <summary>
        /// Reinit the base-class actual value to new code based on SQL procedure return code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // 64004 pairs with the resource VMO64004 used by the parameterless constructor.
            get { return 64004; }
        }

        /// <summary>
        /// Constructor 1. Calls the base constructor with a resource string.
        /// </summary>
        public LicenseFileInvalidException()
            : base(Properties.VmoResources.VMO64004)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected LicenseFileInvalidException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Constructor 2.
        /// </summary>
        /// <param name="message">Exception message</param>
        public LicenseFileInvalidException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor 3.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="ex">Original exception</param>
        public LicenseFileInvalidException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
