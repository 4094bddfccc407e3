using System;
using VideoOS.Management.Common;
using System.Runtime.Serialization;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The type of Exception thrown when an existing config does not match the license file's SLC number
    /// so operations related to that config is disallowed
    /// </summary>
    [Serializable]
    public class LicenseFileSlcMismatchException : VmoServiceException
    {
        /// <summary>
        /// A reference to the Exception
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LicenseFileSlcMismatchException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// A reference to the exception
        /// </summary>
        public LicenseFileSlcMismatchException()
            : base(VmoResources.VMO64005)
        {
        }
        
        /// <summary>
        /// The exception on an existing config does not match the license file's SLC number
        /// </summary>
        /// <param name="message"></param>
        public LicenseFileSlcMismatchException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// The existing config does not match the license file's SLC number
        /// </summary>
        /// <param name="message">the message</param>
        /// <param name="ex">An exception reference</param>
        public LicenseFileSlcMismatchException(string message, Exception ex)
            : base(message, ex)
        {
        }

        /// <summary>
        /// Default ErrorCode
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // The fallback code is the same number as the resource key behind the parameterless
            // message, so code and default text match; change both together.
            get { return 64005; }
        }
    }
}
