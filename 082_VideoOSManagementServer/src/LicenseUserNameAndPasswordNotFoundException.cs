using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    ///     Indicates that the activate task was called without specifying username and password for credentials with your SLC provider.
    /// </summary>
    [Serializable]
    public class LicenseUserNameAndPasswordNotFoundException : VmoServiceException
    {
        /// <summary>
        /// Reinit the base-class actual value to new code based on SQL procedure return code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // 64006 pairs with the resource VMO64006 used by the parameterless constructor.
            get { return 64006; }
        }

        /// <summary>
        /// Constructor 1. Based on resource string (in constructor 2).
        /// </summary>
        public LicenseUserNameAndPasswordNotFoundException() : base(Properties.VmoResources.VMO64006)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected LicenseUserNameAndPasswordNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message</param>
        public LicenseUserNameAndPasswordNotFoundException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="ex">Underlying exception</param>
        public LicenseUserNameAndPasswordNotFoundException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
