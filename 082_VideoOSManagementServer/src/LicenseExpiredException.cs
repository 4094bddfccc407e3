using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    ///     Represents license exceptions.
    /// </summary>
    /// <remarks>
    ///     All exceptions thrown in the license administration class will be descendants of this class. Note that this is
    ///     assumed to only be thrown from the VMO code.
    /// </remarks>
    [Serializable]
    public class LicenseExpiredException : VmoServiceException
    {
        /// <summary>
        /// Reinit the base-class actual value to new code based on SQL procedure return code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // 64003 pairs with the resource VMO64003 used by the parameterless constructor.
            get { return 64003; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message</param>
        public LicenseExpiredException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">underlying exception</param>
        public LicenseExpiredException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor 1. Based on resource string (in constructor 2).
        /// </summary>
        public LicenseExpiredException() : base(Properties.VmoResources.VMO64003)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected LicenseExpiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
